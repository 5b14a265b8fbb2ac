/*
 * Maps a record of the @BOY_B1UP_CATE table to an object, binding Code, Name and Description to
 * table columns through B1Field attributes.
 */
using SBO;
using SBO.DI.Metadata;
using SBO.DataAccess;


namespace Shared.Model
{
	[B1Table("@BOY_B1UP_CATE")]
	public class ConfigurationCategory : IB1Object
	{
		[B1Field("Code")]
		public string Code { get; set; }
		[B1Field("Name")]
		public string Name { get; set; }
		[B1Field("U_BOY_DESCRIPTION")]
		public string Description { get; set; }

		public ConfigurationCategory(string code, string name, string description)
		{
			Code = code;
			Name = name;
			Description = description;
		}

		public ConfigurationCategory()
		{
		}
	}
}
