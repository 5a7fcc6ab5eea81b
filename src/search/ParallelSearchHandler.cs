/*
 * Runs searches on a pool of worker threads and hands back results by id. AddQuery wraps each
 * query in a StateInfo with a fresh id and puts it on the shared _queries queue. Each SearchThread
 * loop dequeues one entry, runs it on its own search engine, files the StateInfo in _results and
 * sets the result event chosen by id modulo the event count. Callers block with WaitForQuery,
 * WaitForAny or WaitForAll, then take the entry out with GetResult. One worker also sweeps old
 * results out of _results, and optional performance counters track queue sizes, timings and
 * errors.
 */
using System;
using System.Threading;
using System.Diagnostics;
using System.IO;
using System.Collections;
using no.fast.ds.common;

namespace no.fast.ds.search
{
    public sealed partial class ParallelSearchHandler
    {
        // ***********************************************************
        // static variables
        // ***********************************************************
        private static System.Object _staticLockObject = new System.Object();

        // const variables
        private const int MIN_PARALLEL_EVENTS = 500;
        private const int MAX_PARALLEL_EVENTS = 50000;
        /// <summary>
        /// WaitHandle.WaitAny and WaitAll accept at most 64 handles, so larger id sets fall back to
        /// waiting on each id in turn.
        /// </summary>
        private const int EFFICIENT_WAITALL_LIMIT = 64;

        // performance counter variables
        private PerformanceCounter _gcRunningTime = null;
        /// <summary>
        /// Each counter is an instance named after _seHost in the shared category; updates in the
        /// query and worker paths happen only when _usePerformanceCounters is true.
        /// </summary>
        private PerformanceCounter _parallelQueries = null;
        private PerformanceCounter _parallelResults = null;
        private PerformanceCounter _resultsCollected = null;
        private PerformanceCounter _errorsOccurred = null;
        private PerformanceCounter _resultProcessingTime = null;
        private PerformanceCounter _timeInQueryQueue = null;

        // private variables
        private System.Collections.ArrayList _searchThreads = new System.Collections.ArrayList();
        /// <summary>
        /// Default worker count; each constructor shown sets it from its argument or passes a count
        /// along.
        /// </summary>
        private int _numberOfThreads = 5;
        /// <summary>
        /// Milliseconds an idle worker sleeps after finding the queue empty, before it polls again.
        /// </summary>
        private int _threadSleepTime = 100;

        // settings for garbage collection
        private System.TimeSpan _minTimeBetweenCleanup;
        /// <summary>
        /// Cleanup thresholds read by the sweeping worker. A sweep is forced once
        /// _maxTimeBetweenCleanup has passed since the last one. After _minTimeBetweenCleanup it
        /// may run if that worker has taken more than _minQueriesBeforeCleanup queries and _results
        /// holds more than _minResultsBeforeCleanup entries.
        /// </summary>
        private System.TimeSpan _maxTimeBetweenCleanup;
        private int _minResultsBeforeCleanup;
        private int _minQueriesBeforeCleanup;
        /// <summary>
        /// A sweep removes entries whose resultReady is older than now minus this span.
        /// </summary>
        private System.TimeSpan _discardResultsOlderThan;

        /// <summary>
        /// Target passed to CreateSearchEngine by every worker; either a cluster name or a full
        /// search URL.
        /// </summary>
        private System.String _seClusterNameOrUrl;
        /// <summary>
        /// Used as the performance counter instance name and in the name of the missing-result log
        /// file.
        /// </summary>
        private System.String _seHost;
        /// <summary>
        /// FIFO of StateInfo entries waiting for a worker; every change to it is made under its
        /// SyncRoot.
        /// </summary>
        private System.Collections.Queue _queries;
        /// <summary>
        /// Maps a query id to its finished StateInfo, whether it succeeded or failed; entries leave
        /// through GetResult, Flush or a sweep.
        /// </summary>
        private System.Collections.Hashtable _results;
        /// <summary>
        /// Result signals shared by id: id n uses slot n modulo the array length. With 500 events,
        /// ids 7 and 507 share slot 7, so a set slot only says that some query on it finished.
        /// </summary>
        private System.Threading.ManualResetEvent[] _resultEvents;
        /// <summary>
        /// AddQuery rejects a query once _queries already holds this many entries.
        /// </summary>
        private System.Int32 _maxQueueSize;
        private bool _usePerformanceCounters;
        /// <summary>
        /// Set while the sweeping worker runs a sweep, so a second sweep cannot start.
        /// </summary>
        private bool _gcOngoing;
        /// <summary>
        /// Last id handed out; it is incremented atomically, so the first id is 1.
        /// </summary>
        private long _idCounter;

        internal ParallelSearchHandler(System.String clusterNameOrUrl, int numberOfThreads)
        {
            _seClusterNameOrUrl = clusterNameOrUrl;
            _numberOfThreads = numberOfThreads;

            Initialize();
        }

        /// <summary>
        /// Uses two worker threads.
        /// </summary>
        internal ParallelSearchHandler(System.String clusterNameOrUrl)
            : this(clusterNameOrUrl, 2)
        {
        }

        /// <summary>
        /// Builds the target from its parts in order: the http scheme, the host, a colon, the port,
        /// the cgi-bin path and the template name.
        /// </summary>
        internal ParallelSearchHandler(System.String host, int port, System.String template, int numberOfThreads)
        {
            System.String tmpName = "http://";
            tmpName += host;
            tmpName += ":";
            tmpName += port.ToString();
            tmpName += "/cgi-bin/";
            tmpName += template;

            _seClusterNameOrUrl = tmpName;
            _numberOfThreads = numberOfThreads;

            Initialize();
        }

        internal ParallelSearchHandler()
            : this("localhost", 15100, "search", 2)
        {
        }

        /// <summary>
        /// Removes this handler's counter instances, aborts every worker thread and lowers the
        /// static handler count; the last handler to go deletes the shared category.
        /// </summary>
        ~ParallelSearchHandler()
        {
            if (_usePerformanceCounters)
            {
                _gcRunningTime.RemoveInstance();
                _parallelQueries.RemoveInstance();
                _parallelResults.RemoveInstance();
                _resultsCollected.RemoveInstance();
                _errorsOccurred.RemoveInstance();
                _resultProcessingTime.RemoveInstance();
                _timeInQueryQueue.RemoveInstance();
            }

            IEnumerator searchThreadsEnum = _searchThreads.GetEnumerator();
            while (searchThreadsEnum.MoveNext())
            {
                Thread t = (Thread)searchThreadsEnum.Current;
                t.Abort();
            }

            // Balances the increment in SetupPerfmonCategories and runs whether or not counters
            // were in use.
            lock (_staticLockObject)
            {
                _numberOfSearchHandlers--;
                if (_numberOfSearchHandlers == 0 && PerformanceCounterCategory.Exists("FAST DSAPI.NET"))
                {
                    PerformanceCounterCategory.Delete("FAST DSAPI.NET");
                }
            }
        }

        /// <summary>
        /// Returns the id that the caller later passes to the wait methods and to GetResult.
        /// </summary>
        public long AddQuery(IQuery query)
        {
            // The id is taken before the queue check, so a query rejected as full still uses up an
            // id.
            StateInfo s = new StateInfo(query, Interlocked.Increment(ref _idCounter));
            // Enqueue time, from which the worker computes the TimeInQueryQueue value.
            s.resultQueued = DateTime.Now;
            lock (_queries.SyncRoot)
            {
                // A full queue throws ParallelException and nothing is queued.
                if (_queries.Count >= _maxQueueSize)
                {
                    throw new ParallelException("The query queue is full");
                }

                // Make sure no one thinks a result is found before it really is when doing garbage collection.
                // The event is reset before the query is queued, so a worker that finishes it at
                // once sets it again, and the caller cannot wait on an event still signalled by an
                // earlier query with the same remainder.
                _resultEvents[(s.id % _resultEvents.Length)].Reset();
                _queries.Enqueue(s);
            }

            // Count is read after the lock is released, so the counter shows a recent snapshot
            // rather than the exact size at enqueue.
            if (_usePerformanceCounters)
                _parallelQueries.RawValue = _queries.Count;
            return s.id;
        }

        /// <summary>
        /// These counts are read without locking, so they are snapshots that may change at once.
        /// </summary>
        public bool ResultReady
        {
            get { return (_results.Count > 0); }
        }

        public int QueriesQueued
        {
            get { return _queries.Count; }
        }

        public int ResultsReady
        {
            get { return _results.Count; }
        }

        /// <summary>
        /// Takes the entry out of _results, so each id can be collected only once. A second call,
        /// an id never issued, or an entry that was flushed or swept gives null with errorOccurred
        /// true and NO_SUCH_RESULT.
        /// </summary>
        public IQueryResult GetResult(long id, out bool errorOccurred, out ErrorType errorType)
        {
            StateInfo resultState = null;
            errorOccurred = false;
            errorType = null;
            lock (_results.SyncRoot)
            {
                if (_results.ContainsKey(id))
                {
                    resultState = (StateInfo)_results[id];
                    _results.Remove(id);
                }
                else
                {
                    errorOccurred = true;
                }
            }

            if (errorOccurred)
            {
                if (_usePerformanceCounters)
                    _errorsOccurred.Increment();
                // Appends the missing id, one per line, to a log file whose name includes _seHost.
                StreamWriter sw = new StreamWriter("c:\\NoSuchResults-" + _seHost + ".log", true);
                sw.WriteLine(id);
                sw.Flush();
                sw.Close();
                errorType = ErrorType.NO_SUCH_RESULT;
                return null;
            }

            if (_usePerformanceCounters)
                _parallelResults.RawValue = _results.Count;
            // A stored failure keeps its errorType. A SearchEngineException sets it, but an entry
            // stored from a ParallelException has a null errorType, so that case returns a null
            // result with errorOccurred false.
            if (resultState.errorType != null)
            {
                errorOccurred = true;
                errorType = resultState.errorType;
            }

            return resultState.result;
        }

        /// <summary>
        /// Drops every queued query and stored result under separate locks. Result events are not
        /// reset, and pending ids that were flushed get no signal of their own, so waits on them
        /// end by timeout.
        /// </summary>
        public void Flush()
        {
            lock (_queries.SyncRoot)
            {
                _queries.Clear();
            }
            lock (_results.SyncRoot)
            {
                _results.Clear();
            }
        }

        /// <summary>
        /// Returns the index into queryIDs of a signalled id, or WaitHandle.WaitTimeout if none is
        /// signalled in time.
        /// </summary>
        public int WaitForAny(long[] queryIDs, int timeout)
        {
            // Use WaitAny only in "reasonable" cases
            if (queryIDs.Length <= EFFICIENT_WAITALL_LIMIT)
            {
                try
                {
                    WaitHandle[] waitHandles = new ManualResetEvent[queryIDs.Length];
                    for (int i = 0; i < queryIDs.Length; i++)
                    {
                        // Handles are added in queryIDs order, so the index that WaitAny returns
                        // is also the index into queryIDs.
                        waitHandles[i] = _resultEvents[(queryIDs[i] % _resultEvents.Length)];
                    }

                    return WaitHandle.WaitAny(waitHandles, timeout, false);
                }
                catch (System.Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw new ParallelException("WaitAny failed", e);
                }
            }

            // Brute force poll on all the queryIDs
            for (int i = 0; i < queryIDs.Length; i++)
            {
                // Each id gets the full timeout in turn, so 100 ids at 50 ms can block for up to
                // 5000 ms. An earlier unsignalled id is waited out before a later, already
                // signalled one is seen.
                if (WaitForQuery(queryIDs[i], timeout))
                {
                    return i;
                }
            }

            // The protocol is that on exit the return value must be out of the range [0..(length of the waithandles array - 1)] if the call timed out.
            return WaitHandle.WaitTimeout;
        }

        /// <summary>
        /// Returns true only if the slot of every id is signalled within the timeout.
        /// </summary>
        public bool WaitForAll(long[] queryIDs, int timeout)
        {
            // Use waitall only in "reasonable" cases
            if (queryIDs.Length <= EFFICIENT_WAITALL_LIMIT)
            {
                try
                {
                    // Ids sharing a remainder share one event, which WaitAll takes only once.
                    ArrayList waitHandles = new ArrayList(queryIDs.Length);
                    for (int i = 0; i < queryIDs.Length; i++)
                    {
                        WaitHandle waitHandle = _resultEvents[(queryIDs[i] % _resultEvents.Length)];
                        if (!waitHandles.Contains(waitHandle))
                            waitHandles.Add(waitHandle);
                    }

                    // Any exception from the wait is printed and rethrown as ParallelException.
                    return WaitHandle.WaitAll((WaitHandle[])waitHandles.ToArray(typeof(WaitHandle)), timeout, false);
                }
                catch (System.Exception e)
                {
                    Console.WriteLine(e.Message);
                    throw new ParallelException("WaitAll failed", e);
                }
            }

            // Brute force poll on all the queryIDs
            for (int i = 0; i < queryIDs.Length; i++)
            {
                // Each id may use the whole timeout, so the total wait can reach the id count
                // times the timeout; the first miss returns false.
                if (!WaitForQuery(queryIDs[i], timeout))
                {
                    return false;
                }
            }

            return true;
        }

        public bool WaitForQuery(long id, int timeout)
        {
            // Uses the same slot as AddQuery and the workers; ids are positive, so the remainder
            // is a valid index.
            long waitEventOffset = id % _resultEvents.Length;
            WaitHandle waitHandle = _resultEvents[waitEventOffset];
            // Manual-reset events stay set after a wait, so repeated waits on a finished id return
            // at once until AddQuery resets that slot for a later id.
            return waitHandle.WaitOne(timeout, false);
        }

        /// <summary>
        /// Count of live handlers, kept by SetupPerfmonCategories and the finalizer under
        /// _staticLockObject.
        /// </summary>
        private static int _numberOfSearchHandlers = 0;

        /// <summary>
        /// Counts this handler in. Only for the first live handler it deletes any leftover FAST
        /// DSAPI.NET category and creates it again with seven counters; later handlers reuse it.
        /// Always returns true.
        /// </summary>
        private static bool SetupPerfmonCategories()
        {
            lock (_staticLockObject)
            {
                _numberOfSearchHandlers++;
                if (_numberOfSearchHandlers == 1)
                {
                    if (PerformanceCounterCategory.Exists("FAST DSAPI.NET"))
                    {
                        PerformanceCounterCategory.Delete("FAST DSAPI.NET");
                    }
                    PerformanceCounterPermission penf =
                        new PerformanceCounterPermission(PerformanceCounterPermissionAccess.Administer,
                                                         ".",
                                                         "FAST DSAPI.NET");
                    // Asserts the right to administer the category on the local machine, named
                    // ".", for the delete and create that follow.
                    penf.Assert();
                    CounterCreationDataCollection CounterCollections = new CounterCreationDataCollection();
                    //
                    // Counter for Garbage Collector state.
                    //
                    CounterCreationData gcdc = new CounterCreationData("GarbageCollectorRunningTime", "Shows the time (ms) spent in GC", PerformanceCounterType.NumberOfItems64);
                    CounterCollections.Add(gcdc);
                    //
                    // Counter for the number of queries
                    //
                    CounterCreationData pqcdc = new CounterCreationData("ParallelNumberOfQueries", "Shows the number of pending queries at any time", PerformanceCounterType.NumberOfItems64);
                    CounterCollections.Add(pqcdc);
                    //
                    // Counter for the number of results
                    //
                    CounterCreationData prcdc = new CounterCreationData("ParallelNumberOfResults", "Shows the number of pending results at any time", PerformanceCounterType.NumberOfItems64);
                    CounterCollections.Add(prcdc);
                    //
                    // Counter for the number of errors occurred
                    //
                    CounterCreationData pecdc = new CounterCreationData("ParallelNumberOfErrors", "Shows the number of errors that has happened (GetResult() returns errorOccurred)", PerformanceCounterType.NumberOfItems64);
                    CounterCollections.Add(pecdc);
                    //
                    // Counter for the number of results collected by the GC
                    //
                    CounterCreationData garbcdc = new CounterCreationData("ResultsGarbageCollected", "Shows the number of results that was GC'ed the last round", PerformanceCounterType.NumberOfItems64);
                    CounterCollections.Add(garbcdc);
                    //
                    // Counter for average time to process a result
                    //
                    CounterCreationData reproctdc = new CounterCreationData();
                    reproctdc.CounterType = PerformanceCounterType.NumberOfItems64;
                    reproctdc.CounterName = "ResultProcessingTime";
                    CounterCollections.Add(reproctdc);
                    //
                    // Counter for average time query waits in queue
                    //
                    CounterCreationData qwqtime = new CounterCreationData();
                    qwqtime.CounterType = PerformanceCounterType.NumberOfItems64;
                    qwqtime.CounterName = "TimeInQueryQueue";
                    CounterCollections.Add(qwqtime);

                    PerformanceCounterCategory.Create("FAST DSAPI.NET", "Collection of performance Counters for FAST DSAPI.NET", CounterCollections);
                }
            }
            return true;
        }

        private void InitPerfmonCounters()
        {
            // Opens writable instances named after _seHost; the category must already exist, so
            // this has to follow SetupPerfmonCategories.
            _gcRunningTime = new PerformanceCounter("FAST DSAPI.NET", "GarbageCollectorRunningTime", _seHost, false);
            _parallelQueries = new PerformanceCounter("FAST DSAPI.NET", "ParallelNumberOfQueries", _seHost, false);
            _parallelResults = new PerformanceCounter("FAST DSAPI.NET", "ParallelNumberOfResults", _seHost, false);
            _resultsCollected = new PerformanceCounter("FAST DSAPI.NET", "ResultsGarbageCollected", _seHost, false);
            _errorsOccurred = new PerformanceCounter("FAST DSAPI.NET", "ParallelNumberOfErrors", _seHost, false);
            _resultProcessingTime = new PerformanceCounter("FAST DSAPI.NET", "ResultProcessingTime", _seHost, false);
            _timeInQueryQueue = new PerformanceCounter("FAST DSAPI.NET", "TimeInQueryQueue", _seHost, false);

            // Starts every counter of this instance at zero.
            _gcRunningTime.RawValue = 0;
            _parallelQueries.RawValue = 0;
            _parallelResults.RawValue = 0;
            _resultsCollected.RawValue = 0;
            _errorsOccurred.RawValue = 0;
            _resultProcessingTime.RawValue = 0;
            _timeInQueryQueue.RawValue = 0;
        }

        /// <summary>
        /// Worker loop that runs until the thread is aborted; the boxed bool argument marks the one
        /// thread that also sweeps old results.
        /// </summary>
        private void SearchThread(System.Object gcThread)
        {
            try
            {
                Console.WriteLine("searchThread started");
                bool amIGC = false; // am I the Garbage Collector thread?
                // Number of queries this thread has taken, starting at 1; the sweep test compares
                // it with _minQueriesBeforeCleanup and resets it.
                uint counter = 1;
                DateTime lastGC = DateTime.Now;

                if ((bool)gcThread)
                {
                    amIGC = true;
                    Console.WriteLine("This thread is the Garbage Collector");
                }

                // Each worker builds its own engine for the shared target and keeps it while the
                // thread runs.
                IFastSearchEngineFactory fastSearchEngineFactory = FastSearchEngineFactory.NewInstance();
                IFastSearchEngine fastSearchEngine = fastSearchEngineFactory.CreateSearchEngine(_seClusterNameOrUrl);

                while (true)
                {
                    StateInfo state;
                    // Dequeues under the queue lock, so two workers never take the same entry.
                    lock (_queries.SyncRoot)
                    {
                        if (_queries.Count > 0)
                        {
                            state = (StateInfo)_queries.Dequeue();
                        }
                        else
                        {
                            state = null;
                        }
                    }
                    if (state != null)
                    {
                        if (_usePerformanceCounters)
                            _timeInQueryQueue.RawValue = (long)DateTime.Now.Subtract(state.resultQueued).TotalMilliseconds;
                        IQuery query = state.query;
                        counter++;
                        try
                        {
                            DateTime tmpStart = DateTime.Now;
                            IQueryResult result = fastSearchEngine.Search(query);
                            DateTime tmpStop = DateTime.Now;
                            if (_usePerformanceCounters)
                                _resultProcessingTime.RawValue = (tmpStop.Ticks - tmpStart.Ticks) / TimeSpan.TicksPerMillisecond;
                            if (result != null)
                            {
                                state.result = result;
                                state.resultReady = tmpStop;
                                // The query is dropped once it has been answered, so the stored
                                // entry holds only the result and the times.
                                state.query = null;
                                // The entry is stored before its event is set, both under the
                                // results lock, so a waiter woken by the event finds it in
                                // _results.
                                lock (_results.SyncRoot)
                                {
                                    _results[state.id] = state;
                                    _resultEvents[state.id % _resultEvents.Length].Set();
                                }
                            }
                            else
                            {
                                // Result should never be null!!!!
                                throw new ParallelException("Got a null result back from IFastSearchEngine.Search(). This should NOT occur");
                            }
                        }
                        catch (SearchEngineException e)
                        {
                            // Search engine failures are stored like results, with the exception
                            // and its error type, so the waiting caller wakes and GetResult
                            // reports the error.
                            state.errorType = e.type;
                            state.InnerException = e;
                            state.resultReady = DateTime.Now;
                            state.query = null;
                            state.result = null;
                            lock (_results.SyncRoot)
                            {
                                _results[state.id] = state;
                                _resultEvents[state.id % _resultEvents.Length].Set();
                            }
                        }
                        catch (ParallelException e)
                        {
                            // Reached by the null-result throw above and stored without an error
                            // type. Exceptions of any other type are not caught here and leave the
                            // loop.
                            state.InnerException = e;
                            state.resultReady = DateTime.Now;
                            state.query = null;
                            state.result = null;
                            lock (_results.SyncRoot)
                            {
                                _results[state.id] = state;
                                _resultEvents[state.id % _resultEvents.Length].Set();
                            }
                        }
                    }
                    else
                    {
                        // Idle wait; the sweep check below still runs after it.
                        Thread.Sleep(_threadSleepTime);
                    }

                    // The garbage collector
                    if (amIGC)
                    {
                        DateTime gcBegin = DateTime.Now;

                        bool doGarbageCollection = false;

                        // Forces a sweep once more than _maxTimeBetweenCleanup has passed since
                        // lastGC.
                        if (DateTime.Now.Subtract(_maxTimeBetweenCleanup) > lastGC)
                        {
                            doGarbageCollection = true;
                        }
                        else if (DateTime.Now.Subtract(_minTimeBetweenCleanup) > lastGC && counter > _minQueriesBeforeCleanup)
                        {
                            // Past the minimum interval, with more than _minQueriesBeforeCleanup
                            // queries taken (101 taken against a threshold of 100), the count
                            // restarts whether or not a sweep follows. The sweep also needs more
                            // than _minResultsBeforeCleanup stored results.
                            counter = 1;
                            if (_results.Count > _minResultsBeforeCleanup)
                            {
                                doGarbageCollection = true;
                            }
                        }

                        if (doGarbageCollection && !_gcOngoing)
                        {
                            _gcOngoing = true;
                            // remove results older than the discard limit
                            DateTime removeAllResultsBefore = DateTime.Now.Subtract(_discardResultsOlderThan);
                            Hashtable clonedResults;
                            lock (_results.SyncRoot)
                            {
                                // Scanning a copy holds the results lock only while cloning, so
                                // workers can keep storing results during the scan.
                                clonedResults = (Hashtable)_results.Clone();
                            }

                            System.Collections.ArrayList removableKeys = new System.Collections.ArrayList();
                            IEnumerator dtEnum = clonedResults.Values.GetEnumerator();
                            while (dtEnum.MoveNext())
                            {
                                try
                                {
                                    StateInfo candidate = (StateInfo)dtEnum.Current;
                                    if (candidate != null)
                                    {
                                        if (candidate.resultReady.CompareTo(removeAllResultsBefore) < 0)
                                        {
                                            removableKeys.Add(candidate.id);
                                        }
                                    }
                                }
                                catch (System.Exception e)
                                {
                                    Console.WriteLine("Error cleaning up results: {0}", e.Message);
                                }
                            }
                            if (_usePerformanceCounters)
                                _resultsCollected.IncrementBy(removableKeys.Count);
                            IEnumerator rkEnum = removableKeys.GetEnumerator();
                            while (rkEnum.MoveNext())
                            {
                                // Each removal takes the lock on its own, so workers can insert
                                // between removals.
                                lock (_results.SyncRoot)
                                {
                                    _results.Remove(rkEnum.Current);
                                }
                            }

                            // lastGC moves only after a sweep actually runs, so the
                            // maximum-interval test keeps counting from the last real sweep.
                            _gcOngoing = false;
                            lastGC = DateTime.Now;
                        }
                        DateTime gcEnd = DateTime.Now;
                        // Whole milliseconds spent on this check and sweep; a pass under 1 ms adds
                        // nothing to the counter.
                        long gcRuntime = (gcEnd.Ticks - gcBegin.Ticks) / TimeSpan.TicksPerMillisecond;

                        if (gcRuntime > 0 && _usePerformanceCounters)
                            _gcRunningTime.IncrementBy(gcRuntime);
                    }
                }
            }
            catch (ThreadAbortException)
            {
                // not necessarily an error so we don't do anything here
            }
        }
    }
}
