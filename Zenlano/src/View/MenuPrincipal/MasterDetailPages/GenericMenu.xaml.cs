/*
 * Shows a side menu whose Detail navigation page becomes the shared navigator for the app,
 * published through App.Navigator and QuadatroNavigation. The page is built with the view model
 * attached. On each appearance it calls App.LoadingPage(false, ...) and, when built with logea
 * true, asks the view model to validate the login. Picking a menu entry closes the flyout and
 * creates the page named by the entry's Layout through reflection. It then navigates to that page,
 * or shows an error alert if the page cannot be created.
 */
using CynoZa.XamarinForms.Navigation;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System;
using CynoZa.XamarinForms.Enum;
using CynoZa.XamarinForms.Controls;

using Zenlano.Configuration;
using Zenlano.ViewModel;
using Zenlano.ViewModel.MenuPrincipal.MasterDetailPages;

namespace Zenlano.View.MenuPrincipal.MasterDetailPages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GenericMenu : MasterDetailPage
    {
        int count;
        /// <summary>
        /// Counts the appearances that ran login validation.
        /// </summary>
        int carga;
        bool GeneraLogeo;

        public GenericMenu(bool logea = false)
        {
            GeneraLogeo = logea;
            InitializeComponent();

            NavigationPage.SetHasNavigationBar(this, false);
            this.BindingContext = new VM_GenericMenu();
            
            // The cast requires the XAML Detail to be a NavigationPage, otherwise the constructor
            // throws InvalidCastException.
            App.Navigator = (NavigationPage)this.Detail;
            QuadatroNavigation.QuadatroNavigationPage = (NavigationPage)this.Detail;
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            await App.LoadingPage(false, "Cargando..");
            // OnAppearing can fire more than once, and nothing here stops validation from running
            // on every appearance.
            if (GeneraLogeo)
            {
                (this.BindingContext as VM_GenericMenu).ValidaLogeo();
                carga++;
            }
        }
        async void ListSub_ItemTapped(object sender, ItemTappedEventArgs e)
        {
        }

        async void SelectedMenu(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection raises SelectedItemChanged again with a null item, which the
            // menu != null check below turns into a no-op.
            ListView list = (ListView)sender; list.SelectedItem = null;
            
            this.IsPresented = false;
            Zenlano.Model.ESE_MenuApp menu = (Zenlano.Model.ESE_MenuApp)e.SelectedItem;

            try
            {
                if(menu!=null&&menu.Layout!=null)
                {
                    try
                    {
                        
                        // Layout is a type name relative to Zenlano.View; an unknown name makes
                        // Type.GetType return null, and the resulting exception is caught below
                        // and shown as the not-found alert.
                        menu.Page = (Page)Activator.CreateInstance(Type.GetType("Zenlano.View." + menu.Layout));
                        // The payment flag is reset only after the card page was created
                        // successfully.
                        if(menu.Abreviatura== "TARJETAS")
                        {
                            AppConfig.MetodoaPagoRealizado = false;
                        }
                    }
                    catch(Exception)
                    {
                        // Clears any page left from an earlier tap so a failed creation shows the
                        // alert instead of reopening it.
                        menu.Page = null;
                        //Lo ignoro
                    }

                    if (menu.Page!=null)
                    {
                        new QuadatroNavigation().Go(menu.Page, null);
                    }
                    else 
                    {
                        await Dialog.DisplayAlert(Mensajes.msjError, "No se encuentra esta pagina o esta en construcción", TypeButton.OnlyOk);
                    }         
                }               
                
            }
            catch (Exception x)
            {
                await Dialog.DisplayAlert(Mensajes.msjError, x.Message, TypeButton.OnlyOk);
            }
        }
    }
}
