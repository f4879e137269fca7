namespace Microsoft.Applications.Telemetry.Diagnostics
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Security.Principal;
    using System.Text;
    using Microsoft.Applications.Telemetry.External;

    /// <summary>
    /// The registration tools provide utilities for two things.
    /// 1) It knows when the last counter had been registered, so that
    ///    the counter category is only installed once.
    /// 2) It upgrades the counter installation. If there are new counters,
    ///    but the category still is using the old ones, it deletes the old category
    ///    and installs the new ones.
    /// </summary>
    internal sealed class PerformanceCountersRegistrationTools : IDisposable
    {
        /// <summary>
        /// Upper limit on how many missing counter names the warning lists.
        /// </summary>
        private const int MaximumPerformanceCounterMissingLogs = 5;

        /// <summary>
        /// This contains the list of creation datas of the counters that shall be created.
        /// </summary>
        private readonly List<CounterCreationData> _creationDatasOfCountersToBeCreated;

        /// <summary>
        /// This is the list of stats counters that will be initialized.
        /// </summary>
        private readonly List<StatsCounter> _statsCounters;

        /// <summary>
        /// This will keep track of whether the counters are created already.
        /// </summary>
        private bool _created;

        /// <summary>
        /// The admin check and the enabled decision are both made here. CountersEnabled has a
        /// private setter; only InstallExistingCounters turns it off again.
        /// </summary>
        public PerformanceCountersRegistrationTools(string categoryName, bool countersEnabled)
        {
            _creationDatasOfCountersToBeCreated = new List<CounterCreationData>();
            _statsCounters = new List<StatsCounter>();

            CategoryName = categoryName;
            CountersCreatable = CanPerformanceCountersBeCreated();
            CountersEnabled = ComputeShouldCountersBeEnabled(countersEnabled, CountersCreatable, CategoryName);
        }

        ~PerformanceCountersRegistrationTools()
        {
            Dispose(false);
        }

        /// <summary>
        /// Gets the counter category name.
        /// </summary>
        public string CategoryName { get; private set; }

        /// <summary>
        /// Gets indication of whether counters are enabled or not. .
        /// </summary>
        public bool CountersEnabled { get; private set; }

        /// <summary>
        /// Gets or sets indication of whether counters can be created or not. This is based on admin
        /// privileges we have.
        /// </summary>
        public bool CountersCreatable { get; internal set; }

        /// <summary>
        /// This event is triggered after the counters category has been created. This is triggered in CreateCounters() before
        /// counters are created.
        /// </summary>
        private event Action CategoryCreated;

        /// <summary>
        /// Triggered when we're cleaning up the provider.
        /// </summary>
        private event Action CleanUp;

        /// <summary>
        /// This event fires when the counters are created
        /// </summary>
        private event Action CountersCreation;

        public IEnumerable<StatsCounter> GetAllStatsCounters()
        {
            return _statsCounters;
        }

        /// <summary>
        /// Registers the counter creation data. This must be called
        /// before CreateCounters().
        ///
        /// When the counter category is created, only counters that are
        /// registered are created. If new counters were added to the category,
        /// the old counters will be deleted upon CreateCounters call and new counters will be added.
        /// </summary>
        /// <param name="counterCreationData">The counter creation data.</param>
        /// <param name="onCleanUp">A delegate that is invoked when the counters are cleaned up, e.g. Dispose.</param>
        /// <param name="onCounterCreation">A delegate that is invoked when the counters are in the initializing state, so that they can be created.</param>
        public void Register(CounterCreationData counterCreationData, Action onCleanUp, Action onCounterCreation)
        {
            Register(new[] { counterCreationData }, onCleanUp, onCounterCreation);
        }

        /// <summary>
        /// Registers a group of counter creation datas. This is an overload
        /// function available for the convenience.
        /// </summary>
        /// <param name="counterCreationDatas">The counter creation datas.</param>
        /// <param name="onCleanUp">A delegate that is invoked when the counters are cleaned up, e.g. Dispose.</param>
        /// <param name="onCounterCreation">A delegate that is invoked when the counters are in the initializing state, so that they can be created.</param>
        public void Register(IEnumerable<CounterCreationData> counterCreationDatas, Action onCleanUp, Action onCounterCreation)
        {
            // The category is built only from what has been collected so far, so registering after
            // CreateCounters fails.
            Preconditions.IsTrue(!_created, "Register must be called before CreateCounters!");
            // When counters are disabled, no callbacks are subscribed. The wrapped counters are
            // therefore never opened, and the cleanup never reaches them.
            if (!this.CountersEnabled)
            {
                return;
            }

            bool counterCategoryExists = PerformanceCounterCategory.Exists(CategoryName);

            foreach (var creationData in counterCreationDatas)
            {
                // With admin rights every counter is queued, because the category is rebuilt from
                // the full list. Without them, only counters missing from the existing category
                // are queued, and InstallExistingCounters reports that list as missing.
                bool counterExists = counterCategoryExists && PerformanceCounterCategory.CounterExists(creationData.CounterName, CategoryName);
                if (this.CountersCreatable || (!counterExists))
                {
                    _creationDatasOfCountersToBeCreated.Add(creationData);
                }
            }

            // Callbacks are subscribed even for counters that already exist, so those counters are
            // opened from the existing category.
            this.CountersCreation += onCounterCreation;
            this.CleanUp += onCleanUp;
        }

        public void RegisterStatCounter(StatsCounter statsCounter)
        {
            _statsCounters.Add(statsCounter);
        }

        /// <summary>
        /// Creates the counters for all registered performance counters.
        /// </summary>
        public void CreateCounters()
        {
            // The flag is set before any work, so a failed creation cannot be retried by calling
            // this method again.
            Preconditions.IsTrue(!_created, "CreateCounters must be called once only!");
            _created = true;

            if (CountersEnabled)
            {
                if (this.CountersCreatable)
                {
                    CreateCategoryAndCounters();
                }
                else
                {
                    InstallExistingCounters();
                }
            }
            else
            {
                Trace.TraceInformation("Performance counters are disabled. Skipping creation of counters category.");
            }
        }

        /// <summary>
        /// Dispose releases resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// This function determines whether the installing user has permissions
        /// to create counters (which means administrative privilege).
        /// </summary>
        /// <returns>Whether counters can be created or not.</returns>
        internal static bool CanPerformanceCountersBeCreated()
        {
            // Any failure during the identity check yields false, which routes to the non-admin
            // path.
            try
            {
                var id = WindowsIdentity.GetCurrent();
                if (id != null)
                {
                    var principal = new WindowsPrincipal(id);
                    return principal.IsInRole(WindowsBuiltInRole.Administrator);
                }
            }
            catch (Exception)
            {
                // Discard - the default is false
            }

            return false;
        }

        internal void TEST_ONLY_ResetCreatedFlag()
        {
            _created = false;
        }

        /// <summary>
        /// Setting off gives false. Setting on with admin rights gives true, even without a
        /// category. Setting on without admin rights gives true only if the category already
        /// exists.
        /// </summary>
        private static bool ComputeShouldCountersBeEnabled(bool areCountersEnabledInSettings, bool areCountersCreateable, string categoryName)
        {
            // if they're disabled in setting - fine, we use it
            if (!areCountersEnabledInSettings)
            {
                return false;
            }

            var counterExists = PerformanceCounterCategory.Exists(categoryName);

            // there's a chance it is disabled because the counter doesn't exist, and the process can't install the counters.
            var countersEnabled = areCountersCreateable ? true : counterExists;

            if (!countersEnabled)
            {
                Trace.TraceWarning("Performance counters will be DISABLED even though they are enabled in the Settings. Please initialize the library or install performance counters as an administrator.");
            }

            return countersEnabled;
        }

        /// <summary>
        /// The category is deleted and then recreated from the registered list alone. Any counter
        /// in the old category that was not registered in this process disappears.
        /// </summary>
        private void CreateCategoryAndCounters()
        {
            // In case the counter already exists, we will delete it.
            // Unfortunately, there's no robust way to check if the counters are the same
            // so we'll simply remove the existing ones since we can recreate them.
            // This otherwise will throw an exception
            if (PerformanceCounterCategory.Exists(CategoryName))
            {
                PerformanceCounterCategory.Delete(CategoryName);
            }

            var collection = new CounterCreationDataCollection(_creationDatasOfCountersToBeCreated.ToArray());

            // SingleInstance matches the empty instance name that the wrappers use when opening
            // counters.
            PerformanceCounterCategory.Create(
                CategoryName,
                CategoryName,
                PerformanceCounterCategoryType.SingleInstance,
                collection);

            // The category exists before the counter callbacks run, and those callbacks check for
            // it before opening anything.
            this.NotifyCategoryCreated();
            this.NotifyCreateCounters();
        }

        private void InstallExistingCounters()
        {
            // we didn't have permission to recreate the counter (need to be an admin,
            // and to reinstall the counter..)
            // see if there were any missing counters, then log this!
            var sb = new StringBuilder();
            // Without admin rights, this list holds only counters absent from the existing
            // category. Only the first MaximumPerformanceCounterMissingLogs names are logged, and
            // there is no warning when none are missing.
            var missingCounter = _creationDatasOfCountersToBeCreated.ToList();

            // we only want to log the first couple counters
            if (missingCounter.Count > MaximumPerformanceCounterMissingLogs)
            {
                missingCounter = missingCounter.GetRange(0, MaximumPerformanceCounterMissingLogs);
            }

            missingCounter.ForEach(data =>
            {
                sb.Append(data.CounterName);
                sb.Append("; ");
            });

            if (missingCounter.Any())
            {
                Trace.TraceWarning("Not enough permissions available to create the following performance counters (Please reinstall the performance counter and the category again): {0}. Note that this only shows the first {1} counters", sb.ToString(), MaximumPerformanceCounterMissingLogs);
                // A missing counter cannot be opened, so the counters stay off and every writer
                // does nothing.
                CountersEnabled = false;
            }

            this.NotifyCreateCounters();
        }

        private void NotifyCreateCounters()
        {
            // With nothing registered there is no callback to invoke and nothing is traced.
            if (this.CountersCreation != null)
            {
                this.CountersCreation();

                Trace.TraceInformation("Counters in category {0} created.", this.CategoryName);
            }
        }

        private void NotifyCategoryCreated()
        {
            if (this.CategoryCreated != null)
            {
                this.CategoryCreated();

                Trace.TraceInformation("Counter category {0} created.", this.CategoryName);
            }
        }

        private void Dispose(bool disposing)
        {
            // CleanUp is cleared so a second Dispose invokes nothing. The finalizer passes false
            // and leaves the subscribed wrappers alone.
            if (disposing && CleanUp != null)
            {
                CleanUp();
                CleanUp = null;
            }
        }
    }
}
