// Stand-in for Xam.Plugin.SimpleAudioPlayer's platform player (not served): this machine has no
// sound device for the app, so a loaded sound is kept and Play makes no sound.
using System.IO;

namespace Plugin.SimpleAudioPlayer
{
    public class SilentAudioPlayer : ISimpleAudioPlayer
    {
        private byte[] loadedSound;

        /// <summary>Reads the whole stream; false when it is empty.</summary>
        public bool Load(Stream audioStream)
        {
            using (var buffer = new MemoryStream())
            {
                audioStream.CopyTo(buffer);
                loadedSound = buffer.ToArray();
            }

            return loadedSound.Length > 0;
        }

        public void Play()
        {
        }
    }
}
