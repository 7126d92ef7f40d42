/*
 * Declares a nested Attribute resource class with no constants, whose static constructor runs the
 * runtime's resource ID update once, before first use.
 */
namespace Pohoda.Droid {
    
    
    // Skipping already declared type: Pohoda.Droid.Resource
    public partial class Resource {
        
        public partial class Attribute {
            
            static Attribute() {
                global::Android.Runtime.ResourceIdManager.UpdateIdValues();
            }
            
            /// <summary>
            /// Being private, this keeps code outside the class from creating instances.
            /// </summary>
            private Attribute() {
            }
        }
    }
}
