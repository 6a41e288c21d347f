// Stand-in for the Xamanimation package (not served here): the shake animation and the trigger action that starts it, run with Xamarin.Forms' own TranslateTo.
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Xamanimation
{
    public abstract class AnimationBase
    {
        public VisualElement Target { get; set; }
        public uint Duration { get; set; } = 1000;
        public Easing Easing { get; set; } = Easing.Linear;
        public abstract Task Begin();
    }

    public class ShakeAnimation : AnimationBase
    {
        public override async Task Begin()
        {
            foreach (var x in new double[] { 15, -15, 10, -10, 5, 0 })
                await Target.TranslateTo(x, Target.TranslationY, Duration / 6, Easing);
        }
    }

    public class BeginAnimation : TriggerAction<VisualElement>
    {
        public AnimationBase Animation { get; set; }

        protected override async void Invoke(VisualElement sender) => await Animation.Begin();
    }
}
