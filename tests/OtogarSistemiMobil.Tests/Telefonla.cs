using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using Telefon;
using Xamarin.Essentials;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace OtogarSistemiMobil.Tests
{
    /// <summary>
    /// Drives the app on the phone stand-in, as a user does, with fresh preferences; the web
    /// service stand-in runs in its own process on a free loopback port with the test's seed.
    /// </summary>
    public abstract class Telefonla : IDisposable
    {
        protected string Ekran;
        Process sunucu;

        protected Telefonla()
        {
            Environment.SetEnvironmentVariable("OTOGAR_TERCIHLER", Path.Combine(Path.GetTempPath(), "otogar-test-" + Guid.NewGuid().ToString("N") + ".txt"));
            Permissions.Ayarla<Permissions.Camera>(PermissionStatus.Granted);
            Permissions.Ayarla<Permissions.StorageRead>(PermissionStatus.Granted);
        }

        /// <summary>Starts the web service stand-in with the shipped seed, changed as the test says.</summary>
        protected void SunucuBaslat(Action<JsonObject> degistir = null)
        {
            var veri = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "veri.json"))).AsObject();
            degistir?.Invoke(veri);
            string yol = Path.Combine(Path.GetTempPath(), "otogar-veri-" + Guid.NewGuid().ToString("N") + ".json");
            File.WriteAllText(yol, veri.ToJsonString());

            var dinleyici = new TcpListener(IPAddress.Loopback, 0);
            dinleyici.Start();
            string adres = "http://127.0.0.1:" + ((IPEndPoint)dinleyici.LocalEndpoint).Port;
            dinleyici.Stop();
            Environment.SetEnvironmentVariable(WebServisIstemcisi.AdresDegiskeni, adres);

            var psi = new ProcessStartInfo("dotnet") { RedirectStandardOutput = true, UseShellExecute = false };
            psi.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Sunucu.dll"));
            psi.ArgumentList.Add("--veri");
            psi.ArgumentList.Add(yol);
            psi.Environment[WebServisIstemcisi.AdresDegiskeni] = adres;
            sunucu = Process.Start(psi);
            var hazir = sunucu.StandardOutput.ReadLineAsync();
            Assert.True(hazir.Wait(TimeSpan.FromSeconds(30)) && hazir.Result?.StartsWith("Sunucu hazır") == true, "web service stand-in did not start");
        }

        protected string Baslat(bool agAcik = true)
        {
            return Ekran = Cihaz.Baslat(agAcik);
        }

        /// <summary>Starts with the shipped seed and logs in with that phone number.</summary>
        protected string GirisYap(string telefonNo, string sifre = "1234")
        {
            SunucuBaslat();
            Baslat();
            return K("yaz 1 " + telefonNo, "yaz 2 " + sifre, "bas Giriş Yap");
        }

        protected string K(params string[] komutlar)
        {
            foreach (string k in komutlar)
                Ekran = Cihaz.Komut(k);
            return Ekran;
        }

        public void Dispose()
        {
            if (sunucu != null && !sunucu.HasExited)
                sunucu.Kill(true);
        }
    }
}
