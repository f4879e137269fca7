using System;
using System.Collections.Generic;
using Microsoft.Applications.Telemetry.DataModels;

namespace Microsoft.Applications.Telemetry.Events
{
    /// <summary>
    /// What every package event carries: the records of the package and its id.
    /// </summary>
    public abstract class PackageEventArgs : EventArgs
    {
        protected PackageEventArgs(IEnumerable<Record> records, string dataPackageId)
        {
            Records = records;
            DataPackageId = dataPackageId;
        }

        public IEnumerable<Record> Records { get; private set; }

        /// <summary>
        /// Null for records dropped before they were packaged.
        /// </summary>
        public string DataPackageId { get; private set; }
    }

    public class PackageSendingArgs : PackageEventArgs
    {
        public PackageSendingArgs(IEnumerable<Record> records, string dataPackageId)
            : base(records, dataPackageId)
        {
        }
    }

    public class PackageSentArgs : PackageEventArgs
    {
        public PackageSentArgs(IEnumerable<Record> records, int numberOfRetries, string dataPackageId)
            : base(records, dataPackageId)
        {
            NumberOfRetries = numberOfRetries;
        }

        public int NumberOfRetries { get; private set; }
    }

    public class PackageSendRetryingArgs : PackageEventArgs
    {
        public PackageSendRetryingArgs(IEnumerable<Record> records, Exception lastException, string dataPackageId)
            : base(records, dataPackageId)
        {
            LastException = lastException;
        }

        public Exception LastException { get; private set; }
    }

    public class PackageSendFailedArgs : PackageEventArgs
    {
        public PackageSendFailedArgs(IEnumerable<Record> records, AggregateException exception, string dataPackageId)
            : base(records, dataPackageId)
        {
            Exception = exception;
        }

        /// <summary>
        /// One inner exception for each failed attempt.
        /// </summary>
        public AggregateException Exception { get; private set; }
    }

    public class PackageDroppedArgs : PackageEventArgs
    {
        public enum Reason
        {
            MemoryLimitAchieved,
            SingleRecordTooBig,
            Unknown
        }

        public PackageDroppedArgs(IEnumerable<Record> records, Reason droppingReason, string dataPackageId)
            : base(records, dataPackageId)
        {
            DroppingReason = droppingReason;
        }

        public Reason DroppingReason { get; private set; }
    }
}
