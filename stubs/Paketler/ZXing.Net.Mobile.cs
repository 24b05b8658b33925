// Stand-in for ZXing.Net.Mobile(.Forms) (no registry here serves it): a camera view that gets
// the text of the code in front of it from the phone (stand-in) and reports it as a ZXing.Result,
// only while scanning and analyzing, and only for a format it was asked to find.
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using ZXing;

namespace ZXing.Mobile
{
    public class MobileBarcodeScanningOptions
    {
        public bool? AutoRotate { get; set; }
        public bool? UseFrontCameraIfAvailable { get; set; }
        public int DelayBetweenContinuousScans { get; set; }
        public List<BarcodeFormat> PossibleFormats { get; set; } = new List<BarcodeFormat>();
    }
}

namespace ZXing.Net.Mobile.Forms
{
    public class ZXingScannerView : View
    {
        public delegate void ScanResultDelegate(Result result);

        public event ScanResultDelegate OnScanResult;

        public ZXing.Mobile.MobileBarcodeScanningOptions Options { get; set; } = new ZXing.Mobile.MobileBarcodeScanningOptions();
        public bool IsScanning { get; set; }
        public bool IsAnalyzing { get; set; }
        public bool IsTorchOn { get; private set; }

        public void ToggleTorch()
        {
            IsTorchOn = !IsTorchOn;
        }

        /// <summary>The camera sees a code holding this text, in this format. True when it was read.</summary>
        public bool KodGor(string metin, BarcodeFormat format = BarcodeFormat.QR_CODE)
        {
            if (!IsScanning || !IsAnalyzing)
                return false;
            if (Options.PossibleFormats != null && Options.PossibleFormats.Count > 0 && !Options.PossibleFormats.Contains(format))
                return false;

            OnScanResult?.Invoke(new Result(metin, null, null, format));
            return true;
        }
    }
}
