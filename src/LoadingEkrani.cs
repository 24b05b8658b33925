/*
 * Shows and hides a loading overlay through a platform service fetched from DependencyService as a
 * global instance. Ac also waits 300 ms after showing it.
 */
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace OtogarSistemiMobil
{
    public class LoadingEkrani
    {
        
        public static async Task Ac(string Mesaj = "")
        {
            DependencyService.Get<DS_LoadingYap>(DependencyFetchTarget.GlobalInstance).LoadingAc(Mesaj);
            await Task.Delay(300);
        }
        public static void Kapat()
        {
            DependencyService.Get<DS_LoadingYap>(DependencyFetchTarget.GlobalInstance).LoadingKapat();
        }
    }
}
