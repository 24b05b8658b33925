/*
 * Custom Xamarin.Forms controls and views that set their own look in their constructors.
 * Popup_Sonuc_Olumsuz replaces any open popup with a red-icon message card. Its button closes the
 * card and then runs an optional command. EntryNumber adds an integer Value bindable and a
 * digits-only parser. OTPCustomEntry and ListViewLongTap expose public methods that other code
 * calls to raise backspace and long-press notifications, and the two FFImage classes share
 * caching, retry and placeholder settings. Several subclasses add nothing to their base class.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms;

namespace OtogarSistemiMobil
{
    /// <summary>
    /// Error-style message popup: an icon, the message and one full-width button, stacked in three
    /// auto-height rows inside a white rounded card.
    /// </summary>
    public class Popup_Sonuc_Olumsuz : PopupPage
    {
        Command ButonKomut;

        public Popup_Sonuc_Olumsuz(string Mesaj, string ButonYazi, Command GelenButonKomut = null)
        {
            // Any popup already showing is dismissed first, so this one replaces it; the pop is
            // started but not awaited, so it may still be running while this page is built.
            if (PopupNavigation.Instance.PopupStack.Count > 0)
                PopupNavigation.Instance.PopAsync();

            // Optional; when null the button only closes the popup.
            ButonKomut = GelenButonKomut;

            Label Lbl_Ikon = new Label { FontSize = 75, Text = "", FontFamily = Fontlar.Fa_Solid, TextColor = Renkler.Kirmizi, Opacity = .8, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center };
            Label Lbl_Mesaj = new Label { Text = Mesaj, TextColor = Renkler.Siyah, Opacity = .8, FontSize = FontSizelar.Buyuk16, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center };
            Button Btn_Tamam = new Button { Text = ButonYazi, FontSize = FontSizelar.Buyuk16, FontFamily = Fontlar.univers, TextColor = Color.White, BackgroundColor = Renkler.Mavi, HeightRequest = 40, CornerRadius = 20, HorizontalOptions = LayoutOptions.FillAndExpand };
            Btn_Tamam.Clicked += BtnTamam_Clicked;

            Grid _Grid = new Grid
            {
                Padding = new Thickness(25, 25, 25, 15),
                RowSpacing = 15,
                BackgroundColor = Renkler.Transparent,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1,GridUnitType.Star) },
                },
                RowDefinitions =
                {
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                }
            };

            _Grid.Children.Add(Lbl_Ikon, 0, 0);
            _Grid.Children.Add(Lbl_Mesaj, 0, 1);
            // Row order is icon, message, button, and each row sizes to its content.
            _Grid.Children.Add(Btn_Tamam, 0, 2);

            Frame frame = new Frame
            {
                BackgroundColor = Color.White,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Padding = 0,
                Content = _Grid,
                HasShadow = false,
                CornerRadius = 10,
                IsClippedToBounds = true
            };

            Content = frame;
            // Page padding keeps the card 30 units from the screen edges.
            Padding = 30;
        }

        /// <summary>
        /// Closes the top popup, then runs ButonKomut only after that pop has finished and only if
        /// CanExecute(null) allows it. When the popup stack is already empty nothing happens, so
        /// the command is not run either.
        /// </summary>
        async void BtnTamam_Clicked(object sender, EventArgs e)
        {
            if (PopupNavigation.Instance.PopupStack.Count > 0)
            {
                await PopupNavigation.Instance.PopAsync();
                if (ButonKomut != null)
                    if (ButonKomut.CanExecute(null))
                        ButonKomut.Execute(null);
            }
        }
    }

    public class ListViewNoScroll : ListView
    {
        public ListViewNoScroll()
        {

        }
    }

    /// <summary>
    /// Entry whose OnBackspacePressed raises OnBackspace; nothing in this class calls that method,
    /// so whatever detects the key must call it.
    /// </summary>
    public class OTPCustomEntry : Entry
    {
        public delegate void BackspaceEventHandler(object sender, EventArgs e);

        public event BackspaceEventHandler OnBackspace;

        public void OnBackspacePressed()
        {
            // Handlers always receive null for both sender and args, so they cannot tell from the
            // arguments which entry fired and must capture it themselves.
            if (OnBackspace != null)
                OnBackspace(null, null);
        }
    }

    public class EntryNumber : Entry
    {
        /// <summary>
        /// Integer value with default 0, bound one-way; nothing in this class sets it from the
        /// text.
        /// </summary>
        public static readonly BindableProperty ValueProperty = BindableProperty.Create("Value", typeof(int), typeof(EntryNumber), 0, BindingMode.OneWay, null, null, null, null, null);
        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }
        /// <summary>
        /// Builds an int from the digit characters only. It walks from the last character to the
        /// first and gives each digit the next power of ten. Example: for "a1b2" it adds 2 at power
        /// 1, skips 'b', then adds 1 at power 10, returning 12. Signs, separators and letters are
        /// dropped, so "-5" gives 5 and "1.5" gives 15; null, empty or digitless input gives 0.
        /// </summary>
        public static int DumbParse(string input)
        {
            if (input == null) return 0;
            int output = 0;
            int powers = 1;

            for (int i = input.Length - 1; i >= 0; i--)
            {
                if (Char.IsDigit(input[i]))
                {
                    var number = input[i] - '0';
                    output += (number) * (powers);
                    powers *= 10;
                }
            }
            return output;
        }

        /// <summary>
        /// Set to true by the constructor; nothing in this class reads it.
        /// </summary>
        public bool ShouldReactToTextChanges { get; set; }
        public EntryNumber() : base()
        {
            ShouldReactToTextChanges = true;
        }
    }

    public class OzelViewCell : ViewCell
    {
        public OzelViewCell()
        {
        }
    }

    public class Picker_Cizgisiz : Picker
    {
        public static readonly BindableProperty YatayProperty = BindableProperty.Create("HorizontalTextAlignment", typeof(TextAlignment), typeof(Picker_Cizgisiz), null, BindingMode.OneWay, null, null, null, null, null);
        public TextAlignment HorizontalTextAlignment
        {
            get { return (TextAlignment)GetValue(YatayProperty); }
            set { SetValue(YatayProperty, value); }
        }
    }

    public class Picker_Ortala : Picker
    {
        public Picker_Ortala()
        {

        }
    }

    public class DatePickerCizgisiz : DatePicker
    {
        public static readonly BindableProperty EnterTextProperty = BindableProperty.Create("Placeholder", typeof(string), typeof(DatePickerCizgisiz), null, BindingMode.OneWay, null, null, null, null, null);
        public string Placeholder { get; set; }
        public DatePickerCizgisiz()
        {

        }
    }

    public class CustomEntry : Entry
    {
        public CustomEntry()
        {

        }
    }

    public class EntryCizgisiz : Entry
    {
        public EntryCizgisiz()
        {

        }
    }

    public class CustomEditor : Editor
    {
        public CustomEditor()
        {

        }
    }

    public class CustomWebView : WebView
    {
        public CustomWebView()
        {

        }
    }

    /// <summary>
    /// Card frame with no padding, 10-unit rounded corners and a white background. Clipping cuts
    /// content to the rounded corners, and the shadow setting depends on platform.
    /// </summary>
    public class Kart : Frame
    {
        public Kart()
            : base()
        {
            Padding = 0;
            CornerRadius = 10;
            BackgroundColor = Renkler.Beyaz;
            HasShadow = YF.OnPlatformumuz(false, true);
            IsClippedToBounds = true;
        }
    }

    /// <summary>
    /// Circular cached image: results stay in cache for 365 days and are decoded at the view's
    /// size. Failed loads are retried twice, 750 ms apart, and the app icon shows while loading and
    /// on error.
    /// </summary>
    public class FFCircleImage : FFImageLoading.Forms.CachedImage
    {
        public FFCircleImage()
        {
            CacheDuration = TimeSpan.FromDays(365);
            DownsampleToViewSize = true;
            RetryCount = 2;
            RetryDelay = 750;
            BitmapOptimizations = false;
            ErrorPlaceholder = Ikonlar.icon;
            LoadingPlaceholder = Ikonlar.icon;
            // This circle transformation is the only difference from FFImage; assigning a new list
            // to Transformations elsewhere drops it.
            Transformations = new System.Collections.Generic.List<FFImageLoading.Work.ITransformation> { new FFImageLoading.Transformations.CircleTransformation() };
        }
    }

    /// <summary>
    /// Same cache, retry and placeholder settings as FFCircleImage, without the circle crop.
    /// </summary>
    public class FFImage : FFImageLoading.Forms.CachedImage
    {
        public FFImage()
        {
            CacheDuration = TimeSpan.FromDays(365);
            DownsampleToViewSize = true;
            RetryCount = 2;
            RetryDelay = 750;
            BitmapOptimizations = false;
            LoadingPlaceholder = Ikonlar.icon;
            ErrorPlaceholder = Ikonlar.icon;
        }
    }

    /// <summary>
    /// Search bar preset with a fixed placeholder, black text and cancel button, a 40-unit height
    /// and a 5-unit top margin.
    /// </summary>
    public class SearchBarOzel : SearchBar
    {
        public SearchBarOzel()
        {
            Placeholder = "Aramak için yazınız...";
            PlaceholderColor = Renkler.AcikGriYazi;
            TextColor = Renkler.Siyah;
            CancelButtonColor = Renkler.Siyah;
            HeightRequest = 40;
            FontSize = FontSizelar.Orta;
            Margin = new Thickness(0, 5, 0, 0);
        }
    }

    public class ListViewLongTap : ListView
    {
        /// <summary>
        /// A public delegate field, not an event, so any code can assign, replace or invoke it
        /// directly; assigning with = drops handlers added before.
        /// </summary>
        public EventHandler LongPressed;

        /// <summary>
        /// Forwards sender and args unchanged; nothing happens when no handler is set.
        /// </summary>
        public void LongPress(object sender, EventArgs e)
        {
            if (LongPressed != null)
                LongPressed(sender, e);
        }

        public ListViewLongTap()
        {

        }
    }

    /// <summary>
    /// Small column cell: a bold value label on top and, when a title is given, the title label
    /// beneath it, both centred in dark grey.
    /// </summary>
    public class SutunView : ContentView
    {
        public SutunView(string Baslik, string Veri)
        {
            // Dark text on the light grey background.
            BackgroundColor = Renkler.AcikGri;

            Label Lbl_Icerik = new Label { Text = Veri, FontSize = FontSizelar.Buyuk14, FontFamily = YF.OnPlatformumuz("AvenirNextCondensed-Bold", "sans-serif-condensed"), FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, TextColor = Renkler.KoyuGriYazi };
            Label Lbl_Baslik = new Label { Text = Baslik, FontSize = FontSizelar.Orta, FontFamily = YF.OnPlatformumuz("AvenirNextCondensed-Bold", "sans-serif-condensed"), VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Center, TextColor = Renkler.KoyuGriYazi };

            StackLayout _sl = new StackLayout
            {
                Padding = 5,
                Spacing = 0,
                Orientation = StackOrientation.Vertical,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Children = { Lbl_Icerik }
            };

            // A null or empty title leaves only the value in the column; Lbl_Baslik is created
            // either way but is not added.
            if (!string.IsNullOrEmpty(Baslik))
                _sl.Children.Add(Lbl_Baslik);

            Content = _sl;
        }
    }
}
