#pragma warning disable 1591

namespace Zenlano.Droid {
    
    
    /// <summary>
    ///  Aapt-generated class to hold the values for application's custom resource IDs.
    /// </summary>
    public partial class Resource {
        
        public partial class Style {
            static Style() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Style() {
            }
        }
        
        public class Xml {
            public const int file_paths = 2131230720;
                        
            public const int network_security_config = 2131230721;
                        
            public const int xamarin_essentials_fileprovider_file_paths = 2131230722;
            
            static Xml() {
                Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Xml() {
            }
        }
    }
}
#pragma warning restore 1591
