/*
 * Pairs the printer return code with untyped Data; the info commands' parsers set Data to
 * themselves.
 */
using System.Runtime.CompilerServices;
using Velsara.Common;

// ReSharper disable once CheckNamespace
namespace Velsara.eKasa.PrintResponses.FiskalPro
{
    internal class FiskalProResponseWithData : FiskalProResponse
    {
        public object Data { get; set; }
    }
}
