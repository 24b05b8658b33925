/*
 * Gives the app one static entry point for its web service calls. Each method resolves the
 * platform-registered WebServisimiz implementation through DependencyService at the moment of the
 * call, forwards its arguments unchanged and returns that implementation's result object as is.
 * Nothing is cached or validated here, and every call is synchronous, so callers block until the
 * platform code returns. The regions group the calls by the part of the app that uses them.
 */
using System;
using Xamarin.Forms;

namespace OtogarSistemiMobil
{
    public static class WebServis
    {
        #region SHARED
        /// <summary>
        /// The startup calls take no arguments and each returns a mo_SonucListe of platform or
        /// settings rows. The implementation is looked up again on every call, so the registered
        /// instance is never held by this class.
        /// </summary>
        internal static mo_SonucListe<mo_iOSGiris> Get_iOSGirisDoldur()
        {
            return DependencyService.Get<WebServisimiz>().Get_iOSGirisDoldur();
        }
        internal static mo_SonucListe<mo_AndroidGiris> Get_AndroidGirisDoldur()
        {
            return DependencyService.Get<WebServisimiz>().Get_AndroidGirisDoldur();
        }
        internal static mo_SonucListe<mo_AcilisAyar> Get_AcilisAyarDoldur()
        {
            return DependencyService.Get<WebServisimiz>().Get_AcilisAyarDoldur();
        }
        #endregion

        #region LOGMOBIL
        /// <summary>
        /// Insert_LogMobilGiris returns a mo_SonucInt built from the device details passed in, and
        /// Set_LogMobil takes a LogId together with a token. The integer that one call returns is
        /// the kind of value the other takes as LogId.
        /// </summary>
        internal static mo_SonucInt Insert_LogMobilGiris(string Platform, string Token, string Versiyon, string MarkaModel, string PlatformVersiyon)
        {
            return DependencyService.Get<WebServisimiz>().Insert_LogMobilGiris(Platform, Token, Versiyon, MarkaModel, PlatformVersiyon);
        }
        internal static mo_SonucBool Set_LogMobil(int LogId, string Token)
        {
            return DependencyService.Get<WebServisimiz>().Set_LogMobil(LogId, Token);
        }
        #endregion

        #region KULLANICI
        /// <summary>
        /// The user calls take the phone number and password as plain strings. Set_SifreDegistir
        /// returns a mo_SonucBool, and SifreDegistir reads its Sonuc, BasariliMesaji and
        /// HataMesaji.
        /// </summary>
        internal static mo_SonucListe<mo_KullaniciBilgileri> Get_KullaniciBilgileriniGetir(string TelefonNo)
        {
            return DependencyService.Get<WebServisimiz>().Get_KullaniciBilgileriniGetir(TelefonNo);
        }
        internal static mo_SonucString Get_KullaniciGirisYap(string TelefonNo, string Sifre)
        {
            return DependencyService.Get<WebServisimiz>().Get_KullaniciGirisYap(TelefonNo, Sifre);
        }
        internal static mo_SonucBool Set_SifreDegistir(string EskiSifre, string YeniSifre)
        {
            return DependencyService.Get<WebServisimiz>().Set_SifreDegistir(EskiSifre, YeniSifre);
        }
        internal static mo_SonucBool Set_ProfilGuncelle(string Adi, string Soyadi, string EPosta)
        {
            return DependencyService.Get<WebServisimiz>().Set_ProfilGuncelle(Adi, Soyadi, EPosta);
        }
        #endregion

        #region DERNEK
        /// <summary>
        /// Each scan call passes the scanned text through unchanged, and its companion call lists
        /// the codes that the current user scanned today.
        /// </summary>
        internal static mo_SonucBool Insert_Dernek_QRKodOkut(string QRKod)
        {
            return DependencyService.Get<WebServisimiz>().Insert_Dernek_QRKodOkut(QRKod);
        }
        internal static mo_SonucListe<mo_Dernek_QROkutulanlar> Get_Dernek_BugunOkuttugumQRKodlar()
        {
            return DependencyService.Get<WebServisimiz>().Get_Dernek_BugunOkuttugumQRKodlar();
        }
        #endregion

        #region POLISKAYIT
        /// <summary>
        /// The police registration calls follow the same scan-then-list pattern, plus a list of
        /// trips that are waiting for exit permission.
        /// </summary>
        internal static mo_SonucBool Insert_PolisKayit_QRKodOkut(string QRKod)
        {
            return DependencyService.Get<WebServisimiz>().Insert_PolisKayit_QRKodOkut(QRKod);
        }
        internal static mo_SonucListe<mo_PolisKayit_QROkutulanlar> Get_PolisKayit_BugunOkuttugumQRKodlar()
        {
            return DependencyService.Get<WebServisimiz>().Get_PolisKayit_BugunOkuttugumQRKodlar();
        }
        internal static mo_SonucListe<mo_PolisKayit_CikisIzniBekleyenSeferler> Get_PolisKayit_CikisIzniBekleyenSeferler()
        {
            return DependencyService.Get<WebServisimiz>().Get_PolisKayit_CikisIzniBekleyenSeferler();
        }
        #endregion

        #region POLİSKONTROL
        /// <summary>
        /// Unlike the other scan calls, this one returns a mo_SonucInt. That kind of integer is
        /// what Get_PolisKontrol_QRSeferBilgileri takes as SeferId when it loads the trip details.
        /// </summary>
        internal static mo_SonucInt Insert_PolisKontrol_QRKodOkut(string QRKod)
        {
            return DependencyService.Get<WebServisimiz>().Insert_PolisKontrol_QRKodOkut(QRKod);
        }
        internal static mo_SonucListe<mo_PolisKontrol_QRSeferBilgileri> Get_PolisKontrol_QRSeferBilgileri(int SeferId)
        {
            return DependencyService.Get<WebServisimiz>().Get_PolisKontrol_QRSeferBilgileri(SeferId);
        }
        internal static mo_SonucListe<mo_PolisKontrol_QROkutulanlar> Get_PolisKontrol_BugunOkuttugumQRKodlar()
        {
            return DependencyService.Get<WebServisimiz>().Get_PolisKontrol_BugunOkuttugumQRKodlar();
        }
        internal static mo_SonucListe<mo_PolisKontrol_CikisDenetimiBekleyenSeferler> Get_PolisKontrol_CikisDenetimiBekleyenler()
        {
            return DependencyService.Get<WebServisimiz>().Get_PolisKontrol_CikisDenetimiBekleyenler();
        }
        #endregion

        #region RAPORLAR
        /// <summary>
        /// The report calls take either a start and end date or a single year. Both values are
        /// passed through without any check that the range is ordered.
        /// </summary>
        internal static mo_SonucListe<mo_Admin_Rapor_Firma> Get_Admin_Rapor_Firma(DateTime BaslangicTarihi, DateTime BitisTarihi)
        {
            return DependencyService.Get<WebServisimiz>().Get_Admin_Rapor_Firma(BaslangicTarihi, BitisTarihi);
        }
        internal static mo_SonucListe<mo_Admin_Rapor_Personel> Get_Admin_Rapor_Personel(DateTime BaslangicTarihi, DateTime BitisTarihi)
        {
            return DependencyService.Get<WebServisimiz>().Get_Admin_Rapor_Personel(BaslangicTarihi, BitisTarihi);
        }
        internal static mo_SonucListe<mo_Admin_Rapor_YillikSeferSayisi> Get_Admin_Rapor_YillikSeferSayisi(int Yil)
        {
            return DependencyService.Get<WebServisimiz>().Get_Admin_Rapor_YillikSeferSayisi(Yil);
        }
        internal static mo_SonucListe<mo_Admin_Rapor_YillikDenetimSayisi> Get_Admin_Rapor_YillikDenetimSayisi(int Yil)
        {
            return DependencyService.Get<WebServisimiz>().Get_Admin_Rapor_YillikDenetimSayisi(Yil);
        }
        internal static mo_SonucListe<mo_Admin_Rapor_FirmaGelir> Get_Admin_Rapor_FirmaGelir(DateTime BaslangicTarihi, DateTime BitisTarihi)
        {
            return DependencyService.Get<WebServisimiz>().Get_Admin_Rapor_FirmaGelir(BaslangicTarihi, BitisTarihi);
        }
        internal static mo_SonucListe<mo_Admin_Rapor_YillikGelir> Get_Admin_Rapor_YillikGelir(int Yil)
        {
            return DependencyService.Get<WebServisimiz>().Get_Admin_Rapor_YillikGelir(Yil);
        }
        #endregion

        #region POPUP ACIK MI?
        /// <summary>
        /// These calls take no arguments and each returns a mo_SonucInt. Their names pair each
        /// screen with a positive or negative outcome, and each call answers for one such pair.
        /// </summary>
        internal static mo_SonucInt Get_SeferBilgileriYonlendirmeAcikMiOlumlu()
        {
            return DependencyService.Get<WebServisimiz>().Get_SeferBilgileriYonlendirmeAcikMiOlumlu();
        }
        internal static mo_SonucInt Get_SeferBilgileriYonlendirmeAcikMiOlumsuz()
        {
            return DependencyService.Get<WebServisimiz>().Get_SeferBilgileriYonlendirmeAcikMiOlumsuz();
        }
        internal static mo_SonucInt Get_SeferBilgileriUyariAcikMiOlumsuz()
        {
            return DependencyService.Get<WebServisimiz>().Get_SeferBilgileriUyariAcikMiOlumsuz();
        }
        internal static mo_SonucInt Get_PolisKayit_PopupAcikMiOlumlu()
        {
            return DependencyService.Get<WebServisimiz>().Get_PolisKayit_PopupAcikMiOlumlu();
        }
        internal static mo_SonucInt Get_PolisKayit_PopupAcikMiOlumsuzBasarili()
        {
            return DependencyService.Get<WebServisimiz>().Get_PolisKayit_PopupAcikMiOlumsuzBasarili();
        }
        internal static mo_SonucInt Get_PolisKayit_PopupAcikMiOlumsuzHata()
        {
            return DependencyService.Get<WebServisimiz>().Get_PolisKayit_PopupAcikMiOlumsuzHata();
        }
        #endregion
    }
}
