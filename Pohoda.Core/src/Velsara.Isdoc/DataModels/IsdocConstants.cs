namespace Velsara.Isdoc.DataModels
{
    /// <summary>
    /// The XML namespace and version of the ISDOC format the model writes.
    /// </summary>
    public static class IsdocConstants
    {
        public const string Namespace = "http://isdoc.cz/namespace/2013";
        public const string Version = "6.0.1";
    }
}
