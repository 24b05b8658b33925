/*
 * Shows one image on a black page inside a PinchToZoomContainer so it can be zoomed. The caller
 * supplies the image source and, optionally, the page title.
 */
using Xamarin.Essentials;
using Xamarin.Forms;

namespace OtogarSistemiMobil
{
    public class FotografGoruntule : ContentPage
    {
        #region Değişkenler-Görsel

        
        #endregion

        #region Kurucu Metot

        public FotografGoruntule(string URL, string Baslik = "Fotoğraf Görüntüle")
        {
            this.BackgroundColor = Color.Black;
            this.Title = Baslik;
            Image Img = new Image();
            Img.HorizontalOptions = LayoutOptions.FillAndExpand;
            Img.VerticalOptions = LayoutOptions.FillAndExpand;
            // The URL string converts implicitly to an ImageSource, which Xamarin.Forms resolves
            // as a URI or a file path.
            Img.Source = URL;
            PinchToZoomContainer PinchTZContainer = new PinchToZoomContainer();
            PinchTZContainer.Content = Img;
            this.Content = PinchTZContainer;
        }

        #endregion
    }
}
