/*
 * Defines a periodic job that the Matcha background service runs by calling StartJob once per
 * Interval.
 */
using Zenlano.Configuration;
using Zenlano.Model.Delivery;
using Zenlano.Services.Delivery;
using CynoZa.XamarinForms.Enum;
using CynoZa.XamarinForms.Controls;
using Matcha.BackgroundService;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;

namespace Zenlano.Services.BackgroundServices
{
    public class UpdateLocation : IPeriodicTask
    {
        /// <summary>
        /// Converts the seconds count into Interval, so 30 gives a 30-second period, and keeps the
        /// type that StartJob switches on.
        /// </summary>
        public UpdateLocation(int seconds, TypeBackgroundServices Type, int IdPedido){
            Interval = TimeSpan.FromSeconds(seconds);
            TypeExecute = Type;
        }

        TypeBackgroundServices TypeExecute { get; set; }

        public TimeSpan Interval { get; set; }

        public async Task<bool> StartJob(){

            // The switch has only a default branch, so every TypeBackgroundServices value takes
            // the same path: it awaits a one-button Ok dialog and then returns true.
            switch (TypeExecute)
            {
                default: {
                    await Dialog.DisplayAlert("", "", TypeButton.Ok);
                    break;
                }
            }

            return true;
        }
    }
}
