using System;
using Microsoft.Applications.Telemetry.DataModels;

namespace Microsoft.Applications.Telemetry.DataTags
{
    /// <summary>
    /// Sets the exception info of the record. Its text in a trace message is the exception's type
    /// and message, or the whole exception when verbose text is forced.
    /// </summary>
    public class ExceptionTag : IDataTag
    {
        private readonly Exception _exception;
        private readonly bool _forceVerboseToString;

        public ExceptionTag(Exception exception, bool forceVerboseToString = false)
        {
            _exception = External.Preconditions.IsNotNull(exception, "exception");
            _forceVerboseToString = forceVerboseToString;
        }

        public void ApplyTo(Record record)
        {
            record.ExceptionInfo = new ExceptionInfo
            {
                Type = _exception.GetType().ToString(),
                Message = _exception.Message,
                FullInfo = _exception.ToString()
            };
        }

        public override string ToString()
        {
            return _forceVerboseToString ? _exception.ToString() : _exception.GetType() + ": " + _exception.Message;
        }
    }
}
