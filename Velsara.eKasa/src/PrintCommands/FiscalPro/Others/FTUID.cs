/*
 * Sends the class name followed by DocumentId in the default 36-character hyphenated Guid form.
 */
using System;

namespace Velsara.eKasa.PrintCommands.FiscalPro.Others
{
    internal class FTUID : FiscalProCommandBase
    {
        public Guid DocumentId { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertGuidToString(DocumentId);
        }
    }
}
