/*
 * Holds the app's shared colors, one chart palette and a set of font sizes as static fields, so
 * that pages style their views from one place. The pages read these values when they build their
 * views, so changing a field before a page is built changes the look of that page.
 */
using Syncfusion.SfChart.XForms;
using Xamarin.Forms;

namespace OtogarSistemiMobil
{
    public class Renkler
    {
        public Renkler()
        {
        }

        /// <summary>
        /// This palette is the library's preset, which the Syncfusion charts use for their series
        /// colors.
        /// </summary>
        public static ChartColorPalette GrafikRenkPaleti = ChartColorPalette.Natural;
        public static Color sfTIL_Gri = Color.FromHex("#afafaf");

        public static Color Turuncu = Color.FromHex("#FF8700");
        public static Color Mavi = Color.FromHex("#2191FF");
        public static Color Yesil = Color.FromHex("#27ae60");
        public static Color Kirmizi = Color.FromHex("#DB4437");

        

        public static Color AcikGri = Color.FromHex("#DDDDDA");
        public static Color SayfaArkaGri = Color.FromHex("#F5F5F5");

        //-------------SON-----------
        public static Color KoyuGriYazi = Color.FromHex("#383838");
        public static Color AcikGriYazi = Color.FromHex("#787878");
        public static Color Kenarlik_OrtaGri_Renk = Color.FromHex("E3E3E3");
        public static Color AltBolum_AcikGri_Renk = Color.FromHex("F9F9F9");
        /// <summary>
        /// The Default and Transparent fields only point to the framework's own values, so Default
        /// means the platform's default color rather than a fixed shade.
        /// </summary>
        public static Color Default = Color.Default;
        public static Color Transparent = Color.Transparent;
        public static Color Beyaz = Color.White;
        public static Color Siyah = Color.Black;
    }

    /// <summary>
    /// The font sizes are plain ints, which widen to the double FontSize properties when assigned.
    /// Each name other than CokKucuk, Kucuk, Orta and Buyuk ends in its own value, so Buyuk21 is 21
    /// even though it comes before Buyuk16.
    /// </summary>
    public class FontSizelar
    {
        public FontSizelar()
        {
        }

        public static int CokKucuk = 8;
        public static int Kucuk9 = 9;
        public static int Kucuk = 10;
        public static int Kucuk11 = 11;
        public static int Orta = 12;
        public static int Orta13 = 13;
        public static int Buyuk14 = 14;
        public static int Buyuk21 = 21;
        public static int Buyuk16 = 16;
        public static int Buyuk18 = 18;
        public static int Buyuk20 = 20;
        public static int Buyuk22 = 22;
        public static int Buyuk24 = 24;
        public static int Buyuk25 = 25;
        public static int Buyuk28 = 28;
        public static int Buyuk32 = 32;
        public static int Buyuk40 = 40;
    }
}
