namespace Velsara.Terminals.Resources {
    /// <summary>
    ///   A strongly-typed resource class for the texts of the Mplus terminal's response codes.
    /// </summary>
    internal class MplusErrors {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal MplusErrors() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Velsara.Terminals.Resources.MplusErrors", typeof(MplusErrors).Assembly);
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
        
        internal static string ResponseCodeAuthorizationServerRefusedPayment {
            get {
                return ResourceManager.GetString("ResponseCodeAuthorizationServerRefusedPayment", resourceCulture);
            }
        }
        
        internal static string ResponseCodeNoCardTimeout {
            get {
                return ResourceManager.GetString("ResponseCodeNoCardTimeout", resourceCulture);
            }
        }
        
        internal static string ResponseCodeOfflineDeclined {
            get {
                return ResourceManager.GetString("ResponseCodeOfflineDeclined", resourceCulture);
            }
        }
        
        internal static string ResponseCodePaymentCanceledByUser {
            get {
                return ResourceManager.GetString("ResponseCodePaymentCanceledByUser", resourceCulture);
            }
        }
        
        internal static string ResponseCodePinEntryCanceled {
            get {
                return ResourceManager.GetString("ResponseCodePinEntryCanceled", resourceCulture);
            }
        }
        
        internal static string ResponseCodePleaseUseAnotherCard {
            get {
                return ResourceManager.GetString("ResponseCodePleaseUseAnotherCard", resourceCulture);
            }
        }
        
        internal static string ResponseCodeWrongPinEntered {
            get {
                return ResourceManager.GetString("ResponseCodeWrongPinEntered", resourceCulture);
            }
        }
    }
}
