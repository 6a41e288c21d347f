// Stand-in for the FFImageLoading.Forms package (not served here): a cached image is a plain Image keeping the settings the app gives it.
using System.Collections.Generic;
using Xamarin.Forms;

namespace FFImageLoading.Forms
{
    public enum CacheType { Memory }

    public interface ITransformation { }

    public class CachedImage : Image
    {
        public ImageSource LoadingPlaceholder { get; set; }
        public ImageSource ErrorPlaceholder { get; set; }
        public CacheType CacheType { get; set; }
        public List<ITransformation> Transformations { get; set; } = new List<ITransformation>();
    }
}
