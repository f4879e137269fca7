/*
 * Small helpers that run an action a fixed number of times, or poll a condition until it becomes
 * true or a time limit passes.
 */
using System;
using System.Diagnostics;
using System.Threading.Tasks;

namespace Microsoft.Applications.Telemetry
{
    static class Loop
    {
        public static void Repeat(int times, Action action)
        {
            for (int i = 0; i < times; i++)
            {
                action.Invoke();
            }
        }

        /// <summary>
        /// Blocks the caller through Task.Wait, so a timeout reaches the caller wrapped in an
        /// AggregateException.
        /// </summary>
        public static void WaitForCondition(Func<bool> condFunc, int maxWaitingMs = 5 * 1000, int checkCondEveryMs = 10)
        {
            WaitForConditionAsync(condFunc, TimeSpan.FromMilliseconds(maxWaitingMs), TimeSpan.FromMilliseconds(checkCondEveryMs)).Wait();
        }

        public static async Task WaitForConditionAsync(Func<bool> condFunc, TimeSpan maxWaitingTime, TimeSpan checkCondEvery)
        {
            var startWaiting = Stopwatch.StartNew();
            // The condition is checked before any delay, so a condition that is already true
            // returns at once. Because the timeout is checked after each delay, the wait can
            // overshoot by up to one interval.
            while (!condFunc.Invoke())
            {
                await Task.Delay(checkCondEvery);
                if (startWaiting.Elapsed > maxWaitingTime)
                {
                    throw new OperationCanceledException("Waiting for condition timed out!");
                }
            }
        }
    }
}
