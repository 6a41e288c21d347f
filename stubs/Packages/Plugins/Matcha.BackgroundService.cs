// Stand-in for the Matcha.BackgroundService package (not served here): registered periodic tasks run on Device.StartTimer while the service is started.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Matcha.BackgroundService
{
    public interface IPeriodicTask
    {
        TimeSpan Interval { get; set; }
        Task<bool> StartJob();
    }

    public static class BackgroundAggregatorService
    {
        static readonly Dictionary<Type, IPeriodicTask> tareas = new Dictionary<Type, IPeriodicTask>();
        static int vuelta;
        static bool iniciado;

        public static void Add(Func<IPeriodicTask> crear)
        {
            var tarea = crear();
            tareas[tarea.GetType()] = tarea;
            if (iniciado) Programar(tarea, vuelta);
        }

        public static void StartBackgroundService()
        {
            if (iniciado) return;
            iniciado = true;
            vuelta++;
            foreach (var tarea in tareas.Values) Programar(tarea, vuelta);
        }

        public static void StopBackgroundService()
        {
            iniciado = false;
            vuelta++;
        }

        static void Programar(IPeriodicTask tarea, int v) => Device.StartTimer(tarea.Interval, () =>
        {
            if (v == vuelta && tareas.ContainsValue(tarea)) Ejecutar(tarea, v);
            return false;
        });

        static async void Ejecutar(IPeriodicTask tarea, int v)
        {
            if (await tarea.StartJob()) Programar(tarea, v);
        }
    }
}
