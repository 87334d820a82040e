/*
 * Holds a button's id, name and integer image, all passed to its only constructor, so the class
 * has no parameterless constructor.
 */
using Android.Widget;
using Android.Graphics.Drawables;

namespace Fenrevo.Prisarix.MobileApps.Dto.UI
{
    public class ButtonAttributes
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public int Image { get; set; }
        public ButtonAttributes(int id, string name, int image)
        {
            Id = id;
            Name = name;
            Image = image;
        }
    }
}
