/*
 * Declares the integer-backed enums of the report model: what triggers a report, which export
 * format to produce, which viewer shows it, which criterion a selection uses, and which kind of
 * translated text is meant. Every member has an explicit value, so changing a number changes the
 * integer that name stands for.
 */
namespace B1Print.Model
{
    /// <summary>
    /// Values run from 1 to 8 with no member for 0, so default(ReportEvent) has no name.
    /// </summary>
    public enum ReportEvent
    {
        PrintButton = 1,
        PrintPreviewButton = 2,
        AddDocument = 3,
        EmailButton = 4,
        PdfButton = 5,
        DocumentPrinting = 6,
        WordButton = 7,
        ExcelButton = 8
    }

    /// <summary>
    /// Members take 1 to 13 in a row, while NoType sits apart at 999.
    /// </summary>
    public enum ReportExportType
    {
        Pdf = 1,
        Excel = 2,
        Word = 3,
        Rtf = 4,
        Csv = 5,
        EditableRtf = 6,
        ExcelRecord = 7,
        Html = 8,
        TabSeperatedText = 9,
        Text = 10,
        WordForWindows = 11,
        Xml = 12,
        Undefinded = 13,
        NoType = 999
    }

    /// <summary>
    /// Only 1 and 2 are named, so an unset field holds 0, which matches neither viewer.
    /// </summary>
    public enum ReportViewerType
    {
        InternalViewer = 1,
        ExternalViewer = 2
    }

    /// <summary>
    /// NotDefined is 0 and is therefore what an unset SelectionType field holds. Property01 to
    /// Property64 take 1 to 64, and the partner, language, group and UdfUid members take 65 to 77,
    /// so no two names share a value. Because declaration order differs from numeric order,
    /// Enum.GetValues lists the Property members first.
    /// </summary>
    public enum SelectionType
    {
        NotDefined = 0,
        BusinessPartnerCode = 65,
        Language = 66,
        BusinessPartnerGroup = 67,

        UdfUid01 = 68,
        UdfUid02 = 69,
        UdfUid03 = 70,
        UdfUid04 = 71,
        UdfUid05 = 72,
        UdfUid06 = 73,
        UdfUid07 = 74,
        UdfUid08 = 75,
        UdfUid09 = 76,
        UdfUid10 = 77,
        Property01 = 1,
        Property02 = 2,
        Property03 = 3,
        Property04 = 4,
        Property05 = 5,
        Property06 = 6,
        Property07 = 7,
        Property08 = 8,
        Property09 = 9,
        Property10 = 10,
        Property11 = 11,
        Property12 = 12,
        Property13 = 13,
        Property14 = 14,
        Property15 = 15,
        Property16 = 16,
        Property17 = 17,
        Property18 = 18,
        Property19 = 19,
        Property20 = 20,
        Property21 = 21,
        Property22 = 22,
        Property23 = 23,
        Property24 = 24,
        Property25 = 25,
        Property26 = 26,
        Property27 = 27,
        Property28 = 28,
        Property29 = 29,
        Property30 = 30,
        Property31 = 31,
        Property32 = 32,
        Property33 = 33,
        Property34 = 34,
        Property35 = 35,
        Property36 = 36,
        Property37 = 37,
        Property38 = 38,
        Property39 = 39,
        Property40 = 40,
        Property41 = 41,
        Property42 = 42,
        Property43 = 43,
        Property44 = 44,
        Property45 = 45,
        Property46 = 46,
        Property47 = 47,
        Property48 = 48,
        Property49 = 49,
        Property50 = 50,
        Property51 = 51,
        Property52 = 52,
        Property53 = 53,
        Property54 = 54,
        Property55 = 55,
        Property56 = 56,
        Property57 = 57,
        Property58 = 58,
        Property59 = 59,
        Property60 = 60,
        Property61 = 61,
        Property62 = 62,
        Property63 = 63,
        Property64 = 64
    }
    /// <summary>
    /// Undefined is 99, outside the 1 to 4 range of the named kinds, and 0 has no name.
    /// </summary>
    public enum TranslationTypes
    {
        ActionEmailBody = 1,
        ActionEmailSubject = 2,
        ActionEmailAttachementFileTemplate = 3,
        ActionSaveFileTemplate = 4,
        Undefined = 99
    }
}
