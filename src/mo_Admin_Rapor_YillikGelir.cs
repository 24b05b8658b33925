/*
 * Same Metin label and decimal Sayi shape as the other yearly report rows.
 */
namespace OtogarSistemiMobil
{
    public class mo_Admin_Rapor_YillikGelir
    {
        public string Metin { get; set; }
        public decimal Sayi { get; set; }
    }
}
