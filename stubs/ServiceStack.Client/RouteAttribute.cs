// Stand-in for ServiceStack.Interfaces' RouteAttribute (not served): the path of a request DTO,
// with {Property} placeholders, optionally limited to some verbs. Read by JsonHttpClient.ResolveTypedUrl.
using System;

namespace ServiceStack
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public class RouteAttribute : Attribute
    {
        public RouteAttribute(string path)
        {
            Path = path;
        }

        public RouteAttribute(string path, ApplyTo verbs)
        {
            Path = path;
            Verbs = verbs;
        }

        public string Path { get; }

        /// <summary>None means every verb.</summary>
        public ApplyTo Verbs { get; }
    }
}
