/*
 * Builds the profile tab: a header with the user's photo, or a placeholder glyph, beside their
 * name and phone number, then two tappable action lists. The labels and photo come from App's
 * global user fields when the page is built, and a static action lets other code refresh the name
 * and phone later. Each list's tap handler matches the row title to decide whether to push a page
 * or to confirm and log out. When the phone number equals one fixed value, the header, the upper
 * list's items and the logout row are left out, so only the help row shows.
 */
using Rg.Plugins.Popup.Services;
using System;
using System.Collections.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace OtogarSistemiMobil
{
	public class Tab_Profil : ContentPage
	{
		FFCircleImage imgFoto;
		Label lblFoto;
		Label lbl_IsimSoyisim;
		Label lbl_TelefonNo;
		StackLayout stck_Bilgi;
		StackLayout stck;

		/// <summary>
		/// Source for the upper list; for the fixed phone number it stays empty, so that list
		/// renders with no rows.
		/// </summary>
		public ObservableCollection<ModelObjectimiz> _Listemiz { get; set; }
		public ObservableCollection<ModelObjectimiz> _Listemiz2 { get; set; }
		ListViewNoScroll LV_ListView;
		ListViewNoScroll LV_ListView2;

		/// <summary>
		/// Set by each constructor call, so it points at the refresh method of the most recently
		/// built page and is null until the first one exists.
		/// </summary>
		public static System.Action act_ProfilBilgileriniYenile;

		public Tab_Profil()
		{
			YFios.SetIPhoneSafeArea(this); BackgroundColor = Renkler.SayfaArkaGri;
			act_ProfilBilgileriniYenile  = ProfilBilgileriniYenile;

			// The photo view is always created but is only added to the header when a photo URL is
			// present.
			imgFoto = new FFCircleImage() { Source = App.Global_FotoURL, HeightRequest = 70 };
			lblFoto = new Label { Text = "\uf2bd", FontSize = 70, FontFamily = Fontlar.Fa_Solid, Opacity = 0.4, TextColor = Color.Black };
			lbl_IsimSoyisim = new Label { Text = App.Global_Adi + " " + App.Global_Soyadi, FontSize = FontSizelar.Buyuk18, FontFamily = Fontlar.universBold, TextColor = Color.Black };
			lbl_TelefonNo = new Label { Text = App.Global_TelefonNo, FontSize = 15, Opacity = 0.4, FontFamily = Fontlar.univers, TextColor = Color.Black };
			stck_Bilgi = new StackLayout { Children = { lbl_IsimSoyisim, lbl_TelefonNo }, Padding = 0, Spacing = 1, VerticalOptions = LayoutOptions.Center };
			stck = new StackLayout { Orientation = StackOrientation.Horizontal, HorizontalOptions = LayoutOptions.Center, Padding = new Thickness(5, 15, 5, 5), Spacing = 12 };
			// Either the circular photo or the placeholder glyph goes first in the horizontal
			// header, never both, followed by the name and phone stack.
			if (!string.IsNullOrEmpty(App.Global_FotoURL))
			{
				stck.Children.Add(imgFoto); stck.Children.Add(stck_Bilgi);
			}
			else
			{
				stck.Children.Add(lblFoto); stck.Children.Add(stck_Bilgi);
			}

			// This is an exact string comparison; any other value, including null or empty, gets
			// the full menu.
			if (App.Global_TelefonNo == "5999999999")
			{
				_Listemiz = new ObservableCollection<ModelObjectimiz>();
				_Listemiz2 = new ObservableCollection<ModelObjectimiz>();
                _Listemiz2.Add(new ModelObjectimiz { Baslik = "Yardım", Icon = "\uf128" });
            }
            else
			{
				_Listemiz = new ObservableCollection<ModelObjectimiz>();
				_Listemiz.Add(new ModelObjectimiz { Baslik = "Profil Güncelle", Icon = "\uf007" });
				_Listemiz.Add(new ModelObjectimiz { Baslik = "Şifre Değiştir", Icon = "\uf023" });

				_Listemiz2 = new ObservableCollection<ModelObjectimiz>();
				_Listemiz2.Add(new ModelObjectimiz { Baslik = "Yardım", Icon = "\uf128" });
				_Listemiz2.Add(new ModelObjectimiz { Baslik = "Güvenli Çıkış Yap", Icon = "\uf2f5" });
			}

			// Both lists share one cell template and a fixed 50-unit row height. The cells bind
			// "Icon" and "Baslik" by name, so the ModelObjectimiz property names must match those
			// bindings.
			LV_ListView = new ListViewNoScroll { ItemTemplate = new DataTemplate(typeof(CustomViewCell)), RowHeight = 50, ItemsSource = _Listemiz, VerticalOptions = LayoutOptions.Start };
			LV_ListView.ItemTapped += LV_ListView_ItemTapped;
			LV_ListView2 = new ListViewNoScroll { ItemTemplate = new DataTemplate(typeof(CustomViewCell)), RowHeight = 50, ItemsSource = _Listemiz2, VerticalOptions = LayoutOptions.Start };
			LV_ListView2.ItemTapped += LV_ListView2_ItemTapped;

			StackLayout stck_Master = new StackLayout();
			// On platforms other than Android and iOS, the StackLayout keeps its default spacing
			// and padding. Only the upper list gets the custom separator colour, and only on iOS.
			if (Device.RuntimePlatform == Device.Android)
			{
				stck_Master.Spacing = 16;
				stck_Master.Padding = new Thickness(8, 16);
			}
			else if (Device.RuntimePlatform == Device.iOS)
			{
				stck_Master.Spacing = 30;
				stck_Master.Padding = new Thickness(0, 30, 0, 16);
				LV_ListView.SeparatorColor = Color.FromHex("#C8C7CC");
			}
			if (App.Global_TelefonNo == "5999999999")
			{
				stck_Master.Children.Add(LV_ListView);
				stck_Master.Children.Add(LV_ListView2);
			}
			else
			{
				stck_Master.Children.Add(stck);
				stck_Master.Children.Add(LV_ListView);
				stck_Master.Children.Add(LV_ListView2);
			}
			// Wrapping everything in a ScrollView makes the header and both lists scroll together
			// as one page.
			Content = new ScrollView { Content = stck_Master };
		}

		/// <summary>
		/// Each row is a rounded blue square holding the white icon glyph in an auto-width column,
		/// with the title filling the remaining star-width column.
		/// </summary>
		class CustomViewCell : ViewCell
		{
			public CustomViewCell()
			{
				Grid grid = new Grid { ColumnSpacing = 16, Padding = new Thickness(16, 8), VerticalOptions = LayoutOptions.CenterAndExpand };
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
				grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

				Label icon = new Label { FontFamily = Fontlar.Fa_Solid, TextColor = Color.White, HorizontalOptions = LayoutOptions.Center, VerticalOptions = LayoutOptions.Center, FontSize = 15 };
				icon.SetBinding(Label.TextProperty, new Binding("Icon"));
				Frame ff_side = new Frame { CornerRadius = 7, HeightRequest = 27, WidthRequest = 27, BackgroundColor = Renkler.Mavi, Padding = new Thickness(3, 3, 3, 3), HasShadow = YF.OnPlatformumuz(false, true), Content = icon, VerticalOptions = LayoutOptions.Center };
				Label label = new Label { FontSize = 15, VerticalOptions = LayoutOptions.Center, FontFamily = Fontlar.univers };
				label.SetBinding(Label.TextProperty, new Binding("Baslik"));
				grid.Children.Add(ff_side, 0, 0);
				grid.Children.Add(label, 1, 0);
				StackLayout a = new StackLayout();
				a.Children.Add(grid);
				View = a;
			}
		}

		public class CardView : Frame
		{
			/// <summary>
			/// Padding is zeroed on every platform; on iOS the shadow, border and background are
			/// also cleared.
			/// </summary>
			public CardView()
			{
				Padding = 0;
				if (Device.RuntimePlatform == Device.iOS)
				{
					HasShadow = false;
					BorderColor = Color.Transparent;
					BackgroundColor = Color.Transparent;
				}
			}
		}

		public class ModelObjectimiz : ModelObject
		{
			public string Baslik { get; set; }
			public string Icon { get; set; }
		}

		/// <summary>
		/// Re-reads only the name and phone globals; the photo and the menu chosen at construction
		/// are not rebuilt.
		/// </summary>
		public void ProfilBilgileriniYenile()
		{
			lbl_IsimSoyisim.Text = App.Global_Adi + " " + App.Global_Soyadi;
			lbl_TelefonNo.Text = App.Global_TelefonNo;
		}

		async void LV_ListView_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			// The tapped row is read from SelectedItem and the selection is then cleared, which
			// removes the highlight so the same row can be tapped again.
			ModelObjectimiz tm = LV_ListView.SelectedItem as ModelObjectimiz;
			LV_ListView.SelectedItem = null;
			// Rows are dispatched by comparing titles to the exact strings used when the list was
			// filled, so renaming a row means changing both places.
			if (tm.Baslik == "Profil Güncelle")
			{
				await Navigation.PushAsync(new ProfilGuncelle());
			}
			else if (tm.Baslik == "Şifre Değiştir")
			{
				await Navigation.PushAsync(new SifreDegistir());
			}
		}

		async void LV_ListView2_ItemTapped(object sender, ItemTappedEventArgs e)
		{
			ModelObjectimiz tm = LV_ListView2.SelectedItem as ModelObjectimiz;
			LV_ListView2.SelectedItem = null;
			if (tm.Baslik == "Yardım")
			{
				await Navigation.PushAsync(new Yardim());
			}
			else if (tm.Baslik == "Güvenli Çıkış Yap")
			{
				// App.CikisYap runs only when the user picks the first button; the second button
				// closes the alert with no effect.
				bool answer = await DisplayAlert("", $"Çıkış yapmak istediğinize emin misiniz?", "Evet", "Vazgeç");
				if (answer)
				{
					App.CikisYap(true, "");
				}
			}
		}
	}
}
