/*
 * Copies each UDF setting that is marked changed and has a non-null value to the business
 * partner's user field named "U_" plus its alias. A COM error on one field stops the loop and is
 * rethrown with the alias, table and original message.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using MasterDataManager.Model;

namespace MasterDataManager.Control.OptionSetter
{
    public class BpOptionSetterUdf
    {
        private readonly ManagerSettingsUdf _udfs;
        public BpOptionSetterUdf(ManagerSettingsUdf udfs)
        {
            _udfs = udfs;
        }

        public void SetUdfs(SAPbobsCOM.BusinessPartners bp)
        {
            var changed = _udfs.Udfs.Where(udf => udf.Changed && udf.Value != null);
            foreach (var udf in changed)
            {
                try
                {
                    bp.UserFields.Fields.Item("U_" + udf.Alias).Value = udf.Value;
                }
                catch (COMException comex)
                {
                    throw new COMException(
                            String.Format("UDF [{0}] on table [{1}] Error: {2}", udf.Alias, udf.Table, comex.Message));
                }
            }
        }
    }
}
