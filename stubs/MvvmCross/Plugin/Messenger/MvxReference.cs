// Stands in for MvvmCross: how the messenger holds a subscriber's delivery action.
namespace MvvmCross.Plugin.Messenger
{
    public enum MvxReference
    {
        /// <summary>Held weakly: the subscription lasts while its token (which holds the action) is alive.</summary>
        Weak,

        /// <summary>Held by the messenger itself until unsubscribed.</summary>
        Strong,
    }
}
