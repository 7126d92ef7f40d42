/*
 * A plain list of the per-field settings that FdfStorage collects from an FDF field tree.
 */
using System.Collections.Generic;
using Mivoza.Pdf.Core;
using Mivoza.Pdf.Core.Cos;

namespace Mivoza.Pdf.Pcl
{
    internal class FdfFieldSettingsCollection:List<FdfFieldSettings>
    {
        internal FdfFieldSettingsCollection()
        {
        }

    }
}
