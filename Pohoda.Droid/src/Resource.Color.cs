#pragma warning disable 1591

namespace Pohoda.Droid {
    
    
    /// <summary>
    ///  Wrapper for the ResourceDesigner class that maps resources in the designer to resource files compiled during build.
    /// </summary>
    public partial class Resource {
        
        public partial class Color {
            
            static Color() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            private Color() {
            }
        }
    }
}
#pragma warning restore 1591
