// Stand-in for the phone's Xamarin.Forms platform: the main thread the app's work and awaits run
// on, the platform services Xamarin.Forms asks for, and the system resources. It draws nothing
// itself (Ekran.cs turns the page into text).
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Telefon
{
    /// <summary>The phone's main (UI) thread: one queue of work, run in order.</summary>
    public class AnaIsParcacigi : SynchronizationContext
    {
        readonly BlockingCollection<Action> kuyruk = new BlockingCollection<Action>();
        readonly Thread thread;
        int calisan;
        long sonIs = Environment.TickCount64;

        public AnaIsParcacigi()
        {
            thread = new Thread(Dongu) { IsBackground = true, Name = "Ana" };
            thread.Start();
        }

        /// <summary>Runs after each piece of work (the platform's pass over the pages).</summary>
        public Action IsBitti;

        public bool BuThreadMi => Thread.CurrentThread == thread;

        public override void Post(SendOrPostCallback d, object state) => Ekle(() => d(state));

        public override void Send(SendOrPostCallback d, object state)
        {
            if (BuThreadMi) d(state);
            else Calistir(() => d(state));
        }

        public void Ekle(Action is_)
        {
            Interlocked.Exchange(ref sonIs, Environment.TickCount64);
            kuyruk.Add(is_);
        }

        /// <summary>Runs the work on the main thread and waits for it.</summary>
        public void Calistir(Action is_)
        {
            if (BuThreadMi) { is_(); return; }
            var bitti = new TaskCompletionSource<bool>();
            Ekle(() => { try { is_(); bitti.SetResult(true); } catch (Exception e) { bitti.SetException(e); } });
            bitti.Task.GetAwaiter().GetResult();
        }

        /// <summary>Waits until the queue has been empty and idle for the quiet time, so a pending
        /// Task.Delay of the app (at most 300 ms) has come back first.</summary>
        public void Dinlen(int sessizMs = 500, int enCokMs = 30000)
        {
            long bas = Environment.TickCount64;
            while (Environment.TickCount64 - bas < enCokMs)
            {
                if (kuyruk.Count == 0 && Volatile.Read(ref calisan) == 0 && Environment.TickCount64 - Interlocked.Read(ref sonIs) >= sessizMs)
                    return;
                Thread.Sleep(20);
            }
        }

        void Dongu()
        {
            SetSynchronizationContext(this);
            foreach (Action is_ in kuyruk.GetConsumingEnumerable())
            {
                Interlocked.Exchange(ref calisan, 1);
                try { is_(); }
                catch (Exception e) { Console.Error.WriteLine("Hata (ana thread): " + e); }
                finally
                {
                    try { IsBitti?.Invoke(); }
                    catch (Exception e) { Console.Error.WriteLine("Hata (sayfalar): " + e); }
                    Interlocked.Exchange(ref calisan, 0);
                    Interlocked.Exchange(ref sonIs, Environment.TickCount64);
                }
            }
        }
    }

    class PlatformServisleri : IPlatformServices
    {
        readonly AnaIsParcacigi ana;

        public PlatformServisleri(AnaIsParcacigi ana) { this.ana = ana; }

        public bool IsInvokeRequired => !ana.BuThreadMi;
        /// <summary>
        /// Fixed at Light here; on a device Xamarin.Forms gets the theme the system is set to.
        /// </summary>
        public OSAppTheme RequestedTheme => OSAppTheme.Light;
        public string RuntimePlatform => Device.Android;

        public void BeginInvokeOnMainThread(Action action) => ana.Ekle(action);
        public Ticker CreateTicker() => new Saat(ana);
        public Assembly[] GetAssemblies() => AppDomain.CurrentDomain.GetAssemblies();
        public string GetHash(string input) => Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(input)));
        public string GetMD5Hash(string input) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(input)));

        public double GetNamedSize(NamedSize size, Type targetElementType, bool useOldSizes)
        {
            switch (size)
            {
                case NamedSize.Micro: return 10;
                case NamedSize.Small: return 12;
                case NamedSize.Large: return 22;
                case NamedSize.Title: return 24;
                default: return 14;
            }
        }

        /// <summary>
        /// Every named color comes back as Color.Default instead of the platform's color for that
        /// name.
        /// </summary>
        public Color GetNamedColor(string name) => Color.Default;

        public async Task<Stream> GetStreamAsync(Uri uri, CancellationToken cancellationToken)
        {
            using var istemci = new HttpClient();
            return new MemoryStream(await istemci.GetByteArrayAsync(uri, cancellationToken));
        }

        public IIsolatedStorageFile GetUserStoreForApplication() => new Depolama();
        /// <summary>
        /// Device.OpenUri ends here and only prints the address; on a phone it opens the address in
        /// another app.
        /// </summary>
        public void OpenUriAction(Uri uri) => Console.WriteLine("(adres açıldı: " + uri + ")");

        public void StartTimer(TimeSpan interval, Func<bool> callback)
        {
            Timer t = null;
            t = new Timer(_ => ana.Ekle(() => { if (!callback()) t.Dispose(); }), null, interval, interval);
        }

        /// <summary>
        /// Empty, so unlike on a device the app is not closed.
        /// </summary>
        public void QuitApplication() { }

        public SizeRequest GetNativeSize(VisualElement view, double widthConstraint, double heightConstraint)
            => new SizeRequest(new Size(100, 40));
    }

    class Saat : Ticker
    {
        readonly AnaIsParcacigi ana;
        Timer timer;
        public Saat(AnaIsParcacigi ana) { this.ana = ana; }
        protected override void EnableTimer() => timer = new Timer(_ => ana.Ekle(() => SendSignals()), null, 16, 16);
        protected override void DisableTimer() { timer?.Dispose(); timer = null; }
    }

    /// <summary>The app's private storage, a folder under the temporary folder.</summary>
    class Depolama : IIsolatedStorageFile
    {
        static readonly string kok = Path.Combine(Path.GetTempPath(), "otogar-telefon-depo");
        static string Yol(string p) => Path.Combine(kok, p);

        public Task CreateDirectoryAsync(string path) { Directory.CreateDirectory(Yol(path)); return Task.CompletedTask; }
        public Task<bool> GetDirectoryExistsAsync(string path) => Task.FromResult(Directory.Exists(Yol(path)));
        public Task<bool> GetFileExistsAsync(string path) => Task.FromResult(File.Exists(Yol(path)));
        public Task<DateTimeOffset> GetLastWriteTimeAsync(string path) => Task.FromResult(new DateTimeOffset(File.GetLastWriteTimeUtc(Yol(path))));
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access) => OpenFileAsync(path, mode, access, FileShare.Read);
        public Task<Stream> OpenFileAsync(string path, FileMode mode, FileAccess access, FileShare share)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Yol(path)));
            return Task.FromResult<Stream>(new FileStream(Yol(path), mode, access, share));
        }
    }

    class SistemKaynaklari : ISystemResourcesProvider
    {
        public IResourceDictionary GetSystemResources() => new ResourceDictionary();
    }

    class EkranBilgisi : Xamarin.Forms.Internals.DeviceInfo
    {
        public override Size PixelScreenSize => new Size(1080, 1920);
        public override Size ScaledScreenSize => new Size(360, 640);
        public override double ScalingFactor => 3;
    }
}
