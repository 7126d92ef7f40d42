// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.Others 
{
    /// <summary>
    /// CashRegister signal
    /// </summary>
    internal class FTSIGNAL : FiskalProCommandBase
    {
        #region Private members

        /// <summary>
        /// The field name labels this fixed parameter as the opening signal; callers cannot change
        /// it.
        /// </summary>
        private readonly string OpeningCashRegisterSignal = "2";

        #endregion

        #region Public methods

        public override string GetCommandWithParameters()
        {
            // The result is always FTSIGNAL2, because the command name comes from the runtime
            // class name.
            return GetCommandName() + OpeningCashRegisterSignal;
        }

        #endregion
    }
}
