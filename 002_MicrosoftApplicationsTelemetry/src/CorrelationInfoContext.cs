/*
 * Tracks nested operations on top of Trace.CorrelationManager. The activity id serves as the
 * transaction id, and the logical operation stack holds one Guid per open operation.
 * StartOperation creates the activity id if none exists and pushes a new operation id.
 * EndOperation pops one and clears the activity id once the stack is empty, so starts and ends
 * must pair up.
 */
namespace Microsoft.Applications.Telemetry
{
    using System;
    using System.Diagnostics;

    internal class CorrelationInfoContext : ICorrelationInfoContext
    {
        /// <inheritdoc />
        public string OperationId
        {
            get
            {
                if (Trace.CorrelationManager.LogicalOperationStack.Count > 0)
                {
                    return (Trace.CorrelationManager.LogicalOperationStack.Peek()).ToString();
                }

                return string.Empty;
            }
        }

        /// <inheritdoc />
        public string ParentOperationId
        {
            get
            {
                // The parent is the second entry from the top. It is read by popping the top,
                // peeking, and pushing the top back. With only one open operation, an empty string
                // is returned.
                if (Trace.CorrelationManager.LogicalOperationStack.Count > 1)
                {
                    object operationId = Trace.CorrelationManager.LogicalOperationStack.Pop();
                    object parentId = Trace.CorrelationManager.LogicalOperationStack.Peek();
                    Trace.CorrelationManager.LogicalOperationStack.Push(operationId);
                    return parentId.ToString();
                }

                return string.Empty;
            }
        }

        /// <inheritdoc />
        public string TransactionId
        {
            get
            {
                if (Trace.CorrelationManager.ActivityId == Guid.Empty)
                {
                    return string.Empty;
                }

                return Trace.CorrelationManager.ActivityId.ToString();
            }
        }

        /// <inheritdoc />
        public void StartOperation()
        {
            if (Trace.CorrelationManager.ActivityId == Guid.Empty)
            {
                Trace.CorrelationManager.ActivityId = Guid.NewGuid();
            }

            var operationId = Guid.NewGuid();
            Trace.CorrelationManager.StartLogicalOperation(operationId);
        }

        /// <inheritdoc />
        public void EndOperation()
        {
            if (Trace.CorrelationManager.LogicalOperationStack.Count == 0)
            {
                // Ending with no open operation throws instead of being ignored.
                throw new ArgumentException("No operation to end");
            }

            Trace.CorrelationManager.StopLogicalOperation();
            // For example, start, start, end leaves one operation and keeps the transaction id. A
            // second end clears it, so the next start opens a new transaction.
            if (Trace.CorrelationManager.LogicalOperationStack.Count == 0)
            {
                Trace.CorrelationManager.ActivityId = Guid.Empty;
            }
        }
    }
}
