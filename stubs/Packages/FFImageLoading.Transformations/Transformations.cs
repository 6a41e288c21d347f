// Stand-in for the FFImageLoading.Transformations package (not served here): the transformations as plain objects holding their settings.
using FFImageLoading.Forms;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation { }

    public class RoundedTransformation : ITransformation
    {
        public double Radius { get; set; }
        public double CropWidthRatio { get; set; }
        public double CropHeightRatio { get; set; }
    }
}
