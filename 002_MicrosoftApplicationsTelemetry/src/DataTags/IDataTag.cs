using Microsoft.Applications.Telemetry.DataModels;

namespace Microsoft.Applications.Telemetry.DataTags
{
    /// <summary>
    /// A piece of data that writes itself onto a record.
    /// </summary>
    public interface IDataTag
    {
        void ApplyTo(Record record);
    }

    /// <summary>
    /// An argument that carries a data tag without being one.
    /// </summary>
    public interface IDataTagWrapper
    {
        IDataTag DataTag { get; }
    }
}
