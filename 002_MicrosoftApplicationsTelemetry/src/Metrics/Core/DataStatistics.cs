using System;

namespace Microsoft.Applications.Telemetry.Metrics.Core
{
    /// <summary>
    /// Data statistics packet
    /// </summary>
    public class DataStatistics
    {
        // min value seen
        public double? Min { get; private set; }
        // max value seen
        public double? Max { get; private set; }
        // sum of all values
        public double Sum { get; private set; }
        // a number of samples
        public long SamplesNum { get; private set; }
        // sum of squares of all samples
        public double SquaresSum { get; private set; }
        // average
        public double? Avg { get; private set; }
        // standard deviation of all samples
        public double? StdDev
        {
            get
            {
                // There is no value for an empty set, and a single sample has zero spread.
                if (SamplesNum == 0)
                {
                    return null;
                }
                if (SamplesNum == 1)
                {
                    return 0;
                }
                // Sample standard deviation computed from running sums. For 2 and 4: N=2, Sum=6,
                // SquaresSum=20, (2*20-36)/(2*1)=2, so the result is about 1.414.
                return Math.Sqrt((SamplesNum * SquaresSum - Sum * Sum) / (SamplesNum * (SamplesNum - 1)));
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
            return string.Format("Min: {0}, Max: {1}, Sum: {2}, SquaresSum: {3}, SamplesNum: {4}", Min, Max, Sum, SquaresSum, SamplesNum);
        }

        /// <summary>
        /// Determines whether this instance is empty.
        /// </summary>
        /// <returns></returns>
        public bool IsEmpty()
        {
            return SamplesNum == 0;
        }

        /// <summary>
        /// Adds the value.
        /// </summary>
        /// <param name="value">The value.</param>
        public void AddValue(double value)
        {
            // Min and Max stay null until the first value is added.
            Min = Min == null ? value : Math.Min(Min.Value, value);
            Max = Max == null ? value : Math.Max(Max.Value, value);
            SamplesNum += 1;
            Sum += value;
            SquaresSum += (value * value);
            // Recomputed on each add, so Avg stays null only while the set is empty.
            Avg = Sum / SamplesNum;
        }

        /// <summary>
        /// Merges the specified statistics1.
        /// </summary>
        /// <param name="statistics1">The statistics1.</param>
        /// <param name="statistics2">The statistics2.</param>
        /// <returns></returns>
        public static DataStatistics Merge(DataStatistics statistics1, DataStatistics statistics2)
        {
            DataStatistics result = new DataStatistics();
            if (statistics1.IsEmpty() && statistics2.IsEmpty())
            {
                return result;
            }
            if (statistics1.IsEmpty())
            {
                // A memberwise copy is enough because every member is a value type, so the copy
                // shares no state.
                return (DataStatistics)statistics2.MemberwiseClone();
            }
            if (statistics2.IsEmpty())
            {
                return (DataStatistics)statistics1.MemberwiseClone();
            }

            // Both sides are non-empty here, so Min and Max have values.
            result.Min = Math.Min(statistics1.Min.Value, statistics2.Min.Value);
            result.Max = Math.Max(statistics1.Max.Value, statistics2.Max.Value);
            result.SamplesNum = statistics1.SamplesNum + statistics2.SamplesNum;
            result.Sum = statistics1.Sum + statistics2.Sum;
            result.SquaresSum = statistics1.SquaresSum + statistics2.SquaresSum;
            // Weighted by sample count: {2,4} merged with {6} gives Sum 12 over 3 samples, so Avg
            // is 4.
            result.Avg = result.Sum / result.SamplesNum;

            return result;
        }
    }
}
