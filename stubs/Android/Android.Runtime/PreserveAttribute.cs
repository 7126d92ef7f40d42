// Stand-in for Mono.Android's Android.Runtime.PreserveAttribute: keeps members from the linker, which
// does not run here.
using System;

namespace Android.Runtime
{
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers { get; set; }
        public bool Conditional { get; set; }
    }
}
