using System;
using System.IO;
using Telefon;
using Xamarin.Essentials;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OtogarSistemiMobil.Tests
{
    /// <summary>Drives the app on the phone stand-in, as a user does, with fresh preferences.</summary>
    public abstract class Telefonla
    {
        protected string Ekran;

        protected Telefonla()
        {
            Environment.SetEnvironmentVariable("OTOGAR_TERCIHLER", Path.Combine(Path.GetTempPath(), "otogar-test-" + Guid.NewGuid().ToString("N") + ".txt"));
            Connectivity.Degistir(NetworkAccess.Internet);
            Permissions.Ayarla<Permissions.Camera>(PermissionStatus.Granted);
        }

        protected string Baslat(bool agAcik = true)
        {
            Connectivity.Degistir(agAcik ? NetworkAccess.Internet : NetworkAccess.None);
            return Ekran = Cihaz.Baslat();
        }

        protected string K(params string[] komutlar)
        {
            foreach (string k in komutlar)
                Ekran = Cihaz.Komut(k);
            return Ekran;
        }
    }
}
