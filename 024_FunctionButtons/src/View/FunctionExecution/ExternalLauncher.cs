/*
 * Runs an external program for a function button. Dynamic keywords in the argument are first
 * replaced with data from the given form row, and then the first "[$uid]" placeholder is replaced
 * with the value of the form item of that uid. Text before the first "|" is the program and the
 * rest is its parameter; with no "|", the whole text is passed as one argument.
 */
namespace FunctionButtons.View.FunctionExecution
{
  using SBO.Businesslogic;
  using SBO.UI;

  /// <summary>
  /// Class to start an external application
  /// </summary>
  public static class ExternalLauncher
  {
    #region Public Methods

    /// <summary>
    /// The execute.
    /// </summary>
    /// <param name="targetMenuUidOrParam">
    /// The target menu uid or param. 
    /// </param>
    /// <param name="row">
    /// The row. 
    /// </param>
    /// <param name="eventForm">
    /// The event form. 
    /// </param>
    public static void Execute(string targetMenuUidOrParam, int row, B1Form eventForm)
    {
      targetMenuUidOrParam = DynamicItemData.ReplaceDynamicKeywordsWithData(row, eventForm, targetMenuUidOrParam, DynamicItemDataOutputStyle.RawStyle);
      if (targetMenuUidOrParam.IndexOf("[$") != -1)
      {
        var uid = string.Empty;
        // Starts after the first "[$" and scans for the next "]". Only this first placeholder is
        // replaced; any later "[$...]" is passed on as written.
        var tempString = targetMenuUidOrParam.Substring(targetMenuUidOrParam.IndexOf("[$") + 2);
        var uidChange = false;
        var pos = 0;
        while (!uidChange && pos < tempString.Length)
        {
          if (tempString.Substring(pos, 1) == "]")
          {
            uid = tempString.Substring(0, pos);
            uidChange = true;
          }
          else
          {
            pos++;
          }
        }

        // For example, "app.exe|[$7]" with item 7 holding "C:\a.txt" becomes "app.exe|C:\a.txt".
        // If no "]" follows, uid stays empty and the Replace looks for "[$]".
        targetMenuUidOrParam = targetMenuUidOrParam.Replace("[$" + uid + "]", eventForm.Items[uid].ItemValue);
      }

      // Splits at the first "|" only, so "app.exe|a|b" runs "app.exe" with the parameter "a|b".
      if (targetMenuUidOrParam.Contains("|"))
      {
        var pos = targetMenuUidOrParam.IndexOf("|");
        var name = targetMenuUidOrParam.Substring(0, pos);
        var param = targetMenuUidOrParam.Substring(pos + 1);
        SBO.Businesslogic.ExternalLauncher.Run(name, param);
      }
      else
      {
        SBO.Businesslogic.ExternalLauncher.Run(targetMenuUidOrParam);
      }
    }

    #endregion
  }
}
