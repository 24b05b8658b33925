/*
 * Report point pairing a Metin label with a decimal Sayi value.
 */
namespace OtogarSistemiMobil
{
    public class mo_Admin_Rapor_YillikDenetimSayisi
    {
        public string Metin { get; set; }
        public decimal Sayi { get; set; }
    }
}
