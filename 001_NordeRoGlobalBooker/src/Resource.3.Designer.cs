namespace NordeRo.GlobalBooker {
    
    
    /// <summary>
    ///  A class that provides convenient access to optimized access to the underlying resources in your application.
    /// </summary>
    public partial class Resource {
        
        public partial class Styleable {
            
            private Styleable() {
            }
        }
        
        public class Xml {
            
            static Xml() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Xml() {
            }
            
            public static int image_share_filepaths = 2131951616;
            
            public static int network_security_config = 2131951617;
            
            public static int xamarin_essentials_fileprovider_file_paths = 2131951618;
        }
    }
}
