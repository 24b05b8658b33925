/*
 * Shows a success popup with an icon, a message and one button whose text the caller chooses. On
 * construction it starts popping whatever popup is already on top of the Rg.Plugins.Popup stack,
 * without awaiting it. When the button is pressed, it awaits popping the top of the stack and only
 * then runs the optional command.
 */
using System;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace OtogarSistemiMobil
{
    public class Popup_Sonuc_Olumlu : PopupPage
    {
        /// <summary>
        /// Optional command run after the pop; when it is null, the button only closes the popup.
        /// </summary>
        Command ButonKomut = null;
        public Popup_Sonuc_Olumlu(string Mesaj, string ButonYazi, Command GelenButonKomut = null)
        {
            // If any popup is showing, the top one starts closing. The call is not awaited, so
            // construction continues while that popup animates out.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                PopupNavigation.Instance.PopAsync(true);
            }

            ButonKomut = GelenButonKomut;
            // Icon glyph from the Fa_Solid font, drawn at size 75 in green at 80% opacity.
            Label Lbl_Ikon = new Label() { FontSize = 75, Text = "\uF058", FontFamily = Fontlar.Fa_Solid, TextColor = Renkler.Yesil, Opacity = 0.8, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center };
            Label Lbl_Mesaj = new Label() { Text = Mesaj, TextColor = Renkler.Siyah, Opacity = 0.8, FontSize = FontSizelar.Buyuk16, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center };

            Button BtnTamam = new Button()
            {
                Text = ButonYazi,
                FontSize = FontSizelar.Buyuk16,
                FontFamily = Fontlar.univers,
                TextColor = Color.White,
                BackgroundColor = Renkler.Mavi,
                HeightRequest = 40,
                CornerRadius = 20,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            BtnTamam.Clicked += BtnTamam_Clicked;

            Grid Grid1 = new Grid()
            {
                Padding = new Thickness(25, 25, 25, 15),
                RowSpacing = 15,
                BackgroundColor = Renkler.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) }
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                },
                Children =
                {
                    {Lbl_Ikon,0,0 },
                    {Lbl_Mesaj,0,1 },
                    {BtnTamam,0,2 }
                }
            };

            // The white frame is centered vertically and clips the grid to its rounded corners.
            // The page padding of 30 keeps it away from the screen edges.
            Frame Frame1 = new Frame()
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Content = Grid1,
                HasShadow = false,
                CornerRadius = 10,
                IsClippedToBounds = true
            };
            this.Content = Frame1;
            this.Padding = new Thickness(30, 30);
        }

        private async void BtnTamam_Clicked(object sender, EventArgs e)
        {
            // When the popup stack is empty, nothing is popped and the command does not run.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync(true);
                // The command receives null as its parameter and runs only once the pop has
                // finished.
                if (ButonKomut != null && ButonKomut.CanExecute(null))
                {
                    ButonKomut.Execute(null);
                }
            }
        }
    }
}
