/*
 * Holds image sources that the app's pages can share. Each static field points to an image file by
 * name, and the field is read in place of building a new source in each view.
 */
using Xamarin.Forms;

namespace OtogarSistemiMobil
{
    public class Ikonlar
    {
        public Ikonlar()
        {
        }

        /// <summary>
        /// Each field is one FileImageSource instance that every reader shares, and any code can
        /// reassign it, because the fields are public, static and not readonly.
        /// </summary>
        public static FileImageSource icon = new FileImageSource { File = "icon.png" };
        public static FileImageSource menu_menu_ios = new FileImageSource { File = "menu_menu.png" };

        public static FileImageSource Ortak_Adam = new FileImageSource { File = "Ortak_Adam.png" };

        public static FileImageSource Logo_Yatay = new FileImageSource { File = "Logo_Yatay.png" };
        public static FileImageSource Logo_YatayYazi = new FileImageSource { File = "Logo_YatayYazi.png" };
    }
}
