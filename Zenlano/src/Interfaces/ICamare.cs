using Zenlano.Model.Delivery;

namespace Zenlano.Interfaces
{
    /// <summary>
    /// Contract for platform code that opens the native camera or gallery; imageId may be omitted
    /// and defaults to null.
    /// </summary>
    public interface ICamare
    {
        /// <summary>
        /// Iniciar clases nativas de la camara
        /// </summary>
        void LaunchCamera(FileFormatEnum imageType, string imageId = null);

        /// <summary>
        /// Iniciar clases nativas de la Galeria
        /// </summary>
        void LaunchGallery(FileFormatEnum imageType, string imageId = null);
    }
}
