/*
 * Checks and requests runtime permissions through the Plugin.Permissions CrossPermissions API, and
 * offers to open the app settings when access is refused. SolicitarPermiso first checks the
 * current status and, if it is not granted, hands off to CheckPermissions. CheckPermissions then
 * requests the permission, or, for a denied permission on iOS, only offers the settings. Both
 * methods return the last status they obtained. Opening settings never changes the returned value,
 * so callers must check again after the user comes back.
 */
using System;
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Xamarin.Forms;

namespace Zenlano.Assistant.Utils
{
    public class Permissions
    {
        /// <summary>
        /// Checks for permission
        /// </summary>
        /// <param name="permission">Permission to be checked</param>
        /// <returns>Returns the status of the permission</returns>
        public static async Task<PermissionStatus> CheckPermissions(Permission permission)
        {
            // A Granted status skips every prompt and is returned as it is.
            var permissionStatus = await CrossPermissions.Current.CheckPermissionStatusAsync(permission);

            var forceAlert = false;
            // On iOS this branch does not request again; it only offers a jump to Settings and
            // returns the denied status.
            if (permissionStatus == PermissionStatus.Denied)
            {
                //Es necesario que ingrese a los ajustes del dispositivo para activar el permiso
                if (Device.RuntimePlatform == Device.iOS)
                {
                    var title = $"Permiso de {permission}";
                    var question = $"Para usar este complemento, se requiere el permiso {permission}." +
                        $"Por favor, vaya a Configuración y active {permission} para la aplicación.";
                    var positive = "Configuración";
                    var negative = "Quizas mas tarde";
                    // With no application or main page the alert task is null, and the method
                    // returns without prompting.
                    var task = Application.Current?.MainPage?.DisplayAlert(title, question, positive, negative);
                    if (task == null)
                        return permissionStatus;

                    var result = await task;
                    if (result)
                        CrossPermissions.Current.OpenAppSettings();

                    return permissionStatus;
                }
                // On other platforms a denial falls through to the request below.
                forceAlert = true;
            }

            if (forceAlert || permissionStatus != PermissionStatus.Granted)
            {
                var request = await CrossPermissions.Current.RequestPermissionsAsync(permission);
                // If the plugin's result has no entry for this permission, the status from the
                // earlier check is returned unchanged.
                if (!request.ContainsKey(permission))
                    return permissionStatus;

                // The requested status replaces the checked one, so a Granted answer is returned
                // without any alert.
                permissionStatus = request[permission];
                if (request[permission] != PermissionStatus.Granted)
                {
                    permissionStatus = request[permission];
                    var title = $"Permiso de {permission}";
                    var question = $"El uso de este complemento requiere permiso de {permission}.";
                    var positive = "Configuración";
                    var negative = "Quizas mas tarde";
                    // Any refusal, not only Denied, leads to this prompt. Choosing the positive
                    // button opens settings, but the refused status is still returned.
                    var task = Application.Current?.MainPage?.DisplayAlert(title, question, positive, negative);
                    if (task == null)
                        return permissionStatus;

                    var result = await task;
                    if (result)
                        CrossPermissions.Current.OpenAppSettings();

                    return permissionStatus;
                }
            }
            return permissionStatus;
        }

        /// <summary>
        /// Solicitar Permiso segun el servicio 
        /// </summary>
        public static async Task<PermissionStatus> SolicitarPermiso(Permission permission)
        {
            // Unknown stays as the result for permissions not listed in the switch.
            var status = PermissionStatus.Unknown;

            switch (permission)
            {
                // Each case checks exactly the permission it matches, so only the listed
                // permissions are checked here.
                case Permission.Calendar:
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Calendar);
                    break;
                case Permission.Camera:
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Camera);
                    break;
                case Permission.Contacts:
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Contacts);
                    break;
                case Permission.Microphone:
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Microphone);
                    break;
                case Permission.Location:
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Location);
                    break;
                case Permission.Phone:
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Phone);
                    break;
                case Permission.Photos:
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Photos);
                    break;
                case Permission.Reminders:
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Reminders);
                    break;
                case Permission.Sensors:
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Sensors);
                    break;
                case Permission.Sms:
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Sms);
                    break;
                case Permission.Storage:
                    status = await CrossPermissions.Current.CheckPermissionStatusAsync(Permission.Storage);
                    break;
                default:
                    // An unlisted permission opens the app settings instead of being checked. Its
                    // status stays Unknown, the second switch has no matching case, and Unknown is
                    // returned.
                    CrossPermissions.Current.OpenAppSettings();
                    break;
            }

            // Only a status that is not granted goes on to CheckPermissions, which may prompt or
            // request.
            if (status != PermissionStatus.Granted)
            {
                switch (permission)
                {
                    case Permission.Calendar:
                        status = await CheckPermissions(Permission.Calendar);
                        break;
                    case Permission.Camera:
                        status = await CheckPermissions(Permission.Camera);
                        break;
                    case Permission.Contacts:
                        status = await CheckPermissions(Permission.Contacts);
                        break;
                    case Permission.Location:
                        status = await CheckPermissions(Permission.Location);
                        break;
                    case Permission.Microphone:
                        status = await CheckPermissions(Permission.Microphone);
                        break;
                    case Permission.Phone:
                        status = await CheckPermissions(Permission.Phone);
                        break;
                    case Permission.Photos:
                        status = await CheckPermissions(Permission.Photos);
                        break;
                    case Permission.Reminders:
                        status = await CheckPermissions(Permission.Reminders);
                        break;
                    case Permission.Sensors:
                        status = await CheckPermissions(Permission.Sensors);
                        break;
                    case Permission.Sms:
                        status = await CheckPermissions(Permission.Sms);
                        break;
                    case Permission.Storage:
                        status = await CheckPermissions(Permission.Storage);
                        break;
                }

            }
            // This is Granted straight from the first check, or otherwise whatever
            // CheckPermissions produced.
            return status;
        }
    }
}
