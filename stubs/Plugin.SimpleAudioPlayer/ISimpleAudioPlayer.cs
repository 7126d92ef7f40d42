// Stand-in for Xam.Plugin.SimpleAudioPlayer's ISimpleAudioPlayer (not served): loads and plays a sound.
using System.IO;

namespace Plugin.SimpleAudioPlayer
{
    public interface ISimpleAudioPlayer
    {
        bool Load(Stream audioStream);

        void Play();
    }
}
