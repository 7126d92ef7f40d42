/*
 * Plays the beep and error sounds by loading an embedded wav stream through the resource loader
 * and handing it to a shared audio player. A missing stream is skipped silently. Playback failures
 * are logged and not passed on to the caller.
 */
using System;
using System.IO;
using MvvmCross;
using Plugin.SimpleAudioPlayer;
using Pohoda.Core.Logging;
using Pohoda.Core.Logging.Models;
using Pohoda.Core.Services.ResourceLoader;
using Pohoda.Core.Util;

namespace Pohoda.Core.Services.Audio
{
    [IocRegisterIncludingInterfacesAsSingleton]
    public class AudioPlayerService : IAudioPlayerService
    {
        private IResourceLoaderService resourceLoaderService;
        /// <summary>
        /// Resolved from the MvvmCross container on first use and cached afterwards.
        /// </summary>
        private IResourceLoaderService ResourceLoaderService =>
            resourceLoaderService ??= Mvx.IoCProvider.Resolve<IResourceLoaderService>();

        private ISimpleAudioPlayer audioPlayer;
        /// <summary>
        /// Cached reference to the plugin's shared player; each sound loads into this same player.
        /// </summary>
        private ISimpleAudioPlayer AudioPlayer => audioPlayer ??= CrossSimpleAudioPlayer.Current;

        public void PlayBeep()
        {
            PlayAudioStreamIfNotNull(ResourceLoaderService.ReadAsStream(@"Resources.Sounds", @"beep.wav"));
        }

        public void PlayError()
        {
            PlayAudioStreamIfNotNull(ResourceLoaderService.ReadAsStream(@"Resources.Sounds", @"error.wav"));
        }

        private void PlayAudioStreamIfNotNull(Stream audioStream)
        {
            // A null stream means no sound and no log entry.
            if (audioStream == null)
            {
                return;
            }

            try
            {
                // The stream is loaded before Play is called. Any exception from either step is
                // caught below, so a sound failure never interrupts the caller.
                AudioPlayer.Load(audioStream);
                AudioPlayer.Play();
            }
            catch (Exception exception)
            {
                LogProvider.ErrorLog.LogError(
                    LoggedError.Create(exception, nameof(AudioPlayerService) + "." +
                                                                    nameof(PlayAudioStreamIfNotNull)));
            }
        }
    }
}
