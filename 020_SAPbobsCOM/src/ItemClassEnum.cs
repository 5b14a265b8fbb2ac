/*
 * Integer codes for an item's class; COM sees only the int, so the values 1 and 2 must not change.
 */
namespace SAPbobsCOM
{
using System;
using System.Runtime.InteropServices;


    /// <summary>
    /// The enumeration ItemClassEnum.
    /// </summary>
    /// <guid>{A424D375-5188-452A-9B11-ADEB311D201B}</guid>
    [Guid("A424D375-5188-452A-9B11-ADEB311D201B")]
    public enum ItemClassEnum : int
    {
        itcService = 1, 

        itcMaterial = 2
    }
}
