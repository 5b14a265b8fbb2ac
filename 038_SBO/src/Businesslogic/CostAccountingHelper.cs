using SBO.DI;
using SBO.Enviroment;

namespace SBO.Businesslogic
{
	/// <summary>
	/// Cost accounting helper class.
	/// </summary>
	public static class CostAccountingHelper
	{
		#region Fields

		/// <summary>
		/// Null means not yet read; once set, the flag is never read again for the rest of the
		/// process.
		/// </summary>
		private static bool? _cachedIsMultiCostingCodeEnabled;
		/// <summary>
		/// Set only after all rows are read, so a query that throws leaves the cache unmarked and
		/// the next call retries.
		/// </summary>
		private static bool _dimensionsIsCached;

		private static CostAccountingDimension _dimension1;
		private static CostAccountingDimension _dimension2;
		private static CostAccountingDimension _dimension3;
		private static CostAccountingDimension _dimension4;
		private static CostAccountingDimension _dimension5;

		#endregion Fields

		#region Methods

		/// <summary>
		/// Returns true if multidimension cost accounting is enabled.
		/// Also returns false if not a multidimension version.
		/// </summary>
		public static bool IsMultiDimensionCostAccountingEnabled()
		{
			// The version check runs before the cache, so on versions without multiple costing
			// codes OADM is never queried.
			if (!SboVersion.IsMultipleCostingCodesSupported())
				return false;

			if (!_cachedIsMultiCostingCodeEnabled.HasValue)
				_cachedIsMultiCostingCodeEnabled = GetFromDatabaseIsMulitCostingCodesEnabled();

			return _cachedIsMultiCostingCodeEnabled.Value;
		}

		/// <summary>
		/// Gets dimension 1.
		/// </summary>
		public static CostAccountingDimension Dimension1()
		{
			CacheDimensions();

			return _dimension1;
		}

		/// <summary>
		/// Gets dimension 2.
		/// </summary>
		public static CostAccountingDimension Dimension2()
		{
			CacheDimensions();

			return _dimension2;
		}

		/// <summary>
		/// Gets dimension 3.
		/// </summary>
		public static CostAccountingDimension Dimension3()
		{
			CacheDimensions();

			return _dimension3;
		}

		/// <summary>
		/// Gets dimension 4.
		/// </summary>
		public static CostAccountingDimension Dimension4()
		{
			CacheDimensions();

			return _dimension4;
		}

		/// <summary>
		/// Gets dimension 5.
		/// </summary>
		public static CostAccountingDimension Dimension5()
		{
			CacheDimensions();

			return _dimension5;
		}

		/// <summary>
		/// Caches the dimension info.
		/// </summary>
		private static void CacheDimensions()
		{
			// Dimensions are read once per process; later changes to ODIM are not seen.
			if (_dimensionsIsCached)
				return;

			B1Recordset recordset = B1Recordset.DoQuery(string.Format("SELECT DimCode, DimActive, DimDesc FROM {0}", "ODIM"));

			foreach (B1RecordsetRow row in recordset.Rows)
			{
				bool isActive = row.GetValueAsBoolean("DimActive");
				string dimensionDescription = row.GetValueAsString("DimDesc");

				// Only codes 1 to 5 are stored; any other code is ignored, and a dimension with no
				// row stays null, so the DimensionN getters can return null.
				switch (row.GetValueAsInteger("DimCode"))
				{
					case 1:
						_dimension1 = new CostAccountingDimension(isActive, dimensionDescription);
						break;

					case 2:
						_dimension2 = new CostAccountingDimension(isActive, dimensionDescription);
						break;

					case 3:
						_dimension3 = new CostAccountingDimension(isActive, dimensionDescription);
						break;

					case 4:
						_dimension4 = new CostAccountingDimension(isActive, dimensionDescription);
						break;

					case 5:
						_dimension5 = new CostAccountingDimension(isActive, dimensionDescription);
						break;
				}
			}

			_dimensionsIsCached = true;
		}

		/// <summary>
		/// Gets from database is mulit costing code value enabled.
		/// </summary>
		private static bool GetFromDatabaseIsMulitCostingCodesEnabled()
		{
			// Only the exact value "Y" counts as enabled; any other value, including an empty
			// result, gives false.
			return B1Recordset.GetStringValueFromSQL(string.Format("SELECT UseMltDims FROM {0}", "OADM")) == "Y";
		}

		#endregion Methods
	}
}
