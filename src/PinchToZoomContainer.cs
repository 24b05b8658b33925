using System;
using Xamarin.Forms;

namespace OtogarSistemiMobil
{
    /// <summary>
    /// Scales its Content about the pinch point while a pinch goes on, and keeps the scaled
    /// content inside the container's bounds.
    /// </summary>
    public class PinchToZoomContainer : ContentView
    {
        double AnlikOlcek = 1;
        double BaslangicOlcek = 1;
        double xOffset = 0;
        double yOffset = 0;

        public PinchToZoomContainer()
        {
            PinchGestureRecognizer pinch = new PinchGestureRecognizer();
            pinch.PinchUpdated += OnPinchUpdated;
            GestureRecognizers.Add(pinch);
        }

        void OnPinchUpdated(object sender, PinchGestureUpdatedEventArgs e)
        {
            if (e.Status == GestureStatus.Started)
            {
                BaslangicOlcek = Content.Scale;
                Content.AnchorX = 0;
                Content.AnchorY = 0;
            }
            if (e.Status == GestureStatus.Running)
            {
                AnlikOlcek += (e.Scale - 1) * BaslangicOlcek;
                AnlikOlcek = Math.Max(1, AnlikOlcek);

                // The pinch point in the content's coordinates, kept under the fingers as it scales.
                double renderedX = Content.X + xOffset;
                double deltaX = renderedX / Width;
                double deltaWidth = Width / (Content.Width * BaslangicOlcek);
                double originX = (e.ScaleOrigin.X - deltaX) * deltaWidth;

                double renderedY = Content.Y + yOffset;
                double deltaY = renderedY / Height;
                double deltaHeight = Height / (Content.Height * BaslangicOlcek);
                double originY = (e.ScaleOrigin.Y - deltaY) * deltaHeight;

                double targetX = xOffset - (originX * Content.Width) * (AnlikOlcek - BaslangicOlcek);
                double targetY = yOffset - (originY * Content.Height) * (AnlikOlcek - BaslangicOlcek);

                // Clamped so no edge of the scaled content comes inside the container.
                Content.TranslationX = Math.Min(0, Math.Max(targetX, -Content.Width * (AnlikOlcek - 1)));
                Content.TranslationY = Math.Min(0, Math.Max(targetY, -Content.Height * (AnlikOlcek - 1)));
                Content.Scale = AnlikOlcek;
            }
            if (e.Status == GestureStatus.Completed)
            {
                xOffset = Content.TranslationX;
                yOffset = Content.TranslationY;
            }
        }
    }
}
