/*
 * Caches the DotNetCode records read through ObjectGenerator. The first GetDotNotCode call loads
 * them from the database and later calls return the same list. Refresh clears the cache, so the
 * next call loads them again.
 */
using System.Collections.Generic;
using static SBO.DataAccess.DataLayer;
using Shared.Model;

namespace Shared.Control
{
	class DotNetCodeController
	{
		#region Private

		private static List<DotNetCode> _cachedConfigurations;

		#endregion

		#region Internal

		internal static List<DotNetCode> GetDotNotCode()
		{
			if (_cachedConfigurations == null)
			{
				_cachedConfigurations = GetDotNotCodeFromDatabase();
			}
			return _cachedConfigurations;
		}

		internal static List<DotNetCode> GetDotNotCodeFromDatabase()
		{
			var records = ObjectGenerator<DotNetCode>.GetRecords();

			return records;
		}

		#endregion

		#region Other

		internal static void Refresh()
		{
			_cachedConfigurations = null;
		}

		#endregion
	}
}
