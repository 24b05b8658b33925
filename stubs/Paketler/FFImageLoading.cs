// Stand-in for Xamarin.FFImageLoading(.Forms/.Transformations) (no registry here serves them):
// an image view with the cache, retry and placeholder settings; loading is the platform's part.
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace FFImageLoading.Work
{
    public interface ITransformation
    {
        string Key { get; }
    }
}

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : FFImageLoading.Work.ITransformation
    {
        public string Key => "CircleTransformation";
    }
}

namespace FFImageLoading.Forms
{
    public class CachedImage : Image
    {
        public TimeSpan? CacheDuration { get; set; }
        public bool DownsampleToViewSize { get; set; }
        public int RetryCount { get; set; }
        public int RetryDelay { get; set; }
        public bool? BitmapOptimizations { get; set; }
        public ImageSource ErrorPlaceholder { get; set; }
        public ImageSource LoadingPlaceholder { get; set; }
        public List<FFImageLoading.Work.ITransformation> Transformations { get; set; } = new List<FFImageLoading.Work.ITransformation>();
    }
}
