using System;
using System.Threading;
using no.fast.util;

namespace no.fast.ds.search
{
    public sealed partial class ParallelSearchHandler
    {
        private const string PROPERTY_PREFIX = "no.fast.ds.search.parallel.";

        /// <summary>
        /// Reads the settings, creates the query queue, the results table and the result events,
        /// and starts the search threads. The first thread started also runs the cleanup.
        /// </summary>
        private void Initialize()
        {
            Uri url;
            _seHost = Uri.TryCreate(_seClusterNameOrUrl, UriKind.Absolute, out url) ? url.Host : _seClusterNameOrUrl;

            PropertiesSupport properties = new PropertiesSupport();
            _maxQueueSize = Int32.Parse(properties.getProperty(PROPERTY_PREFIX + "maxqueuesize", "1000"));
            _minTimeBetweenCleanup = TimeSpan.FromSeconds(Int32.Parse(properties.getProperty(PROPERTY_PREFIX + "mintimebetweencleanup", "10")));
            _maxTimeBetweenCleanup = TimeSpan.FromSeconds(Int32.Parse(properties.getProperty(PROPERTY_PREFIX + "maxtimebetweencleanup", "60")));
            _minResultsBeforeCleanup = Int32.Parse(properties.getProperty(PROPERTY_PREFIX + "minresultsbeforecleanup", "100"));
            _minQueriesBeforeCleanup = Int32.Parse(properties.getProperty(PROPERTY_PREFIX + "minqueriesbeforecleanup", "100"));
            _discardResultsOlderThan = TimeSpan.FromSeconds(Int32.Parse(properties.getProperty(PROPERTY_PREFIX + "discardresultsolderthan", "300")));
            // Performance counters need Windows, so they are off unless asked for.
            _usePerformanceCounters = Boolean.Parse(properties.getProperty(PROPERTY_PREFIX + "useperformancecounters", "false"));

            _queries = new System.Collections.Queue();
            _results = new System.Collections.Hashtable();
            _resultEvents = new ManualResetEvent[Math.Min(Math.Max(_maxQueueSize, MIN_PARALLEL_EVENTS), MAX_PARALLEL_EVENTS)];
            for (int i = 0; i < _resultEvents.Length; i++)
                _resultEvents[i] = new ManualResetEvent(false);

            if (_usePerformanceCounters)
            {
                SetupPerfmonCategories();
                InitPerfmonCounters();
            }

            for (int i = 0; i < _numberOfThreads; i++)
            {
                Thread thread = new Thread(new ParameterizedThreadStart(SearchThread));
                // Background threads let the caller's process end while they wait for queries.
                thread.IsBackground = true;
                thread.Start(i == 0);
                _searchThreads.Add(thread);
            }
        }
    }
}
