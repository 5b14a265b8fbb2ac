/*
 * Holds the criteria for Log.GetEntries(LogFilter). The defaults restrict nothing: every event
 * type is included, entries with empty user, database or source are kept, and the empty strings,
 * -1 and DateTime.MinValue act as "any".
 */
using System;

namespace AutoFtp.Control.Logging
{
  public class LogFilter
  {
    public LogFilter()
    {
      IncludeEventTypeError = true;
      IncludeEventTypeInformation = true;
      IncludeEventTypeUnknown = true;
      IncludeEventTypeWarning = true;

      IncludeNoValueDatabaseEntries = true;
      IncludeNoValueSourceEntries = true;
      IncludeNoValueUserEntries = true;

      Source = string.Empty;
      User = string.Empty;
      EventId = -1;
      Date = DateTime.MinValue;
      Database = string.Empty;
      Category = -1;
    }

    public bool IncludeEventTypeError { get; set; }
    public bool IncludeEventTypeWarning { get; set; }
    public bool IncludeEventTypeInformation { get; set; }
    public bool IncludeEventTypeUnknown { get; set; }

    public DateTime Date { get; set; }
    public string User { get; set; }
    public string Database { get; set; }
    public string Source { get; set; }
    public int EventId { get; set; }
    public int Category { get; set; }

    /// <summary>
    /// These flags only matter when the matching string criterion is non-empty; they decide whether
    /// entries that have no value for that field still pass.
    /// </summary>
    public bool IncludeNoValueUserEntries { get; set; }
    public bool IncludeNoValueDatabaseEntries { get; set; }
    public bool IncludeNoValueSourceEntries { get; set; }
  }
}
