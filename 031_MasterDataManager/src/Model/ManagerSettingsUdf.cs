using System.Collections.Generic;
using Udf = SBO.Businesslogic.UdfHelper.Udf;

namespace MasterDataManager.Model
{
    /// <summary>
    /// Master data manager settings for udf fields
    /// </summary>
    public class ManagerSettingsUdf
    {
        /// <summary>
        /// Master data manager settings for udf fields
        /// </summary>
        /// <param name="udfs">list of <see cref="Udf"/>s</param>
        public ManagerSettingsUdf(List<Udf> udfs)
        {
            Udfs = udfs;
        }

        /// <summary>
        /// List of <see cref="Udf"/>s
        /// </summary>
        public List<Udf> Udfs { get; private set; }
    }
}
