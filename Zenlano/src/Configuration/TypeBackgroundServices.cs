/*
 * Background service kinds; UpdateLocationMotorizado is the only member and has value 0.
 */
namespace Zenlano.Configuration
{
    public enum TypeBackgroundServices
    {
        UpdateLocationMotorizado
    }
}
