namespace Microsoft.Bond
{
    /// <summary>
    /// A capability asked of a reader with HasCapability. The names of one role share a value.
    /// </summary>
    public enum Protocol
    {
        /// <summary>Fields carry their id and type.</summary>
        TAGGED = 1,
        TaggedProtocol = TAGGED,
        StandardCompliant = TAGGED,
        IsMarshaledBond = TAGGED,

        /// <summary>
        /// The reader can be cloned to read the same bytes again. None of this library's readers
        /// claim it, since the generated Read would then read a clone and leave the reader where
        /// it was; their Clone works all the same.
        /// </summary>
        CLONEABLE = 2,
        FieldsWithContext = CLONEABLE,
        RereadingProtocol = CLONEABLE,
        SupportsMixedContainers = CLONEABLE,

        /// <summary>Fields may be missing from the payload.</summary>
        CAN_OMIT_FIELDS = 3,
        FieldOmission = CAN_OMIT_FIELDS,
        FieldOmissionProtocol = CAN_OMIT_FIELDS,
        FieldsCanBeOmitted = CAN_OMIT_FIELDS,
    }
}

namespace Microsoft.Bond.Protocols
{
    public static class StandardProtocolCapabilities
    {
        public const Protocol FieldOmissions = Protocol.CAN_OMIT_FIELDS;
        public const Protocol PullPartialStruct = Protocol.CLONEABLE;
    }
}
