// Stand-in for Mono.Android's Android.Resource: the ids of the platform's own resources that the
// app names, with the values the platform's framework resources give them.
namespace Android
{
    public sealed partial class Resource
    {
        public sealed class Animation
        {
            public const int SlideInLeft = 0x010a0002;
            public const int SlideOutRight = 0x010a0003;
        }

        public sealed class Id
        {
            public const int Home = 0x0102002c;
        }

        public sealed class Layout
        {
            public const int SelectDialogItem = 0x01090011;
        }
    }
}
