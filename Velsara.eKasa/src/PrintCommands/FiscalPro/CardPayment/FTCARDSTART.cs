/*
 * Builds the card payment start command from the command name plus the amount, passed to
 * ConvertDecimalToString with 10 and 2.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.CardPayment
{
    internal class FTCARDSTART : FiscalProCommandBase
    {
        public decimal AmountToPayByCard { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertDecimalToString(AmountToPayByCard, 10, 2);
        }
    }
}
