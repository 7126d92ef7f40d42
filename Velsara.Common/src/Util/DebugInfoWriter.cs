/*
 * Writes timestamped lines to Debug output only in DEBUG builds, because Conditional removes the
 * calls in other builds. Even then it writes only when IsDebugInfoEnabled is true, and that field
 * is initialised to false.
 */
using System;
using System.Diagnostics;

namespace Velsara.Common.Util
{
    public static class DebugInfoWriter
    {
        private static readonly bool IsDebugInfoEnabled = false;

        [Conditional("DEBUG")]
        public static void Write(string content)
        {
            if (!IsDebugInfoEnabled)
            {
                return;
            }

            string message = DateTime.Now + " - " + content;
            Debug.WriteLine(message);
        }
    }
}
