using System;
using System.Collections;
using no.fast.ds.common;

namespace no.fast.ds.search
{
    /// <summary>
    /// A factory handling the creation of new ParallelSearchHandlers
    /// </summary>
    /// <seealso cref="ParallelSearchHandler"/>
    public class ParallelSearchHandlerFactory
    {
        /// <summary>
        /// This keeps one handler per exact key string. The same server written two ways gets two
        /// handlers.
        /// </summary>
        private static volatile Hashtable searchHandlers = new Hashtable();
        private static object syncRoot = new Object();

        /// <summary>
        /// Creates a new ParallelSearchHandler
        /// </summary>
        /// <param name="clusterNameOrDirectUrl">is either the urlname of the
        /// cluster you want to connect to or a direct url like this one:
        /// http://theMachine:100/cgi-bin/search</param>
        /// <param name="numberOfThreads">holds the number of runnable threads 
        /// used in the process of searching</param>
        /// <returns>a new ParallelSearchHandler</returns>
        public static ParallelSearchHandler CreateParallelSearchHandler(String clusterNameOrDirectUrl, int numberOfThreads)
        {
            // The first check runs without the lock for speed; a Hashtable may be read while one
            // writer, here under the lock, changes it. The check inside the lock stops two
            // threads from both constructing a handler.
            if (searchHandlers.Contains(clusterNameOrDirectUrl))
            {
                return (ParallelSearchHandler)searchHandlers[clusterNameOrDirectUrl];
            }
            else
            {
                lock (syncRoot)
                {
                    if (!searchHandlers.Contains(clusterNameOrDirectUrl))
                    {
                        // numberOfThreads applies only when the handler is first created. Later
                        // calls with the same key return the existing handler unchanged.
                        searchHandlers[clusterNameOrDirectUrl] = new ParallelSearchHandler(clusterNameOrDirectUrl, numberOfThreads);
                    }

                    return (ParallelSearchHandler)searchHandlers[clusterNameOrDirectUrl];
                }
            }
        }

        /// <summary>
        /// Creates a new ParallelSearchHandler
        /// </summary>
        /// <param name="clusterNameOrDirectUrl">is either the urlname of the
        /// cluster you want to connect to or a direct url like this one:
        /// http://theMachine:100/cgi-bin/search</param>
        /// <returns>a new ParallelSearchHandler</returns>
        public static ParallelSearchHandler CreateParallelSearchHandler(String clusterNameOrDirectUrl)
        {
            return CreateParallelSearchHandler(clusterNameOrDirectUrl, 2);
        }

        /// <summary>
        /// Creates a new ParallelSearchHandler
        /// </summary>
        /// <param name="host">the host you want to connect to (URL or IP)</param>
        /// <param name="port">the port the search engine listens to</param>
        /// <param name="numberOfThreads">holds the number of runnable threads 
        /// used in the process of searching</param>
        /// <returns>a new ParallelSearchHandler</returns>
        public static ParallelSearchHandler CreateParallelSearchHandler(String host, int port, int numberOfThreads)
        {
            String tmpClusterNameOrDirectUrl = "http://";
            tmpClusterNameOrDirectUrl += host;
            tmpClusterNameOrDirectUrl += ":";
            tmpClusterNameOrDirectUrl += port.ToString();
            tmpClusterNameOrDirectUrl += "/cgi-bin/search";

            return CreateParallelSearchHandler(tmpClusterNameOrDirectUrl, numberOfThreads);
        }

        /// <summary>
        /// Creates a new ParallelSearchHandler
        /// </summary>
        /// <param name="threads">holds the number of runnable threads 
        /// used in the process of searching</param>
        /// <returns>a new ParallelSearchHandler</returns>
        public static ParallelSearchHandler CreateParallelSearchHandler(int threads)
        {
            return CreateParallelSearchHandler("localhost", 15100, threads);
        }

        /// <summary>
        /// Creates a new ParallelSearchHandler
        /// </summary>
        /// <returns>a new ParallelSearchHandler</returns>
        public static ParallelSearchHandler CreateParallelSearchHandler()
        {
            return CreateParallelSearchHandler("localhost", 15100, 2);
        }
    }
}
