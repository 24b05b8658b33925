/*
 * Declares the service contract the app calls, grouped into regions for startup, user account,
 * per-role QR scanning, admin reports and settings. Every member is synchronous and returns a
 * result wrapper rather than a bare value: mo_SonucListe<T> for rows, or mo_SonucInt, mo_SonucBool
 * and mo_SonucString for single values. Being an interface, it holds no state and enforces no call
 * order of its own.
 */
using System;
using Xamarin.Forms;

namespace OtogarSistemiMobil
{
    public interface WebServisimiz
    {
        #region AÇILIŞ

        mo_SonucListe<mo_iOSGiris> Get_iOSGirisDoldur();

        mo_SonucListe<mo_AndroidGiris> Get_AndroidGirisDoldur();

        mo_SonucListe<mo_AcilisAyar> Get_AcilisAyarDoldur();

        /// <summary>
        /// Returns an int result; Set_LogMobil below takes an int LogId together with the same kind
        /// of Token string.
        /// </summary>
        mo_SonucInt Insert_LogMobilGiris(string Platform, string Token, string Versiyon, string MarkaModel, string PlatformVersiyon);

        mo_SonucBool Set_LogMobil(int LogId, string Token);

        #endregion

        #region Kullanıcı Bilgileri

        /// <summary>
        /// The phone number is the only user key in this contract; lookup and login both take it as
        /// a string.
        /// </summary>
        mo_SonucListe<mo_KullaniciBilgileri> Get_KullaniciBilgileriniGetir(string TelefonNo);

        mo_SonucString Get_KullaniciGirisYap(string TelefonNo, string Sifre);

        mo_SonucBool Set_SifreDegistir(string EskiSifre, string YeniSifre);

        mo_SonucBool Set_ProfilGuncelle(string Adi, string Soyadi, string EPosta);

        #endregion

        #region DERNEK KALİTE PERSONELİ

        mo_SonucBool Insert_Dernek_QRKodOkut(string QRKod);

        mo_SonucListe<mo_Dernek_QROkutulanlar> Get_Dernek_BugunOkuttugumQRKodlar();

        #endregion

        #region POLİS KAYIT PERSONELİ

        mo_SonucBool Insert_PolisKayit_QRKodOkut(string QRKod);

        mo_SonucListe<mo_PolisKayit_QROkutulanlar> Get_PolisKayit_BugunOkuttugumQRKodlar();

        mo_SonucListe<mo_PolisKayit_CikisIzniBekleyenSeferler> Get_PolisKayit_CikisIzniBekleyenSeferler();

        #endregion

        #region POLİS KONTROL PERSONELİ

        /// <summary>
        /// Unlike the Dernek and PolisKayit QR inserts, which return bool results, this one returns
        /// an int result.
        /// </summary>
        mo_SonucInt Insert_PolisKontrol_QRKodOkut(string QRKod);

        mo_SonucListe<mo_PolisKontrol_QRSeferBilgileri> Get_PolisKontrol_QRSeferBilgileri(int SeferId);

        mo_SonucListe<mo_PolisKontrol_QROkutulanlar> Get_PolisKontrol_BugunOkuttugumQRKodlar();

        mo_SonucListe<mo_PolisKontrol_CikisDenetimiBekleyenSeferler> Get_PolisKontrol_CikisDenetimiBekleyenler();

        #endregion

        #region ADMİN RAPOR

        /// <summary>
        /// Range reports take start and end DateTime values; the yearly reports take a plain int
        /// Yil instead.
        /// </summary>
        mo_SonucListe<mo_Admin_Rapor_Firma> Get_Admin_Rapor_Firma(DateTime BaslangicTarihi, DateTime BitisTarihi);

        mo_SonucListe<mo_Admin_Rapor_Personel> Get_Admin_Rapor_Personel(DateTime BaslangicTarihi, DateTime BitisTarihi);

        mo_SonucListe<mo_Admin_Rapor_YillikSeferSayisi> Get_Admin_Rapor_YillikSeferSayisi(int Yil);

        mo_SonucListe<mo_Admin_Rapor_YillikDenetimSayisi> Get_Admin_Rapor_YillikDenetimSayisi(int Yil);

        mo_SonucListe<mo_Admin_Rapor_FirmaGelir> Get_Admin_Rapor_FirmaGelir(DateTime BaslangicTarihi, DateTime BitisTarihi);

        mo_SonucListe<mo_Admin_Rapor_YillikGelir> Get_Admin_Rapor_YillikGelir(int Yil);

        #endregion

        #region AYARLAR

        /// <summary>
        /// Each settings getter takes no arguments and returns its value as an int result, not a
        /// bool.
        /// </summary>
        mo_SonucInt Get_SeferBilgileriYonlendirmeAcikMiOlumlu();

        mo_SonucInt Get_SeferBilgileriYonlendirmeAcikMiOlumsuz();

        mo_SonucInt Get_SeferBilgileriUyariAcikMiOlumsuz();

        mo_SonucInt Get_PolisKayit_PopupAcikMiOlumlu();

        mo_SonucInt Get_PolisKayit_PopupAcikMiOlumsuzBasarili();

        mo_SonucInt Get_PolisKayit_PopupAcikMiOlumsuzHata();

        #endregion
    }
}
