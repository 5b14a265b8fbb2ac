/*
 * Picks a file-type filter for a dialog. Each Description holds a label and a pattern split by a
 * bar, the form Windows file dialog Filter strings use.
 */
using System.ComponentModel;

namespace SBO.UI.Dialogs
{
    public enum CommonDialogFilterTypes {
        [Description("xml exclusively(*.xml)|*xml")]
        Xml, 
        [Description("txt exclusively(*.txt)|*txt")]
        Txt, 
        [Description("csv exclusively(*.csv)|*csv")]
        Csv, 
        [Description("word exclusively(*.doc)| doc")]
        Word,
        [Description("pdf exclusively(*.pdf)|*pdf")]
        Pdf,
        [Description("crystal report exclusively(*.rpt)|*rpt")]
        CrystalReport,
        /// <summary>
        /// This member and the ones after it have no Description, so no filter text comes from an
        /// attribute for them.
        /// </summary>
        CrystalReportExportTypes,
        SapSupportedImageTypes,
        ElderixPluginFile,
        /// <summary>An exported print layout.</summary>
        BW
    }
}
