/*
 * Keeps the report configuration categories and types. It seeds the category and type user tables
 * with a fixed default set, reads them back into static in-memory caches, and turns them into
 * code-to-label maps for pick lists. Categories must be loaded first, because each type row is
 * linked to a category object looked up by its category code. The type cache merges the type table
 * with custom entries built from mass delivery configurations, all filed under the CUSTOM
 * category. Caches fill on first request and are rebuilt only through the Refresh methods, and
 * insert failures while seeding are reported through the NotifyConfigurationProblems event rather
 * than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using B1Print.LRF;
using B1Print.Model;
using SBO.QuariFen.LRF;
using SBO.DataAccess;
using SBO.DI;
using SBO.Enviroment;
using SBO.UI;
using SAPbouiCOM;
using Connection = SBO.UI.Connection;

namespace B1Print.Control
{
	/// <summary>
	/// Controller for handling maintenance and validation of Configuration Categories and Types.
	/// </summary>
	public static class CategoryAndTypeController
	{
		#region Const

		/// <summary>
		/// Category codes are the Code keys of the category table; the type table's category column
		/// holds these values, and the default type rows are seeded under them.
		/// </summary>
		public const string CategorySales = "SALES";
		public const string CategoryPurchase = "PURCHASE";
		public const string CategoryOther = "OTHER";
		public const string CategoryService = "SERVICE";
		public const string CategoryBusinesspartner = "BP";
		public const string CategorySalesOpportunities = "SALESOPP";
		public const string CategoryBanking = "BANKING";
		public const string CategoryInventory = "INVENTRY";
		public const string CategoryProduction = "PROD";
		public const string CategoryCustom = "CUSTOM";

		// For more information regarding these values,
		// Go to the SAP 'Business Objects UI APIs' help file
		// Open up section: Object Types of the StandardObjectType Enum
		// Use 'Object Type' (DocType) for the object type.
		public const string TypeSalesQuotation = "00000000";
		public const string TypeSalesOrder = "00000001";
		public const string TypeSalesDelivery = "00000002";
		public const string TypeSalesReturn = "00000003";
		public const string TypeSalesDownpaymentInvoice = "00000004";
		public const string TypeSalesDownpaymentRequest = "00000005";
		public const string TypeSalesInvoice = "00000006";
		public const string TypeSalesInvoiceAndPayments = "00000007";
		public const string TypeSalesReserveInvoice = "00000008";
		public const string TypeSalesCreditmemo = "00000009";

		public const string TypePurchaseOrder = "00000010";
		public const string TypePurchaseGoodsrecieptPo = "00000011";
		public const string TypePurchaseGoodsReturn = "00000012";
		public const string TypePurchaseDownpaymentInvoice = "00000013";
		public const string TypePurchaseDownpaymentRequest = "00000014";
		public const string TypePurchaseInvoice = "00000015";
		public const string TypePurchaseReserveInvoice = "00000016";
		public const string TypePurchaseCreditmemo = "00000017";

		public const string TypeOtherAccountBalance = "00000018";

		public const string TypeServiceServiceCall = "00000019";
		public const string TypeServiceCustomerEquipmentCard = "00000020";
		public const string TypeServiceServiceContract = "00000021";
		public const string TypeServiceKnowledgeBase = "00000022";

		public const string TypeActivity = "00000023";

		public const string TypeSalesOpportunity = "00000024";

		public const string TypeBankingIncomingPayment = "00000025";
		public const string TypeBankingOutgoingPayment = "00000026";

		public const string TypePurchaseQuotation = "00000027";

		public const string TypeOtherDunningWizard = "00000028";

		public const string TypeInventoryPickList = "00000029";
		public const string TypeInventoryTransactionsInventoryTransfer = "00000032";
		public const string TypeInventoryTransactionsGoodsReceipt = "00000033";
		public const string TypeInventoryTransactionsGoodsIssue = "00000034";

		public const string TypeProductionBillOfMatrials = "00000030";
		public const string TypeProductionProductionOrder = "00000031";

		public const string TypeOtherInternal = "00000035";

		/// <summary>
		/// CreateDefaultCategoriesAndTypes does not seed this code; custom types come from mass
		/// deliveries and are keyed by the mass delivery code instead.
		/// </summary>
		public const string TypeCustom = "00000036";

		// Note:
		// Object id should be smaller than 20 because of SAP capabilities.
		public const string InternalObjectId = "BOY_INT";
		public const string CustomObjectId = "BOY_CUST";

		/// <summary>
		/// Form type stored for the internal print type and also substituted for a mass delivery
		/// that has no custom form type, so both kinds of entry share this value.
		/// </summary>
		public const string InternalPrintFormType = "-1";
		public const string CustomFormType = "BOY_CUST";
		#endregion

		/// <summary>
		/// Static caches shared by all callers, where null means not yet loaded; the getters hand
		/// out these same dictionary instances, so a caller that changes one changes the cache.
		/// </summary>
		private static Dictionary<string, ReportConfigurationCategory> _cachedCategories;
		private static Dictionary<string, ReportConfigurationType> _cachedTypes;

		/// <summary>
		/// The categories argument is used only while the cache is empty; once it is filled, later
		/// calls return the cached types whatever dictionary is passed.
		/// </summary>
		public static Dictionary<string, ReportConfigurationType> GetConfigurationTypes(IDictionary<string, ReportConfigurationCategory> configurationCategories)
		{
			if (_cachedTypes == null)
			{
				FillCachedTypes(configurationCategories);
			}

			return _cachedTypes;
		}

		/// <summary>
		/// Rebuilds the type cache from the type table, then merges in mass delivery types keyed by
		/// their delivery code; a delivery code equal to an existing type code makes Dictionary.Add
		/// throw ArgumentException.
		/// </summary>
		private static void FillCachedTypes(IDictionary<string, ReportConfigurationCategory> configurationCategories)
		{
			_cachedTypes = GetTypesFromDatabase(configurationCategories);

			// Read MassDeliveries inside SpecificConfigurations
			Dictionary<string, ReportConfigurationType> customTypes = GetCustomTypesFromMassDeliveries(configurationCategories);
			foreach (var type in customTypes)
			{
				_cachedTypes.Add(type.Key, type.Value);
			}
		}

		/// <summary>
		/// Type entries keep references to the category objects they were built with, so after
		/// RefreshCategories they still point at the old objects until this is called with the new
		/// categories.
		/// </summary>
		public static void RefreshTypes(IDictionary<string, ReportConfigurationCategory> configurationCategories)
		{
			FillCachedTypes(configurationCategories);
		}

		public static Dictionary<string, ReportConfigurationCategory> GetConfigurationCategories()
		{
			if (_cachedCategories == null)
			{
				_cachedCategories = GetCategoriesFromDatabase();
			}

			return _cachedCategories;
		}

		/// <summary>
		/// Replaces the category cache with freshly built objects and leaves the type cache
		/// untouched.
		/// </summary>
		public static void RefreshCategories()
		{
			_cachedCategories = GetCategoriesFromDatabase();
		}

		private static Dictionary<string, ReportConfigurationType> GetTypesFromDatabase(IDictionary<string, ReportConfigurationCategory> configurationCategories)
		{
			var result = new Dictionary<string, ReportConfigurationType>();
			IDataLayerReader dataLayerReader = DataLayer.GetRecords("SELECT [Code], [U_BOY_CAT], [U_BOY_FORMTYPE], [U_BOY_DESC] FROM [@BOY_85_REP_TYPE]");
			try
			{
				foreach (var row in dataLayerReader.Rows)
				{
					var code = row.GetValueAsString("Code");
					var description = row.GetValueAsString("U_BOY_DESC");
					string categoryString = row.GetValueAsString("U_BOY_CAT");
					var formType = row.GetValueAsString("U_BOY_FORMTYPE");

					// Every type row must name a loaded category; a missing one stops the whole
					// load with an exception, and the finally block still closes the reader.
					if (!configurationCategories.ContainsKey(categoryString))
					{
						throw new Exception("A configuration type: " + code + " could not find its category: " + categoryString);
					}

					ReportConfigurationCategory category = configurationCategories[categoryString];
					// Table types are built with false and no mass delivery, unlike
					// GetCustomTypesFromMassDeliveries, which passes true and the delivery itself.
					result.Add(code, new ReportConfigurationType(code, category, formType, description, false, null));
				}
			}
			finally
			{
				dataLayerReader.Close();
			}

			return result;
		}

		private static Dictionary<string, ReportConfigurationType> GetCustomTypesFromMassDeliveries(IDictionary<string, ReportConfigurationCategory> configurationCategories)
		{
			var result = new Dictionary<string, ReportConfigurationType>();
			List<Model.MassDelivery> massDeliveryList = MassDeliveryController.GetCustomConfigurations();

			foreach (var massDelivery in massDeliveryList)
			{
				// When formtype is null we print to our internal printers.
				string type = massDelivery.CustomFormType;
				// Example: a delivery whose CustomFormType is "" gets form type "-1", the same as
				// the TypeOtherInternal row seeded by CreateDefaultCategoriesAndTypes.
				if (String.IsNullOrEmpty(type))
				{
					type = InternalPrintFormType;
				}
				
				// Requires the CUSTOM category in the dictionary, otherwise the indexer throws
				// KeyNotFoundException; the delivery name becomes the description.
				result.Add(massDelivery.Code, new ReportConfigurationType(massDelivery.Code, configurationCategories[CategoryCustom], type, massDelivery.Name, true, massDelivery));
			}

			return result;
		}


		private static Dictionary<string, ReportConfigurationCategory> GetCategoriesFromDatabase()
		{
			var result = new Dictionary<string, ReportConfigurationCategory>();
			// Code becomes the dictionary key and Name the display label used by
			// GetCategoriesAsValidValues.
			IDataLayerReader dataLayerReader = DataLayer.GetRecords("SELECT [Code], [Name] FROM [@BOY_85_REP_CATEGORY]");

			try
			{
				foreach (var row in dataLayerReader.Rows)
				{
					var code = row.GetValueAsString("Code");
					var name = row.GetValueAsString("Name");

					result.Add(code, new ReportConfigurationCategory(code, name));
				}
			}
			finally
			{
				dataLayerReader.Close();
			}

			return result;
		}

		/// <summary>
		/// Reruns add only what is missing, because existing category codes and types are read once
		/// up front and checked before each insert. Categories are added before types because each
		/// type row stores a category code. A failed insert raises a notification, and the run goes
		/// on with the next entry.
		/// </summary>
		public static void CreateDefaultCategoriesAndTypes()
		{
			List<string> allCurrentCategoryCodes = GetAllCurrentCategoryCodes();

			//main categories
			AddCategory(allCurrentCategoryCodes, CategorySales, Translation.CategorySales);
			AddCategory(allCurrentCategoryCodes, CategoryPurchase, Translation.CategoryPurchase);
			AddCategory(allCurrentCategoryCodes, CategoryOther, Translation.CategoryOther);
			AddCategory(allCurrentCategoryCodes, CategoryService, Translation.CategoryService);
			AddCategory(allCurrentCategoryCodes, CategoryBusinesspartner, SboTranslation.BusinessPartner);
			AddCategory(allCurrentCategoryCodes, CategorySalesOpportunities, SboTranslation.SalesOpportunities);
			AddCategory(allCurrentCategoryCodes, CategoryBanking, SboTranslation.Banking);
			AddCategory(allCurrentCategoryCodes, CategoryInventory, SboTranslation.Inventory);
			AddCategory(allCurrentCategoryCodes, CategoryProduction, SboTranslation.Production);
			AddCategory(allCurrentCategoryCodes, CategoryCustom, SboTranslation.Custom);

			// Normal Encoded Types
			List<TypeTestObject> allCurrentTypes = GetAllCurrentTypes().ToList();

			//sales types
			AddType(allCurrentTypes, CategorySales, "149", TypeSalesQuotation);
			AddType(allCurrentTypes, CategorySales, "139", TypeSalesOrder);
			AddType(allCurrentTypes, CategorySales, "140", TypeSalesDelivery);
			AddType(allCurrentTypes, CategorySales, "180", TypeSalesReturn);
			AddType(allCurrentTypes, CategorySales, "65300", TypeSalesDownpaymentInvoice);
			AddType(allCurrentTypes, CategorySales, "65308", TypeSalesDownpaymentRequest);
			AddType(allCurrentTypes, CategorySales, "133", TypeSalesInvoice);
			AddType(allCurrentTypes, CategorySales, "60090", TypeSalesInvoiceAndPayments);
			AddType(allCurrentTypes, CategorySales, "60091", TypeSalesReserveInvoice);
			AddType(allCurrentTypes, CategorySales, "179", TypeSalesCreditmemo);

			//purchase types
			if (SboVersion.IsPurchaseQuotationSupported())
			{
				// Seeded only when the running version reports purchase quotation support, so on
				// other versions no row with code 00000027 is created.
				AddType(allCurrentTypes, CategoryPurchase, "540000988", TypePurchaseQuotation);
			}

			AddType(allCurrentTypes, CategoryPurchase, "142", TypePurchaseOrder);
			AddType(allCurrentTypes, CategoryPurchase, "143", TypePurchaseGoodsrecieptPo);
			AddType(allCurrentTypes, CategoryPurchase, "182", TypePurchaseGoodsReturn);
			AddType(allCurrentTypes, CategoryPurchase, "65301", TypePurchaseDownpaymentInvoice);
			AddType(allCurrentTypes, CategoryPurchase, "65309", TypePurchaseDownpaymentRequest);
			AddType(allCurrentTypes, CategoryPurchase, "141", TypePurchaseInvoice);
			AddType(allCurrentTypes, CategoryPurchase, "60092", TypePurchaseReserveInvoice);
			AddType(allCurrentTypes, CategoryPurchase, "181", TypePurchaseCreditmemo);

			//other types
			AddType(allCurrentTypes, CategoryOther, "BOY_85_ACCTBAL", TypeOtherAccountBalance);
			AddType(allCurrentTypes, CategoryOther, "60014", TypeOtherDunningWizard);
			// AddType maps this form type to the translated Internal label instead of looking up a
			// form title.
			AddType(allCurrentTypes, CategoryOther, InternalPrintFormType, TypeOtherInternal);

			//inventory
			AddType(allCurrentTypes, CategoryInventory, "85", TypeInventoryPickList);
			AddType(allCurrentTypes, CategoryInventory, "940", TypeInventoryTransactionsInventoryTransfer);
			AddType(allCurrentTypes, CategoryInventory, "720", TypeInventoryTransactionsGoodsIssue);
			AddType(allCurrentTypes, CategoryInventory, "721", TypeInventoryTransactionsGoodsReceipt);

			// Service
			AddType(allCurrentTypes, CategoryService, "60110", TypeServiceServiceCall);
			AddType(allCurrentTypes, CategoryService, "60150", TypeServiceCustomerEquipmentCard);
			AddType(allCurrentTypes, CategoryService, "60126", TypeServiceServiceContract);
			AddType(allCurrentTypes, CategoryService, "60120", TypeServiceKnowledgeBase);

			// BP
			AddType(allCurrentTypes, CategoryBusinesspartner, "651", TypeActivity);

			// Sales Opportunities
			AddType(allCurrentTypes, CategorySalesOpportunities, "320", TypeSalesOpportunity);

			// Banking
			AddType(allCurrentTypes, CategoryBanking, "170", TypeBankingIncomingPayment);
			AddType(allCurrentTypes, CategoryBanking, "426", TypeBankingOutgoingPayment);

			//production
			AddType(allCurrentTypes, CategoryProduction, "672", TypeProductionBillOfMatrials);
			AddType(allCurrentTypes, CategoryProduction, "65211", TypeProductionProductionOrder);
		}

		/// <summary>
		/// Only Code and form type are read, which is all AddType needs to decide whether a row
		/// already exists.
		/// </summary>
		private static IEnumerable<TypeTestObject> GetAllCurrentTypes()
		{
			var query = new StringBuilder();
			query.AppendFormat("SELECT ");
			query.AppendFormat("Code, ");
			query.AppendFormat("U_{0} ", "BOY_FORMTYPE");
			query.AppendFormat("FROM [@{0}] ", "BOY_85_REP_TYPE");

			var result = new List<TypeTestObject>();
			IDataLayerReader dataLayerReader = DataLayer.GetRecords(query.ToString());

			try
			{
				foreach (var row in dataLayerReader.Rows)
				{
					result.Add(new TypeTestObject(row.GetValueAsString("Code"), row.GetValueAsString("U_BOY_FORMTYPE")));
				}
			}
			finally
			{
				dataLayerReader.Close();
			}

			return result;
		}

		private static List<string> GetAllCurrentCategoryCodes()
		{
			var query = new StringBuilder();
			query.AppendFormat("SELECT ");
			query.AppendFormat("Code ");
			query.AppendFormat("FROM [@{0}] ", "BOY_85_REP_CATEGORY");

			IDataLayerReader dataLayerReader = DataLayer.GetRecords(query.ToString());

			var result = new List<string>();
			try
			{
				// Reads the first selected column by index, which is Code.
				result.AddRange(dataLayerReader.Rows.Select(row => row.GetValueAsString(0)));
			}
			finally
			{
				dataLayerReader.Close();
			}

			return result;
		}

		private class TypeTestObject
		{
			public TypeTestObject(string code, string formType)
			{
				Code = code;
				FormType = formType;
			}

			public string Code { get; private set; }

			public string FormType { get; private set; }
		}

		/// <summary>
		/// Skips codes already in the table. Names longer than 30 characters are cut to 30, so a
		/// 40-character translation keeps only its first 30; the code itself is never shortened.
		/// </summary>
		private static void AddCategory(List<string> allCurrentCategoryCodes, string code, string description)
		{
			if (allCurrentCategoryCodes.Contains(code))
			{
				return;
			}

			var configurationCategory = new B1UserTable("BOY_85_REP_CATEGORY");
			configurationCategory.Code = code;

			if (description.Length > 30)
			{
				description = description.Substring(0, 30);
			}

			configurationCategory.Name = description;

			// A failed insert does not throw; it is reported only to NotifyConfigurationProblems
			// subscribers.
			if (!configurationCategory.Add())
			{
				CreateNotification(string.Format("Unable to create Configuration Category {0}. ({1})", code, GetLastError.ErrorNumberAndDescription), NotificationType.Error);
			}

			GC.Collect();
		}

		private static void AddType(IEnumerable<TypeTestObject> allCurrentTypes, string category, string formType, string codeToUse)
		{
			// The match is case-insensitive on either key, so the row is skipped if any existing
			// type has this code or this form type; an existing row with form type 139 under
			// another code blocks a new 00000001.
			if (allCurrentTypes.Any(currentType => currentType.Code.ToUpperInvariant() == codeToUse.ToUpperInvariant() || // Without this, it will cause problems with deployments between 06 and 07 (usually with production).
				                                   currentType.FormType.ToUpperInvariant() == formType.ToUpperInvariant()))
			{
				return;
			}

			var configurationType = new B1UserTable("BOY_85_REP_TYPE");

			string description;
			// Two form types get fixed translated labels instead of a title lookup, and 60090
			// takes the looked-up title with " + " and the Payments text appended.
			switch (formType)
			{
				case "BOY_85_ACCTBAL":
					description = Translation.AccountBalance;
					break;
				case "60090":
					description = Connection.SboApplication.ResourceData.GetFormInfo(formType).Title + " + " + Translation.Payments;
					break;
				case InternalPrintFormType:
					description = Translation.Internal;
					break;
				default:
					description = Connection.SboApplication.ResourceData.GetFormInfo(formType).Title;
					break;
			}

			// Descriptions are capped at 254 characters before being written to U_BOY_DESC.
			if (description.Length > 254)
			{
				description = description.Substring(0, 254);
			}

			configurationType["U_BOY_CAT"].ValueAsString = category;
			configurationType["U_BOY_FORMTYPE"].ValueAsString = formType;
			configurationType["U_BOY_DESC"].ValueAsString = description;

			// Used for encoding ourselves -> CODE
			if (String.IsNullOrEmpty(codeToUse))
			{
				// With no code given, the table generates the key and U_BOY_CBD is Y; with a code,
				// that code becomes both Code and Name and the flag is N.
				configurationType["U_BOY_CBD"].ValueAsString = "Y";

				if (!configurationType.AddWithAutoCode(true))
				{
					CreateNotification(string.Format("Unable to create Configuration Type for formType {0}. ({1})", formType, GetLastError.ErrorNumberAndDescription), NotificationType.Error);
				}
			}
			else
			{
				configurationType.Code = codeToUse;
				configurationType.Name = codeToUse;
				configurationType["U_BOY_CBD"].ValueAsString = "N";

				if (!configurationType.Add())
				{
					CreateNotification(string.Format("Unable to create Configuration Type for formType {0}. ({1})", formType, GetLastError.ErrorNumberAndDescription), NotificationType.Error);
				}
			}

			GC.Collect();
		}

		/// <summary>
		/// Maps each category code to its name and loads the category cache if needed.
		/// </summary>
		public static Dictionary<string, string> GetCategoriesAsValidValues()
		{
			return GetConfigurationCategories().ToDictionary(category => category.Key, category => category.Value.Name);
		}

		/// <summary>
		/// Labels are the description plus the form type in brackets, such as "X (139)", but the
		/// account balance type gets a fixed " (134)" suffix instead. For 60090, " + " and the
		/// Payments text are appended only when the stored description lacks them, since AddType
		/// already adds them when seeding.
		/// </summary>
		public static Dictionary<string, string> GetTypesAsValidValuesFromCategory(string categoryCode)
		{
			var result = new Dictionary<string, string>();

			Dictionary<string, ReportConfigurationType> configurationTypes = GetConfigurationTypes(GetConfigurationCategories());
			foreach (var type in configurationTypes.Where(type => type.Value.Category.Code == categoryCode))
			{
				string formType = type.Value.FormType;
				switch (formType)
				{
					case "BOY_85_ACCTBAL":
						result.Add(type.Key, type.Value.Description + " (134)");
						break;
					case "60090":
						string description = type.Value.Description;
						if (!type.Value.Description.Contains(Translation.Payments))
						{
							description = description + " + " + Translation.Payments;
						}

						result.Add(type.Key, description + " (" + type.Value.FormType + ")");
						break;
					default:
						result.Add(type.Key, type.Value.Description + " (" + type.Value.FormType + ")");
						break;
				}
			}

			return result;
		}

		public delegate void NotificationDelegate(NotificationEventArgs e);

		public static event NotificationDelegate NotifyConfigurationProblems;

		/// <summary>
		/// Raises the event only when it has subscribers; with none, the message is dropped.
		/// </summary>
		private static void CreateNotification(string message, NotificationType type)
		{
			if (NotifyConfigurationProblems != null)
			{
				NotifyConfigurationProblems(new NotificationEventArgs(message, type));
			}
		}
	}
}
