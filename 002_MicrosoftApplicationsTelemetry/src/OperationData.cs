namespace Microsoft.Applications.Telemetry
{
    using DataModels;
    using External;

    /// <summary>
    /// Holds the properties related to the operation.
    /// Allows SDK to support roll-ups and base constructs of OneCollector standards.
    /// </summary>
    public class OperationData
    {
        /// <summary>
        /// Initializes an <see cref="OperationData" /> to describe absolutely necessary properties.
        /// </summary>
        /// <param name="name">The name (or identifier) of the operation that occurred.</param>
        /// <param name="duration">How long did the operation take</param>
        /// <param name="result">Did the operation succeed or fail?</param>
        public OperationData(string name, long duration, ResultType result)
        {
            // The name must be non-empty, and the duration may be zero but not negative.
            Preconditions.IsNotNullOrEmpty(name, "name");
            Preconditions.IsNotNegative(duration, "duration");

            // The property setters do not repeat the constructor checks. A later assignment can
            // set an empty name or a negative duration.
            this.Name = name;
            this.Duration = duration;
            // All other properties keep their defaults: null for the strings, the sizes and
            // RetryAttempt, and the zero value for ApiType.
            this.Result = result;
        }

        /// <summary>
        /// Gets or sets type of object operation occurred on.
        /// An example might be "HTTP" or "DB/ExecuteDataSet", which was
        /// taken as follows: (node name)/(stored procedure being executed)
        /// </summary>
        public string ObjectClass { get; set; }

        /// <summary>
        /// Gets or sets identity of object operation occurred on.
        /// An example might be "http://someuri" or "NorthwindDatabase",
        /// which could be name of a method or a database.
        /// </summary>
        public string ObjectId { get; set; }

        /// <summary>
        /// Gets or sets the name of the operation being recorded.
        /// All operations that are equivalent in business logic context
        /// should have the same name, which will be useful in bucketing.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the API used by the operation.
        /// </summary>
        public ApiType ApiType { get; set; }

        /// <summary>
        /// Gets or sets duration of the operation.
        /// </summary>
        public long Duration { get; set; }

        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        public ResultType Result { get; set; }

        /// <summary>
        /// Gets or sets the signature of the result.
        /// </summary>
        public string ResultSignature { get; set; }

        /// <summary>
        /// Gets or sets details about the result.
        /// Example: Exception.Message
        /// </summary>
        public string ResultDetail { get; set; }

        /// <summary>
        /// Gets or sets a value indicating which attempt this was at execution.
        /// </summary>
        public uint? RetryAttempt { get; set; }

        /// <summary>
        /// Gets or sets the optional input size.
        /// For example, in an upload this may be number of bytes uploaded.
        /// </summary>
        public long? InputSize { get; set; }

        /// <summary>
        /// Gets or sets the optional output size.
        /// For example, in an download this may be number of bytes downloaded.
        /// </summary>
        public long? OutputSize { get; set; }

        /// <summary>
        /// Gets or sets the uri used in HTTP operations.
        /// </summary>
        public string Uri { get; set; }
    }
}
