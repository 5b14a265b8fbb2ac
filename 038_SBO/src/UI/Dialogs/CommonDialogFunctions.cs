/*
 * Maps each CommonDialogFilterTypes value to a filter string in the Windows Forms file-dialog
 * format, where display text and match pattern alternate between pipe characters. Any value
 * without a case throws ArgumentOutOfRangeException naming the parameter.
 */
using System;
using System.Windows.Forms;

namespace SBO.UI.Dialogs {
  public abstract class CommonDialogFunctions {
    public static string GetFilter(CommonDialogFilterTypes commonDialogFilterTypes) {
      switch (commonDialogFilterTypes) {
        case CommonDialogFilterTypes.Xml:
          return "XML (*.xml)|*.xml";
        case CommonDialogFilterTypes.Txt:
          return "Txt (*.txt)|*.txt";
        case CommonDialogFilterTypes.Csv:
          return "CSV (*.csv)|*.csv";
        case CommonDialogFilterTypes.Pdf:
          return "PDF (*.pdf)|*.pdf";
        case CommonDialogFilterTypes.Word:
          // Several patterns in one entry are joined by semicolons, so this single dialog choice
          // matches all six extensions at once.
          return "Word (*.doc, *.docx, *.dot, *.dotx, *.docm, *.dotm)|*.doc;*.docx;*.dot;*.dotx;*.docm;*.dotm";
        case CommonDialogFilterTypes.CrystalReport:
          return "Crystal Report (*.rpt)|*.rpt";
        case CommonDialogFilterTypes.CrystalReportExportTypes:
          // Holds five display and pattern pairs, so a dialog using it lists five choices. Its
          // FilterIndex, counted from 1, picks among them, and the fifth matches any file.
          return "PDF document (*.pdf)|*.pdf|Word document (*.doc)|*.doc|Excel document (*.xls)|*.xls|RTF document (*.rtf)|*.rtf|All files (*.*)|*.*";
        case CommonDialogFilterTypes.SapSupportedImageTypes:
          return "Image (*.jpeg, *.jpg, *.bmp)|*.jpeg;*.jpg;*.bmp";
        case CommonDialogFilterTypes.ElderixPluginFile:
          return "Elderix Plugin file (*.bpf)|*.bpf";
        case CommonDialogFilterTypes.BW:
          return "Print layout (*.bw)|*.bw";
        default:
          throw new ArgumentOutOfRangeException("commonDialogFilterTypes");
      }
    }
  }
}
