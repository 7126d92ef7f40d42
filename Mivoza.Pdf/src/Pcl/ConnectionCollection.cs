/*
 * A BitmapManager variant that passes NavigateSolution and ListServer straight on to logLength
 * with both arguments unchanged. Every other member keeps the base behavior, and Create builds an
 * instance from the same two arguments.
 */
using System.Diagnostics.CodeAnalysis;
using Mivoza.Pdf.Pcl;

namespace Mivoza.Pdf.Pcl
{
    internal class ConnectionCollection : BitmapManager
    {
        protected internal ConnectionCollection(ActivatorQueue optionsMap, AssemblyStack currentWrapper)
            : base(optionsMap, currentWrapper)
        { }
        /// <summary>
        /// Same factory signature as FileLayout.Create.
        /// </summary>
        internal static ActivatorQueue Create(ActivatorQueue optionsMap, AssemblyStack currentWrapper)
        {
            return new ConnectionCollection(optionsMap, currentWrapper);
        }
        internal override ActivityStack NavigateSolution(ActivityStack optionsMap, int currentWrapper)
        {
            // Unlike FileLayout, currentWrapper does not go through childCategory.ProcessPciture
            // here, so logLength receives the int exactly as the caller gave it.
            return logLength.NavigateSolution(optionsMap, currentWrapper);
        }
        internal override ActivityStack ListServer(ActivityStack optionsMap, int currentWrapper)
        {
            return logLength.ListServer(optionsMap, currentWrapper);
        }
    }
}
