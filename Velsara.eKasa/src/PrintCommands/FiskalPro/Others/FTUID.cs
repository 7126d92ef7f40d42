using System;

// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintCommands.FiskalPro.Others 
{
    /// <summary>
    /// Sends the document id in Guid's default format, with dashes and without braces.
    /// </summary>
    internal class FTUID : FiskalProCommandBase
    {
        /// <summary>
        /// Unique ID of document
        /// </summary>
        public Guid DocumentId { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertGuidToString(DocumentId);
        }
    }
}
