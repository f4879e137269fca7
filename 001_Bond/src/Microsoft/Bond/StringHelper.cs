/*
 * Both methods copy the input string reference to the out parameter unchanged; no character
 * conversion takes place.
 */
namespace Microsoft.Bond
{
    using System;

    internal static class StringHelper
    {
        public static void WideToString(out String str, String wstr)
        {
            str = wstr;
        }

        public static void StringToWide(out String wstr, String str)
        {
            wstr = str;
        }
    }
}
