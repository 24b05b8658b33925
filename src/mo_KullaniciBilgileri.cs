/*
 * User record with integer KullaniciId and MobilYetki, plus text fields Adi, Soyadi, Gorevi,
 * EPosta and FotoURL.
 */
namespace OtogarSistemiMobil
{
    public class mo_KullaniciBilgileri
    {
        public int KullaniciId { get; set; }
        public string Adi { get; set; }
        public string Soyadi { get; set; }
        public string Gorevi { get; set; }
        public string EPosta { get; set; }
        public string FotoURL { get; set; }
        public int MobilYetki { get; set; }
    }
}
