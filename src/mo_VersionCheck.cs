/*
 * Three settings records. mo_iOSGiris and mo_AndroidGiris share OtoGiris, an integer Versiyon and
 * GuncellemeZorunluMu, all text except Versiyon. mo_AcilisAyar holds one OA_Yardim string.
 */
namespace OtogarSistemiMobil
{
    public class mo_iOSGiris
    {
        public string OtoGiris { get; set; }
        public int Versiyon { get; set; }
        public string GuncellemeZorunluMu { get; set; }
    }

    public class mo_AndroidGiris
    {
        public string OtoGiris { get; set; }
        public int Versiyon { get; set; }
        public string GuncellemeZorunluMu { get; set; }
    }

    public class mo_AcilisAyar
    {
        public string OA_Yardim { get; set; }
    }
}
