using System.Globalization;

namespace no.fast.ds.search
{
    /// <summary>
    /// <p>
    /// Constants shared throughout the API.
    /// </p>
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// Default character encoding of the API, UTF-8
        /// </summary>
        internal const string DEFAULT_ENCODING = "utf-8";

        /// <summary>
        /// No special character encoding.
        /// </summary>
        internal const string NO_ENCODING = "no encoding";

        /// <summary>
        /// The name of the default cluster.
        /// </summary>
        internal const string DEFAULT__CLUSTER_NAME = "default";

        /// <summary>
        /// The name of the API. Used during version controll.
        /// </summary>
        internal const string API_NAME = "DSAPI.NET";

        /// <summary>
        /// The version of the API. Used during version controll.
        /// </summary>
        internal const string API_VERSION = "2.0.70";

        /// <summary>
        /// The name of the spell check query type.
        /// </summary>
        public const string QT_SPELLCHECK = "FastQT_SpellCheck";

        /// <summary>
        /// The name of the did-you-mean query type.
        /// </summary>
        public const string DID_YOU_MEAN = "FastQT_DidYouMean";

        /// <summary>
        /// The name of the propername query type.
        /// </summary>
        public const string QT_PROPERNAME = "FastQT_ProperName";

        /// <summary>
        /// The name of the lemmatize query type.
        /// </summary>
        public const string QT_LEMMATIZE = "FastQT_DefaultIndex";

        /// <summary>
        /// The name of a spell check modified 
        /// </summary>
        public const string QT_MOD_ACTION = "Modified";

        /// <summary>
        /// The name of a spell check suggestion. 
        /// </summary>
        public const string QT_SUGG_ACTION = "Suggested";

        /// <summary>
        /// The character parsing culture.
        /// </summary>
        internal static readonly CultureInfo cultureInfo;

        /// <summary>
        /// A fixed culture keeps number parsing the same whatever the culture of the host.
        /// </summary>
        static Constants()
        {
            cultureInfo = CultureInfo.CreateSpecificCulture("en");
        }
    }

}
