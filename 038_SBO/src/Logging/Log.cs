/*
 * Keeps an event log as an XML file: a root Events element with a LogName attribute, holding one
 * Event element per entry. Each Event's attributes hold date, time, type, source, event id,
 * category, database and user, and its Message child holds the text as CDATA. Every write locks
 * the instance, reloads the whole file, appends one element and saves the file again.
 * InitializeLog creates the file on demand, archiving moves it to a time-stamped copy, and
 * GetEntries reads it back; the filtered overload narrows that result. A lazily created default
 * log in the startup folder backs the static WriteDefaultLogEntry helpers.
 */
using System;
using System.Windows.Forms;

namespace SBO.Logging
{
    public class Log
    {
        /// <summary>
        /// Resolved once when the class is first used: EventLog.xml in the folder of the running
        /// executable.
        /// </summary>
        private static readonly string DefaultLogPath = string.Format("{0}\\EventLog.xml", Application.StartupPath);
        private const string DefaultLogName = "EventLog";
        private const string DefaultLogSource = "Application";

        /// <summary>
        /// Date and time go into separate attributes, and GetEntries parses their concatenation
        /// with the two formats joined. Time has minute precision only.
        /// </summary>
        private const string DateFormat = "yyyy-MM-dd";
        private const string TimeFormat = "HH:mm";
        private const int DefaultAutoarchivemaxlimit = 1000;

        /// <summary>
        /// Set while recovering from a failed write, so that a failure inside the recovery's own
        /// WriteEntry does not start another recovery.
        /// </summary>
        private bool _errorFailSafe;
        private readonly string _path;
        private string _source;
        private string _user;
        private string _database;

        private int _autoArchiveMaxLimit;

        /// <summary>
        /// User and database start empty, which the filtered GetEntries treats as 'no value'.
        /// </summary>
        public Log(string name, string path, string source)
        {
            Name = name;
            _path = path;
            _source = source;
            _user = string.Empty;
            _database = string.Empty;
            _autoArchiveMaxLimit = DefaultAutoarchivemaxlimit;
        }
        public Log(string name, string path, string source, string database, string user)
        {
            Name = name;
            _path = path;
            _source = source;
            _user = user;
            _database = database;
            _autoArchiveMaxLimit = DefaultAutoarchivemaxlimit;
        }
        public int AutoArchiveMaxLimit
        {
            get { return _autoArchiveMaxLimit; }
            set
            {
                // A limit of 3 or less would loop forever. After archiving, the new file already
                // holds three entries: 'Log-file created', the archive note and the auto-archive
                // note. With a limit of 3, the pending message would find 3 events and archive
                // again; with 4, it is stored as the fourth event.
                if (value <= 3)
                {
                    throw new LogException("AutoArchiveMaxLimit cannot be below 4");
                }

                _autoArchiveMaxLimit = value;
            }
        }
        /// <summary>
        /// Written to the LogName attribute only when a new file is created.
        /// </summary>
        public string Name { get; set; }
        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }
        public string Database
        {
            get { return _database; }
            set { _database = value; }
        }
        public string User
        {
            get { return _user; }
            set { _user = value; }
        }

        /// <summary>
        /// Deletes the file and creates a new one at once, so afterwards the log holds just the
        /// 'Log-file created' entry.
        /// </summary>
        public void Clear()
        {
            string path = Path;
            System.IO.File.Delete(path);
            InitializeLog();
        }
        /// <summary>
        /// Moves the current file to a time-stamped copy, pauses 100 ms, and starts a new file
        /// whose entries are 'Log-file created' and a note naming the copy. Returns the copy's path
        /// even when there was no file to move.
        /// </summary>
        public string Archive()
        {
            string archiveFile = ArchiveFile();
            System.Threading.Thread.Sleep(100);
            InitializeLog();
            WriteEntry("Previous log file is now archived to " + archiveFile);

            return archiveFile;
        }

        public void WriteEntry(string message)
        {
            // The shorter overloads default to Information, event id 0 and category 0.
            WriteEntry(message, LogEntryType.Information, 0, 0);
        }
        public void WriteEntry(string message, LogEntryType type)
        {
            WriteEntry(message, type, 0, 0);
        }
        public void WriteEntry(string message, LogEntryType type, int eventId)
        {
            WriteEntry(message, type, eventId, 0);
        }
        public void WriteEntry(string message, LogEntryType type, int eventId, int category)
        {
            // The lock is re-entrant on the same thread, which the nested WriteEntry calls from
            // InitializeLog, Archive and the recovery path depend on. Separate Log instances for
            // the same path do not share it.
            lock (this)
            {
                try
                {
                    // If the file is missing, this already writes 'Log-file created' through a
                    // nested WriteEntry, so the document loaded next contains that event.
                    InitializeLog();

                    DateTime currentDateTime = DateTime.Now;

                    var doc = new System.Xml.XmlDataDocument();
                    doc.Load(Path);

                    int eventCount = doc.GetElementsByTagName("Event").Count;

                    // A limit of zero or less would turn auto-archiving off; the setter never
                    // allows that, and both constructors use 1000.
                    if (eventCount < _autoArchiveMaxLimit || _autoArchiveMaxLimit <= 0)
                    {
                        System.Xml.XmlAttribute date = doc.CreateAttribute("Date");
                        date.Value = currentDateTime.ToString(DateFormat);

                        System.Xml.XmlAttribute time = doc.CreateAttribute("Time");
                        time.Value = currentDateTime.ToString(TimeFormat);

                        System.Xml.XmlAttribute entryType = doc.CreateAttribute("Type");
                        entryType.Value = type.ToString();

                        System.Xml.XmlAttribute entrySource = doc.CreateAttribute("Source");
                        entrySource.Value = _source;

                        System.Xml.XmlAttribute entryEventId = doc.CreateAttribute("EventId");
                        entryEventId.Value = eventId.ToString();

                        System.Xml.XmlAttribute entryCategory = doc.CreateAttribute("Category");
                        entryCategory.Value = category.ToString();

                        System.Xml.XmlAttribute entryUser = doc.CreateAttribute("User");
                        entryUser.Value = _user;

                        System.Xml.XmlAttribute entryDatabase = doc.CreateAttribute("Database");
                        entryDatabase.Value = _database;

                        System.Xml.XmlElement element = doc.CreateElement("Event");

                        System.Xml.XmlElement msgElement = doc.CreateElement("Message");
                        // CDATA keeps markup characters in the message as literal text; GetEntries
                        // reads it back through InnerText.
                        System.Xml.XmlCDataSection cd1 = doc.CreateCDataSection(message);

                        element.Attributes.Append(date);
                        element.Attributes.Append(time);
                        element.Attributes.Append(entryType);
                        element.Attributes.Append(entrySource);
                        element.Attributes.Append(entryEventId);
                        element.Attributes.Append(entryCategory);
                        element.Attributes.Append(entryDatabase);
                        element.Attributes.Append(entryUser);

                        msgElement.AppendChild(cd1);
                        element.AppendChild(msgElement);

                        if (doc.DocumentElement != null)
                        {
                            doc.DocumentElement.AppendChild(element);
                        }

                        // Writing to log-file might fail - we give it some extra chances:
                        try
                        {
                            doc.Save(Path);
                        }
                        catch
                        {
                            System.Threading.Thread.Sleep(100);
                            try
                            {
                                doc.Save(Path);
                            }
                            catch
                            {
                                System.Threading.Thread.Sleep(100);
                                try
                                {
                                    // On the third failure only an XmlException is wrapped with
                                    // the 'Unable to write to log' prefix; other exception types
                                    // propagate unchanged. Both reach the outer catch.
                                    doc.Save(Path);
                                }
                                catch(System.Xml.XmlException ex)
                            {
                                    throw new System.Xml.XmlException("Unable to write to log: " + ex.Message);
                                }    
                            }
                        }
                    }
                    else
                    {
                        // Limit reached, for example 1000 events with the default limit. The file
                        // is archived, the auto-archive note goes into the new file, and the
                        // recursive call then stores the original message there.
                        Archive();
                        WriteEntry("Auto-Archive due to over " + _autoArchiveMaxLimit + " entries. Please see previous log", LogEntryType.Information);
                        WriteEntry(message, type, eventId, category);
                    }
                }
                catch (Exception ex)
                {
                    // Any failure, whether loading a damaged file or saving, ends up here. The
                    // file is moved aside, a new one is created, and a note with the exception
                    // text is written. The message that failed is dropped, and WriteEntry itself
                    // does not throw.
                    if (!_errorFailSafe)
                    {
                        _errorFailSafe = true;
                        try
                        {
                            string backupFileName = ArchiveFile();
                            InitializeLog();
                            WriteEntry("Previous log file was damaged (" + ex + ")." + Environment.NewLine + "A copy of the file was taken (" + backupFileName + "), and this new log-file was created. Please note that the event that caused the error was not written to the eventlog.");
                        }
                        catch
                        {
                        }
                        finally
                        {
                            // Reset even when recovery fails, so the next failing write can try to
                            // recover again.
                            _errorFailSafe = false;
                        }
                    }
                }
            }
        }

        // Archive existing log-file:
        private string ArchiveFile()
        {
            // Builds '<dir>\<name>.<yyyyMMdd-HHmmss-fff><ext>' next to the log, so EventLog.xml
            // becomes EventLog.<timestamp>.xml. A path without a directory yields a bare file
            // name.
            string filePath = System.IO.Path.GetDirectoryName(Path);
            if (!string.IsNullOrEmpty(filePath))
            {
                filePath = filePath + "\\";
            }

            string fileName = System.IO.Path.GetFileNameWithoutExtension(Path);
            string fileExtension = System.IO.Path.GetExtension(Path);

            string backupFileName = filePath + fileName + "." + DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + fileExtension;

            if (System.IO.File.Exists(Path))
            {
                System.IO.File.Move(Path, backupFileName);
            }

            return backupFileName;


        }
        /// <summary>
        /// Creates a missing directory and file. A new file gets an XML declaration and an empty
        /// Events root named by Name, in UTF-8, followed by a 'Log-file created' entry. That entry
        /// is written through WriteEntry, which calls back here, finds the file and appends to it.
        /// </summary>
        private void InitializeLog()
        {
            // Create eventlog-file if it doesn't exist:
            string path = Path;
            string directoryName = System.IO.Path.GetDirectoryName(path);
            // GetDirectoryName gives an empty string for a bare file name and null for a root
            // path; neither creates a directory.
            if (directoryName != null && (!System.IO.Directory.Exists(directoryName) && directoryName != string.Empty))
            {
                System.IO.Directory.CreateDirectory(directoryName);
            }
            if (!System.IO.File.Exists(path))
            {
                System.Xml.XmlTextWriter logFile = new System.Xml.XmlTextWriter(path, System.Text.Encoding.UTF8);
                logFile.WriteStartDocument();
                logFile.WriteStartElement("Events");
                logFile.WriteAttributeString("LogName", Name);
                // WriteEndDocument also closes the still-open Events element.
                logFile.WriteEndDocument();
                logFile.Close();
                WriteEntry("Log-file created");
            }
        }

        /// <summary>
        /// Creates the file if needed, then turns each Event element into a LogEntry whose index is
        /// its position in the file before sorting.
        /// </summary>
        public LogEntryCollection GetEntries()
        {
            InitializeLog();

            LogEntryCollection entries = new LogEntryCollection();

            // Read eventlog-file:
            var doc = new System.Xml.XmlDataDocument();
            doc.Load(Path);

            System.Xml.XmlNodeList nodeList = doc.GetElementsByTagName("Event");
            for (int i = 0; i < nodeList.Count; i++)
            {
                var node = nodeList[i];
                
                // Read message:
                string message = node.InnerText;

                // Read attributes:
                string date = string.Empty;
                string time = string.Empty;
                string eventSource = string.Empty;
                string type = string.Empty;
                string databaseValue = string.Empty;
                string userValue = string.Empty;

                int eventId = 0;
                int category = 0;

                if (node.Attributes != null)
                {
                    for (int j = 0; j < node.Attributes.Count; j++)
                    {
                        switch (node.Attributes[j].Name)
                        {
                            case "Date":
                                date += node.Attributes[j].Value;
                                break;
                            case "Time":
                                time += node.Attributes[j].Value;
                                break;
                            case "Source":
                                eventSource = node.Attributes[j].Value;
                                break;
                            case "Type":
                                type = node.Attributes[j].Value;
                                break;
                            case "EventId":
                                // A missing or unparsable EventId or Category stays 0, because
                                // TryParse sets its output to 0 on failure.
                                int.TryParse(node.Attributes[j].Value, out eventId);
                                break;
                            case "Category":
                                int.TryParse(node.Attributes[j].Value, out category);
                                break;
                            case "User":
                                userValue = node.Attributes[j].Value;
                                break;
                            case "Database":
                                databaseValue = node.Attributes[j].Value;
                                break;
                        }
                    }
                }

                // Parse date and time:
                DateTime dateTime;
                // For example, Date and Time are joined without a separator and parsed with
                // 'yyyy-MM-ddHH:mm'. A missing or malformed value leaves dateTime at
                // DateTime.MinValue.
                DateTime.TryParseExact(
                    date + time, 
                    DateFormat + TimeFormat, 
                    System.Globalization.CultureInfo.InvariantCulture, 
                    System.Globalization.DateTimeStyles.None, 
                    out dateTime);

                // Parse entry type:
                var entryType = LogEntryType.Unknown;
                // Enum.IsDefined matches names case-sensitively, so a differently cased or unknown
                // type stays Unknown even though Parse ignores case.
                if (Enum.IsDefined(typeof(LogEntryType), type))
                {
                    entryType = (LogEntryType)Enum.Parse(typeof(LogEntryType), type, true);
                }

                // Create entry:
                var entry = new LogEntry(i, dateTime, eventSource, message, 
                    entryType, eventId, category, userValue, databaseValue);
                
                // Add entry to collection:
                entries.InnerList.Add(entry);
            }

            // Sorted by LogEntry's own comparison, so the order can differ from file order; each
            // entry keeps its file index.
            entries.InnerList.Sort();

            return entries;
        }
        /// <summary>
        /// Applies each criterion in turn and skips an entry at its first mismatch. Sentinel values
        /// switch a criterion off: DateTime.MinValue for Date, an empty string for User, Database
        /// and Source, and -1 for Category and EventId.
        /// </summary>
        public LogEntryCollection GetEntries(LogFilter filter)
        {
            // Get entries:
            LogEntryCollection result = GetEntries();

            // Filter entries:
            var entries = new LogEntryCollection();
            for (int i = 0; i < result.Count; i++)
            {
                LogEntry entry = result[i];

                // Filter on date:
                if (filter.Date != DateTime.MinValue)
                {
                    // Compares calendar days only, so the time part of filter.Date is ignored.
                    if (entry.DateTime.Date != filter.Date.Date)
                    {
                        continue;
                    }
                }

                // Filter on user:
                if (filter.User != string.Empty)
                {
                    // An entry with no user passes only if IncludeNoValueUserEntries is set, and
                    // an entry with a different user never passes. Database and Source below
                    // follow the same rule.
                    if (entry.User == string.Empty)
                    {
                        if (!filter.IncludeNoValueUserEntries)
                        {
                            continue;
                        }
                    }
                    else if (entry.User != filter.User)
                    {
                        continue;
                    }
                }

                // Filter on database:
                if (filter.Database != string.Empty)
                {
                    if (entry.Database == string.Empty)
                    {
                        if (!filter.IncludeNoValueDatabaseEntries)
                        {
                            continue;
                        }
                    }
                    else if (entry.Database != filter.Database)
                    {
                        continue;
                    }
                }

                // Filter on source:
                if (filter.Source != string.Empty)
                {
                    if (entry.Source == string.Empty)
                    {
                        if (!filter.IncludeNoValueSourceEntries)
                        {
                            continue;
                        }
                    }
                    else if (entry.Source != filter.Source)
                    {
                        continue;
                    }
                }

                // Filter on Category:
                if (filter.Category != -1)
                {
                    if (entry.Category != filter.Category)
                    {
                        continue;
                    }
                }

                // Filter on EventId:
                if (filter.EventId != -1)
                {
                    if (entry.EventId != filter.EventId)
                    {
                        continue;
                    }
                }

                // Filter on event type:
                switch (entry.Type)
                {
                    // Each of the four known types is kept only if its Include flag is set;
                    // continue inside the switch moves on to the next entry. Any other type is
                    // kept by the default case.
                    case LogEntryType.Error:
                        if (!filter.IncludeEventTypeError)
                        {
                            continue;
                        }

                        entries.InnerList.Add(entry);

                        break;
                    case LogEntryType.Information:
                        if (!filter.IncludeEventTypeInformation)
                        {
                            continue;
                        }

                        entries.InnerList.Add(entry);

                        break;
                    case LogEntryType.Warning:
                        if (!filter.IncludeEventTypeWarning)
                        {
                            continue;
                        }

                        entries.InnerList.Add(entry);

                        break;
                    case LogEntryType.Unknown:
                        if (!filter.IncludeEventTypeUnknown)
                        {
                            continue;
                        }

                        entries.InnerList.Add(entry);

                        break;
                    default:
                        entries.InnerList.Add(entry);
                        break;
                }
            }

            return entries;
        }

        public string Path
        {
            get
            {
                return _path;
            }
        }
        private static Log _defaultLog;
        public static Log DefaultLog
        {
            // Created on first read with name EventLog, source Application and the startup-folder
            // path. Assigning another Log redirects every WriteDefaultLogEntry call.
            get { return _defaultLog ?? (_defaultLog = new Log(DefaultLogName, DefaultLogPath, DefaultLogSource)); }
            set { _defaultLog = value; }
        }

        public static void WriteDefaultLogEntry(string message)
        {
            DefaultLog.WriteEntry(message);
        }
        public static void WriteDefaultLogEntry(string message, LogEntryType type)
        {
            DefaultLog.WriteEntry(message, type);
        }
        public static void WriteDefaultLogEntry(string message, LogEntryType type, int eventId)
        {
            DefaultLog.WriteEntry(message, type, eventId);
        }
        public static void WriteDefaultLogEntry(string message, LogEntryType type, int eventId, int category)
        {
            DefaultLog.WriteEntry(message, type, eventId, category);
        }


        /// <summary>
        /// Opens an existing log file, taking the name from the root's LogName attribute and
        /// leaving the source empty. Only an XmlException is turned into a LogException.
        /// </summary>
        public static Log GetLogFromFile(string path)
        {
            try
            {
                var doc = new System.Xml.XmlDataDocument();
                doc.Load(path);

                string name = doc.DocumentElement.Attributes["LogName"].Value;

                return new Log(name, path, string.Empty);
            }
            catch (System.Xml.XmlException)
            {
                throw new LogException();
            }
        }  
    }
}
