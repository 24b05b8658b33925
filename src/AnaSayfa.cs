/*
 * Builds the app's main tabbed screen from the user's role code in App.Global_MobilYetki. The
 * constructor styles the tab bar, puts a logo in the navigation bar, and adds a role-specific home
 * tab followed by a shared profile tab. Codes 1 to 4 each choose a different home page type, and
 * any other value leaves the page with no tabs. When the selected tab changes, the page resets its
 * title if the new tab matches one specific type name.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;
using FFImageLoading.Forms;
using Plugin.SimpleAudioPlayer;
using Xamarin.Essentials;
using FFImageLoading;
using System.Runtime.CompilerServices;
using Xamarin.Forms.Xaml;
using OtogarSistemiMobil._Dernek;
using OtogarSistemiMobil._PolisKayit;
using OtogarSistemiMobil._PolisKontrol;
using OtogarSistemiMobil._Admin;

namespace OtogarSistemiMobil
{
    public class AnaSayfa : Xamarin.Forms.TabbedPage
    {
        public static bool DInitle;
        public AnaSayfa()
        {
            this.BackgroundColor = Renkler.Beyaz;
            this.Title = "Otogar Sistemi";

            // Only the Android renderer honours these platform-specific calls, so they are guarded
            // by the platform check.
            if (Device.RuntimePlatform == "Android")
            {
                this.BarBackgroundColor = Renkler.Beyaz;
                this.BarTextColor = Renkler.Siyah;
                this.SelectedTabColor = Renkler.Mavi;
                // Moves the tab strip to the bottom of the screen instead of the default top.
                this.On<Android>().SetToolbarPlacement(ToolbarPlacement.Bottom);
                // Tabs can then be changed only by tapping, not by swiping sideways.
                this.On<Xamarin.Forms.PlatformConfiguration.Android>().SetIsSwipePagingEnabled(false);
            }

            Image img_TopIcon = new Image
            {
                Source = Ikonlar.Logo_YatayYazi,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HeightRequest = 55
            };

            var viewTitle = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Children = { img_TopIcon }
            };

            // The logo view replaces the text Title in the navigation bar, but only when this page
            // is hosted inside a NavigationPage.
            NavigationPage.SetTitleView(this, viewTitle);


            #region Yetkiye göre Sayfalar dolduruluyo
            // Each branch differs only in the home page type. Both tabs use Font Awesome glyphs
            // from the Fa_Light family for their icons.
            if (App.Global_MobilYetki == 1) //Derneklerin ana sayfaları
            {
                Dernek_AnaSayfa tAnaSayfa = new Dernek_AnaSayfa();
                // The chained assignment sets the same icon on the tab and on this page. The
                // profile assignment a few lines later overwrites this page's icon, so it ends up
                // with the profile glyph.
                this.IconImageSource = tAnaSayfa.IconImageSource = new FontImageSource { FontFamily = Fontlar.Fa_Light, Glyph = "\uf015" };
                tAnaSayfa.Title = "Ana Sayfa";

                Tab_Profil tProfil = new Tab_Profil();
                this.IconImageSource = tProfil.IconImageSource = new FontImageSource { FontFamily = Fontlar.Fa_Light, Glyph = "\uf007" };
                tProfil.Title = "Profilim";

                // Tabs appear in the order they are added, so the home page comes first and is
                // selected on open.
                this.Children.Add(tAnaSayfa);
                this.Children.Add(tProfil);
            }
            else if (App.Global_MobilYetki == 2) // PolisKayıt Ana SAyfa
            {
                PolisKayit_AnaSayfa tAnaSayfa = new PolisKayit_AnaSayfa();
                this.IconImageSource = tAnaSayfa.IconImageSource = new FontImageSource { FontFamily = Fontlar.Fa_Light, Glyph = "\uf015" };
                tAnaSayfa.Title = "Ana Sayfa";

                Tab_Profil tProfil = new Tab_Profil();
                this.IconImageSource = tProfil.IconImageSource = new FontImageSource { FontFamily = Fontlar.Fa_Light, Glyph = "\uf007" };
                tProfil.Title = "Profilim";

                this.Children.Add(tAnaSayfa);
                this.Children.Add(tProfil);
            }
            else if (App.Global_MobilYetki == 3) // PolisKontrol Ana SAyfa
            {
                PolisKontrol_AnaSayfa tAnaSayfa = new PolisKontrol_AnaSayfa();
                this.IconImageSource = tAnaSayfa.IconImageSource = new FontImageSource { FontFamily = Fontlar.Fa_Light, Glyph = "\uf015" };
                tAnaSayfa.Title = "Ana Sayfa";

                Tab_Profil tProfil = new Tab_Profil();
                this.IconImageSource = tProfil.IconImageSource = new FontImageSource { FontFamily = Fontlar.Fa_Light, Glyph = "\uf007" };
                tProfil.Title = "Profilim";

                this.Children.Add(tAnaSayfa);
                this.Children.Add(tProfil);
            }
            else if (App.Global_MobilYetki == 4) // ADMİN
            {
                Admin_AnaSayfa tAnaSayfa = new Admin_AnaSayfa();
                this.IconImageSource = tAnaSayfa.IconImageSource = new FontImageSource { FontFamily = Fontlar.Fa_Light, Glyph = "\uf015" };
                tAnaSayfa.Title = "Ana Sayfa";

                Tab_Profil tProfil = new Tab_Profil();
                this.IconImageSource = tProfil.IconImageSource = new FontImageSource { FontFamily = Fontlar.Fa_Light, Glyph = "\uf007" };
                tProfil.Title = "Profilim";

                this.Children.Add(tAnaSayfa);
                this.Children.Add(tProfil);
            }
            #endregion

        }

        /// <summary>
        /// The check compares the selected page's ToString result with a full type name. Any other
        /// page leaves Title unchanged. The base call still runs so the CurrentPageChanged event is
        /// raised.
        /// </summary>
        protected override void OnCurrentPageChanged()
        {
            if (CurrentPage.ToString() == "OtogarSistemiMobil.Tab_AnaSayfa")
            {
                this.Title = "Otogar Sistemi";

            }
            base.OnCurrentPageChanged();
        }
    }
}
