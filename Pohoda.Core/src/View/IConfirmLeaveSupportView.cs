/*
 * Lets a view report whether leaving needs confirmation and be told when leaving was confirmed.
 */
namespace Pohoda.Core.View
{
    public interface IConfirmLeaveSupportView
    {
        bool IsLeavingConfirmationRequired();

        void LeavingConfirmed();
    }
}
