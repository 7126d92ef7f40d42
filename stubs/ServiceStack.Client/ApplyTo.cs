// Stand-in for ServiceStack.Interfaces' ApplyTo (not served): the HTTP verbs a [Route] is for.
using System;

namespace ServiceStack
{
    [Flags]
    public enum ApplyTo
    {
        None = 0,
        Get = 1,
        Post = 2,
        Put = 4,
        Delete = 8,
    }
}
