using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Applications.Telemetry.External;

namespace Microsoft.Applications.Telemetry.Metrics.Core
{
    /// <summary>
    /// Simple not-thread-safe histogram not backed up by any counting structures.
    /// </summary>
    public class FixedBoundaryHistogram
    {
        /// <summary>
        /// Sorted ascending and always ending with Int64.MaxValue. Bucket i covers
        /// (_boundaries[i-1], _boundaries[i]], and bucket 0 starts at Int64.MinValue.
        /// </summary>
        private readonly long[] _boundaries;
        private readonly long[] _countOfItemsInEachBucket;
        private readonly long _min;
        private readonly long _max;

        /// <summary>
        /// Initializes a new instance of the <see cref="FixedBoundaryHistogram"/> class.
        /// </summary>
        /// <param name="boundaries">Boundaries between neighboring buckets. Should contain at least one element.
        /// Adjusted to be appended by <code>Long.MaxValue</code>
        /// if not already present. First element present is by definition the start of the second bucket,
        /// for example a sequence of {4, 19, 100500} creates
        /// an array of buckets <code>{-inf, 4], (4, 19], (19, 100500], (100500, +inf)}</code>.</param>
        public FixedBoundaryHistogram(long[] boundaries)
        {
            Preconditions.IsNotNull(boundaries, "boundaries must not be null");
            Preconditions.IsTrue(boundaries.Length > 0, "boundaries must have at least 1 value");

            // Sorts the caller's array in place.
            Array.Sort(boundaries);
            if (boundaries[boundaries.Length - 1] == Int64.MaxValue)
            {
                // Already terminated, so the caller's array itself is kept rather than a copy.
                _boundaries = boundaries;
            }
            else
            {
                _boundaries = new long[boundaries.Length + 1];
                boundaries.CopyTo(_boundaries, 0);
                // For example, {4, 19, 100500} becomes {4, 19, 100500, Int64.MaxValue}: four
                // buckets, with _min 4 and _max 100500.
                _boundaries[_boundaries.Length - 1] = Int64.MaxValue;
            }
            _min = boundaries[0];
            // With at most one finite boundary there is no interior bucket to search. _max is then
            // Int64.MaxValue, and AddValue only ever picks the first or the last bucket.
            _max = _boundaries.Length > 2 ? _boundaries[_boundaries.Length - 2] : Int64.MaxValue;

            _countOfItemsInEachBucket = new long[_boundaries.Length];
        }

        /// <summary>
        /// Adds the value in the specified quantity.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="count">The count.</param>
        public void AddValue(long value, int count = 1)
        {
            // The outer ranges are checked first so the binary search only sees interior buckets 1
            // to Length-2.
            if (value <= _min)
            {
                _countOfItemsInEachBucket[0] += count;
                return;
            }
            if ((value > _max) || (_max == Int64.MaxValue))
            {
                _countOfItemsInEachBucket[_countOfItemsInEachBucket.Length - 1] += count;
                return;
            }

            // For example, 20 with boundaries {4, 19, 100500, Int64.MaxValue} searches 1..2. It
            // tries bucket 1, (4,19], then counts in bucket 2, (19,100500].
            FindAndUpdateBucket(value, count, 1, _countOfItemsInEachBucket.Length - 2);
        }

        /// <summary>
        /// Return a snapshot of a counts in each bucket.
        /// </summary>
        /// <returns></returns>
        public long[] GetCountsInEachBucket()
        {
            // Returns a copy, so callers cannot change the counts.
            var result = new long[_countOfItemsInEachBucket.Length];
            Array.Copy(_countOfItemsInEachBucket, result, _countOfItemsInEachBucket.Length);
            return result;
        }

        /// <summary>
        /// Gets the complete representation of buckets as consecutive intervals coupled with counts.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<Bucket> GetBuckets()
        {
            // Deferred: the buckets reflect the counts at enumeration time, not at the time of
            // this call.
            return _countOfItemsInEachBucket.Select((count, i) => i == 0 ? new Bucket(Int64.MinValue, _boundaries[i], count) : new Bucket(_boundaries[i - 1], _boundaries[i], count));
        }

        /// <summary>
        /// Clears current state to zeros.
        /// </summary>
        public void Clear()
        {
            // Boundaries are kept; only the counts go to zero.
            for (int i = 0; i < _countOfItemsInEachBucket.Length; ++i)
            {
                _countOfItemsInEachBucket[i] = 0;
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return string.Join(", ", GetBuckets().Select(bucket => string.Format("[{0},{1}): {2}", bucket.StartExclusive, bucket.EndInclusive, bucket.Count)));
        }

        /// <summary>
        /// Merges the specified histogram1.
        /// </summary>
        /// <param name="histogram1">The histogram1.</param>
        /// <param name="histogram2">The histogram2.</param>
        /// <returns></returns>
        public static FixedBoundaryHistogram Merge(FixedBoundaryHistogram histogram1, FixedBoundaryHistogram histogram2)
        {
            var boundariesEquals = histogram1._boundaries.SequenceEqual(histogram2._boundaries);
            Preconditions.IsTrue(boundariesEquals,
                 "Boundaries are not equal during merge: [{0}] and [{1}]",
                 string.Join(",", histogram1._boundaries), string.Join(",", histogram2._boundaries));

            // histogram1's boundaries are already sorted and end with Int64.MaxValue, so the new
            // histogram shares that array.
            var result = new FixedBoundaryHistogram(histogram1._boundaries);
            for (int i = 0; i < result._countOfItemsInEachBucket.Length; ++i)
            {
                result._countOfItemsInEachBucket[i] = histogram1._countOfItemsInEachBucket[i] + histogram2._countOfItemsInEachBucket[i];
            }
            return result;
        }

        /// <summary>
        /// Finds the and update bucket.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="count">The count.</param>
        /// <param name="minIndex">The minimum index.</param>
        /// <param name="maxIndex">The maximum index.</param>
        private void FindAndUpdateBucket(long value, int count, long minIndex, long maxIndex)
        {
            // The recursion ends because the value lies in (_min, _max], which always falls in one
            // bucket within the range. Depth grows with log2 of the bucket count.
            var middleIndex = (maxIndex - minIndex) / 2 + minIndex;
            var bucketStartExclusiveBoundary = _boundaries[middleIndex - 1];
            var bucketEndInclusiveBoundary = _boundaries[middleIndex];
            if ((bucketStartExclusiveBoundary < value) && (value <= bucketEndInclusiveBoundary))
            {
                _countOfItemsInEachBucket[middleIndex] += count;
            }
            else if (value <= bucketStartExclusiveBoundary)
            {
                FindAndUpdateBucket(value, count, minIndex, middleIndex - 1);
            }
            else if (value > bucketEndInclusiveBoundary)
            {
                FindAndUpdateBucket(value, count, middleIndex + 1, maxIndex);
            }
        }

        /// <summary>
        /// A single bucket representation.
        /// </summary>
        public class Bucket
        {
            public long StartExclusive { get; private set; }
            public long EndInclusive { get; private set; }
            public long Count { get; private set; }

            public Bucket(long startExclusive, long endInclusive, long count)
            {
                StartExclusive = startExclusive;
                EndInclusive = endInclusive;
                Count = count;
            }
        }
    }
}
