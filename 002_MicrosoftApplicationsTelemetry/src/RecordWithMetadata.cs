namespace Microsoft.Applications.Telemetry
{
    using System;

    using Microsoft.Applications.Telemetry.DataModels;

    /// <summary>
    /// A wrapper class for <see cref="Record"/> containing additional metadata for internal telemetry manage use
    /// </summary>
    internal class RecordWithMetadata
    {
        public RecordWithMetadata(Record record)
        {
            Record = record;
        }

        // same as the other ctor but adds a token to be used for this record (could be multiple tenant in the session)
        internal RecordWithMetadata(Record record, string tenantToken) : this (record)
        {
            // Null when the one-argument constructor is used.
            TenantToken = tenantToken;
        }

        /// <summary>
        /// Fixed at construction; the size, time and token metadata around it can change.
        /// </summary>
        public Record Record { get; private set; }

        public long? SizeBytes { get; set; }

        public DateTime? TimeAdded { get; set; }

        // the token to be used for this record - this might not be the token in the settings for a multi-tenant scheme
        internal string TenantToken { get; set; }
    }
}
