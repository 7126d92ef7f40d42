using System.Diagnostics.CodeAnalysis;

// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintResponses.FiskalPro
{
    /// <summary>
    /// Shared base for FiskalPro responses, so they can be handled through one type.
    /// </summary>
    internal abstract class FiskalProResponse : FiskalProResponseBase
    {
        protected FiskalProResponse()
        {
        }
    }

    /// <summary>
    /// Base class which contains any FiskalPro response form printer
    /// </summary>
    internal abstract class FiskalProResponseBase : ResponseBase
    {
        /// <summary>
        /// Indicates printer return code
        /// </summary>
        public FiskalProReturnCode FiskalProReturnCode
        {
            get;
            set;
        }

        /// <summary>
        /// Starts as None, so a response whose code was never read can be told apart from Ok.
        /// </summary>
        public FiskalProResponseBase()
        {
            FiskalProReturnCode = FiskalProReturnCode.None;
        }
    }
}
