// Stand-in for Xamarin.Essentials: the served netstandard build throws on every call the app
// makes, because the phone supplies these. Here they are device state that the phone stand-in
// and tests set (connected and granted by default), and preferences kept in a file whose path
// the variable OTOGAR_TERCIHLER gives (default: ~/.otogarsistemimobil/tercihler.txt). Secure
// storage stands in for the phone's keystore: a second file beside it ("….guvenli"), not encrypted.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public class ConnectivityChangedEventArgs : EventArgs
    {
        public ConnectivityChangedEventArgs(NetworkAccess access) { NetworkAccess = access; }
        public NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess { get; private set; } = NetworkAccess.Internet;

        public static event EventHandler<ConnectivityChangedEventArgs> ConnectivityChanged;

        /// <summary>The device's connection changes (set by the phone stand-in).</summary>
        public static void Degistir(NetworkAccess access)
        {
            NetworkAccess = access;
            ConnectivityChanged?.Invoke(null, new ConnectivityChangedEventArgs(access));
        }
    }

    public static class Preferences
    {
        static readonly object kilit = new object();

        public static string Dosya =>
            Environment.GetEnvironmentVariable("OTOGAR_TERCIHLER") is string yol && yol.Length > 0
                ? yol
                : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".otogarsistemimobil", "tercihler.txt");

        public static string Get(string key, string defaultValue)
        {
            return Oku(Dosya).TryGetValue(key, out string deger) ? deger : defaultValue;
        }

        public static void Set(string key, string value)
        {
            // Here a null value is stored as an empty string, so a later Get returns that empty
            // string instead of the default. Xamarin.Essentials instead removes the key when Set
            // is given null.
            Degistir(Dosya, hepsi => hepsi[key] = value ?? "");
        }

        public static void Remove(string key)
        {
            Degistir(Dosya, hepsi => hepsi.Remove(key));
        }

        internal static Dictionary<string, string> Oku(string dosya)
        {
            var hepsi = new Dictionary<string, string>();
            lock (kilit)
            {
                if (!File.Exists(dosya))
                    return hepsi;
                foreach (string satir in File.ReadAllLines(dosya))
                {
                    int i = satir.IndexOf('=');
                    if (i > 0)
                        hepsi[Uri.UnescapeDataString(satir.Substring(0, i))] = Uri.UnescapeDataString(satir.Substring(i + 1));
                }
            }
            return hepsi;
        }

        internal static void Degistir(string dosya, Action<Dictionary<string, string>> degisiklik)
        {
            lock (kilit)
            {
                var hepsi = Oku(dosya);
                degisiklik(hepsi);
                Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(dosya)));
                File.WriteAllLines(dosya, hepsi.Select(x => Uri.EscapeDataString(x.Key) + "=" + Uri.EscapeDataString(x.Value)));
            }
        }
    }

    public static class SecureStorage
    {
        static string Dosya => Preferences.Dosya + ".guvenli";

        public static Task<string> GetAsync(string key)
        {
            return Task.FromResult(Preferences.Oku(Dosya).TryGetValue(key, out string deger) ? deger : null);
        }

        public static Task SetAsync(string key, string value)
        {
            if (value == null) throw new ArgumentNullException(nameof(value));
            Preferences.Degistir(Dosya, hepsi => hepsi[key] = value);
            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            bool vardi = false;
            Preferences.Degistir(Dosya, hepsi => vardi = hepsi.Remove(key));
            return vardi;
        }
    }

    public static class DeviceInfo
    {
        public static string Manufacturer { get; set; } = "Telefon stand-in";
        public static string Model { get; set; } = Environment.OSVersion.Platform.ToString();
        public static Version Version { get; set; } = Environment.OSVersion.Version;
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted }

    public static class Permissions
    {
        public abstract class BasePermission { }
        public class Camera : BasePermission { }
        public class StorageRead : BasePermission { }
        public class StorageWrite : BasePermission { }
        public class LocationAlways : BasePermission { }
        public class LocationWhenInUse : BasePermission { }
        public class Photos : BasePermission { }

        static readonly Dictionary<Type, PermissionStatus> durumlar = new Dictionary<Type, PermissionStatus>();

        /// <summary>The user grants or refuses a permission (set by the phone stand-in).</summary>
        public static void Ayarla<T>(PermissionStatus status) where T : BasePermission
        {
            durumlar[typeof(T)] = status;
        }

        public static Task<PermissionStatus> CheckStatusAsync<T>() where T : BasePermission, new()
        {
            return Task.FromResult(durumlar.TryGetValue(typeof(T), out var s) ? s : PermissionStatus.Granted);
        }

        public static Task<PermissionStatus> RequestAsync<T>() where T : BasePermission, new()
        {
            // This returns the recorded status without asking anyone. Xamarin.Essentials shows the
            // system permission prompt when the user has not yet decided.
            return CheckStatusAsync<T>();
        }
    }

    public static class AppInfo
    {
        /// <summary>Raised when the app asks for its settings screen; the phone stand-in shows it.</summary>
        public static event Action AyarlarAcildi;

        public static void ShowSettingsUI()
        {
            AyarlarAcildi?.Invoke();
        }
    }
}
