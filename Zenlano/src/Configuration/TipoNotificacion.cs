/*
 * Notification type codes; BDAndFirestore has the explicit value 3.
 */
namespace Zenlano.Configuration
{
    public enum TipoNotificacion
    {
        BDAndFirestore = 3
    }
}
