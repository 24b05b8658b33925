/*
 * Report row with KayitId and FirmaAdi, an integer SeferSayisi and a decimal Tutar.
 */
namespace OtogarSistemiMobil
{
    public class mo_Admin_Rapor_FirmaGelir
    {
        public int KayitId { get; set; }
        public string FirmaAdi { get; set; }
        public int SeferSayisi { get; set; }
        public decimal Tutar { get; set; }
    }
}
