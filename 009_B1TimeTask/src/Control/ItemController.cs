using Elderix.Utilities;
using SBO.DataAccess;

namespace B1TimeTask.Control
{
	public static class ItemController
	{
		/// <summary>
		/// Used in TimeRegistrationItemSelect to check if a given item should be shown by default
		/// </summary>
		/// <param name="itemCode"></param>
		/// <returns></returns>
		public static bool ShouldItemDefaultBeIncludedInWizard(string itemCode)
		{
			// Only the column name is formatted in; the item code goes in as a parameter of length
			// 254.
			var query = string.Format("SELECT U_{0} FROM OITM WHERE ItemCode = @ItemCode", Tables.ItemMasterData.IncludeInSalesWizard);
            
			var command = new DataLayerCommand(query);
			command.AddParameter("@ItemCode", itemCode, 254);
			// Anything but "Y", including an unknown item, a NULL field or "N", means the item is
			// not included by default.
			return DataLayer.GetValueAsString(command) == "Y";
		}
	}
}
