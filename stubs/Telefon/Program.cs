// Stand-in for the phone: `dotnet run --project stubs/Telefon`, then one command a line (README).
using System;

namespace Telefon
{
    static class Program
    {
        static void Main(string[] args)
        {
            Console.OutputEncoding = System.Text.Encoding.UTF8;
            Console.WriteLine(Cihaz.Baslat(agAcik: Array.IndexOf(args, "--ag-kapali") < 0));
            string satir;
            while ((satir = Console.ReadLine()) != null && satir.Trim() != "cikis")
            {
                Console.WriteLine("> " + satir);
                Console.WriteLine(Cihaz.Komut(satir));
            }
        }
    }
}
