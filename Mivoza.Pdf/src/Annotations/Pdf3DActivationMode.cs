namespace Mivoza.Pdf.Annotations
{
    /// <summary>
    /// Specifies click activation mode for PDF3DAnnotation.
    /// </summary>
    public enum Pdf3DActivationMode
    {
        /// <summary>
        /// Activate on page open.
        /// </summary>
        PageOpen,

        /// <summary>
        /// Activate on page visible.
        /// </summary>
        PageVisible,

        /// <summary>
        /// Explicit activation.
        /// </summary>
        ExplicitActivation
    }
}
