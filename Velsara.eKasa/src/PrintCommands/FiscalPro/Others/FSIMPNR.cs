/*
 * Appends the constructor string after the class name without truncation; a null string leaves
 * just FSIMPNR, because concatenation treats null as empty.
 */
namespace Velsara.eKasa.PrintCommands.FiscalPro.Others
{
    internal class FSIMPNR : FiscalProCommandBase
    {
        private readonly string implementationIdmPohoda;

        public FSIMPNR(string implementationIdmPohoda)
        {
            this.implementationIdmPohoda = implementationIdmPohoda;
        }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + implementationIdmPohoda;
        }
    }
}
