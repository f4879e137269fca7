namespace Microsoft.Bond
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Presents an untagged reader as a tagged one: the schema gives each field's id and type, in
    /// the order the untagged payload holds them, and the element types of containers.
    /// </summary>
    [CLSCompliant(false)]
    public class UntaggedProtocolSchemaReader : IProtocolReader
    {
        /// <summary>
        /// An open struct (its fields, and the index of the field being read) or an open
        /// container (its element type; for a map, the value type).
        /// </summary>
        sealed class Frame
        {
            public List<FieldDef> fields;
            public int index = -1;
            public TypeDef element;

            public Frame Copy()
            {
                return (Frame)MemberwiseClone();
            }
        }

        readonly IProtocolReader m_reader;
        readonly SchemaDef m_schema;
        readonly Stack<Frame> m_frames = new Stack<Frame>();

        /// <summary>
        /// The type of the next value, which a struct or container begin takes.
        /// </summary>
        TypeDef m_next;

        public UntaggedProtocolSchemaReader(IProtocolReader reader, SchemaDef schema)
        {
            m_reader = reader;
            m_schema = schema;
            m_next = schema.root;
        }

        public bool HasCapability(Protocol capability)
        {
            return capability == Protocol.TAGGED;
        }

        public IProtocolReader Clone()
        {
            var clone = new UntaggedProtocolSchemaReader(m_reader.Clone(), m_schema) { m_next = m_next };
            foreach (var frame in m_frames.Reverse())
            {
                clone.m_frames.Push(frame.Copy());
            }
            return clone;
        }

        public void ReadStructBegin()
        {
            ReadStructBegin(true);
        }

        public void ReadStructBegin(bool reserved)
        {
            m_frames.Push(new Frame { fields = m_schema.structs[m_next.struct_def].fields });
            m_reader.ReadStructBegin();
        }

        public void ReadStructEnd()
        {
            m_frames.Pop();
            m_reader.ReadStructEnd();
            EndValue();
        }

        /// <summary>
        /// BT_STOP after the last field of the schema.
        /// </summary>
        public void ReadFieldBegin(out BondDataType type, out ushort id)
        {
            var frame = m_frames.Peek();
            if (++frame.index < frame.fields.Count)
            {
                var field = frame.fields[frame.index];
                m_next = field.type;
                type = field.type.id;
                id = field.id;
            }
            else
            {
                type = BondDataType.BT_STOP;
                id = 0;
            }
        }

        public void ReadFieldEnd()
        { }

        public bool ReadFieldOmitted()
        {
            return false;
        }

        public void ReadContainerBegin(out uint count, out BondDataType elementType)
        {
            m_reader.ReadContainerBegin(out count, out elementType);
            elementType = BeginContainer().id;
        }

        public void ReadContainerBegin(out uint count, out BondDataType keyType, out BondDataType valueType)
        {
            m_reader.ReadContainerBegin(out count, out keyType, out valueType);
            keyType = m_next.key.id;
            valueType = BeginContainer().id;
        }

        TypeDef BeginContainer()
        {
            m_next = m_next.element;
            m_frames.Push(new Frame { element = m_next });
            return m_next;
        }

        public void ReadContainerEnd()
        {
            m_frames.Pop();
            m_reader.ReadContainerEnd();
            EndValue();
        }

        /// <summary>
        /// After a struct or container inside a container, the next value is another element.
        /// </summary>
        void EndValue()
        {
            if (m_frames.Count > 0 && m_frames.Peek().fields == null)
            {
                m_next = m_frames.Peek().element;
            }
        }

        public string ReadString()
        {
            return m_reader.ReadString();
        }

        public int ReadInt32()
        {
            return m_reader.ReadInt32();
        }

        public long ReadInt64()
        {
            return m_reader.ReadInt64();
        }

        public double ReadDouble()
        {
            return m_reader.ReadDouble();
        }

        public void Skip(BondDataType type)
        {
            ReadHelper.Skip(this, type);
        }
    }
}
