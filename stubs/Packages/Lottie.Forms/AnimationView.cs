// Stand-in for the Lottie.Forms package (not served here): an animation view keeping its settings; it plays nothing.
using Xamarin.Forms;

namespace Lottie.Forms
{
    public class AnimationView : View
    {
        public string Animation { get; set; }
        public bool AutoPlay { get; set; }
        public bool Loop { get; set; }
    }
}
