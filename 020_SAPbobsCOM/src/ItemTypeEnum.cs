/*
 * Integer codes for an item's type, starting at 0; COM sees only the int, so 0, 1 and 2 must stay
 * fixed.
 */
namespace SAPbobsCOM
{
using System;
using System.Runtime.InteropServices;


    /// <summary>
    /// The enumeration ItemTypeEnum.
    /// </summary>
    /// <guid>{3B3F613B-86F2-488D-99EC-59AC78350D83}</guid>
    [Guid("3B3F613B-86F2-488D-99EC-59AC78350D83")]
    public enum ItemTypeEnum : int
    {
        itItems = 0, 

        itLabor = 1, 

        itTravel = 2
    }
}
