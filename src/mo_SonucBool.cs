/*
 * Service result with a Sonuc flag plus HataMesaji and BasariliMesaji text.
 */
namespace OtogarSistemiMobil
{
    public class mo_SonucBool
    {
        public bool Sonuc { get; set; }
        public string HataMesaji { get; set; }
        public string BasariliMesaji { get; set; }
    }
}
