// Stands in for the Crystal Reports export formats. The stand-in writes the same plain text for each.
namespace CrystalDecisions.Shared
{
    public enum ExportFormatType
    {
        PortableDocFormat,
        Excel,
        ExcelRecord,
        WordForWindows,
        RichText,
        EditableRTF,
        CharacterSeparatedValues,
        HTML40,
        TabSeperatedText,
        Text,
        Xml
    }
}
