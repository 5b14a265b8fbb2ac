/*
 * Small enumerations starting at 1; later members take the next integer.
 */
namespace Toolbox.Model
{
	public enum AutoCodeConfigTypes
	{
		BusinessPartner = 1,
		Items
	}

  public enum RemarksTypeIcon
  {
    Blank = 1,
    Remark
  }

	public enum DisplayTypeEnum
	{
		SalesDocuments = 1,
		PurchaseDocument
	}
}
