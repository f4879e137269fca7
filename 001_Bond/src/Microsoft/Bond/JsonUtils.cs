/*
 * Holds the JSON field names and the spellings used for non-finite floating-point values in Bond's
 * JSON handling, plus helpers that throw a ProtocolException, name a token and parse a
 * BondDataType name.
 */
namespace Microsoft.Bond
{
    using System;
    using String = System.String;
    using Type = System.Type;
    using Microsoft.Bond.Json;

    public class JsonUtils
    {
        public const String SizeFieldName = "size";
        public const String ListElementTypeFieldName = "elementType";
        public const String MapKeyTypeFieldName = "keyType";
        public const String MapValueTypeFieldName = "valueType";
        public const String IdFieldName = "id";
        public const String TypeFieldName = "type";
        public const String ValueFieldName = "value";
        /// <summary>
        /// Field names that mark the start and end of a base struct's fields.
        /// </summary>
        public const String BaseStructFieldName = "__base__";
        public const String BaseEndFieldName = "__end_base__";

        /// <summary>
        /// Computed once when the type initializes; 8 for "__base__".
        /// </summary>
        public static readonly int BaseStructFieldNameLen = BaseStructFieldName.Length;

        /// <summary>
        /// Text forms for NaN and infinity, which plain JSON numbers cannot express.
        /// </summary>
        public const String SignalingNaN = "1.#SNAN0";
        public const String QuietNaN = "1.#QNAN0";
        public const String NegativeInfinity = "-1.#INF00";
        public const String PositiveInfinity = "1.#INF00";

        internal static
        void RaiseError(String msg)
        {
            throw new ProtocolException(msg);
        }

        internal static
        String TokenName(TokenType token)
        {
            return token.ToString();
        }

        /// <summary>
        /// Parses a member name case-sensitively; a numeric string also parses, even if it is not a
        /// defined member. On failure, including null input (ArgumentNullException is an
        /// ArgumentException), it returns false and leaves type as BT_UNAVAILABLE.
        /// </summary>
        internal static
        bool ToEnum(out BondDataType type, String value)
        {
            type = BondDataType.BT_UNAVAILABLE;

            try
            {
                type = (BondDataType)Enum.Parse(typeof(BondDataType), value);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }
    }
}
