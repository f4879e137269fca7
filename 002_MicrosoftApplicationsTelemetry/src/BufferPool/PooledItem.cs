/*
 * Wraps one pooled item so that disposing the wrapper, for example at the end of a using block,
 * hands the item back to the pooler it came from.
 */
namespace Microsoft.Applications.Telemetry.BufferPool
{
    using System;
    using Microsoft.Applications.Telemetry.External;

    internal sealed class PooledItem<T> : IDisposable
    {
        private readonly BufferPooler<T> pooler;

        internal PooledItem(BufferPooler<T> pooler, T item)
        {
            this.pooler = pooler;
            this.Item = item; 
        }
       
        internal T Item { get; private set; }

        void IDisposable.Dispose()
        {
            this.pooler.ReturnItem(this.Item);
        }
    }
}
