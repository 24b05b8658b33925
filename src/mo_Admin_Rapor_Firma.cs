/*
 * Report row holding KayitId, FirmaAdi and three integer counts: AracSayisi, SoforSayisi and
 * SeferSayisi.
 */
namespace OtogarSistemiMobil
{
    public class mo_Admin_Rapor_Firma
    {
        public int KayitId { get; set; }
        public string FirmaAdi { get; set; }
        public int AracSayisi { get; set; }
        public int SoforSayisi { get; set; }
        public int SeferSayisi { get; set; }
    }
}
