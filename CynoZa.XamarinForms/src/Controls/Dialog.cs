/*
 * Shows a modal alert on the main page and then runs the caller's actions for the button that was
 * pressed. The two-button types go through the confirmation overload of DisplayAlert, which
 * returns which button was chosen. Every other type shows a single button whose caption TextoBoton
 * picks. The result decides which callbacks run, and positive callbacks run in order:
 * methodPositive first, then onTouchButton2.
 */
using System;
using System.Threading.Tasks;
using CynoZa.XamarinForms.Enum;
using Xamarin.Forms;

namespace CynoZa.XamarinForms.Controls
{
    /// <summary>
    /// Alerta modal sobre la página actual. El botón positivo ejecuta methodPositive
    /// (y onTouchButton2, el segundo botón de un diálogo de dos); el negativo, methodNegative.
    /// La tarea termina después de ejecutar la acción del botón pulsado.
    /// </summary>
    public static class Dialog
    {
        public static async Task DisplayAlert(string title, string message, TypeButton typeButton, Action methodPositive = null, Action methodNegative = null, Action onTouchButton2 = null)
        {
            var pagina = Application.Current.MainPage;
            // Starts as true so that single-button alerts, which return no choice, still count as
            // positive and run methodPositive after they are dismissed.
            bool positivo = true;
            switch (typeButton)
            {
                case TypeButton.OkCancel: positivo = await pagina.DisplayAlert(title, message, "Ok", "Cancelar"); break;
                case TypeButton.YesNo:
                case TypeButton.SiNo: positivo = await pagina.DisplayAlert(title, message, "Sí", "No"); break;
                case TypeButton.SiCancelar: positivo = await pagina.DisplayAlert(title, message, "Sí", "Cancelar"); break;
                case TypeButton.AceptarCancelar: positivo = await pagina.DisplayAlert(title, message, "Aceptar", "Cancelar"); break;
                // This covers every type not listed above. For example, Warning shows one
                // "Aceptar" button.
                default: await pagina.DisplayAlert(title, message, TextoBoton(typeButton)); break;
            }
            if (positivo)
            {
                methodPositive?.Invoke();
                onTouchButton2?.Invoke();
            }
            else
                methodNegative?.Invoke();
        }

        /// <summary>
        /// Only single-button types reach this switch. Any type without its own case falls to
        /// "Aceptar".
        /// </summary>
        private static string TextoBoton(TypeButton typeButton)
        {
            switch (typeButton)
            {
                case TypeButton.Ok: case TypeButton.OnlyOk: return "Ok";
                case TypeButton.Cancel: return "Cancelar";
                case TypeButton.Yes: return "Sí";
                case TypeButton.Refresh: case TypeButton.AceptarSimpleReintentar: return "Reintentar";
                default: return "Aceptar";
            }
        }
    }
}
