/*
 * Keeps an event log as an XML file: each write reloads the file, appends an Event element and
 * saves it again, all under a lock on the Log instance. When the file already holds
 * AutoArchiveMaxLimit events, the file is renamed to a timestamped archive and a fresh one is
 * started. A file that fails to load or save is handled the same way. GetEntries reads the events
 * back into LogEntry objects sorted newest first, and its LogFilter overload narrows them. The
 * static DefaultLog, created on first use in the startup folder, backs the WriteDefaultLogEntry
 * helpers.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

namespace AutoFtp.Control.Logging
{
  public class LogEntry : IComparable<LogEntry>
  {
    /// <summary>
    /// Internal, so entries are only built by GetEntries from what is stored in the file.
    /// </summary>
    internal LogEntry(
        int id,
        DateTime dateTime,
        string source,
        string message,
        LogEntryType type,
        int eventId,
        int category,
        string user,
        string database)
    {
      Id = id;
      Source = source;
      Message = message;
      Type = type;
      EventId = eventId;
      Category = category;
      DateTime = dateTime;
      Database = database;
      User = user;
    }

    /// <summary>
    /// Id is the Event's position in file order at read time, not a stored value; CompareTo uses it
    /// to break ties.
    /// </summary>
    public int Id { get; set; }
    public string User { get; set; }
    public string Database { get; set; }
    public string Source { get; set; }
    public string Message { get; private set; }
    public LogEntryType Type { get; private set; }
    public int EventId { get; private set; }
    public int Category { get; private set; }
    public DateTime DateTime { get; private set; }

    public override string ToString()
    {
      // Minutes are the finest precision stored, so ToString shows no seconds.
      return DateTime.ToString("yyyy-MM-dd | HH:mm") +
             " | " + Type + " | " + Message;
    }

    /// <summary>
    /// Both comparisons are negated to give descending order: a later DateTime sorts first, and
    /// when two entries share a time, the one further down the file (higher Id) comes first. For
    /// example, two entries at the same minute with Id 3 and Id 7 sort as 7, then 3.
    /// </summary>
    public int CompareTo(LogEntry other)
    {
      if (DateTime != other.DateTime)
        return -DateTime.CompareTo(other.DateTime);
      else
        return -Id.CompareTo(other.Id);
    }
  }

  public class Log
  {
    private const string DefaultLogName = "EventLog";
    private const string DefaultLogSource = "Application";

    private static Log _defaultLog;
    /// <summary>
    /// Built with a backslash, giving &lt;startup folder&gt;\EventLog.xml.
    /// </summary>
    private readonly static string DefaultLogPath = string.Format("{0}\\{1}.xml", Application.StartupPath, DefaultLogName);
    /// <summary>
    /// Set while WriteEntry is recovering from a failure, so that the WriteEntry calls made during
    /// recovery do not start a second recovery if they fail too.
    /// </summary>
    private bool _errorFailSafe;

    private readonly string _path;
    private string _source;
    private string _user;
    private string _database;
    private int _autoArchiveMaxLimit;

    private const string DateFormat = "yyyy-MM-dd";
    private const string TimeFormat = "HH:mm";
    private const int DefaultAutoarchivemaxlimit = 1000;

    public Log(string name, string path, string source)
    {
      Name = name;
      _path = path;
      _source = source;
      _user = string.Empty;
      _database = string.Empty;
      _autoArchiveMaxLimit = DefaultAutoarchivemaxlimit;
    }

    /// <summary>
    /// Extended constructor which allows user defined Logs to define a specific database and user
    /// </summary>
    public Log(string name, string path, string source, string database, string user)
    {
      Name = name;
      _path = path;
      _source = source;
      _user = user;
      _database = database;
      _autoArchiveMaxLimit = DefaultAutoarchivemaxlimit;
    }

    /// <summary>
    /// Sets the max limit of number entries allowed in a log-file before an auto archive is performed.
    /// </summary>
    /// <value>Number of entries</value>
    /// <remarks>
    /// Auto archive has been included in the Log class because the class uses Xml for storage.
    /// If the file becomes too large, it takes a long time before the GetEntries method returns.
    /// </remarks>
    /// <exception cref="LogException">
    /// Thrown if value is lower than 4. If the max limit is below four 
    /// the Log class will perform archiving on every write.
    /// </exception>
    public int AutoArchiveMaxLimit
    {
      get { return _autoArchiveMaxLimit; }
      set
      {
        // Values from 4 upwards are accepted.
        if (value <= 3)
          throw new LogException("AutoArchiveMaxLimit cannot be below 4");

        _autoArchiveMaxLimit = value;
      }
    }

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

    public void Clear()
    {
      // File.Delete does not throw when the file is missing. InitializeLog then recreates the file
      // with a "Log-file created" entry.
      string path = Path;
      File.Delete(path);
      InitializeLog();
    }

    /// <summary>
    /// Returns the archive path even if no log file existed to move. Afterwards the new file holds
    /// two entries: the one InitializeLog writes and the archive notice.
    /// </summary>
    public string Archive()
    {
      string archivedFile = ArchiveFile();

      // There is a chance that a 'LognEntry.WriteEntry' is currently writing
      // so a delay is needed before a the creation of a new log file
      Thread.Sleep(100);
      InitializeLog();

      // There is no reason to check 'AutoArchiveMaxLimit' as the log is empty
      WriteEntry("Previous log file is now archived to " + archivedFile);
      return archivedFile;
    }

    public void WriteEntry(string message)
    {
      // The shorter overloads fill in Information, event id 0 and category 0.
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
      // The lock serializes writes on this instance only, and is reentrant for the recursive
      // WriteEntry calls below. Two Log objects on the same path are not serialized against each
      // other.
      lock (this)
      {
        try
        {
          // InitializeLog can itself call WriteEntry; that nested call finds the file already
          // present and returns straight away.
          InitializeLog();

          DateTime now = DateTime.Now;

          var xmlLog = new XmlDataDocument();
          xmlLog.XmlResolver = null;
          // The whole file is parsed on every write, so each write gets slower as the file grows,
          // which is what the archive limit bounds.
          xmlLog.Load(Path);
          int count = xmlLog.GetElementsByTagName("Event").Count;
          // With the default limit of 1000, a file that already holds 1000 Event elements goes to
          // the archive branch instead of growing to 1001.
          if (count < _autoArchiveMaxLimit || _autoArchiveMaxLimit <= 0)
          {
            XmlAttribute xmlDate = xmlLog.CreateAttribute("Date");
            xmlDate.Value = now.ToString(DateFormat);
            XmlAttribute xmlTime = xmlLog.CreateAttribute("Time");
            xmlTime.Value = now.ToString(TimeFormat);
            XmlAttribute xmlType = xmlLog.CreateAttribute("Type");
            xmlType.Value = type.ToString();
            XmlAttribute xmlSource = xmlLog.CreateAttribute("Source");
            xmlSource.Value = _source;
            XmlAttribute xmlEventId = xmlLog.CreateAttribute("EventId");
            xmlEventId.Value = eventId.ToString();
            XmlAttribute xmlCategory = xmlLog.CreateAttribute("Category");
            xmlCategory.Value = category.ToString();
            XmlAttribute xmlLogUser = xmlLog.CreateAttribute("User");
            xmlLogUser.Value = _user;
            XmlAttribute xmlLogDatabase = xmlLog.CreateAttribute("Database");
            xmlLogDatabase.Value = _database;

            XmlElement xmlEvent = xmlLog.CreateElement("Event");
            XmlElement xmlMessage = xmlLog.CreateElement("Message");
            // The message goes into a CDATA section, so markup characters in it are stored as
            // written rather than escaped.
            XmlCDataSection xmlCdata = xmlLog.CreateCDataSection(message);

            xmlEvent.Attributes.Append(xmlDate);
            xmlEvent.Attributes.Append(xmlTime);
            xmlEvent.Attributes.Append(xmlType);
            xmlEvent.Attributes.Append(xmlSource);
            xmlEvent.Attributes.Append(xmlEventId);
            xmlEvent.Attributes.Append(xmlCategory);
            xmlEvent.Attributes.Append(xmlLogDatabase);
            xmlEvent.Attributes.Append(xmlLogUser);

            xmlMessage.AppendChild(xmlCdata);
            xmlEvent.AppendChild(xmlMessage);

            if (xmlLog.DocumentElement != null)
              xmlLog.DocumentElement.AppendChild(xmlEvent);

            // Up to three save attempts with 100 ms between them. Only an XmlException from the
            // last attempt is rewrapped; any exception ends in the outer catch.
            try
            {
              xmlLog.Save(Path);
            }
            catch
            {
              // This error may occur if another running process has the file locked, therefor 
              // sleep 100ms. If the next save still fails, then throw the exception.
              Thread.Sleep(100);

              try
              {
                xmlLog.Save(Path);
              }
              catch
              {
                // Last retry ...
                Thread.Sleep(100);
                try
                {
                  xmlLog.Save(Path);
                }
                catch (XmlException xe)
                {
                  throw new XmlException("Unable to write to log: " + xe.Message);
                }
              }
            }
          }
          else
          {
            // After archiving, the fresh file receives "Log-file created", the archive notice, the
            // auto-archive notice and then the original message, in that order.
            Archive();
            WriteEntry(
                "Auto-Archive due to over " + _autoArchiveMaxLimit + " entries. Please see previous log",
                LogEntryType.Information);
            WriteEntry(message, type, eventId, category);
          }
        }
        catch (Exception e)
        {
          // Any failure above, for example a file that no longer parses, is caught here. The
          // damaged file is renamed aside, a new file is started, and the exception text is
          // recorded, but the original message is lost. A failure that occurs while recovery is
          // already running is swallowed.
          if (!_errorFailSafe)
          {
            _errorFailSafe = true;
            string failedFile = ArchiveFile();
            InitializeLog();
            WriteEntry("Previous log file was damaged (" + e + ")." + Environment.NewLine +
                       "A copy of the file was taken (" + failedFile +
                       "), and this new log-file was created. Please note that the event that caused " +
                       "the error was not written to the eventlog.");
            _errorFailSafe = false;
          }
        }
      }
    }

    private string ArchiveFile()
    {
      // The archive sits beside the log with a timestamp inserted before the extension, e.g.
      // EventLog.yyyyMMdd-HHmmss-fff.xml; the milliseconds keep archives made in the same second
      // apart.
      string archiveFileDirectory = System.IO.Path.GetDirectoryName(Path);
      if (!string.IsNullOrEmpty(archiveFileDirectory))
        archiveFileDirectory += "\\";

      string archiveFileName = System.IO.Path.GetFileNameWithoutExtension(Path);
      string archiveFileExtension = System.IO.Path.GetExtension(Path);
      string archiveFilePath = archiveFileDirectory + archiveFileName + "." +
                               DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + archiveFileExtension;

      // When no file exists, nothing is moved, but the computed path is still returned.
      if (File.Exists(Path))
        File.Move(Path, archiveFilePath);

      return archiveFilePath;
    }

    public static Log DefaultLog
    {
      get
      {
        // Created lazily at the default path on first access; the setter lets the
        // WriteDefaultLogEntry helpers target a different Log.
        return _defaultLog ?? (_defaultLog = new Log(DefaultLogName, DefaultLogPath, DefaultLogSource));
      }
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

    private void InitializeLog()
    {
      string p = Path;
      string directory = System.IO.Path.GetDirectoryName(p);

      // The directory is empty or null when the path is a bare file name, in which case the
      // current directory is used and nothing is created.
      if (directory != null && (!Directory.Exists(directory) && directory != string.Empty))
        Directory.CreateDirectory(directory);

      // An existing file is used as is, without checking its contents; damage only shows up when
      // WriteEntry or GetEntries loads it.
      if (File.Exists(p))
        return;

      /*
       * Code below is a bit hacky, but it is done because first we
       * create the file, close it, and write a log entry. If the
       * file was created and was kept open, the attempt to save
       * would fail due to 'File in use by another application'.
       */
      var xtw = new XmlTextWriter(p, Encoding.UTF8);
      xtw.WriteStartDocument();
      xtw.WriteStartElement("Events");
      // GetLogFromFile reads this LogName attribute back.
      xtw.WriteAttributeString("LogName", Name);
      xtw.WriteEndDocument();
      xtw.Close();
      
      // This nested WriteEntry call passes the File.Exists check above, which ends the recursion.
      WriteEntry("Log-file created");
    }

    public LogEntryCollection GetEntries()
    {
      InitializeLog();

      var list = new LogEntryCollection();
      var xmlLog = new XmlDataDocument();
      xmlLog.XmlResolver = null;
      xmlLog.Load(Path);

      XmlNodeList nList = xmlLog.GetElementsByTagName("Event");

      for (int i = 0; i < nList.Count; i++)
      {
        XmlNode node = nList[i];

        // InnerText returns the CDATA message text stored inside the Message element.
        string text = node.InnerText;

        var date = string.Empty;
        var time = string.Empty;
        var source = string.Empty;
        var type = string.Empty;
        var user = string.Empty;
        var database = string.Empty;
        DateTime dateTime;

        int eventId = 0;
        int category = 0;

        if (node.Attributes != null)
          for (int j = 0; j < node.Attributes.Count; j++)
          {
            switch (node.Attributes[j].Name)
            {
              case "Date":
                // Date and time are joined so the parse below can read them as one
                // "yyyy-MM-ddHH:mm" value.
                date += node.Attributes[j].Value;
                break;
              case "Time":
                time += node.Attributes[j].Value;
                break;
              case "Source":
                source = node.Attributes[j].Value;
                break;
              case "Type":
                type = node.Attributes[j].Value;
                break;
              case "EventId":
                // An unparsable id or category leaves 0.
                Int32.TryParse(node.Attributes[j].Value, out eventId);
                break;
              case "Category":
                Int32.TryParse(node.Attributes[j].Value, out category);
                break;
              case "User":
                user = node.Attributes[j].Value;
                break;
              case "Database":
                database = node.Attributes[j].Value;
                break;
            }
          }

        // A missing or malformed date or time leaves DateTime.MinValue, so such entries sort after
        // every dated entry.
        DateTime.TryParseExact(date + time, "yyyy-MM-ddHH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateTime);
        LogEntryType typeEnum = LogEntryType.Unknown;
        // IsDefined accepts only an exact member name, so any other spelling, including a
        // different letter case, becomes Unknown.
        if (Enum.IsDefined(typeof(LogEntryType), type))
          typeEnum = (LogEntryType)Enum.Parse(typeof(LogEntryType), type, true);

        var e = new LogEntry(
            i,
            dateTime,
            source,
            text,
            typeEnum,
            eventId,
            category,
            user,
            database);

        list.InnerList.Add(e);
      }

      list.InnerList.Sort(); //Entries list is now sorted in order of decreasing chronological age

      return list;
    }

    public LogEntryCollection GetEntries(LogFilter filter)
    {
      // A LogFilter left at its defaults lets every entry through; each criterion below only
      // removes entries when it has been set.
      var entries = GetEntries();
      var newList = new LogEntryCollection();
      for (int i = 0; i < entries.Count; i++)
      {
        LogEntry entry = entries[i];
        if (filter.Date != DateTime.MinValue)
        {
          DateTime entryDate = entry.DateTime;
          // Only the calendar day is compared; the time of day is ignored.
          if (entryDate.Date != filter.Date.Date)
            continue;
        }
        // With a User filter set, an entry for a different user is dropped, and an entry with no
        // user is kept only if IncludeNoValueUserEntries is true. Database and Source below follow
        // the same rule.
        if (filter.User != string.Empty && entry.User != filter.User)
        {
          if (entry.User == string.Empty)
          {
            if (!filter.IncludeNoValueUserEntries)
              continue;
          }
          else
          {
            continue;
          }
        }
        if (filter.Database != string.Empty && entry.Database != filter.Database)
        {
          if (entry.Database == string.Empty)
          {
            if (!filter.IncludeNoValueDatabaseEntries)
              continue;
          }
          else
            continue;

        }
        if (filter.Source != string.Empty && entry.Source != filter.Source)
        {
          if (entry.Source == string.Empty)
          {
            if (!filter.IncludeNoValueSourceEntries)
              continue;
          }
          else
          {
            continue;
          }
        }
        // -1 matches any category or event id.
        if (filter.Category == -1 || entry.Category == filter.Category)
        {
          if (filter.EventId == -1 || entry.EventId == filter.EventId)
          {
            switch (entry.Type)
            {
              case LogEntryType.Error:
                if (!filter.IncludeEventTypeError)
                  continue;
                newList.InnerList.Add(entry);
                break;
              case LogEntryType.Information:
                if (!filter.IncludeEventTypeInformation)
                  continue;
                newList.InnerList.Add(entry);
                break;
              case LogEntryType.Warning:
                if (!filter.IncludeEventTypeWarning)
                  continue;
                newList.InnerList.Add(entry);
                break;
              case LogEntryType.Unknown:
                if (!filter.IncludeEventTypeUnknown)
                  continue;
                newList.InnerList.Add(entry);
                break;
              // Any entry type without its own flag is always kept.
              default:
                newList.InnerList.Add(entry);
                break;
            }
          }
        }
      }

      return newList;
    }

    public string Path
    {
      get { return _path; }
    }

    /// <summary>
    /// Only an XmlException becomes a LogException. A missing file or a missing LogName attribute,
    /// whose null Value access throws, propagates unchanged. The returned Log has an empty Source.
    /// </summary>
    public static Log GetLogFromFile(string path)
    {
      try
      {
        var xmlLog = new XmlDataDocument();
        xmlLog.XmlResolver = null;
        xmlLog.Load(path);
        string logName = xmlLog.DocumentElement.Attributes["LogName"].Value;
        return new Log(logName, path, String.Empty);
      }
      catch (XmlException)
      {
        throw new LogException();
      }
    }
  }
}
