using System;
using System.Net;

namespace Microsoft.Applications.Telemetry
{
    internal interface IRetryPolicyFactory
    {
        IRetryPolicy CreateRetryPolicyInstance();
    }

    /// <summary>
    /// Holds the retry state of one package; ShouldRetry is asked once after each failed attempt.
    /// </summary>
    internal interface IRetryPolicy
    {
        bool ShouldRetry(out TimeSpan sleepDuration, HttpStatusCode statusCode);
    }

    /// <summary>
    /// Sleeps baseBackoff, then twice that, and so on, never longer than maxBackoff, and gives up
    /// after maxRetries retries. As a factory it hands each package a fresh instance.
    /// </summary>
    internal class ExponentialRetryPolicy : IRetryPolicyFactory, IRetryPolicy
    {
        private readonly TimeSpan _baseBackoff;
        private readonly int _maxRetries;
        private readonly TimeSpan _maxBackoff;
        private int _retries;

        public ExponentialRetryPolicy(TimeSpan baseBackoff, int maxRetries, TimeSpan maxBackoff)
        {
            _baseBackoff = baseBackoff;
            _maxRetries = maxRetries;
            _maxBackoff = maxBackoff;
        }

        public IRetryPolicy CreateRetryPolicyInstance()
        {
            return new ExponentialRetryPolicy(_baseBackoff, _maxRetries, _maxBackoff);
        }

        public bool ShouldRetry(out TimeSpan sleepDuration, HttpStatusCode statusCode)
        {
            if (_retries >= _maxRetries)
            {
                sleepDuration = TimeSpan.Zero;
                return false;
            }

            double millis = _baseBackoff.TotalMilliseconds * Math.Pow(2, _retries);
            sleepDuration = TimeSpan.FromMilliseconds(Math.Min(millis, _maxBackoff.TotalMilliseconds));
            _retries++;
            return true;
        }
    }
}
