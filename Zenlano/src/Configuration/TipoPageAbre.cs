/*
 * Two TipoPageAbre values in declared order: SolicitarNuevo (0) and Perfil (1).
 */
namespace Zenlano.Configuration
{
    public enum TipoPageAbre
    {
        SolicitarNuevo,
        Perfil
    }
}
