using System.Collections.Generic;

namespace Pohoda.Core.Services.Settings.Models
{
    /// <summary>
    /// Holds the unsaved form values of one view model, keyed by field name, so they can be
    /// restored.
    /// </summary>
    public class ApplicationUnsavedDataBackup
    {
        /// <summary>
        /// ViewModel type name
        /// </summary>
        public string ViewModelTypeName { get; set; }

        /// <summary>
        /// Data post
        /// </summary>
        public IDictionary<string, string> Data { get; set; }
    }
}
