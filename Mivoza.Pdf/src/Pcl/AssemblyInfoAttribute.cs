/*
 * Attribute whose constructor takes a string and discards it, storing nothing.
 */
namespace Mivoza.Pdf.Pcl
{
    internal class AssemblyInfoAttribute : System.Attribute
    {
        public AssemblyInfoAttribute(string str)
        { }
    }
}
