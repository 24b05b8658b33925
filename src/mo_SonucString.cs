/*
 * The login page reads Veri when Sonuc is true and shows HataMesaji otherwise.
 */
namespace OtogarSistemiMobil
{
    public class mo_SonucString
    {
        public bool Sonuc { get; set; }
        public string HataMesaji { get; set; }
        public string Veri { get; set; }
    }
}
