/*
 * Turns on the iOS safe-area layout for a content page through the Xamarin.Forms platform-specific
 * configuration.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace OtogarSistemiMobil
{
    public static class YFios
    {
        public static void SetIPhoneSafeArea(ContentPage page)
        {
            page.On<Xamarin.Forms.PlatformConfiguration.iOS>().SetUseSafeArea(true);
        }
    }
}
