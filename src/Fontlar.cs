namespace OtogarSistemiMobil
{
    /// <summary>
    /// Font family names: the icon font (Font Awesome, solid and light) and the text font
    /// (Univers). The font files themselves ship with the platform projects.
    /// </summary>
    public class Fontlar
    {
        public Fontlar()
        {
        }

        public static string Fa_Solid = YF.OnPlatformumuz("FontAwesome5Pro-Solid", "fa-solid-900.ttf#Font Awesome 5 Pro Solid");
        public static string Fa_Light = YF.OnPlatformumuz("FontAwesome5Pro-Light", "fa-light-300.ttf#Font Awesome 5 Pro Light");
        public static string univers = YF.OnPlatformumuz("UniversLTStd", "univers.ttf#Univers LT Std");
        public static string universBold = YF.OnPlatformumuz("UniversLTStd-Bold", "universbold.ttf#Univers LT Std Bold");
    }
}
