// Stand-in for Xam.Plugin.SimpleAudioPlayer's CrossSimpleAudioPlayer (not served): the shared player.
using System;

namespace Plugin.SimpleAudioPlayer
{
    public static class CrossSimpleAudioPlayer
    {
        private static readonly Lazy<ISimpleAudioPlayer> Implementation = new Lazy<ISimpleAudioPlayer>(() => new SilentAudioPlayer());

        public static ISimpleAudioPlayer Current => Implementation.Value;
    }
}
