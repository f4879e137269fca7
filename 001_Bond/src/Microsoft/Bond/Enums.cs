namespace Microsoft.Bond
{
    /// <summary>
    /// Type codes as they appear on the wire.
    /// </summary>
    public enum BondDataType
    {
        BT_STOP = 0,
        BT_STOP_BASE = 1,
        BT_DOUBLE = 8,
        BT_STRING = 9,
        BT_STRUCT = 10,
        BT_LIST = 11,
        BT_MAP = 13,
        BT_INT32 = 16,
        BT_INT64 = 17,
        BT_UNAVAILABLE = 127,
    }

    /// <summary>
    /// The first two bytes of a marshaled payload.
    /// </summary>
    public enum ProtocolType
    {
        COMPACT_PROTOCOL = 0x4243,
        SIMPLE_PROTOCOL = 0x5053,
        MAFIA_PROTOCOL = 0x4D41,
    }

    public enum Modifier
    {
        Optional = 0,
    }
}
