/*
 * Writes user-defined field values onto an item, taking only entries marked Changed whose value is
 * not null.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using MasterDataManager.Model;
using SAPbobsCOM;

namespace MasterDataManager.Control.OptionSetter
{
    public class ItemOptionSetterUdf
    {
        private readonly ManagerSettingsUdf _udfs;

        public ItemOptionSetterUdf(ManagerSettingsUdf udfs)
        {
            _udfs = udfs;
        }

        public void SetUdfs(Items item)
        {
            foreach (var udf in _udfs.Udfs.Where(udf => udf.Changed && udf.Value != null))
            {
                try
                {
                    // The field name is the alias with a U_ prefix; a COM failure is rethrown as a
                    // new COMException whose message names the alias and table, so the failing
                    // field can be identified.
                    item.UserFields.Fields.Item("U_" + udf.Alias).Value = udf.Value;
                }
                catch (COMException e)
                {
                    throw new COMException(String.Format("UDF [{0}] on table [{1}] Error: {2}", udf.Alias,
                                                         udf.Table, e.Message));
                }
            }
        }
    }
}
