/*
 * Delay lengths as plain ints. GridSearchDelay's note puts 3000 at 3 seconds, so the values read
 * as milliseconds.
 */
namespace Pohoda.Core.Constants
{
    public static class DelayConstants
    {
        public const int IosInitialDelay = 700;
        public const int IsBusyActionRunningCancellationDelay = 500;
        public const int CameraScannerTorchInitializationDelay = 2000;
        public const int GridSearchDelay = 3000; //3sec
    }
}
