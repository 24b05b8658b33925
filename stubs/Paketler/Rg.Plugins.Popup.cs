// Stand-in for Rg.Plugins.Popup (no registry here serves it): pop-up pages on a real stack of
// open pop-ups, drawn by the platform over the current page.
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
    }
}

namespace Rg.Plugins.Popup.Services
{
    public class PopupNavigation
    {
        public static PopupNavigation Instance { get; } = new PopupNavigation();

        readonly List<PopupPage> yigin = new List<PopupPage>();

        public IReadOnlyList<PopupPage> PopupStack => yigin;

        /// <summary>
        /// The animate argument is ignored here, so no page animation runs, unlike
        /// Rg.Plugins.Popup, which plays the page's animation when the argument is true.
        /// </summary>
        public Task PushAsync(PopupPage page, bool animate = true)
        {
            yigin.Add(page);
            page.Parent = Application.Current;
            page.SendAppearing();
            return Task.CompletedTask;
        }

        public Task PopAsync(bool animate = true)
        {
            if (yigin.Count == 0)
                throw new System.IndexOutOfRangeException("No Page in PopupStack");

            PopupPage page = yigin[yigin.Count - 1];
            yigin.RemoveAt(yigin.Count - 1);
            page.SendDisappearing();
            page.Parent = null;
            return Task.CompletedTask;
        }
    }
}

namespace Rg.Plugins.Popup.Extensions
{
    public static class NavigationExtension
    {
        public static Task PushPopupAsync(this INavigation sender, PopupPage page, bool animate = true)
        {
            return PopupNavigation.Instance.PushAsync(page, animate);
        }
    }
}
