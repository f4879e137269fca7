namespace Microsoft.Applications.Telemetry
{
    public interface ICorrelationInfoContext
    {
        string OperationId { get; }

        string ParentOperationId { get; }

        string TransactionId { get; }

        void StartOperation();

        void EndOperation();
    }
}
