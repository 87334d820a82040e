/*
 * Pairs an ImageView with the path of its file and a selection value; FileName is computed from
 * FilePath on every read.
 */
using Android.Widget;
using System.IO;

namespace Fenrevo.Prisarix.MobileApps.Dto.UI
{
    public class ImageDto
    {
        public ImageView Image { get; set; }
        public string FilePath { get; set; }
        public int Selected { get; set; }
        public string FileName
        {
            get
            {
                return GetFileName();
            }
        }
        private string GetFileName()
        {
            // A null FilePath gives a null name.
            return Path.GetFileName(this.FilePath);
        }
    }
}
