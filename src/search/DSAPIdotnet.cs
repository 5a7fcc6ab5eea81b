/*
 * Turns the line-based text output of a search back end into a QueryResult, and supplies the small
 * helpers that parser depends on. TextResultParser reads one non-blank line at a time into its
 * shared currentLine field. Methods that read ahead leave that field on the first line they did
 * not handle, so the dispatch loop in ParseInternal either handles that line next or reads a fresh
 * one. The field separator starts from an application setting read once by the static constructor,
 * and a meta line can replace it for the rest of the parse. PropertiesSupport supplies that
 * setting from the app settings, FDebug prints diagnostics when its static flags allow, Tokenizer
 * splits navigator names and counts, and ListHash is a multi-map that can also keep a reverse
 * index.
 */
namespace no.fast.ds.search {
    /// <summary>
    /// Enum-like class: every constructor call takes the next ordinal from a static counter, so the
    /// four predefined instances get 0 to 3 in declaration order. Equality is reference equality,
    /// because Equals and GetHashCode defer to object.
    /// </summary>
    public sealed class SearchType {
        private void InitBlock() => ordinal = nextOrdinal++;
        /// <summary>
        /// Returns the short form passed first to the constructor (for example "all"), while
        /// ToString returns the second, long name such as "SEARCH_ALL_WORDS".
        /// </summary>
        public string ValueString {
            get => printName;
        }
        public SearchType(string printName, string name) {
            InitBlock();
            this.name = name;
            this.printName = printName;
        }
        public override string ToString() => name;
        public override bool Equals(object that) => base.Equals(that);
        public override int GetHashCode() => base.GetHashCode();
        /// <summary>
        /// Builds a new ArrayList on each call, so a caller can change it without touching
        /// PRIVATE_VALUES. The order is the array's: all words, any words, exact phrase, advanced.
        /// </summary>
        public System.Collections.IList Values {
            get {
                System.Collections.IList values = new System.Collections.ArrayList(PRIVATE_VALUES.Length);
                foreach (SearchType type in PRIVATE_VALUES) values.Add(type);
                return values;
            }
        }
        /// <summary>
        /// InitBlock advances this counter in every constructor call, including for any instance
        /// made outside the four fields below.
        /// </summary>
        private static int nextOrdinal = 0;
        public static SearchType SEARCH_ALL_WORDS = new SearchType("all", "SEARCH_ALL_WORDS");
        public static SearchType SEARCH_ANY_WORDS = new SearchType("any", "SEARCH_ANY_WORDS");
        public static SearchType SEARCH_EXACT_PHRASE = new SearchType("phrase", "SEARCH_EXACT_PHRASE");
        public static SearchType SEARCH_ADVANCED = new SearchType("adv", "SEARCH_ADVANCED");
        /// <summary>
        /// Declared after the four fields it lists, because static initializers run in text order
        /// and an earlier declaration would capture nulls.
        /// </summary>
        private static SearchType[] PRIVATE_VALUES = new SearchType[]{SEARCH_ALL_WORDS, SEARCH_ANY_WORDS, SEARCH_EXACT_PHRASE, SEARCH_ADVANCED};
        private int ordinal;
        private string name;
        private string printName;
    }
}
namespace no.fast.ds.search {
    /// <summary>
    /// Single-pass parser over a TextReader. The instance keeps the current line and the active
    /// separator in fields, so one instance should not parse two inputs at the same time.
    /// </summary>
    internal sealed class TextResultParser : IResultParser {
        private const char CAT_SEP_CHAR = ',';
        private const char CAT_NUM_SEP_CHAR = ':';
        private const string RANGE_SEP = ";";
        private const string MTA_TOKEN = "MTA";
        private const string QTF_NAM_TOKEN = "NAM";
        private const string SEPARATOR_PROP = "no.fast.ds.search.qrseparator";
        private const string SEPARATOR_DEFAULT_DEFAULT = "\u001E";
        private const string SEP_TOKEN = "SEP";
        private const string FIR_TOKEN = "FIR";
        private const string LAS_TOKEN = "LAS";
        private const string HTS_TOKEN = "HTS";
        private const string CNT_TOKEN = "CNT";
        private const string MAR_TOKEN = "MAR";
        private const string TIM_TOKEN = "TIM";
        private const string PREV_TOKEN = "P";
        private const string NEXT_TOKEN = "N";
        private const string QID_TOKEN = "queryid=";
        private const string CLU_NID_TOKEN = "NID";
        private const string CLU_CNT_TOKEN = "CNT";
        private const string CLU_LAB_TOKEN = "LAB";
        private const string CLU_MEM_TOKEN = "MEM";
        private const string CLU_EHC_TOKEN = "EHC";
        private const string NAV_HTS_TOKEN = "UCNT";
        private const string NAV_ENT_TOKEN = "ENT";
        private const string NAV_NAME_TOKEN = "NAME";
        private const string NAV_NAMES_TOKEN = "NAMES";
        private const string NAV_MODS_TOKEN = "MODS";
        private const string NAV_CNTS_TOKEN = "CNTS";
        private const string CAT_LST_TOKEN = "LST";
        private const string QR_ERRCODE_TOKEN = "ERC";
        private const string QR_ERRTEXT_TOKEN = "ERT";
        /// <summary>
        /// Set once per process by the static constructor, and copied into each new instance's
        /// separator by InitBlock.
        /// </summary>
        private static string SEPARATOR_DEFAULT;
        private static char[] charSeparator;
        private string encoding;
        private ResultLine currentLine;
        private string separator;
        /// <summary>
        /// True only while the separator is exactly ";". In that case Values reads the modifiers of
        /// an integer navigator as pairs of separator-delimited parts.
        /// </summary>
        private bool rangeCheck;
        /// <summary>
        /// An IOException or PropertyException from the lookup leaves configured null, and the
        /// finally block then falls back to the built-in default. The error is logged through
        /// FDebug, which prints only when its debug flag is set.
        /// </summary>
        static TextResultParser() {
            charSeparator = new char[] { '\u001E' };
            string configured = null;
            try {
                no.fast.util.PropertiesSupport properties = new no.fast.util.PropertiesSupport();
                configured = properties.getProperty(SEPARATOR_PROP, SEPARATOR_DEFAULT_DEFAULT);
            } catch (System.IO.IOException ex) {
                no.fast.util.FDebug.Println("Could not find SEPARATOR_DEFAULT, got " + ex.Message);
            } catch (no.fast.util.PropertyException ex) {
                no.fast.util.FDebug.Println("Could not find SEPARATOR_DEFAULT, got " + ex.Message);
            } finally {
                SEPARATOR_DEFAULT = configured == null ? SEPARATOR_DEFAULT_DEFAULT : configured;
            }
        }
        internal TextResultParser() : this(Constants.DEFAULT_ENCODING) => InitBlock();
        internal TextResultParser(string encoding) {
            InitBlock();
            this.encoding = encoding;
        }
        private void InitBlock() {
            separator = SEPARATOR_DEFAULT;
            charSeparator[0] = '\u001E';
        }
        public override string ToString() => "TextResultParser[encoding:" + encoding + ", separator: \"" + separator + "\", current:" + currentLine + "]";
        /// <summary>
        /// Both overloads end in ParseInternal, which builds a new QueryResult per call. However,
        /// separator and rangeCheck keep any change that a meta line made during an earlier parse
        /// on this instance.
        /// </summary>
        public IQueryResult Parse(string result) => ParseInternal(new System.IO.StringReader(result));
        /// <summary>
        /// NO_ENCODING selects StreamReader's default encoding. Any other value must be a name that
        /// Encoding.GetEncoding accepts, or it throws before parsing starts.
        /// </summary>
        public IQueryResult Parse(System.IO.Stream result) => ParseInternal(encoding == Constants.NO_ENCODING ? new System.IO.StreamReader(result) : new System.IO.StreamReader(result, System.Text.Encoding.GetEncoding(encoding)));
        /// <summary>
        /// Only a SEP meta line has an effect. Its value becomes the separator when it is one
        /// character long after trimming, yet it is stored untrimmed. rangeCheck is set only when
        /// the stored value equals ";" exactly, and other meta lines are ignored.
        /// </summary>
        private void DoMeta() {
            if (currentLine.FieldName.Equals(SEP_TOKEN)) {
                string value = currentLine.Value;
                if (value.Trim().Length == 1) {
                    separator = value;
                    rangeCheck = separator.Equals(RANGE_SEP);
                }
            }
        }
        /// <summary>
        /// Loop invariant: at the top of each pass, currentLine is the next unhandled line, or null
        /// at end of input. Cases that fully consume their line set it to null. Cases that read
        /// ahead leave it on the line that stopped them, and that line is dispatched again unless
        /// it is a separator line, which is skipped by reading the next one.
        /// </summary>
        private QueryResult ParseInternal(System.IO.TextReader reader) {
            QueryResult result = new QueryResult();
            currentLine = ReadLine(reader);
            while (currentLine != null) {
                switch (currentLine.Type) {
                case ResultLine.BEGIN_DOC_FIELD:
                    // ReadDocument stops at the first line that is not a normal field. That line,
                    // for example the start of the next document, is handled by the next pass
                    // rather than lost.
                    result.AddDocument(ReadDocument(reader));
                    break;
                case ResultLine.CLU_FIELD:
                    ReadCluField(result, reader);
                    break;
                case ResultLine.NORMAL_FIELD:
                    ReadInfoField(result, currentLine, reader);
                    currentLine = null;
                    break;
                case ResultLine.QTF_FIELD:
                    result.AddQueryTransformation(CreateQTF(reader));
                    break;
                case ResultLine.TGO_FIELD:
                    ReadNavField(result, reader);
                    break;
                case ResultLine.CAT_FIELD:
                    ReadCategories(result, currentLine);
                    currentLine = null;
                    break;
                case ResultLine.MTA_FIELD:
                    DoMeta();
                    currentLine = null;
                    break;
                case ResultLine.QR_ERRCODE_FIELD:
                    // Always throws, so a server error line ends the whole parse with a
                    // SearchEngineException.
                    ThrowQRServerError(reader);
                    break;
                default:
                    currentLine = null;
                    break;
                }
                if (currentLine == null || currentLine.Type == ResultLine.SEP_FIELD) currentLine = ReadLine(reader);
            }
            return result;
        }
        /// <summary>
        /// Collects the lines from currentLine up to the next separator line as name/value pairs,
        /// then builds one cluster node. A node id of length one is the root and creates the
        /// Cluster only if none is registered yet. Any other id is added to the existing cluster,
        /// so the root must come first, or the null cluster fails and surfaces as ParseException. A
        /// repeated field name makes ListDictionary.Add throw, which is wrapped the same way.
        /// </summary>
        private void ReadCluField(QueryResult result, System.IO.TextReader reader) {
            try {
                System.Collections.Specialized.ListDictionary fields = new System.Collections.Specialized.ListDictionary();
                while (currentLine.Type != ResultLine.SEP_FIELD) {
                    // A SEP field inside the block changes the separator before MEM is split
                    // below.
                    if (currentLine.FieldName.Equals(SEP_TOKEN)) DoMeta();
                    fields.Add(currentLine.FieldName, currentLine.Value);
                    // ReadLine stores its result in currentLine itself, which is what advances
                    // this loop.
                    ReadLine(reader);
                }
                string nodeId = (string)fields[CLU_NID_TOKEN];
                string countText = (string)fields[CLU_CNT_TOKEN];
                // A missing or blank CNT gives 0, while text such as "12" gives 12. EHC is handled
                // the same way below.
                int count = countText != null && !countText.Trim().Equals("") ? int.Parse(countText) : 0;
                string estimatedText = (string)fields[CLU_EHC_TOKEN];
                int estimatedCount = estimatedText != null && !estimatedText.Trim().Equals("") ? int.Parse(estimatedText) : 0;
                if (nodeId.Length == 1) {
                    if (result.Cluster == null) result.Register(new Cluster(nodeId, result, count));
                } else {
                    Cluster cluster = (Cluster)result.Cluster;
                    string members = (string)fields[CLU_MEM_TOKEN];
                    string label = (string)fields[CLU_LAB_TOKEN];
                    string[] memberTokens = ParseUtils.Split(members, separator);
                    int[] memberIds = ParseUtils.ParseInts(memberTokens);
                    string nodeType = ParseUtils.Type(nodeId);
                    cluster.Register(nodeId, new ClusterNode(nodeId, label, nodeType, memberIds, count, estimatedCount));
                }
            } catch (System.Exception ex) {
                throw new ParseException("Error parsing clustering information", ex);
            }
        }
        /// <summary>
        /// Matches the field name against CNT, MAR, TIM, HTS and ERC, and ignores any other name. A
        /// SearchEngineException from an ERC line passes through unwrapped, while a number that
        /// fails to parse becomes a ParseException.
        /// </summary>
        private void ReadInfoField(QueryResult result, ResultLine line, System.IO.TextReader reader) {
            try {
                if (line.FieldName.Equals(CNT_TOKEN)) result.DocCount = int.Parse(line.Value); else if (line.FieldName.Equals(MAR_TOKEN)) result.MaxRank = long.Parse(line.Value); else if (line.FieldName.Equals(TIM_TOKEN)) {
                    result.TimeUsedAsString = line.Value;
                    // TIM holds seconds, parsed with the number format of Constants.cultureInfo,
                    // so "0.125" becomes a TimeUsed of 125 milliseconds. The raw text is kept
                    // separately above.
                    result.TimeUsed = (long)(float.Parse(line.Value, Constants.cultureInfo.NumberFormat) * 1000d);
                } else if (line.FieldName.Equals(HTS_TOKEN)) result.Hits = int.Parse(line.Value); else if (line.FieldName.Equals(QR_ERRCODE_TOKEN)) ThrowQRServerError(reader);
            } catch (SearchEngineException) {
                throw;
            } catch (System.Exception ex) {
                throw new ParseException("Error parsing information field", ex);
            }
        }
        /// <summary>
        /// Only an LST line is read. Its value is split at commas, and each piece goes to Category
        /// with ':' as the second argument, so "a:3,b:5" yields categories from "a:3" and "b:5". A
        /// trailing comma adds nothing, because the loop stops once remaining is empty. Only a
        /// CategoryException is rewrapped here.
        /// </summary>
        private void ReadCategories(QueryResult result, ResultLine line) {
            try {
                if (line.FieldName.Equals(CAT_LST_TOKEN)) {
                    string remaining = line.Value;
                    int sepIndex = remaining.IndexOf(CAT_SEP_CHAR);
                    while (remaining.Length > 0) {
                        result.AddCategory(new Category(sepIndex > 0 ? remaining.Substring(0, sepIndex) : remaining, CAT_NUM_SEP_CHAR));
                        remaining = sepIndex > 0 ? remaining.Substring(sepIndex + 1) : "";
                        sepIndex = remaining.IndexOf(CAT_SEP_CHAR);
                    }
                }
            } catch (CategoryException ex) {
                throw new ParseException(ex.Message, ex);
            }
        }
        /// <summary>
        /// Gathers the lines of one navigator block, keyed by field name and skipping ENT lines, up
        /// to the next separator line. A non-empty block resets TangoHitsUsed to 0, builds a
        /// Navigator from those lines and gives it points from NAMES, MODS and CNTS. A repeated
        /// field name makes HybridDictionary.Add throw. A block without NAMES fails inside Names.
        /// Both cases surface as ParseException.
        /// </summary>
        private void ReadNavField(QueryResult result, System.IO.TextReader reader) {
            try {
                System.Collections.Specialized.HybridDictionary lines = new System.Collections.Specialized.HybridDictionary();
                while (currentLine.Type != ResultLine.SEP_FIELD) {
                    if (currentLine.FieldName.Equals(SEP_TOKEN)) DoMeta();
                    if (!currentLine.FieldName.Equals(NAV_ENT_TOKEN)) lines.Add(currentLine.FieldName, currentLine);
                    ReadLine(reader);
                }
                if (lines.Count > 0) {
                    result.TangoHitsUsed = 0;
                    Navigator navigator = new Navigator(lines);
                    string names = Get(lines, NAV_NAMES_TOKEN);
                    string mods = Get(lines, NAV_MODS_TOKEN);
                    string counts = Get(lines, NAV_CNTS_TOKEN);
                    System.Collections.ArrayList points = Points(navigator, names, mods, counts, separator);
                    navigator.Points = points;
                    result.Register(navigator);
                }
            } catch (System.Exception ex) {
                throw new ParseException("Error parsing navigation information", ex);
            }
        }
        /// <summary>
        /// A transformation ends at the first line that is not a QTF field, or at the NAM line that
        /// starts the next transformation.
        /// </summary>
        private bool EndOfQTF(ResultLine line) => line.Type != ResultLine.QTF_FIELD || line.Type == ResultLine.QTF_FIELD && line.FieldName.Equals(QTF_NAM_TOKEN);
        /// <summary>
        /// Expects currentLine to be the NAM line and throws ParseException for anything else. It
        /// then collects ACT, QRY, CUS, MSG and MID lines until EndOfQTF, and leaves currentLine on
        /// the stopping line so ParseInternal can start the next transformation from its NAM line.
        /// An unknown field name throws ParseException, and a non-numeric MID throws from
        /// int.Parse.
        /// </summary>
        private IQueryTransformation CreateQTF(System.IO.TextReader reader) {
            QueryTransformation transformation = new QueryTransformation();
            if (currentLine != null) if (currentLine.FieldName.Equals(QTF_NAM_TOKEN)) transformation.Name = currentLine.Value; else throw new ParseException("Unexpected field " + currentLine.FieldName + " encountered during QTF parsing");
            ResultLine line;
            while ((line = ReadLine(reader)) != null) {
                if (EndOfQTF(line)) {
                    break;
                }
                switch (line.FieldName) {
                case "ACT":
                    transformation.Action = line.Value;
                    break;
                case "QRY":
                    transformation.Query = line.Value;
                    break;
                case "CUS":
                    transformation.Custom = line.Value;
                    break;
                case "MSG":
                    transformation.Message = line.Value;
                    break;
                case "MID":
                    transformation.MessageID = int.Parse(line.Value);
                    break;
                default:
                    throw new ParseException(this + " got unexpected field" + line.FieldName + " encountered during QTF parsing");
                }
            }
            return transformation;
        }
        private bool EndOfDocument(ResultLine line) => line.Type != ResultLine.NORMAL_FIELD;
        /// <summary>
        /// The begin line's value is parsed as the number passed to DocumentSummary. Each following
        /// normal field becomes a summary field in input order, and currentLine is left on the
        /// first non-normal line, or null at end of input.
        /// </summary>
        private DocumentSummary ReadDocument(System.IO.TextReader reader) {
            DocumentSummary summary = new DocumentSummary(int.Parse(currentLine.Value));
            ResultLine line;
            while ((line = ReadLine(reader)) != null && !EndOfDocument(line)) {
                summary.AddSummaryField(new DocumentSummaryField(line.FieldName, line.Value));
            }
            return summary;
        }
        /// <summary>
        /// The names decide how many points are made. Counts must supply at least that many
        /// integers, and extra counts or modifier values are ignored. For example, names "a;b",
        /// counts "3;4" and mods "x" with separator ";" give the points (a, "x", 3) and (b, "", 4).
        /// </summary>
        private System.Collections.ArrayList Points(Navigator nav, string namesStr, string modsStr, string countsStr, string separator) {
            string[] names = Names(namesStr, separator);
            int length = names.Length;
            int[] counts = Counts(countsStr, length, separator);
            string[] values = Values(nav, modsStr, length, separator);
            System.Collections.ArrayList points = new System.Collections.ArrayList();
            for (int i = 0; i < length; i++) {
                string value = values[i];
                if (value == null) value = "";
                points.Add(new NavigationPoint(nav, names[i], value, counts[i]));
            }
            return points;
        }
        /// <summary>
        /// Tokenizer treats each character of separator as a delimiter and drops empty tokens, so
        /// "a;;b" gives two names. The input is trimmed first, so it must not be null.
        /// </summary>
        private static string[] Names(string str, string separator) {
            no.fast.util.SupportClass.Tokenizer tokenizer = new no.fast.util.SupportClass.Tokenizer(str.Trim(), separator);
            System.Collections.ArrayList names = new System.Collections.ArrayList();
            while (tokenizer.HasMoreTokens()) names.Add(tokenizer.NextToken());
            return (string[])names.ToArray(typeof(string));
        }
        /// <summary>
        /// Any failure is reported as too few counts, whether tokens run out (Tokenizer throws) or
        /// a token is not an integer.
        /// </summary>
        private static int[] Counts(string str, int length, string separator) {
            int[] counts = new int[length];
            no.fast.util.SupportClass.Tokenizer tokenizer = new no.fast.util.SupportClass.Tokenizer(str.Trim(), separator);
            try {
                for (int i = 0; i < length; i++) counts[i] = int.Parse(tokenizer.NextToken());
                return counts;
            } catch (System.Exception) {
                throw new ParseException("Found too few counts in " + str + ", expected " + length);
            }
        }
        /// <summary>
        /// A missing separator, or a start past the end, counts as the end of the string, so the
        /// last value runs to the end of mods.
        /// </summary>
        private static int Index(string str, string sep, int start) {
            int index = start < str.Length ? str.IndexOf(sep, start) : -1;
            return index == -1 ? str.Length : index;
        }
        /// <summary>
        /// A null or blank mods gives an array of nulls, which Points turns into "", and so do the
        /// values missing at the end of a shorter mods. Unlike Names, this split keeps empty values
        /// between adjacent separators.
        /// </summary>
        private string[] Values(Navigator nav, string mods, int length, string separator) {
            if (mods == null || mods.Trim().Length == 0) return new string[length]; else {
                string[] values = new string[length];
                int sepLength = separator.Length;
                int start = 0;
                for (int i = 0; i < length && start <= mods.Length; i++) {
                    // With rangeCheck on and an integer navigator, each value spans two parts. For
                    // two names, mods "1;5;5;10" gives "1;5" and "5;10", and start moves past the
                    // second separator each time.
                    if (rangeCheck && ReferenceEquals(nav.Type, NavigatorType.INTEGER)) {
                        int rangeSep = Index(mods, separator, start);
                        int end = Index(mods, separator, rangeSep + sepLength);
                        values[i] = mods.Substring(start, end - start);
                        start = end + sepLength;
                    } else {
                        int end = Index(mods, separator, start);
                        values[i] = mods.Substring(start, end - start);
                        start = end + sepLength;
                    }
                }
                return values;
            }
        }
        /// <summary>
        /// The numeric code is the field name of a type 9 error line and the value of an ERC info
        /// line. The next line is read for an optional ERT text. For example, code 12 with no ERT
        /// gives "Unknown QRServer error Code: 12".
        /// </summary>
        private void ThrowQRServerError(System.IO.TextReader reader) {
            int code = int.Parse(currentLine.Type == ResultLine.QR_ERRCODE_FIELD ? currentLine.FieldName : currentLine.Value);
            string text = "Unknown QRServer error";
            // Reading ahead moves currentLine, which is why the code is taken before this call.
            // The next line is consumed even when it is not ERT, since the method throws in every
            // case.
            ReadLine(reader);
            if (currentLine != null && currentLine.FieldName.Equals(QR_ERRTEXT_TOKEN)) text = currentLine.Value;
            string message = string.Format("{0} Code: {1}", text, code);
            throw new SearchEngineException(message);
        }
        /// <summary>
        /// Skips empty and whitespace-only lines, and returns null only at end of input. On every
        /// path it stores the result in currentLine, which the Read methods rely on to advance.
        /// </summary>
        private ResultLine ReadLine(System.IO.TextReader reader) {
            ResultLine line = null;
            bool done = false;
            do {
                string text = reader.ReadLine();
                if (text == null) done = true; else if (text.Trim().Length > 0) {
                    line = new ResultLine(text);
                    done = true;
                }
            } while (!done);
            currentLine = line;
            return currentLine;
        }
        /// <summary>
        /// Returns the Value of the ResultLine stored under key, or null when the block had no line
        /// with that name.
        /// </summary>
        private static string Get(System.Collections.IDictionary lines, string key) {
            ResultLine line = (ResultLine)lines[key];
            if (line == null) return null; else return line.Value;
        }
    }
}
namespace no.fast.util {
    /// <summary>
    /// Output goes through static state. Print and Println write only when debug is true, to
    /// theOut, and lock on it so that messages from different threads are not interleaved.
    /// Overloads taking really ignore debug, and overloads taking a stream write to it without
    /// locking.
    /// </summary>
    public class FDebug {
        public PropertiesSupport ps;
        public const string FDEBUG = "fdebug";
        public const string FDEBUG_PROPERTIES_RESOURCE = "fdebug.properties";
        public const string FDEBUGOUT = "fdebugout";
        public const string FDEBUGTIMESTAMP = "fdebugtimestamp";
        public const string FDEBUGTHREADS = "fdebugthreads";
        public const string FDEBUGCALLER = "fdebugcaller";
        public const string FDEBUGCLASS = "fdebugclass";
        public const string FDEBUGCLASSES = "fdebugclasses";
        public const string FDEBUGPACKAGE = "fdebugpackage";
        public const string FDEBUGPACKAGES = "fdebugpackages";
        public const string FDEBUGCLASSX = "fdebugclassx";
        public const string FDEBUGCLASSESX = "fdebugclassesx";
        public const string FDEBUGPACKAGEX = "fdebugpackagex";
        public const string FDEBUGPACKAGESX = "fdebugpackagesx";
        public static bool debug;
        public static bool b;
        public static bool timestamped;
        public static bool threads;
        public static bool callerstamped;
        public static System.IO.StreamWriter theOut;
        public static string fileOut;
        public static bool selectiveClasses;
        public static bool selectivePackages;
        public static bool selectiveClassesx;
        public static bool selectivePackagesx;
        public static bool selective;
        public static bool selectivex;
        public static System.Collections.ICollection debugClasses;
        public static System.Collections.ICollection debugPackages;
        public static System.Collections.ICollection debugClassesx;
        public static System.Collections.ICollection debugPackagesx;
        private static System.Configuration.AppSettingsReader properties;
        public FDebug() => ps = new PropertiesSupport();
        private bool HasProperty(string prop) => ps.getProperty(prop) != null;
        private string Property(string prop) => ps.getProperty(prop);
        private static string Now() {
            System.DateTime now = System.DateTime.Now;
            // Subtracting the Unix epoch offset in ticks and dividing by the ticks per millisecond
            // gives milliseconds since the epoch. Taking that modulo 1000 gives the millisecond
            // within the current second.
            long millis = (now.Ticks - 621355968000000000L) / System.TimeSpan.TicksPerMillisecond % 1000L;
            // The result is the local DateTime's default string followed by the millisecond in
            // brackets, such as "[457]". The epoch offset is a whole number of seconds, so
            // subtracting it does not change the remainder.
            return now + "[" + millis + "]";
        }
        /// <summary>
        /// Returns message unchanged when none of the three flags is set. Otherwise it builds "@"
        /// plus Now() only if timestamped, then ":\n  " and the message, so with only threads set
        /// the result is ":\n  msg". Apart from enabling padding, threads and callerstamped only
        /// add the space after a timestamp.
        /// </summary>
        private static object Padded(object message) {
            if (timestamped || threads || callerstamped) {
                System.Text.StringBuilder padded = new System.Text.StringBuilder();
                if (timestamped) {
                    padded.Append("@");
                    padded.Append(Now());
                    if (callerstamped || threads) padded.Append(" ");
                }
                padded.Append(":\n  ");
                padded.Append(message);
                return padded.ToString();
            } else return message;
        }
        private static void DoPrint(bool newline, System.IO.StreamWriter stream, object message) {
            if (newline) stream.WriteLine(message); else stream.Write(message);
        }
        /// <summary>
        /// theOut must be assigned before debug is turned on, because lock on a null reference
        /// throws ArgumentNullException. The same holds for the other overloads that lock on it.
        /// </summary>
        public static void Print(object message) {
            if (debug) {
                lock (theOut) {
                    DoPrint(false, theOut, Padded(message));
                }
            }
        }
        public static void Println(object message) {
            if (debug) {
                lock (theOut) {
                    DoPrint(true, theOut, Padded(message));
                }
            }
        }
        public static void Println(object message, System.IO.StreamWriter stream) {
            if (debug) stream.WriteLine(Padded(message));
        }
        /// <summary>
        /// Writes whenever really is true, whatever the debug flag says. The Println overload
        /// taking really below works the same way.
        /// </summary>
        public static void Print(object message, bool really) {
            if (really) {
                lock (theOut) {
                    DoPrint(false, theOut, Padded(message));
                }
            }
        }
        public static void Print(object message, System.IO.StreamWriter stream, bool really) {
            if (really) stream.Write(Padded(message));
        }
        public static void Println(object message, bool really) {
            if (really) {
                lock (theOut) {
                    DoPrint(true, theOut, Padded(message));
                }
            }
        }
        public static void Println(object message, System.IO.StreamWriter stream, bool really) {
            if (really) stream.WriteLine(Padded(message));
        }
    }
}
namespace no.fast.util {
    /// <summary>
    /// Multi-map from each key to an ArrayList of values, with duplicates kept. When reversible, it
    /// also keeps a value-to-keys index that Add and the remove methods update. Lists are created
    /// on first lookup and dropped again by Cleanup once they are empty.
    /// </summary>
    [System.Serializable]
    public class ListHash {
        private bool reversible;
        private System.Collections.Hashtable keyIndexedTable;
        private System.Collections.Hashtable valueIndexedTable;
        protected internal virtual System.Collections.ICollection KeyIndexedTable {
            get => keyIndexedTable;
        }
        protected internal virtual System.Collections.ICollection ValueIndexedTable {
            get => valueIndexedTable;
        }
        /// <summary>
        /// Concatenates every key's list in Hashtable key order, which is unspecified. A value
        /// stored under two keys, or twice under one key, appears each time.
        /// </summary>
        public virtual System.Collections.ICollection Values {
            get {
                System.Collections.ArrayList values = new System.Collections.ArrayList();
                foreach (object key in keyIndexedTable.Keys) values.AddRange(GetValues(key));
                return values;
            }
        }
        /// <summary>
        /// Hashtable's copy constructor copies only the entries, so both maps share the same
        /// ArrayList objects. An Add or removal through one map on an existing key is then seen by
        /// the other.
        /// </summary>
        public ListHash(ListHash lh) {
            reversible = lh.reversible;
            keyIndexedTable = new System.Collections.Hashtable(lh.keyIndexedTable);
            valueIndexedTable = new System.Collections.Hashtable(lh.valueIndexedTable);
        }
        public ListHash() : this(false) {
        }
        public ListHash(bool reversible) {
            this.reversible = reversible;
            keyIndexedTable = new System.Collections.Hashtable();
            valueIndexedTable = new System.Collections.Hashtable();
        }
        private bool CleanupKey(object key) => Cleanup(keyIndexedTable, key);
        private bool CleanupValue(object val) => Cleanup(valueIndexedTable, val);
        /// <summary>
        /// Removes key from table only when its list is empty, and returns true exactly then. A
        /// missing key or a non-empty list gives false.
        /// </summary>
        private bool Cleanup(System.Collections.IDictionary table, object key) {
            if (table.Contains(key)) {
                System.Collections.ArrayList list = GetList(table, key, false);
                if (list == null || list.Count < 1) {
                    table.Remove(key);
                    return true;
                }
            }
            return false;
        }
        private System.Collections.ArrayList GetList(System.Collections.IDictionary table, object index) => GetList(table, index, true);
        /// <summary>
        /// With createNew, a missing index gets a new empty list stored in table. Even read-only
        /// callers such as GetValues, IsEmpty(key) and Contains therefore leave an entry behind,
        /// and ContainsKey becomes true.
        /// </summary>
        private System.Collections.ArrayList GetList(System.Collections.IDictionary table, object index, bool createNew) {
            if (table.Contains(index)) return (System.Collections.ArrayList)table[index]; else if (createNew) {
                System.Collections.ArrayList list = new System.Collections.ArrayList();
                table.Add(index, list);
                return list;
            } else return null;
        }
        public virtual bool IsEmpty(string key) => GetValues(key).Count < 1;
        /// <summary>
        /// Because lookups leave empty lists behind, this can be false while Size() is 0.
        /// </summary>
        public virtual bool IsEmpty() => keyIndexedTable.Count < 1 && valueIndexedTable.Count < 1;
        public virtual System.Collections.IEnumerator Iterator() => Values.GetEnumerator();
        /// <summary>
        /// The reverse entry is written only when reversible, so on a non-reversible map GetKeys
        /// returns an empty list.
        /// </summary>
        public virtual void Add(object key, object val) {
            GetValues(key).Add(val);
            if (reversible) GetKeys(val).Add(key);
        }
        public virtual void Clear() {
            keyIndexedTable.Clear();
            valueIndexedTable.Clear();
        }
        /// <summary>
        /// Iterates over a snapshot of the key's values, so the live list can shrink inside the
        /// loop. It returns the values left with no key. In a reversible map those are the values
        /// whose reverse list became empty. In a non-reversible map every removed value is
        /// returned, because GetKeys creates an empty list there that CleanupValue at once removes.
        /// </summary>
        public virtual System.Collections.ICollection RemoveKey(object key) {
            System.Collections.ArrayList removed = new System.Collections.ArrayList();
            foreach (object val in GetValues(key).ToArray()) {
                GetValues(key).Remove(val);
                GetKeys(val).Remove(key);
                CleanupKey(key);
                if (CleanupValue(val)) removed.Add(val);
            }
            return removed;
        }
        /// <summary>
        /// Mirror of RemoveKey over the reverse index, returning the keys left with no values. In a
        /// non-reversible map the loop finds nothing, since GetKeys only returns a fresh empty
        /// list.
        /// </summary>
        public virtual System.Collections.ICollection RemoveValue(object val) {
            System.Collections.ArrayList removed = new System.Collections.ArrayList();
            foreach (object key in new System.Collections.ArrayList(GetKeys(val))) {
                GetKeys(val).Remove(key);
                GetValues(key).Remove(val);
                CleanupValue(val);
                if (CleanupKey(key)) removed.Add(key);
            }
            return removed;
        }
        /// <summary>
        /// Precondition: val must be in key's list. Otherwise IndexOf returns -1 and the ArrayList
        /// indexer throws ArgumentOutOfRangeException.
        /// </summary>
        public virtual object Remove(object key, object val) {
            System.Collections.ArrayList values = GetValues(key);
            object removed = values[values.IndexOf(val)];
            if (removed != null) values.RemoveAt(values.IndexOf(val));
            CleanupKey(key);
            System.Collections.IList keys = GetKeys(val);
            keys.Remove(key);
            CleanupValue(val);
            return removed;
        }
        public virtual System.Collections.ArrayList GetValues(object key) => GetList(keyIndexedTable, key);
        public virtual System.Collections.IList GetKeys(object val) => GetList(valueIndexedTable, val);
        public virtual System.Collections.ICollection KeySet() => keyIndexedTable.Keys;
        public virtual bool Contains(object key, object val) => GetValues(key).Contains(val);
        public virtual bool ContainsKey(object key) => keyIndexedTable.ContainsKey(key);
        public virtual bool ContainsValue(object val) => valueIndexedTable.ContainsKey(val);
        public override string ToString() {
            System.Text.StringBuilder text = new System.Text.StringBuilder();
            text.Append("ListHash[keys->values:");
            if (keyIndexedTable.Keys.Count > 0) {
                foreach (object key in keyIndexedTable.Keys) {
                    text.Append(" ");
                    text.Append(key.ToString());
                    text.Append("->");
                    text.Append(GetValues(key));
                }
            } else text.Append("<NONE>");
            if (reversible) {
                text.Append(" keys<-values:");
                if (valueIndexedTable.Keys.Count > 0) {
                    foreach (object val in valueIndexedTable.Keys) {
                        text.Append(" ");
                        text.Append(val.ToString());
                        text.Append("<-");
                        text.Append(GetKeys(val));
                    }
                } else text.Append("<NONE>");
            }
            text.Append("]");
            return text.ToString();
        }
        /// <summary>
        /// Counts by building the full Values list, so it takes time proportional to the number of
        /// stored values.
        /// </summary>
        public virtual int Size() => Values.Count;
        public override bool Equals(object obj) => obj != null && obj.GetType() == GetType() && ((ListHash)obj).keyIndexedTable.Equals(keyIndexedTable) && ((ListHash)obj).valueIndexedTable.Equals(valueIndexedTable);
    }
}
namespace no.fast.util {
    public class PropertiesLoader {
        public PropertiesLoader() {
        }
    }
}
namespace no.fast.util {
    /// <summary>
    /// Reads settings from the application's appSettings through ConfigurationSettings.AppSettings.
    /// Values are trimmed, and a blank value counts as absent.
    /// </summary>
    public sealed class PropertiesSupport {
        /// <summary>
        /// Trims and maps both null and whitespace-only strings to null, so "  x " gives "x" and "
        /// " gives null.
        /// </summary>
        private static string cleared(string str) {
            if (str == null) return null; else {
                string trimmed = str.Trim();
                return trimmed.Length == 0 ? null : trimmed;
            }
        }
        public PropertiesSupport() : this(null) {
        }
        public PropertiesSupport(System.Configuration.AppSettingsReader props) {
        }
        public System.Collections.IEnumerator propertyNames() => new PropertiesSupport.Iterator(this);
        public string getProperty(string prop) => getProperty(prop, null);
        public string getProperty(string prop, string defaultValue) => getProperty(prop, defaultValue, false);
        public string getProperty(string prop, string defaultValue, bool @required) => getPropertyInternal(prop, defaultValue, @required);
        public string getRequiredProperty(string prop) => getProperty(prop, null, true);
        /// <summary>
        /// A found value wins. Otherwise an optional lookup returns the cleared default. A required
        /// lookup throws PropertyException, or SystemException when a non-blank default was also
        /// supplied, since that combination is treated as a caller error.
        /// </summary>
        private string getPropertyInternal(string prop, string defaultValue, bool @required) {
            string value = cleared(System.Configuration.ConfigurationSettings.AppSettings[prop]);
            if (value == null) {
                string defValue = cleared(defaultValue);
                if (@required) {
                    if (defValue != null) {
                        throw new System.SystemException(this + " has an error:  defValue is " + defValue + ", yet the property " + prop + " is required.");
                    }
                    throw new PropertyException(prop, this + " failed to find required property " + prop);
                }
                return defValue;
            }
            return value;
        }
        /// <summary>
        /// Enumerates the appSettings key names, passing Current, MoveNext and Reset straight to
        /// the underlying enumerator.
        /// </summary>
        public class Iterator : System.Collections.IEnumerator {
            private PropertiesSupport enclosingInstance;
            private System.Collections.IEnumerator enumerator;
            public Iterator(PropertiesSupport enclosingInstance) => InitBlock(enclosingInstance);
            private void InitBlock(PropertiesSupport enclosingInstance) {
                this.enclosingInstance = enclosingInstance;
                enumerator = System.Configuration.ConfigurationSettings.AppSettings.Keys.GetEnumerator();
            }
            public virtual object Current {
                get => enumerator.Current;
            }
            public virtual bool MoveNext() => enumerator.MoveNext();
            public void Reset() => enumerator.Reset();
        }
    }
}
namespace no.fast.util {
    /// <summary>
    /// PropertyName is the property that could not be found, or null when the message-only
    /// constructor was used.
    /// </summary>
    public class PropertyException : no.fast.ds.common.FastException {
        private string prop;
        public virtual string PropertyName {
            get => prop;
        }
        public PropertyException(string message) : this(null, message) {
        }
        public PropertyException(string prop, string message) : base(message) => this.prop = prop;
    }
}
namespace no.fast.util {
    public class SupportClass {
        /// <summary>
        /// Writes only the StackTrace text, without the exception message, then flushes the stream.
        /// </summary>
        public static void WriteStackTrace(System.Exception throwable, System.IO.TextWriter stream) {
            stream.Write(throwable.StackTrace);
            stream.Flush();
        }
        /// <summary>
        /// Splits the whole source when constructed. Every character in delimiters is a separator
        /// on its own, and empty pieces are removed, so "a;;b" with ";" gives "a" and "b", and with
        /// ";," a comma splits too. NextToken throws a plain System.Exception once tokens run out,
        /// which Counts relies on.
        /// </summary>
        public class Tokenizer {
            private System.Collections.ArrayList elements;
            private string source;
            private int index;
            private string delimiters = " \t\n\r";
            public Tokenizer(string source) {
                elements = new System.Collections.ArrayList();
                elements.AddRange(source.Split(delimiters.ToCharArray()));
                RemoveEmptyStrings();
                this.source = source;
                index = 0;
            }
            public Tokenizer(string source, string delimiters) {
                elements = new System.Collections.ArrayList();
                this.delimiters = delimiters;
                elements.AddRange(source.Split(this.delimiters.ToCharArray()));
                RemoveEmptyStrings();
                this.source = source;
                index = 0;
            }
            public int Count {
                get => elements.Count;
            }
            public bool HasMoreTokens() => index < elements.Count;
            public string NextToken() {
                if (index >= Count) throw new System.Exception();
                string token = (string)elements[index];
                index++;
                return token;
            }
            public string NextToken(string delimiters) {
                this.delimiters = delimiters;
                return NextToken();
            }
            /// <summary>
            /// Steps i back after each RemoveAt so that the element shifted into slot i is checked
            /// too, which matters for runs of adjacent delimiters.
            /// </summary>
            private void RemoveEmptyStrings() {
                for (int i = 0; i < elements.Count; i++) if ((string)elements[i] == "") {
                    elements.RemoveAt(i);
                    i--;
                }
            }
        }
        public interface IThreadRunnable {
            void Run();
        }
    }
}
namespace no.fast.ds.common {
    public interface DynamicListIterator : System.Collections.IEnumerator {
        bool ready();
    }
}
namespace no.fast.ds.common {
    /// <summary>
    /// Pairs each of startup and shutdown with a query for whether it is needed and one for whether
    /// it has happened.
    /// </summary>
    public interface IAdminLifecycle {
        bool requiresStartup();
        bool isStarted();
        void startup();
        bool requiresShutdown();
        bool isShutdown();
        void shutdown();
    }
}
namespace no.fast.ds.common {
    internal interface IConfigServerBridge {
        System.Collections.Specialized.StringCollection GetCollections();
        System.Collections.Specialized.StringCollection GetClusters();
        System.Collections.Specialized.StringCollection GetCollections(string clusterName);
        HostPortPair GetContentDistributor();
        string GetClusterForCollection(string collection);
        HostPortPair GetSearchDispatcher(string clusterName);
        HostPortList GetActiveModuleList(string type);
    }
}
namespace no.fast.ds.common {
    /// <summary>
    /// Matches the getProperty and propertyNames members of PropertiesSupport and adds a setter,
    /// though PropertiesSupport does not declare that it implements this interface.
    /// </summary>
    internal interface IPropertySupport {
        string getProperty(string prop);
        void setProperty(string prop, string val);
        System.Collections.IEnumerator propertyNames();
    }
}
namespace no.fast.ds.content {
    public interface IContent {
        string GetId();
        RoutingAttributes GetRoutingAttributes();
        void SetRoutingAttribute(string name, string val);
        bool HasRoutingAttribute(string name);
        string GetRoutingAttribute(string name);
        void RemoveRoutingAttribute(string name);
        void Accept(ContentVisitor v);
    }
}
namespace no.fast.ds.content {
    /// <summary>
    /// Each callback has an Enabled property of matching name. The processing and persisting
    /// callbacks report success, a batch-level error text and per-document errors, while the
    /// receipt callback gets only the batch id.
    /// </summary>
    public interface IContentCallback {
        bool CompletedByProcessingCallbackEnabled {
            get;
        }
        bool ReceivedByIndexingCallbackEnabled {
            get;
        }
        bool PersistedByIndexingCallbackEnabled {
            get;
        }
        void CompletedByProcessingEngine(string batchId, bool successful, string batchError, DocumentErrors errors);
        void ReceivedByIndexingEngine(string batchId);
        void PersistedByIndexingEngine(string batchId, bool successful, string batchError, DocumentErrors errors);
    }
}
