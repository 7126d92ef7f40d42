namespace Velsara.Terminals.Resources {
    /// <summary>
    ///   A strongly-typed resource class for the texts of the Mpas terminal's response codes.
    /// </summary>
    internal class MpasErrors {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal MpasErrors() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Velsara.Terminals.Resources.MpasErrors", typeof(MpasErrors).Assembly);
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string ResponseCodeNoCardTimeout {
            get {
                return ResourceManager.GetString("ResponseCodeNoCardTimeout", resourceCulture);
            }
        }
        
        internal static string ResponseCodePaymentCanceledByUser {
            get {
                return ResourceManager.GetString("ResponseCodePaymentCanceledByUser", resourceCulture);
            }
        }
        
        internal static string ResponseCodeRejectedAfterAuthorisation {
            get {
                return ResourceManager.GetString("ResponseCodeRejectedAfterAuthorisation", resourceCulture);
            }
        }
        
        internal static string ResponseCodeTransactionFailed {
            get {
                return ResourceManager.GetString("ResponseCodeTransactionFailed", resourceCulture);
            }
        }
    }
}
