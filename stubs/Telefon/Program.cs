// Stand-in for the phone: `dotnet run --project stubs/Telefon`, then one command a line (README).
using System;

namespace Telefon
{
    static class Program
    {
        static void Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            foreach (string a in args)
                if (a == "--ag-kapali")
                    Xamarin.Essentials.Connectivity.Degistir(Xamarin.Essentials.NetworkAccess.None);

            Console.WriteLine(Cihaz.Baslat());
            string satir;
            while ((satir = Console.ReadLine()) != null && satir.Trim() != "cikis")
            {
                Console.WriteLine("> " + satir);
                Console.WriteLine(Cihaz.Komut(satir));
            }
        }
    }
}
