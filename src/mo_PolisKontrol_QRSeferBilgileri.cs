/*
 * Details record for one QR result. It holds KayitId, FirmaAdi, Plaka, CikisYeri, VarisYeri and
 * HareketTarihSaat, followed by three driver slots and the PKayit fields.
 */
using System;

namespace OtogarSistemiMobil
{
    public class mo_PolisKontrol_QRSeferBilgileri
    {
        public int KayitId { get; set; }
        public string FirmaAdi { get; set; }
        public string Plaka { get; set; }
        public string CikisYeri { get; set; }
        public string VarisYeri { get; set; }
        public DateTime HareketTarihSaat { get; set; }
        /// <summary>
        /// Three numbered driver slots, Sofor1 to Sofor3, each with the same five string fields:
        /// TCKN, AdiSoyadi, FotoURL, SurucuBelgesiNo and SurucuBelgesiVerildigiYer.
        /// </summary>
        public string Sofor1TCKN { get; set; }
        public string Sofor1AdiSoyadi { get; set; }
        public string Sofor1FotoURL { get; set; }
        public string Sofor1SurucuBelgesiNo { get; set; }
        public string Sofor1SurucuBelgesiVerildigiYer { get; set; }
        public string Sofor2TCKN { get; set; }
        public string Sofor2AdiSoyadi { get; set; }
        public string Sofor2FotoURL { get; set; }
        public string Sofor2SurucuBelgesiNo { get; set; }
        public string Sofor2SurucuBelgesiVerildigiYer { get; set; }
        public string Sofor3TCKN { get; set; }
        public string Sofor3AdiSoyadi { get; set; }
        public string Sofor3FotoURL { get; set; }
        public string Sofor3SurucuBelgesiNo { get; set; }
        public string Sofor3SurucuBelgesiVerildigiYer { get; set; }
        /// <summary>
        /// PKayit_Durumu and PKayit_AdiSoyadi are strings. PKayit_TarihSaat is a non-nullable
        /// DateTime, so it holds DateTime.MinValue when never set.
        /// </summary>
        public string PKayit_Durumu { get; set; }
        public string PKayit_AdiSoyadi { get; set; }
        public DateTime PKayit_TarihSaat { get; set; }
    }
}
