/*
 * Shows a popup page that closes itself when its close handler runs, removing this page from the
 * popup navigation stack.
 */
using Rg.Plugins.Popup.Animations;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Forms.Xaml;

namespace Zenlano.View.Login.PopupPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PP_TEST
    {
        public PP_TEST()
        {
            InitializeComponent();
        }

        async void btnCloseModal(object sender, EventArgs e)
        {
            // Passing true animates the removal.
            await PopupNavigation.Instance.RemovePageAsync(this, true);
        }
    }
}
