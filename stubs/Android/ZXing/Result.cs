// Stand-in of ZXing.Net.Mobile (the barcode scanner the app calls): not the real library.
namespace ZXing
{
    public class Result
    {
        internal Result(string text)
        {
            Text = text;
        }

        public string Text { get; }

        public override string ToString() => Text;
    }
}
