/*
 * Holds five internal integer fields, all zero until assigned, and has no methods.
 */
namespace Mivoza.Pdf.Pcl
{
    internal class DeviceScope
    {
        internal int optionsMap;
        internal int currentWrapper;
        internal int namesMap;
        internal int rootName;
        internal int nameInitialized;
    }
}
