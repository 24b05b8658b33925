/*
 * Loads one trip's record from the web service by its id and shows it as a scrollable stack of
 * framed cards: a status glyph, trip details, three driver cards and an exit-permission card. The
 * constructor stores the id and the status string, then starts Doldur. Doldur shows a loading
 * view, awaits VerileriGetir, and then either builds the cards from the record left in _Veri or
 * shows an error view. VerileriGetir is the only method that replaces _Veri, and it reports
 * failure through its bool result rather than by throwing. The status string only picks the top
 * glyph and its colour; every other value on screen comes from _Veri.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
namespace OtogarSistemiMobil._PolisKontrol
{
    /// <summary>
    /// The page is built entirely in code. Each load creates a new view tree inside Doldur and
    /// replaces Content as a whole instead of updating existing controls.
    /// </summary>
    public class PolisKontrol_SeferBilgileri : ContentPage
    {
        /// <summary>
        /// Trip id passed to the web service in VerileriGetir; it is set once, in the constructor.
        /// </summary>
        int G_SeferId;
        /// <summary>
        /// Status text supplied by the caller. Only the exact values "Olumlu" and "Olumsuz" are
        /// tested, and they only affect the glyph at the top of the page.
        /// </summary>
        string G_Durum = "";
        /// <summary>
        /// Starts as a fresh instance so the labels always have an object to read. VerileriGetir
        /// replaces it with the service record. If the service returns an empty list, the fresh
        /// instance stays in place.
        /// </summary>
        public mo_PolisKontrol_QRSeferBilgileri _Veri = new mo_PolisKontrol_QRSeferBilgileri();
        /// <summary>
        /// Doldur is async void and is not awaited. It runs up to its first real await, which is
        /// the delay inside VerileriGetir, then hands control back. So when the constructor
        /// returns, the loading view is showing and the cards are built later.
        /// </summary>
        public PolisKontrol_SeferBilgileri(int GelenSeferId, string GelenDurum)
        {
            BackgroundColor = Renkler.SayfaArkaGri;
            Title = "Sefer Bilgileri";
            G_SeferId = GelenSeferId;
            G_Durum = GelenDurum;
            // G_SeferId and G_Durum have to be assigned before this call, because Doldur and
            // VerileriGetir read them.
            Doldur();
            // The page is its own binding context. The controls built in Doldur get their text
            // assigned directly, not through bindings.
            BindingContext = this;
        }
        /// <summary>
        /// Builds the whole page. It swaps in the loading view first, waits for VerileriGetir, and
        /// builds the cards only when that returns true; on false it shows the error view instead.
        /// Calling it again rebuilds every control from whatever _Veri then holds.
        /// </summary>
        public async void Doldur()
        {
            // Visible while the request is pending; each branch below replaces it.
            Content = App.PageYukleniyor("Yükleniyor...");
            // True only when the service reported success and its list could be walked. With an
            // empty list this is still true, and the cards are built from the initial _Veri.
            if (await VerileriGetir())
            {           
                // Each value label is prefixed with ": " so that, beside its caption in column 0,
                // it reads as "caption : value". A null field concatenates as empty text, which
                // leaves just ": ".
                Label lblFirma = new Label { Text = ": " + _Veri.FirmaAdi, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start };
                Label lblPlaka = new Label { Text = ": " + _Veri.Plaka, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start };
                Label lblHatCikisYeri = new Label { Text = ": " + _Veri.CikisYeri, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start };
                Label lblHatVarisYeri = new Label { Text = ": " + _Veri.VarisYeri, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start };
                // The format gives a two-digit day and month, a four-digit year, and then 24-hour
                // time, so seven minutes past two in the afternoon shows as "14:07".
                Label lblHareketTarihSaat = new Label { Text = ": " + _Veri.HareketTarihSaat.ToString("dd.MM.yyyy HH:mm"), FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start };

                // Layout shared by every card. Column 0 sizes to its widest caption and column 1
                // takes the remaining width. There are six auto-height rows: one title row plus
                // five caption/value pairs, one definition per row filled below.
                Grid gridSeferBilgileri = new Grid
                {
                    Padding = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                    }
                };
                // Running row index. Each caption/value pair is added at (column, row), and then
                // the counter moves on. Later cards reset it to 0 and reuse it.
                int row = 0;
                gridSeferBilgileri.Children.Add(new Label { Text = $"Sefer Bilgileri", TextColor = Color.Black, FontSize = FontSizelar.Buyuk18, FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                // The title is the child added last, so it sits at index Count() - 1 (Count()
                // comes from System.Linq). Spanning 2 columns gives it the full card width instead
                // of only the caption column.
                Grid.SetColumnSpan(gridSeferBilgileri.Children[gridSeferBilgileri.Children.Count() - 1], 2);
                row++;
                gridSeferBilgileri.Children.Add(new Label { Text = $"Firma", TextColor = Color.Black, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                gridSeferBilgileri.Children.Add(lblFirma, 1, row);
                row++;
                gridSeferBilgileri.Children.Add(new Label { Text = $"Plaka", TextColor = Color.Black, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                gridSeferBilgileri.Children.Add(lblPlaka, 1, row);
                row++;
                gridSeferBilgileri.Children.Add(new Label { Text = $"Çıkış Yeri", TextColor = Color.Black, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                gridSeferBilgileri.Children.Add(lblHatCikisYeri, 1, row);
                row++;
                gridSeferBilgileri.Children.Add(new Label { Text = $"Varış Yeri", TextColor = Color.Black, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                gridSeferBilgileri.Children.Add(lblHatVarisYeri, 1, row);
                row++;
                gridSeferBilgileri.Children.Add(new Label { Text = $"Hareket Zamanı", TextColor = Color.Black, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                gridSeferBilgileri.Children.Add(lblHareketTarihSaat, 1, row);
                row++;

                // Wraps the grid as a card. Every card repeats the same padding, corner radius and
                // shadow settings so they all look alike.
                Frame frameSeferBilgileri = new Frame { Padding = new Thickness(15, 10), CornerRadius = 5, HasShadow = false, Content = gridSeferBilgileri, VerticalOptions = LayoutOptions.Start };

                // Round driver photo, 90 units high, stretched across the width of its row.
                FFCircleImage ImageSofor1 = new FFCircleImage()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 90,
                };
                // With no URL, the generic Ikonlar.Ortak_Adam icon is shown and no tap handler is
                // attached. As a result, only real photos open the full-size viewer.
                if (string.IsNullOrEmpty(_Veri.Sofor1FotoURL))
                    ImageSofor1.Source = Ikonlar.Ortak_Adam;
                else
                {
                    // The URL string is converted implicitly to the image source type that Source
                    // expects.
                    ImageSofor1.Source = _Veri.Sofor1FotoURL;
                    // A tap pushes FotografGoruntule onto the navigation stack with the photo URL
                    // and the driver's name. The lambda reads _Veri at tap time, not when the
                    // handler is created.
                    ImageSofor1.GestureRecognizers.Add(new TapGestureRecognizer()
                    {
                        Command = new Command(async () =>
                        {
                            await Navigation.PushAsync(new FotografGoruntule(_Veri.Sofor1FotoURL, _Veri.Sofor1AdiSoyadi));
                        })
                    });
                }

                // First driver's fields, built the same way as the trip labels.
                Label lblSofor1TCKN = new Label { Text = ": " + _Veri.Sofor1TCKN, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start };
                Label lblSofor1AdiSoyadi = new Label { Text = ": " + _Veri.Sofor1AdiSoyadi, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start };
                Label lblSofor1SurucuBelgesiNo = new Label { Text = ": " + _Veri.Sofor1SurucuBelgesiNo, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start };
                Label lblSofor1SurucuBelgesiVerildigiYer = new Label { Text = ": " + _Veri.Sofor1SurucuBelgesiVerildigiYer, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start };

                // Same two-column layout. Its six rows hold the title, the photo and four
                // caption/value pairs.
                Grid gridSofor1 = new Grid
                {
                    Padding = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                    }
                };
                // The counter still holds 6 from the trip card. Without this reset, the first
                // driver card would start placing children at row 6.
                row = 0;
                // Only this title text differs from the second and third driver cards; the rest of
                // the card has the same shape.
                gridSofor1.Children.Add(new Label { Text = $"Çıkış Alan Şoför Bilgileri", TextColor = Color.Black, FontSize = FontSizelar.Buyuk18, FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                Grid.SetColumnSpan(gridSofor1.Children[gridSofor1.Children.Count() - 1], 2);
                row++;
                // The photo also spans both columns, so it gets the full card width rather than
                // only the narrow caption column.
                gridSofor1.Children.Add(ImageSofor1, 0, row);
                Grid.SetColumnSpan(gridSofor1.Children[gridSofor1.Children.Count() - 1], 2);
                row++;
                gridSofor1.Children.Add(new Label { Text = $"T.C. Kimlik No", TextColor = Color.Black, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                gridSofor1.Children.Add(lblSofor1TCKN, 1, row);
                row++;
                gridSofor1.Children.Add(new Label { Text = $"Adı Soyadı", TextColor = Color.Black, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                gridSofor1.Children.Add(lblSofor1AdiSoyadi, 1, row);
                row++;
                gridSofor1.Children.Add(new Label { Text = $"Sürücü Belge No", TextColor = Color.Black, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                gridSofor1.Children.Add(lblSofor1SurucuBelgesiNo, 1, row);
                row++;
                gridSofor1.Children.Add(new Label { Text = $"Sürücü Belge V. Yer", TextColor = Color.Black, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                gridSofor1.Children.Add(lblSofor1SurucuBelgesiVerildigiYer, 1, row);
                row++;

                // First driver card, added to the page stack further down.
                Frame frameSofor1 = new Frame { Padding = new Thickness(15, 10), CornerRadius = 5, HasShadow = false, Content = gridSofor1, VerticalOptions = LayoutOptions.Start };


                // The second driver card repeats the first card's construction with the Sofor2
                // fields. A change to one driver card normally has to be made in all three.
                FFCircleImage ImageSofor2 = new FFCircleImage()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 90,
                };
                // Same rule as driver 1: an empty or null URL gives the generic icon and no tap
                // handler.
                if (string.IsNullOrEmpty(_Veri.Sofor2FotoURL))
                    ImageSofor2.Source = Ikonlar.Ortak_Adam;
                else
                {
                    ImageSofor2.Source = _Veri.Sofor2FotoURL;
                    ImageSofor2.GestureRecognizers.Add(new TapGestureRecognizer()
                    {
                        Command = new Command(async () =>
                        {
                            // Passes the Sofor2 URL and name, so tapping this photo opens the
                            // second driver's picture.
                            await Navigation.PushAsync(new FotografGoruntule(_Veri.Sofor2FotoURL, _Veri.Sofor2AdiSoyadi));
                        })
                    });
                }

                // Second driver's values, with the same ": " prefix and null handling as the other
                // labels.
                Label lblSofor2TCKN = new Label { Text = ": " + _Veri.Sofor2TCKN, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start };
                Label lblSofor2AdiSoyadi = new Label { Text = ": " + _Veri.Sofor2AdiSoyadi, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start };
                Label lblSofor2SurucuBelgesiNo = new Label { Text = ": " + _Veri.Sofor2SurucuBelgesiNo, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start };
                Label lblSofor2SurucuBelgesiVerildigiYer = new Label { Text = ": " + _Veri.Sofor2SurucuBelgesiVerildigiYer, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start };

                // Six auto rows, matching the title, the photo and four pairs added below.
                Grid gridSofor2 = new Grid
                {
                    Padding = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    }
                };
                // Reset so this card fills from its own first row.
                row = 0;
                gridSofor2.Children.Add(new Label { Text = $"2. Şoför Bilgileri", TextColor = Color.Black, FontSize = FontSizelar.Buyuk18, FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                Grid.SetColumnSpan(gridSofor2.Children[gridSofor2.Children.Count() - 1], 2);
                row++;
                gridSofor2.Children.Add(ImageSofor2, 0, row);
                Grid.SetColumnSpan(gridSofor2.Children[gridSofor2.Children.Count() - 1], 2);
                row++;
                gridSofor2.Children.Add(new Label { Text = $"T.C. Kimlik No", TextColor = Color.Black, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                gridSofor2.Children.Add(lblSofor2TCKN, 1, row);
                row++;
                gridSofor2.Children.Add(new Label { Text = $"Adı Soyadı", TextColor = Color.Black, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                gridSofor2.Children.Add(lblSofor2AdiSoyadi, 1, row);
                row++;
                gridSofor2.Children.Add(new Label { Text = $"Sürücü Belge No", TextColor = Color.Black, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                gridSofor2.Children.Add(lblSofor2SurucuBelgesiNo, 1, row);
                row++;
                gridSofor2.Children.Add(new Label { Text = $"Sürücü Belge V. Yer", TextColor = Color.Black, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                gridSofor2.Children.Add(lblSofor2SurucuBelgesiVerildigiYer, 1, row);
                row++;

                // Second driver card, added to the page stack after the first.
                Frame frameSofor2 = new Frame { Padding = new Thickness(15, 10), CornerRadius = 5, HasShadow = false, Content = gridSofor2, VerticalOptions = LayoutOptions.Start };


                // Third driver card, built with the same pattern from the Sofor3 fields. Like the
                // other two, it is always added to the stack, whatever those fields contain.
                FFCircleImage ImageSofor3 = new FFCircleImage()
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HeightRequest = 90,
                };
                // Empty-URL rule again: generic icon, and no way to open a full-size view.
                if (string.IsNullOrEmpty(_Veri.Sofor3FotoURL))
                    ImageSofor3.Source = Ikonlar.Ortak_Adam;
                else
                {
                    ImageSofor3.Source = _Veri.Sofor3FotoURL;
                    ImageSofor3.GestureRecognizers.Add(new TapGestureRecognizer()
                    {
                        Command = new Command(async () =>
                        {
                            // Opens the third driver's photo with that driver's name.
                            await Navigation.PushAsync(new FotografGoruntule(_Veri.Sofor3FotoURL, _Veri.Sofor3AdiSoyadi));
                        })
                    });
                }

                // Third driver's values, formatted like the rest.
                Label lblSofor3TCKN = new Label { Text = ": " + _Veri.Sofor3TCKN, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start };
                Label lblSofor3AdiSoyadi = new Label { Text = ": " + _Veri.Sofor3AdiSoyadi, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start };
                Label lblSofor3SurucuBelgesiNo = new Label { Text = ": " + _Veri.Sofor3SurucuBelgesiNo, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start };
                Label lblSofor3SurucuBelgesiVerildigiYer = new Label { Text = ": " + _Veri.Sofor3SurucuBelgesiVerildigiYer, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start };

                // Same six-row layout as the other driver cards.
                Grid gridSofor3 = new Grid
                {
                    Padding = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                    }
                };
                // Reset so this card fills from its own first row.
                row = 0;
                gridSofor3.Children.Add(new Label { Text = $"3. Şoför Bilgileri", TextColor = Color.Black, FontSize = FontSizelar.Buyuk18, FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                Grid.SetColumnSpan(gridSofor3.Children[gridSofor3.Children.Count() - 1], 2);
                row++;
                gridSofor3.Children.Add(ImageSofor3, 0, row);
                Grid.SetColumnSpan(gridSofor3.Children[gridSofor3.Children.Count() - 1], 2);
                row++;
                gridSofor3.Children.Add(new Label { Text = $"T.C. Kimlik No", TextColor = Color.Black, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                gridSofor3.Children.Add(lblSofor3TCKN, 1, row);
                row++;
                gridSofor3.Children.Add(new Label { Text = $"Adı Soyadı", TextColor = Color.Black, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                gridSofor3.Children.Add(lblSofor3AdiSoyadi, 1, row);
                row++;
                gridSofor3.Children.Add(new Label { Text = $"Sürücü Belge No", TextColor = Color.Black, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                gridSofor3.Children.Add(lblSofor3SurucuBelgesiNo, 1, row);
                row++;
                gridSofor3.Children.Add(new Label { Text = $"Sürücü Belge V. Yer", TextColor = Color.Black, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                gridSofor3.Children.Add(lblSofor3SurucuBelgesiVerildigiYer, 1, row);
                row++;

                // Third driver card, the last of the three in the stack.
                Frame frameSofor3 = new Frame { Padding = new Thickness(15, 10), CornerRadius = 5, HasShadow = false, Content = gridSofor3, VerticalOptions = LayoutOptions.Start };                


                // Exit-permission values from the same record. The time uses the same
                // day.month.year hour:minute format as the departure time.
                Label lblPKayit_Durumu = new Label { Text = ": " + _Veri.PKayit_Durumu, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start };
                Label lblPKayit_AdiSoyadi = new Label { Text = ": " + _Veri.PKayit_AdiSoyadi, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start };
                Label lblPKayit_TarihSaat = new Label { Text = ": " + _Veri.PKayit_TarihSaat.ToString("dd.MM.yyyy HH:mm"), FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start };

                // Four auto rows: one title row plus three caption/value pairs.
                Grid gridPolis = new Grid
                {
                    Padding = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Auto) },
                        new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) },
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) },
                        new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) }
                    }
                };
                // Reset again, since this grid also starts at its first row.
                row = 0;
                gridPolis.Children.Add(new Label { Text = $"Çıkış İzni Bilgileri", TextColor = Color.Black, FontSize = FontSizelar.Buyuk18, FontAttributes = FontAttributes.Bold, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                Grid.SetColumnSpan(gridPolis.Children[gridPolis.Children.Count() - 1], 2);
                row++;
                gridPolis.Children.Add(new Label { Text = $"Durumu", TextColor = Color.Black, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                gridPolis.Children.Add(lblPKayit_Durumu, 1, row);
                row++;
                gridPolis.Children.Add(new Label { Text = $"Onaylayan", TextColor = Color.Black, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                gridPolis.Children.Add(lblPKayit_AdiSoyadi, 1, row);
                row++;
                gridPolis.Children.Add(new Label { Text = $"Onay Zamanı", TextColor = Color.Black, FontSize = FontSizelar.Buyuk14, VerticalOptions = LayoutOptions.Start, VerticalTextAlignment = TextAlignment.Start }, 0, row);
                gridPolis.Children.Add(lblPKayit_TarihSaat, 1, row);
                row++;

                // Exit-permission card, placed last in the stack.
                Frame framePolis = new Frame { Padding = new Thickness(15, 10), CornerRadius = 5, HasShadow = false, Content = gridPolis, VerticalOptions = LayoutOptions.Start };







                // Status glyph drawn as text in the Fontlar.Fa_Solid icon font. It starts with the
                // same glyph and Renkler.Yesil colour used for "Olumlu", so any other status,
                // including an empty one, shows that default.
                Label lblCikisIzniOnaylandimi = new Label { FontSize = 75, Text = "\uF058", FontFamily = Fontlar.Fa_Solid, Opacity = 0.8, VerticalTextAlignment = TextAlignment.Center, HorizontalTextAlignment = TextAlignment.Center, TextColor = Renkler.Yesil };
                // The string comparison is exact and case-sensitive, so "olumlu" or a value with
                // extra spaces falls through to the default glyph.
                if (G_Durum == "Olumlu")
                {
                    lblCikisIzniOnaylandimi.Text = "\uF058";
                    lblCikisIzniOnaylandimi.TextColor = Renkler.Yesil;
                }
                else if (G_Durum == "Olumsuz")
                {
                    // "Olumsuz" switches to the second glyph and Renkler.Kirmizi.
                    lblCikisIzniOnaylandimi.Text = "\uF057";
                    lblCikisIzniOnaylandimi.TextColor = Renkler.Kirmizi;
                }                            
                // Children appear on screen top to bottom in this order: status glyph, trip card,
                // three driver cards, exit-permission card. All six are always added.
                StackLayout stackOrtak = new StackLayout
                {
                    Padding = 0,
                    Spacing = 10,
                    Children =
                    {                        
                        lblCikisIzniOnaylandimi,
                        frameSeferBilgileri,
                        frameSofor1,
                        frameSofor2,
                        frameSofor3,
                        framePolis
                    },
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Wraps the stack so the page can scroll when the cards together are taller than
                // the visible area.
                ScrollView scrollv = new ScrollView
                {
                    Padding = 10,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    Content = stackOrtak
                };
                // Replaces the loading view with the finished page in one step.
                Content = scrollv;
            }
            else
            {
                // Shown whenever VerileriGetir returns false, either because the service reported
                // failure or because something threw.
                Content = App.PageHata("Sayfa yüklenirken hata oluştu!");
            }
        }
        /// <summary>
        /// Returns true after storing the service record in _Veri. Returns false when the service's
        /// Sonuc is false or when any exception is thrown; it never rethrows, so Doldur only has to
        /// check the bool.
        /// </summary>
        public async Task<bool> VerileriGetir()
        {
            // The short delay makes the method yield before the service call. That yield is what
            // lets Doldur, and with it the constructor, return while the loading view is showing.
            await Task.Delay(200);
            try
            {
                // The service call is not awaited; it runs directly after the delay, using the
                // trip id given to the constructor.
                var Veri = WebServis.Get_PolisKontrol_QRSeferBilgileri(G_SeferId);
                // When the service reports failure, _Veri is left unchanged and the caller shows
                // the error view.
                if (!Veri.Sonuc)
                    return false;

                // Each item is assigned in turn, so with several items only the last one in Liste
                // remains. With an empty list the loop does nothing and _Veri keeps its previous
                // value. A null Liste makes foreach throw, and the catch below turns that into
                // false.
                foreach (var item in Veri.Liste)
                    _Veri = item;

                // Reached after any successful loop, whether or not an item was assigned.
                return true;
            }
            catch (Exception)
            {
                // The exception details are discarded; the caller only sees false and shows its
                // generic error text.
                return false;
            }
        }
    }
}
