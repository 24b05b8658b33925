/*
 * Service result with a Sonuc flag, HataMesaji and an integer Veri payload.
 */
namespace OtogarSistemiMobil
{
    public class mo_SonucInt
    {
        public bool Sonuc { get; set; }
        public string HataMesaji { get; set; }
        public int Veri { get; set; }
    }
}
