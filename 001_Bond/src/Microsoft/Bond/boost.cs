namespace Microsoft.Bond
{
    using System;
    using System.Text;
    using System.Globalization;

    internal static class boost
    {
        /// <summary>
        /// Turns %N% placeholders into .NET {N-1} items and doubles literal braces. For example,
        /// "%1% of %2%" becomes "{0} of {1}". The result is formatted with the invariant culture.
        /// </summary>
        public static string format(string formatStr, params object[] args)
        {
            // A string shorter than 3 characters cannot hold a placeholder, so it is returned
            // unformatted with its braces as they are.
            if (formatStr.Length < 3)
            {
                return formatStr;
            }

            if (args.Length > 10)
            {
                throw new System.ArgumentException("Can't handle more than 10 arguments");
            }

            StringBuilder sb = new StringBuilder(formatStr.Length);

            // Replace the '{' and '}' characters becuase they have meaning in .NET and the
            // Bond codebase doesn't use the boost.format codes for escaping
            for (int i = 0; i < formatStr.Length; ++i)
            {
                char current = formatStr[i];

                if ('{' == current)
                {
                    sb.Append("{{");
                    continue;
                }
                else if ('}' == current)
                {
                    sb.Append("}}");
                    continue;
                }
                else if ('%' == current && i < formatStr.Length - 2 && char.IsDigit(formatStr[i + 1]) && ('%' == formatStr[i + 2]))
                {
                    // happens to be the 1-9 to 0-8 offset
                    int offset = Convert.ToInt32(formatStr[i + 1]);
                    // Subtracting one from the character code gives the previous digit, so '1'
                    // becomes '0'. %0% yields '/', and string.Format then throws FormatException.
                    char argIndex = Convert.ToChar(offset - 1);

                    sb.Append('{');
                    sb.Append(argIndex);
                    sb.Append('}');

                    // skip the next two characters because they are already consumed
                    i += 2;
                    continue;
                }
                else
                {
                    sb.Append(current);
                    continue;
                }
            }

            // A placeholder whose index is not below args.Length makes string.Format throw
            // FormatException.
            return string.Format(CultureInfo.InvariantCulture, sb.ToString(), args);
        }
    }
}
