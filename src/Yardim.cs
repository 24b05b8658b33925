/*
 * Shows the help content in a web view whose source comes from an app setting, after first
 * checking for an internet connection.
 */
using Xamarin.Forms;

namespace OtogarSistemiMobil
{
    public class Yardim : ContentPage
    {
        #region Degiskenler
        public static bool DInitle = false;
        #endregion

        public Yardim()
        {
            YFios.SetIPhoneSafeArea(this);
            Title = "Yardım";

            #region Control
            // When there is no connection, the popup is shown and the constructor returns before
            // Content is set, so the page stays blank.
            if (!App.InternetBaglantisiVarmi)
            {
                YF.InternetBaglantiYokPopupGoster();
                return;
            }
            #endregion
            var _OA_YardimWebView = new WebView
            {
                Source = App.Ayar_OA_Yardim
            };

            Content = _OA_YardimWebView;
        }
    }
}
