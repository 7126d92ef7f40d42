// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.Others 
{
    internal class FSIMPNR : FiskalProCommandBase
    {
        #region Private members

        /// <summary>
        /// Fixed parameter sent unchanged after the command name; no property or constructor
        /// changes it.
        /// </summary>
        private readonly string ImplementationIdmPohoda = "9167";

        #endregion

        #region Public methods

        public override string GetCommandWithParameters()
        {
            // The result is always the class name followed by this value: FSIMPNR9167.
            return GetCommandName() + ImplementationIdmPohoda;
        }

        #endregion
    }
}
