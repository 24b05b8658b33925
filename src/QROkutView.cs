/*
 * Camera view that scans only QR codes with the rear camera and passes each decoded text to the
 * callback given at construction. Each result is handled on the main thread through
 * Device.BeginInvokeOnMainThread. No callback is made while App.InternetBaglantisiVarmi is false.
 */
using System;
using System.Collections.Generic;
using Xamarin.Essentials;
using ZXing;
using Xamarin.Forms;
using ZXing.Net.Mobile.Forms;
using FFImageLoading;

namespace OtogarSistemiMobil
{
    public class QROkutView : ZXingScannerView
    {
        public QROkutView(Action<string> act_Okundu)
        {
            base.Options.AutoRotate = true;
            base.Options.UseFrontCameraIfAvailable = false;
            // Waits 2000 ms between continuous scans before another result is reported.
            base.Options.DelayBetweenContinuousScans = 2000;
            base.Options.PossibleFormats = new System.Collections.Generic.List<BarcodeFormat>() { BarcodeFormat.QR_CODE };

            OnScanResult += (result) =>
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (App.InternetBaglantisiVarmi == false)
                    {
                        YF.InternetBaglantiYokPopupGoster();
                        return;
                    }

                    act_Okundu(result.Text);
                });
        }
    }
}
