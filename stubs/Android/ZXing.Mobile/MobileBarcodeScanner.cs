// Stand-in of ZXing.Net.Mobile (the barcode scanner the app calls): not the real library.
// There is no camera: the code the user scans is typed into the device (Device.Scanner).
using System.Threading.Tasks;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public bool? AutoRotate { get; set; }
    }

    public abstract class MobileBarcodeScannerBase
    {
        public bool UseCustomOverlay { get; set; }

        public abstract Task<Result> Scan(MobileBarcodeScanningOptions options);

        public abstract void Cancel();

        public abstract void ToggleTorch();

        public abstract bool IsTorchOn { get; }
    }

    public class MobileBarcodeScanner : MobileBarcodeScannerBase
    {
        bool torch;

        public static void Initialize(Android.App.Application app)
        {
        }

        /// <summary>The view shown over the camera while scanning.</summary>
        public Android.Views.View CustomOverlay { get; set; }

        /// <summary>Opens the scanner; completes with the code the user scans, or null when the scan is cancelled.</summary>
        public override Task<Result> Scan(MobileBarcodeScanningOptions options) => Device.Scanner.Open();

        public override void Cancel() => Device.Scanner.Cancel();

        public override void ToggleTorch() => torch = !torch;

        public override bool IsTorchOn => torch;
    }
}
