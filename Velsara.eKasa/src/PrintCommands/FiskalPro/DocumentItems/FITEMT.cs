/*
 * Builds the item-name command as the class name plus the name cut to 42 characters; a null name
 * adds nothing.
 */
namespace Velsara.eKasa.PrintCommands.FiskalPro.DocumentItems
{
    /// <summary>
    /// Sets name of document item
    /// </summary>
    internal class FITEMT : FiskalProCommandBase
    {
        public string DocumentItemName { get; set; }

        public override string GetCommandWithParameters()
        {
            return GetCommandName() + ConvertStringToString(DocumentItemName, 42);
        }
    }
}
