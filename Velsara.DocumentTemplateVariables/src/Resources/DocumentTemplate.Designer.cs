namespace Velsara.DocumentTemplateVariables.Resources {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    ///   Holds the names of the date variables that a document template text may use.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class DocumentTemplate {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal DocumentTemplate() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Velsara.DocumentTemplateVariables.Resources.DocumentTemplate", typeof(DocumentTemplate).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up the name of the document date variable.
        /// </summary>
        public static string DocumentTemplateDateVariable_Date {
            get {
                return ResourceManager.GetString("DocumentTemplateDateVariable_Date", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up the name of the due date variable.
        /// </summary>
        public static string DocumentTemplateDateVariable_DueDate {
            get {
                return ResourceManager.GetString("DocumentTemplateDateVariable_DueDate", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up the name of the tax date variable.
        /// </summary>
        public static string DocumentTemplateDateVariable_TaxDate {
            get {
                return ResourceManager.GetString("DocumentTemplateDateVariable_TaxDate", resourceCulture);
            }
        }
    }
}
