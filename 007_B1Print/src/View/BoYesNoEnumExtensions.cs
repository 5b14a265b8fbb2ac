using SAPbobsCOM;

namespace B1Print.View
{
    /// <summary>
    /// The stored form of a yes/no value, as check boxes and user data sources hold it.
    /// </summary>
    internal static class BoYesNoEnumExtensions
    {
        public static string GetDescription(this BoYesNoEnum value)
        {
            return value == BoYesNoEnum.tYES ? "Y" : "N";
        }
    }
}
