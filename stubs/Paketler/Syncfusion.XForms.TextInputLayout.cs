// Stand-in for Syncfusion.XForms.TextInputLayout (no registry here serves it): a hint over an
// input view, with a leading view beside it; both are its content, so the entry stays reachable.
using Xamarin.Forms;

namespace Syncfusion.XForms.TextInputLayout
{
    public enum ContainerType { Filled, Outlined, None }

    public enum ViewPosition { Inside, Outside }

    public class SfTextInputLayout : ContentView
    {
        readonly StackLayout Icerik = new StackLayout { Orientation = StackOrientation.Horizontal };
        View leadingView, inputView;

        public SfTextInputLayout()
        {
            Content = Icerik;
        }

        public string Hint { get; set; }
        public ContainerType ContainerType { get; set; }
        public Color UnfocusedColor { get; set; }
        public bool ReserveSpaceForAssistiveLabels { get; set; }
        public ViewPosition LeadingViewPosition { get; set; }
        public double OutlineCornerRadius { get; set; }

        public View LeadingView
        {
            get { return leadingView; }
            set { leadingView = value; Yerlestir(); }
        }

        public View InputView
        {
            get { return inputView; }
            set { inputView = value; Yerlestir(); }
        }

        void Yerlestir()
        {
            Icerik.Children.Clear();
            if (leadingView != null) Icerik.Children.Add(leadingView);
            if (inputView != null) Icerik.Children.Add(inputView);
        }
    }
}
