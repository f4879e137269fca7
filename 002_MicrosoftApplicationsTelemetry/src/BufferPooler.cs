/*
 * Keeps a bounded, thread-safe store of reusable items in a ConcurrentBag. When the bag is empty
 * or pooling is off, new items come from the Creator delegate. TakeItem hands out an item and
 * counts every creation in Total. ReturnItem keeps an item only while the bag holds fewer than
 * maxPoolSize items. Creator must be set before the first take.
 */
namespace Microsoft.Applications.Telemetry
{
    using System.Collections.Concurrent;
    using System.Threading;
    using Microsoft.Applications.Telemetry.BufferPool;
    using Microsoft.Applications.Telemetry.External;

    internal class BufferPooler<T>
    {
        internal BufferPooler(int maxPoolSize, bool enablePooling = true)
        {
            // Reset creates the bag before the other fields are assigned, so the bag exists before
            // any take.
            this.Reset();
            this.maxPoolSize = maxPoolSize; 
            this.enablePooling = enablePooling;
        }

        internal int Available 
        { 
            get
            {
                return internalBag.Count;
            }
        }
        internal int Total 
        {
            get
            {
                return total;
            }
        }

        internal T TakeItem()
        {
            T item = default(T);
            // With pooling disabled the bag is never read, so every take creates a new item.
            bool itemOut = this.enablePooling && internalBag.TryTake(out item); 
            if (!itemOut)
            {
                item = this.Creator();
                // Interlocked keeps Total exact when several threads create items at once. Total
                // counts items created, not items in use.
                Interlocked.Increment(ref this.total);
            }

            if (this.Statistics != null)
            {
                // Reports after every take. For example, Total 5 and Available 2 means three items
                // are out or were not kept on return.
                this.Statistics(this.Total, this.Available);
            }

            return item;
        }

        internal PooledItem<T> TakePooledItem()
        {
            T item = this.TakeItem();
            Preconditions.IsNotNull(item, "item");

            return new PooledItem<T>(this, item);
        }

        internal void ReturnPooledItem(PooledItem<T> item)
        {
            Preconditions.IsNotNull(item, "item");
            
            ReturnItem(item.Item);
        }

        internal void ReturnItem(T item)
        {
            Preconditions.IsNotNull(item, "item");

            // If the bag is full or pooling is off, the item is not kept and is left to the
            // garbage collector.
            if (this.enablePooling && this.Available < this.maxPoolSize)
            {
                internalBag.Add(item);
            }
        }

        internal void Reset()
        {
            ConcurrentBag<T> newBag = new ConcurrentBag<T>();
            // The new bag is swapped in atomically, so concurrent takes see either the old bag or
            // the new one.
            Interlocked.Exchange<ConcurrentBag<T>>(ref internalBag, newBag);
            this.total = 0;
        }

        internal delegate T ItemCreator(); 

        internal delegate void StatsRecorder(long total, long available);

        internal ItemCreator Creator;

        internal StatsRecorder Statistics;

        private ConcurrentBag<T> internalBag;
        
        private int total;

        private readonly int maxPoolSize;

        private bool enablePooling = true;
    }
}
