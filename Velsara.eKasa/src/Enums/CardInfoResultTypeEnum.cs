namespace Velsara.eKasa.Enums
{
    /// <summary>
    /// Response from card payment. Result type in fiscal proA8 terminal.
    /// </summary>
    public enum CardInfoResultTypeEnum
    {
        /// <summary>
        /// The values have no explicit numbers, so reordering them changes their numeric values.
        /// </summary>
        Purchase,       // fa_purchase
        CancelLast,     // fa_cancellast
        Cancel,         // fa_cancel
        Resp,           // fa_resp
        Return,         // fa_return
        Add,            // fa_add
        Preauth,        // fa_preauth
        Completion,     // fa_completion
    }
}
