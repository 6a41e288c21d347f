// Stand-in for the XF.Material package (not served here): its controls as plain Xamarin.Forms views, dialogs through the current page and the popup stack.
using System;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using XF.Material.Forms.UI.Dialogs.Configurations;

namespace XF.Material.Forms
{
    public static class Material
    {
        /// <summary>
        /// Does nothing here, while XF.Material's Init sets the library up for the given
        /// application before its controls are used.
        /// </summary>
        public static void Init(Application app) { }
    }
}

namespace XF.Material.Forms.UI
{
    public enum MaterialTextFieldInputType { Default, Plain, Text, Numeric, NumericPassword, Password, Email, Telephone }

    public class MaterialTextField : ContentView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text), typeof(string), typeof(MaterialTextField), null, BindingMode.TwoWay);
        public static readonly BindableProperty HasErrorProperty = BindableProperty.Create(nameof(HasError), typeof(bool), typeof(MaterialTextField));
        public static readonly BindableProperty ErrorTextProperty = BindableProperty.Create(nameof(ErrorText), typeof(string), typeof(MaterialTextField));
        readonly Entry _entry = new Entry();
        readonly Label _error = new Label { FontSize = 12 };
        MaterialTextFieldInputType _tipo;

        public MaterialTextField()
        {
            _entry.SetBinding(Entry.TextProperty, new Binding(nameof(Text), BindingMode.TwoWay, source: this));
            _error.SetBinding(Label.TextProperty, new Binding(nameof(ErrorText), source: this));
            _error.SetBinding(IsVisibleProperty, new Binding(nameof(HasError), source: this));
            _entry.Completed += (s, e) => Completed?.Invoke(this, e);
            Content = new StackLayout { Spacing = 0, Children = { _entry, _error } };
        }

        public event EventHandler Completed;
        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public bool HasError { get => (bool)GetValue(HasErrorProperty); set => SetValue(HasErrorProperty, value); }
        public string ErrorText { get => (string)GetValue(ErrorTextProperty); set => SetValue(ErrorTextProperty, value); }
        public string Placeholder { get => _entry.Placeholder; set => _entry.Placeholder = value; }
        public Color PlaceholderColor { get => _entry.PlaceholderColor; set => _entry.PlaceholderColor = value; }
        public Color TextColor { get => _entry.TextColor; set => _entry.TextColor = value; }
        public Color ErrorColor { get => _error.TextColor; set => _error.TextColor = value; }
        public int MaxLength { get => _entry.MaxLength; set => _entry.MaxLength = value; }
        public ReturnType ReturnType { get => _entry.ReturnType; set => _entry.ReturnType = value; }
        public MaterialTextFieldInputType InputType
        {
            get => _tipo;
            set
            {
                _tipo = value;
                _entry.IsPassword = value == MaterialTextFieldInputType.Password || value == MaterialTextFieldInputType.NumericPassword;
                _entry.Keyboard = value switch
                {
                    MaterialTextFieldInputType.Email => Keyboard.Email,
                    MaterialTextFieldInputType.Numeric or MaterialTextFieldInputType.NumericPassword => Keyboard.Numeric,
                    MaterialTextFieldInputType.Telephone => Keyboard.Telephone,
                    MaterialTextFieldInputType.Text => Keyboard.Text,
                    MaterialTextFieldInputType.Plain => Keyboard.Plain,
                    _ => Keyboard.Default
                };
            }
        }
        /// <summary>
        /// These settings are only stored and change nothing on screen, while XF.Material draws the
        /// icon, underline, tint, floating placeholder and length counter from them.
        /// </summary>
        public ImageSource LeadingIcon { get; set; }
        public Color LeadingIconTintColor { get; set; }
        public Color UnderlineColor { get; set; }
        public Color TintColor { get; set; }
        public Color FloatingPlaceholderColor { get; set; }
        public bool IsMaxLengthCounterVisible { get; set; }
        public bool ShouldAnimateUnderline { get; set; }
        public bool AlwaysShowUnderline { get; set; }
        public Thickness HorizontalPadding { get; set; }

        public new bool Focus() => _entry.Focus();
    }

    public class MaterialSwitch : Switch
    {
        public static readonly BindableProperty IsActivatedProperty = BindableProperty.Create(nameof(IsActivated), typeof(bool), typeof(MaterialSwitch), false, BindingMode.TwoWay);
        public MaterialSwitch() => SetBinding(IsToggledProperty, new Binding(nameof(IsActivated), BindingMode.TwoWay, source: this));
        public bool IsActivated { get => (bool)GetValue(IsActivatedProperty); set => SetValue(IsActivatedProperty, value); }
        public Color ActiveThumbColor { get => ThumbColor; set => ThumbColor = value; }
        public Color ActiveTrackColor { get => OnColor; set => OnColor = value; }
        /// <summary>
        /// Only stored: the off state keeps the Switch's own colours, unlike XF.Material.
        /// </summary>
        public Color InactiveThumbColor { get; set; }
        public Color InactiveTrackColor { get; set; }
    }

    public class MaterialCard : Frame
    {
        /// <summary>
        /// Only stored, so no shadow depth is drawn as XF.Material does.
        /// </summary>
        public int Elevation { get; set; }
    }

    public class MaterialButton : Button
    {
        /// <summary>
        /// Only stored, so no shadow depth is drawn as XF.Material does.
        /// </summary>
        public int Elevation { get; set; }
        public bool AllCaps { get => TextTransform == TextTransform.Uppercase; set => TextTransform = value ? TextTransform.Uppercase : TextTransform.None; }
    }

    /// <summary>
    /// Only a Label here, without the chip shape XF.Material draws.
    /// </summary>
    public class MaterialChip : Label { }
}

namespace XF.Material.Forms.UI.Dialogs
{
    public interface IMaterialModalPage
    {
        Task DismissAsync();
    }

    public interface IMaterialDialog
    {
        Task<IMaterialModalPage> LoadingDialogAsync(string message, MaterialLoadingDialogConfiguration configuration);
        Task<string> InputAsync(string title, string message, string inputText, string inputPlaceholder, string confirmingText, string dismissiveText, MaterialInputDialogConfiguration configuration);
    }

    public class MaterialDialog : IMaterialDialog
    {
        public static IMaterialDialog Instance { get; } = new MaterialDialog();

        public async Task<IMaterialModalPage> LoadingDialogAsync(string message, MaterialLoadingDialogConfiguration configuration)
        {
            var dialogo = new Cargando(message, configuration?.TintColor ?? Color.Default);
            await PopupNavigation.Instance.PushAsync(dialogo);
            return dialogo;
        }

        /// <summary>
        /// Shown as the current page's platform prompt, not a Material dialog, so TintColor and
        /// InputPlaceholderColor are ignored. An InputMaxLength of -1 means no limit for
        /// DisplayPromptAsync.
        /// </summary>
        public Task<string> InputAsync(string title, string message, string inputText, string inputPlaceholder, string confirmingText, string dismissiveText, MaterialInputDialogConfiguration configuration)
            => PaginaActual().DisplayPromptAsync(title, message, confirmingText, dismissiveText, inputPlaceholder, configuration?.InputMaxLength ?? -1, initialValue: inputText);

        // The page the user sees: the top modal page, else the main page, down through flyout details and navigation stacks.
        static Page PaginaActual()
        {
            var p = Application.Current.MainPage;
            p = p.Navigation.ModalStack.LastOrDefault() ?? p;
            while (p is FlyoutPage || p is NavigationPage) p = p is FlyoutPage f ? f.Detail : ((NavigationPage)p).CurrentPage;
            return p;
        }

        class Cargando : PopupPage, IMaterialModalPage
        {
            public Cargando(string mensaje, Color color)
            {
                CloseWhenBackgroundIsClicked = false;
                Content = new StackLayout { VerticalOptions = LayoutOptions.Center, Children = { new ActivityIndicator { IsRunning = true, Color = color }, new Label { Text = mensaje, HorizontalOptions = LayoutOptions.Center } } };
            }

            // A PopAllAsync may have closed it already.
            public async Task DismissAsync()
            {
                if (PopupNavigation.Instance.PopupStack.Contains(this)) await PopupNavigation.Instance.RemovePageAsync(this);
            }
        }
    }
}

namespace XF.Material.Forms.UI.Dialogs.Configurations
{
    public class MaterialLoadingDialogConfiguration
    {
        public Color TintColor { get; set; }
    }

    public class MaterialInputDialogConfiguration
    {
        public Color TintColor { get; set; }
        public Color InputPlaceholderColor { get; set; }
        public int InputMaxLength { get; set; } = -1;
    }
}
