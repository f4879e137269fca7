namespace Microsoft.Applications.Telemetry.Diagnostics
{
    using System;

    /// <summary>
    /// Keeps track of statistics.
    /// Thread safety: this class is not thread-safe.
    /// </summary>
    internal class Stats
    {
        /// <summary>
        /// These flags mark whether min and max hold a real sample. Without them the first sample
        /// would be compared with the zero left by Reset, and all-positive samples would report a
        /// minimum of 0.
        /// </summary>
        private bool _minActive;
        private bool _maxActive;

        private double _oldMean;
        private double _newMean;
        private double _oldSum;

        private double _minCurrent;
        private double _maxCurrent;

        private long _numSamplesCurrent;

        private double _averageCurrent;
        private double _varianceCurrent;

        /// <summary>
        /// StatsCounter takes this same SyncRoot around Push and Reset. Monitor locks are
        /// reentrant, so the nested lock in this class does not block.
        /// </summary>
        public Stats()
        {
            SyncRoot = new object();
        }

        /// <summary>
        /// Gets the syncRoot lock handle.
        /// </summary>
        public object SyncRoot { get; private set; }

        /// <summary>
        /// Resets the current statistics values.
        /// </summary>
        public void Reset()
        {
            lock (SyncRoot)
            {
                _oldMean = _newMean = _oldSum = 0;

                _minActive = _maxActive = false;

                _minCurrent = 0;
                _maxCurrent = 0;

                _numSamplesCurrent = 0;

                _averageCurrent = 0;
                _varianceCurrent = 0;
            }
        }

        public override string ToString()
        {
            return string.Format("min: {0}, max: {1}, avg: {2}, numSamples: {3}", _minCurrent, _maxCurrent, _averageCurrent, _numSamplesCurrent);
        }

        /// <summary>
        /// Pushes new nubmer from which the stats are computed.
        /// </summary>
        /// <param name="number">Another number.</param>
        public void Push(double number)
        {
            lock (SyncRoot)
            {
                ++_numSamplesCurrent;

                // do min
                if (_minActive)
                {
                    _minCurrent = Math.Min(_minCurrent, number);
                }
                else
                {
                    _minCurrent = number;
                    _minActive = true;
                }

                // do max
                if (_maxActive)
                {
                    _maxCurrent = Math.Max(_maxCurrent, number);
                }
                else
                {
                    _maxCurrent = number;
                    _maxActive = true;
                }

                ComputeStatistics(number);
            }
        }

        /// <summary>
        /// Gets the minimum encountered from the last Reset call.
        /// </summary>
        /// <returns>minimum.</returns>
        public double GetMin()
        {
            return _minCurrent;
        }

        /// <summary>
        /// Gets the maximum encountered from the last Reset call.
        /// </summary>
        /// <returns>maximum.</returns>
        public double GetMax()
        {
            return _maxCurrent;
        }

        /// <summary>
        /// Gets the amount of items that had passed by Push method since the last Reset.
        /// </summary>
        /// <returns>The amount of items.</returns>
        public long GetNumberOfSamples()
        {
            return _numSamplesCurrent;
        }

        /// <summary>
        /// Gets the average computed from the values that had passed Push method since the last Reset.
        /// </summary>
        /// <returns>The average of the sample.</returns>
        public double GetAverage()
        {
            return _averageCurrent;
        }

        /// <summary>
        /// Gets the variance computed from the values that had passed Push method since the last Reset.
        /// </summary>
        /// <returns>The variance of the sample.</returns>
        public double GetVariance()
        {
            return _varianceCurrent;
        }

        /// <summary>
        /// Running mean and sum of squared deviations, updated one sample at a time without storing
        /// the samples. Example: pushing 2, 4, 6 gives means 2, 3, 4 and sums 0, 2, 8, so the
        /// variance is 8 / 2 = 4.
        /// </summary>
        private void ComputeStatistics(double number)
        {
            double newSum = 0;
            if (_numSamplesCurrent == 1)
            {
                _oldMean = _newMean = number;
                _oldSum = 0;
            }
            else
            {
                _newMean = _oldMean + (number - _oldMean) / _numSamplesCurrent;
                // This needs both the previous and the updated mean, so _oldMean may only be
                // overwritten after this line.
                newSum = _oldSum + (number - _oldMean) * (number - _newMean);
                _oldMean = _newMean;
                _oldSum = newSum;
            }

            _averageCurrent = _newMean;
            // Sample variance divides by n - 1; a single sample reports 0 instead of dividing by
            // zero.
            _varianceCurrent = _numSamplesCurrent > 1 ? newSum / (_numSamplesCurrent - 1) : 0;
        }
    }
}
