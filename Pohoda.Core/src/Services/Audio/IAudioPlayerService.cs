/*
 * Plays two short sounds: a beep and an error tone.
 */
namespace Pohoda.Core.Services.Audio
{
    public interface IAudioPlayerService
    {
        void PlayBeep();
        void PlayError();
    }
}
