/*
 * Report row with AdiSoyadi, an integer SeferSayisi and a decimal Tutar.
 */
namespace OtogarSistemiMobil
{
    public class mo_Admin_Rapor_Personel
    {
        public string AdiSoyadi { get; set; }
        public int SeferSayisi { get; set; }
        public decimal Tutar { get; set; }
    }
}
