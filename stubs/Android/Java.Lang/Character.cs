// Stand-in for Mono.Android's Java.Lang.Character: a character's Unicode general category as Java
// numbers it (Character.getType), read from .NET's own Unicode tables.
using System.Globalization;
using Android.Runtime;

namespace Java.Lang
{
    [Register("java/lang/Character", DoNotGenerateAcw = true)]
    public sealed class Character : Object
    {
        // Java's category number for each UnicodeCategory, in the order .NET declares them.
        static readonly int[] JavaTypes = { 1, 2, 3, 4, 5, 6, 8, 7, 9, 10, 11, 12, 13, 14, 15, 16, 19, 18, 23, 20, 21, 22, 29, 30, 24, 25, 26, 27, 28, 0 };

        public static int GetType(char ch) => JavaTypes[(int)CharUnicodeInfo.GetUnicodeCategory(ch)];
    }
}
