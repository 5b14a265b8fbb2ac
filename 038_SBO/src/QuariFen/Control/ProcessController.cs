/*
 * Counts running processes by executable name, returning zero and logging when the lookup fails.
 */
using System;
using System.Diagnostics;

namespace SBO.QuariFen.Control
{
  public static class ProcessController
  {
    internal static int GetNumberOfB1ClientsRunning()
    {
      return GetNumberofProcessesRunning("SAP BUSINESS ONE");
    }

    /// <summary>
    /// Process.GetProcessesByName matches the name without its .exe extension, so the argument must
    /// not include it.
    /// </summary>
    internal static int GetNumberofProcessesRunning(string executeableName)
    {
      try
      {
        var processes = Process.GetProcessesByName(executeableName);
        return processes.Length;
      }
      catch (Exception ex)
      {
        Logging.Log.WriteDefaultLogEntry("Errror in GetNumberofProcessesRunning: " + ex);
        // Zero on error is the same result as no matching process, so callers cannot tell the two
        // apart.
        return 0;
      }
    }
  }
}
