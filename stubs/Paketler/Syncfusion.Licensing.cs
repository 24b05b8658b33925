// Stand-in for Syncfusion.Licensing (no registry here serves it): keeps the key it is given.
// It makes no key and checks none; nothing here treats a key as a licence.
namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static string Anahtar { get; private set; }

        public static void RegisterLicense(string licenseKey)
        {
            Anahtar = licenseKey;
        }
    }
}
