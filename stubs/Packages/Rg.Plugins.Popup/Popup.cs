// Stand-in for the Rg.Plugins.Popup package (not served here): a real popup stack, only the members the app calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Contracts;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Pages;

namespace Rg.Plugins.Popup.Pages
{
    public class PopupPage : ContentPage
    {
        public static readonly BindableProperty CloseWhenBackgroundIsClickedProperty = BindableProperty.Create(nameof(CloseWhenBackgroundIsClicked), typeof(bool), typeof(PopupPage), true);
        public bool CloseWhenBackgroundIsClicked { get => (bool)GetValue(CloseWhenBackgroundIsClickedProperty); set => SetValue(CloseWhenBackgroundIsClickedProperty, value); }
        public IPopupAnimation Animation { get; set; }

        protected virtual bool OnBackgroundClicked() => CloseWhenBackgroundIsClicked;

        // What the platform calls on a tap outside the popup's content.
        public async Task SendBackgroundClick()
        {
            if (OnBackgroundClicked()) await Services.PopupNavigation.Instance.RemovePageAsync(this);
        }
    }
}

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions { Center, Bottom }
}

namespace Rg.Plugins.Popup.Animations
{
    public interface IPopupAnimation { }

    public class ScaleAnimation : IPopupAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; }
        public MoveAnimationOptions PositionOut { get; set; }
        public double ScaleIn { get; set; }
        public double ScaleOut { get; set; }
        public uint DurationIn { get; set; }
        public Easing EasingIn { get; set; }
    }
}

namespace Rg.Plugins.Popup.Contracts
{
    public interface IPopupNavigation
    {
        IReadOnlyList<PopupPage> PopupStack { get; }
        Task PushAsync(PopupPage page, bool animate = true);
        Task PopAsync(bool animate = true);
        Task PopAllAsync(bool animate = true);
        Task RemovePageAsync(PopupPage page, bool animate = true);
    }
}

namespace Rg.Plugins.Popup.Services
{
    public static class PopupNavigation
    {
        public static IPopupNavigation Instance { get; } = new Pila();

        class Pila : IPopupNavigation
        {
            readonly List<PopupPage> _pila = new List<PopupPage>();
            public IReadOnlyList<PopupPage> PopupStack => _pila.ToList();

            /// <summary>
            /// animate and the page's Animation are ignored, and no native popup window is made as
            /// in Rg.Plugins.Popup. The page only gets Application.Current as Parent and an
            /// Appearing event.
            /// </summary>
            public Task PushAsync(PopupPage page, bool animate = true)
            {
                if (_pila.Contains(page)) throw new InvalidOperationException("The page has been pushed already.");
                _pila.Add(page);
                page.Parent = Application.Current;
                page.SendAppearing();
                return Task.CompletedTask;
            }

            public Task PopAsync(bool animate = true) => RemovePageAsync(_pila.LastOrDefault() ?? throw new IndexOutOfRangeException("No popup page to pop."));

            public async Task PopAllAsync(bool animate = true)
            {
                while (_pila.Count > 0) await PopAsync();
            }

            public Task RemovePageAsync(PopupPage page, bool animate = true)
            {
                if (!_pila.Remove(page)) throw new InvalidOperationException("The page has not been pushed yet or has been removed already.");
                page.SendDisappearing();
                return Task.CompletedTask;
            }
        }
    }
}
