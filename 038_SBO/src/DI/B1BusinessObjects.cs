using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Common;
using SAPbobsCOM;

namespace SBO.DI
{

	/// <summary>
	/// Class that has all Data Interface business objects in a simplified accessible way. Similar to VB Business Objects:
	/// methods 'TemplateObject' and methods named 'GetByKey'
	/// </summary>
	public abstract class B1BusinessObjects
	{
		/// <summary>
		/// The constructor is protected, so this abstract class is never instantiated directly.
		/// Every member is reached through the nested structs' static members, which act as named
		/// groups rather than as values.
		/// </summary>
		protected B1BusinessObjects()
		{
		}

		/// <summary>
		/// Account Segmentation Category
		/// </summary>
		public struct AccountSegmentationCategories
		{
			/// <summary>
			/// Gets an instance of the AccountSegmentationCategories
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.AccountSegmentationCategories TemplateObject
			{
				// Each read of TemplateObject asks the company connection for a new DI object, so
				// two reads never share loaded data. Any caller that loads a record must keep the
				// returned instance in a local variable.
				get { return (SAPbobsCOM.AccountSegmentationCategories) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oAccountSegmentationCategories); }
			}

			/// <summary>
			/// Returns true if exists account segmentation category with the specified id
			/// </summary>
			/// <param name="segmentId">ID segment key</param>
			/// <param name="bstrCode">Definition assigned to the Category</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int segmentId, string bstrCode)
			{
				// This builds a throwaway DI object only to call GetByKey on it and returns the
				// boolean result. The loaded record is discarded, so follow it with GetByKey when
				// the data itself is needed.
				return TemplateObject.GetByKey(segmentId, bstrCode);
			}

			/// <summary>
			/// Returns an instance of the the account segmentation category with the specified id
			/// </summary>
			/// <param name="segmentId">ID segment key</param>
			/// <param name="bstrCode">Definition assigned to the Category</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.AccountSegmentationCategories GetByKey(int segmentId, string bstrCode)
			{
				// Hold one instance so the record loaded by GetByKey is the one handed back.
				// Reading TemplateObject again would return a fresh, empty object.
				SAPbobsCOM.AccountSegmentationCategories oObject = TemplateObject;
				if (oObject.GetByKey(segmentId, bstrCode))
					return oObject;
				else
				{
					// On a miss the DI object just created is dropped. A collection is forced so
					// its runtime wrapper is reclaimed now, instead of waiting for the next
					// garbage collection.
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Account Segmentation 
		/// </summary>
		public struct AccountSegmentations
		{
			/// <summary>
			/// Gets an instance of the AccountSegmentations
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.AccountSegmentations TemplateObject
			{
				get { return (SAPbobsCOM.AccountSegmentations) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oAccountSegmentations); }
			}

			/// <summary>
			/// Returns true if exists account segmentation with the specified id
			/// </summary>
			/// <param name="key">Segment key</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				// The result is true only when the DI layer finds the key. The object created here
				// is not returned.
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the account segmentation with the specified id
			/// </summary>
			/// <param name="key">Segment key</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.AccountSegmentations GetByKey(int key)
			{
				// The same instance that ran GetByKey is returned, so the record stays positioned
				// on that key.
				SAPbobsCOM.AccountSegmentations oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					// When the key is missing, the discarded DI object is handed to a forced
					// collection before returning null.
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Activity location
		/// </summary>
		public struct ActivityLocations
		{
			/// <summary>
			/// Gets an instance of the ActivityLocations
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.ActivityLocations TemplateObject
			{
				get { return (SAPbobsCOM.ActivityLocations) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oActivityLocations); }
			}

			/// <summary>
			/// Returns true if exists activity locations with the specified id
			/// </summary>
			/// <param name="key">Activity location ID number </param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the activity locations with the specified id
			/// </summary>
			/// <param name="key">Activity location ID number </param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.ActivityLocations GetByKey(int key)
			{
				SAPbobsCOM.ActivityLocations oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Activity status
		/// </summary>
		public struct ActivityStatus
		{
			/// <summary>
			/// Gets an instance of the ActivityStatus
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.ActivityStatus TemplateObject
			{
				get { return (SAPbobsCOM.ActivityStatus) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oActivityStatus); }
			}

			/// <summary>
			/// Returns true if exists activity status with the specified id
			/// </summary>
			/// <param name="key">Activity status ID number</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the activity status with the specified id
			/// </summary>
			/// <param name="key">Activity status ID number</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.ActivityStatus GetByKey(int key)
			{
				SAPbobsCOM.ActivityStatus oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Activity types
		/// </summary>
		public struct ActivityTypes
		{
			/// <summary>
			/// Gets an instance of the ActivityTypes
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.ActivityTypes TemplateObject
			{
				get { return (SAPbobsCOM.ActivityTypes) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oActivityTypes); }
			}

			/// <summary>
			/// Returns true if exists activity types with the specified id
			/// </summary>
			/// <param name="key">Activity types ID number</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the activity types with the specified id
			/// </summary>
			/// <param name="key">Activity types ID number</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.ActivityTypes GetByKey(int key)
			{
				SAPbobsCOM.ActivityTypes oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Additional expenses
		/// </summary>
		public struct AdditionalExpenses
		{
			/// <summary>
			/// Gets an instance of the AdditionalExpenses
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.AdditionalExpenses TemplateObject
			{
				get { return (SAPbobsCOM.AdditionalExpenses) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oAdditionalExpenses); }
			}

			/// <summary>
			/// Returns true if exists additional expenses with the specified id
			/// </summary>
			/// <param name="key">Additional expenses unique ID </param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the additional expenses with the specified id
			/// </summary>
			/// <param name="key">Additional expenses unique ID </param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.AdditionalExpenses GetByKey(int key)
			{
				SAPbobsCOM.AdditionalExpenses oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Alternate catalog number
		/// </summary>
		public struct AlternateCatNum
		{
			/// <summary>
			/// Gets an instance of the AlternateCatNum
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.AlternateCatNum TemplateObject
			{
				get { return (SAPbobsCOM.AlternateCatNum) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oAlternateCatNum); }
			}

			/// <summary>
			/// Returns true if exists alternate catalogue number with the specified id
			/// </summary>
			/// <param name="itemCode">Item code </param>
			/// <param name="cardCode">Business partner code</param>
			/// <param name="substitute">Alternate catalogue number</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string itemCode, string cardCode, string substitute)
			{
				return TemplateObject.GetByKey(itemCode, cardCode, substitute);
			}

			/// <summary>
			/// Returns an instance of the the alternate catalogue number with the specified id
			/// </summary>
			/// <param name="itemCode">Item code </param>
			/// <param name="cardCode">Business partner code</param>
			/// <param name="substitute">Alternate catalogue number</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.AlternateCatNum GetByKey(string itemCode, string cardCode, string substitute)
			{
				SAPbobsCOM.AlternateCatNum oObject = TemplateObject;
				if (oObject.GetByKey(itemCode, cardCode, substitute))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Attachments
		/// </summary>
		public struct Attachments2
		{
			/// <summary>
			/// Gets an instance of the Attachments2
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.Attachments2 TemplateObject
			{
				get { return (SAPbobsCOM.Attachments2) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oAttachments2); }
			}

			/// <summary>
			/// Returns true if exists attachments with the specified id
			/// </summary>
			/// <param name="key">Unique ID of the attachment</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the attachments with the specified id
			/// </summary>
			/// <param name="key">Unique ID of the attachment</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.Attachments2 GetByKey(int key)
			{
				SAPbobsCOM.Attachments2 oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// bank page
		/// </summary>
		public struct BankPages
		{
			/// <summary>
			/// Gets an instance of the BankPages
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.BankPages TemplateObject
			{
				get { return (SAPbobsCOM.BankPages) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBankPages); }
			}

			/// <summary>
			/// Returns true if exists bank pages with the specified id
			/// </summary>
			/// <param name="accountCode">House bank account code</param> 
			/// <param name="sequence">Bank page sequence number </param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string accountCode, int sequence)
			{
				return TemplateObject.GetByKey(accountCode, sequence);
			}

			/// <summary>
			/// Returns an instance of the the bank pages with the specified id
			/// </summary>
			/// <param name="accountCode">House bank account code</param> 
			/// <param name="sequence">Bank page sequence number </param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.BankPages GetByKey(string accountCode, int sequence)
			{
				SAPbobsCOM.BankPages oObject = TemplateObject;
				if (oObject.GetByKey(accountCode, sequence))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Banks
		/// </summary>
		public struct Banks
		{
			/// <summary>
			/// Gets an instance of the Banks
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.Banks TemplateObject
			{
				get { return (SAPbobsCOM.Banks) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBanks); }
			}

			/// <summary>
			/// Returns true if exists bank with the specified id
			/// </summary>
			/// <param name="key">Bank code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the banks with the specified id
			/// </summary>
			/// <param name="key">Bank code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.Banks GetByKey(int key)
			{
				SAPbobsCOM.Banks oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Bill of exchange transaction
		/// </summary>
		public struct BillOfExchangeTransaction
		{
			/// <summary>
			/// Gets an instance of the BillOfExchangeTransaction
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.BillOfExchangeTransaction TemplateObject
			{
				get { return (SAPbobsCOM.BillOfExchangeTransaction) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBillOfExchangeTransactions); }
			}

			/// <summary>
			/// Returns true if exists bill of exchange transaction with the specified id
			/// </summary>
			/// <param name="key">Bill of exchange number</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the bill of exchange transaction with the specified id
			/// </summary>
			/// <param name="key">Bill of exchange number</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.BillOfExchangeTransaction GetByKey(int key)
			{
				SAPbobsCOM.BillOfExchangeTransaction oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Business partners prorities
		/// </summary>
		public struct BpPriorities
		{
			/// <summary>
			/// Gets an instance of the BPPriorities
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.BPPriorities TemplateObject
			{
				get { return (SAPbobsCOM.BPPriorities) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBPPriorities); }
			}

			/// <summary>
			/// Returns true if exists business partners prorities with the specified id
			/// </summary>
			/// <param name="key">Priority key </param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the business partners prorities with the specified id
			/// </summary>
			/// <param name="key">Priority key </param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.BPPriorities GetByKey(int key)
			{
				SAPbobsCOM.BPPriorities oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Budget
		/// </summary>
		public struct Budget
		{
			/// <summary>
			/// Gets an instance of the Budget
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.Budget TemplateObject
			{
				get { return (SAPbobsCOM.Budget) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBudget); }
			}

			/// <summary>
			/// Returns true if exists budget with the specified id
			/// </summary>
			/// <param name="key">Unique ID of the budget</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the budget with the specified id
			/// </summary>
			/// <param name="key">Unique ID of the budget</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.Budget GetByKey(int key)
			{
				SAPbobsCOM.Budget oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Budget distribution
		/// </summary>
		public struct BudgetDistribution
		{
			/// <summary>
			/// Gets an instance of the BudgetDistribution
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.BudgetDistribution TemplateObject
			{
				get { return (SAPbobsCOM.BudgetDistribution) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBudgetDistribution); }
			}

			/// <summary>
			/// Returns true if exists budget distribution with the specified id
			/// </summary>
			/// <param name="key">Budget distribution unique ID  </param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the budget distribution with the specified id
			/// </summary>
			/// <param name="key">Budget distribution unique ID  </param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.BudgetDistribution GetByKey(int key)
			{
				SAPbobsCOM.BudgetDistribution oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Budget scenario
		/// </summary>
		public struct BudgetScenarios
		{
			/// <summary>
			/// Gets an instance of the BudgetScenarios
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.BudgetScenarios TemplateObject
			{
				get { return (SAPbobsCOM.BudgetScenarios) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBudgetScenarios); }
			}

			/// <summary>
			/// Returns true if exists budget scenarios with the specified id
			/// </summary>
			/// <param name="key">Unique ID of the budget</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the budget scenarios with the specified id
			/// </summary>
			/// <param name="key">Unique ID of the budget</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.BudgetScenarios GetByKey(int key)
			{
				SAPbobsCOM.BudgetScenarios oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Business partners
		/// </summary>
		public struct BusinessPartners
		{
			/// <summary>
			/// Gets an instance of the BusinessPartners
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.BusinessPartners TemplateObject
			{
				// Like every TemplateObject in this file, this returns a new BusinessPartners DI
				// object on each read.
				get { return (SAPbobsCOM.BusinessPartners) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBusinessPartners); }
			}

			/// <summary>
			/// Returns an instance of the the bussiness partners with the specified card code.
			/// This type can be A = Any Type, C = Customers, L = Leads, S = Suppliers
			/// </summary>
			/// <param name="cardCode">Unique BP Code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.BusinessPartners GetByKey(string cardCode)
			{
				// The DI object's own GetByKey resolves the card code. On a hit the same object is
				// returned already loaded.
				SAPbobsCOM.BusinessPartners bp = TemplateObject;
				if (bp.GetByKey(cardCode))
					return bp;
				else
				{
					// An unknown card code drops the new object, forces a collection and yields
					// null.
					GC.Collect();
					return null;
				}
			}

			/// <summary>
			/// Returns an instance of the the bussiness partners with the specified card code
			/// </summary>
			/// <param name="cardCode">Unique BP Code</param>
			/// <param name="type">Card type</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.BusinessPartners GetByKey(string cardCode, SAPbobsCOM.BoCardTypes type)
			{
				// This reuses the single-argument lookup, so a missing code already returns null
				// here, before any type check runs.
				SAPbobsCOM.BusinessPartners bp = GetByKey(cardCode);
				if (bp != null)
				{
					// The record must exist and also have the requested card type. For example, a
					// supplier code asked for as cCustomer returns null, even though the partner
					// exists.
					if (bp.CardType == type)
						return bp;
					else
					{
						// The record was loaded but has the wrong type. The object is dropped and
						// null is returned, the same as for a missing code.
						GC.Collect();
						return null;
					}
				}
				else
				{
					GC.Collect();
					return null;
				}
			}

			/// <summary>
			/// Returns true if exists bussiness partners with the specified card code and type
			/// </summary>
			/// <param name="cardCode">Unique BP Code</param>
			/// <param name="type">Card type</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string cardCode, SAPbobsCOM.BoCardTypes type)
			{
				// "C" is the starting value, so any BoCardTypes value not listed in the switch
				// below is checked as a customer.
				string code = "C";
				switch (type)
				{
					case SAPbobsCOM.BoCardTypes.cCustomer:
						code = "C";
						break;
					case SAPbobsCOM.BoCardTypes.cLid:
						code = "L";
						break;
					case SAPbobsCOM.BoCardTypes.cSupplier:
						code = "S";
						break;
				}

				// This counts rows in OCRD directly instead of loading a DI object. No business
				// object is created for the check.
				string sql = string.Format("SELECT Count(*) FROM {0} WHERE CardCode=@CardCode AND CardType=@CardType", "OCRD");
				B1RecordsetCommand command = new B1RecordsetCommand(sql);
				// The card code goes in as a bound parameter of length 15, not spliced into the
				// SQL text. Quotes inside the code therefore need no doubling.
				command.AddParameter("@CardCode", cardCode, 15);
				// The type letter is a one-character parameter that matches the CardType column
				// values C, L or S.
				command.AddParameter("@CardType", code, 1);
				// Only an exact count of 1 reports existence. A count of 0, or any count above 1,
				// returns false.
				return command.ExecuteAndGetIntegerValue() == 1;
			}

			/// <summary>
			/// Returns true if exists bussiness partners with the specified card code
			/// </summary>
			/// <param name="cardCode">Unique BP Code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string cardCode)
			{
				// This form checks the code regardless of card type, so a lead, a customer or a
				// supplier with the code all count.
				string sql = string.Format("SELECT Count(*) FROM {0} WHERE CardCode = @CardCode", "OCRD");
				B1RecordsetCommand command = new B1RecordsetCommand(sql);
				command.AddParameter("@CardCode", cardCode, 15);

				// As in the typed overload, existence means exactly one matching row.
				return command.ExecuteAndGetIntegerValue() == 1;
			}

			/// <summary>
			/// Returns a recordset with all the bussiness partners
			/// </summary>
			/// <returns>Returns a recordset with all BPs</returns>
			public static B1Recordset GetAllAsRecordset()
			{
				// The recordset holds every column of every OCRD row, with no type filter.
				return new B1Recordset(string.Format("SELECT * FROM {0}", "OCRD"));
			}

			/// <summary>
			/// Returns an instance of the bussiness partners in a recordset with all the BPs matching the given type
			/// </summary>
			/// <param name="type">Type to filter</param>
			/// <returns>Returns a recordset with all BPs in the given 'type'</returns>
			public static B1Recordset GetAllAsRecordset(SAPbobsCOM.BoCardTypes type)
			{
				// Each known type maps to a fixed CardType literal. No caller input reaches the
				// SQL text.
				switch (type)
				{
					case SAPbobsCOM.BoCardTypes.cCustomer:
						return
							new B1Recordset(string.Format("SELECT * FROM {0} WHERE CardType='C'",
							                              "OCRD"));
					case SAPbobsCOM.BoCardTypes.cLid:
						return
							new B1Recordset(string.Format("SELECT * FROM {0} WHERE CardType='L'",
							                              "OCRD"));
					case SAPbobsCOM.BoCardTypes.cSupplier:
						return
							new B1Recordset(string.Format("SELECT * FROM {0} WHERE CardType='S'",
							                              "OCRD"));
					default:
						// BoCardTypes values other than customer, lead and supplier raise an
						// exception here. The typed Exist overload instead treats them as
						// customers.
						throw new Exception("Unknown Business Partner type: " + type);
				}
			}

			/// <summary>
			/// Returns an instance of the bussiness partners in a recordset with all the BPs matching the given bool filters
			/// </summary>
			/// <param name="customers">Include customers</param>
			/// <param name="leads">Include leads</param>
			/// <param name="suppliers">Include suppliers</param>
			/// <returns>Returns a recordset with all BPs with the given filters</returns>
			public static B1Recordset GetAllAsRecordset(bool customers, bool leads, bool suppliers)
			{
				// If all three flags are false, no condition would follow the WHERE and the SQL
				// would be incomplete. That case is rejected before the query is built.
				if (!customers && !suppliers && !leads)
				{
					throw new Exception("At least one of the 3 params should be true");
				}

				// The query ends in "WHERE " and each enabled flag appends one CardType test.
				string sqlQuery = string.Format("SELECT * FROM {0} WHERE ", "OCRD");
				// This flag tracks whether a condition is already present, so that " OR " goes
				// only between conditions, never before the first one.
				bool conditionAdded = false;
				if (customers)
				{
					sqlQuery += "CardType='C'";
					conditionAdded = true;
					}
				if (leads)
				{
					// Example: with customers=false, leads=true and suppliers=true, the text
					// becomes "WHERE CardType='L' OR CardType='S'".
					if (conditionAdded)
						sqlQuery += " OR ";
					sqlQuery += "CardType='L'";
					conditionAdded = true;
					}
				if (suppliers)
				{
					if (conditionAdded)
						sqlQuery += " OR ";
					sqlQuery += "CardType='S'";
					conditionAdded = true;
					}

				// Because of the guard above, at least one CardType test is always present.
				return new B1Recordset(sqlQuery);
			}

			/// <summary>
			/// Returns an instance of the bussiness partners with the resulting recordset given by passing the boolean params
			/// </summary>
			/// <param name="customers">Include customers</param>
			/// <param name="leads">Include leads</param>
			/// <param name="suppliers">Include suppliers</param>
			/// <returns>Returns a instance of the Business Object</returns>
			public static SAPbobsCOM.BusinessPartners GetAll(bool customers, bool leads, bool suppliers)
			{
				// This creates a new DI object and attaches the filtered recordset to its Browser,
				// so callers step through the partners with the object's browse methods.
				SAPbobsCOM.BusinessPartners oObject = TemplateObject;
				// The DI Browser is fed the inner COM recordset, not the B1Recordset wrapper.
				oObject.Browser.Recordset = GetAllAsRecordset(customers, leads, suppliers).InnerRecordset;
				return oObject;
			}

			/// <summary>
			/// Returns an instance of the bussiness partners browsing all the BPs
			/// </summary>
			/// <returns>Returns a instance of the Business Object</returns>
			public static SAPbobsCOM.BusinessPartners GetAll()
			{
				SAPbobsCOM.BusinessPartners oObject = TemplateObject;
				// The browser covers all OCRD rows, whatever their card type.
				oObject.Browser.Recordset = GetAllAsRecordset().InnerRecordset;
				return oObject;
			}


			/// <summary>
			/// Returns an instance of the bussiness partners in a recordset with all the BPs matching the given type
			/// </summary>
			/// <param name="type">Type to filter</param>
			/// <returns>Returns a instance of the Business Object</returns>
			public static SAPbobsCOM.BusinessPartners GetAll(SAPbobsCOM.BoCardTypes type)
			{
				SAPbobsCOM.BusinessPartners oObject = TemplateObject;
				// Unknown card types throw from GetAllAsRecordset before the browser is assigned.
				oObject.Browser.Recordset = GetAllAsRecordset(type).InnerRecordset;
				return oObject;
			}

			/// <summary>
			/// Returns an instance of the bussiness partners in a recordset with all the BPs in the given interval matching the given type
			/// </summary>
			/// <param name="fromCardCode">Card code to start filtering</param>
			/// <param name="toCardCode">Card code to end filtering</param>
			/// <param name="type">Type to filter</param>
			/// <returns>Returns a recordset all the bps in the given interval</returns>
			public static B1Recordset GetFromToAsRecordset(string fromCardCode, string toCardCode,
			                                               SAPbobsCOM.BoCardTypes type)
			{
				// A group code of -1 means "no group filter" in the overload called here.
				return GetFromToAsRecordset(fromCardCode, toCardCode, type, -1);
			}

			/// <summary>
			/// Returns an instance of the bussiness partners in a recordset with all the BPs in the given interval, the given type and group
			/// </summary>
			/// <param name="fromCardCode">Card code to start filtering</param>
			/// <param name="toCardCode">Card code to end filtering</param>
			/// <param name="type">Type to filter</param>
			/// <param name="bpGroupCode">BP code to filter</param>
			/// <returns>Returns a recordset all the bps in the given interval</returns>
			public static B1Recordset GetFromToAsRecordset(string fromCardCode, string toCardCode,
			                                               SAPbobsCOM.BoCardTypes type, int bpGroupCode)
			{
				// Only the exact value -1 turns the group filter off. Any other number, including
				// 0, adds a GroupCode test.
				bool isBpGroupCodeAvailable = (bpGroupCode == -1 ? false : true);

				string sqlQuery;
				bool whereAdded = false;
				// When both bounds are empty, no WHERE clause exists yet. whereAdded is set to
				// true here to mean "WHERE still has to be added", so the type test below opens
				// with WHERE rather than AND. Both bounds must be non-null, because Length is read
				// directly.
				if (fromCardCode.Length == 0 && toCardCode.Length == 0)
				{
					sqlQuery = "SELECT cardCode, CardName, CardType FROM OCRD";
					whereAdded = true;
				}
				else if (fromCardCode.Equals(toCardCode))
				{
					// Equal bounds select a single code. Single quotes are doubled so the code
					// stays inside the N'...' Unicode literal; for example, O'Neil becomes
					// N'O''Neil'.
					sqlQuery = "SELECT cardCode, CardName, CardType FROM OCRD WHERE cardCode = N'" +
					           fromCardCode.Replace("'", "''") + "'";
					}
				else if (fromCardCode.Length == 0 && toCardCode.Length > 0)
				{
					// An empty lower bound with a set upper bound gives an open range ending at
					// toCardCode, inclusive.
					sqlQuery = "SELECT cardCode, CardName, CardType FROM OCRD WHERE cardCode <= N'" +
					           toCardCode.Replace("'", "''") + "'";
					}
				else if (fromCardCode.Length > 0 && toCardCode.Length == 0)
				{
					// A set lower bound with an empty upper bound gives an open range starting at
					// fromCardCode, inclusive.
					sqlQuery = "SELECT cardCode, CardName, CardType FROM OCRD WHERE cardCode >= N'" +
					           fromCardCode.Replace("'", "''") + "'";
					}
				else
				{
					// With both bounds set, the range is inclusive at both ends and uses the
					// database's string ordering of cardCode.
					sqlQuery = "SELECT cardCode, CardName, CardType FROM OCRD WHERE cardCode >= N'" +
					           fromCardCode.Replace("'", "''") + "' AND cardCode <= N'" + toCardCode.Replace("'", "''") + "'";
					}


				// This joins the type test to the query. Worked example: from "C001", to "",
				// supplier, group 3 gives "... WHERE cardCode >= N'C001' AND CardType = 'S' AND
				// GroupCode ='3'".
				if (whereAdded)
					sqlQuery += " WHERE ";
				else
					sqlQuery += " AND ";

				switch (type)
				{
					case SAPbobsCOM.BoCardTypes.cCustomer:
						sqlQuery += "CardType = 'C'";
						break;
					case SAPbobsCOM.BoCardTypes.cLid:
						sqlQuery += "CardType = 'L'";
						break;
					case SAPbobsCOM.BoCardTypes.cSupplier:
						sqlQuery += "CardType = 'S'";
						break;
				}

				// The group code is an int, so it is appended as digits inside quotes and no
				// escaping is involved.
				if (isBpGroupCodeAvailable)
					sqlQuery += " AND GroupCode ='" + bpGroupCode + "'";

				return new B1Recordset(sqlQuery);
			}


			/// <summary>
			/// Returns a list with all Business Partners codes for customers or supplier or leads
			/// </summary>
			/// <value>List of string objects</value>
			public static List<string> AllBusinessPartnerCodes
			{
				get
				{
					// Only the cardCode column is read, for all partner types.
					B1Recordset set = new B1Recordset("SELECT cardCode FROM OCRD");
					// The list is pre-sized from the recordset's row count, so adding every row
					// needs no regrowth.
					List<string> codes = new List<string>(set.RecordCount);

					// The loop reads until EoF. An empty OCRD gives an empty list, not null.
					while (!set.EoF)
					{
						codes.Add(set.GetValueAsString("cardCode"));
						set.MoveNext();
						}

					// A collection is forced after the loop so the recordset wrapper created above
					// can be reclaimed.
					GC.Collect();
					return codes;
					}
			}

			/// <summary>
			/// Returns a list with all Customers codes
			/// </summary>
			/// <value>List of string objects</value>
			public static List<string> AllCustomerCodes
			{
				get
				{
					// This is the same walk as AllBusinessPartnerCodes, restricted to CardType
					// 'C'.
					B1Recordset set = new B1Recordset("SELECT cardCode FROM OCRD WHERE CardType='C'");
					List<string> codes = new List<string>(set.RecordCount);

					while (!set.EoF)
					{
						codes.Add(set.GetValueAsString("cardCode"));
						set.MoveNext();
						}

					GC.Collect();
					return codes;
					}
			}

			/// <summary>
			/// Returns a list with all Leads codes
			/// </summary>
			/// <value>List of string objects</value>
			public static List<string> AllLeadCodes
			{
				get
				{
					// This is the same walk, restricted to CardType 'L' for leads.
					B1Recordset set = new B1Recordset("SELECT cardCode FROM OCRD WHERE CardType='L'");
					List<string> codes = new List<string>(set.RecordCount);

					while (!set.EoF)
					{
						codes.Add(set.GetValueAsString("cardCode"));
						set.MoveNext();
						}

					GC.Collect();
					return codes;
					}
			}

			/// <summary>
			/// Returns a list with all Suppliers codes
			/// </summary>
			/// <value>List of string objects</value>
			public static List<string> AllSupplierCodes
			{
				get
				{
					// This is the same walk, restricted to CardType 'S' for suppliers.
					B1Recordset set = new B1Recordset("SELECT cardCode FROM OCRD WHERE CardType='S'");
					List<string> codes = new List<string>(set.RecordCount);

					while (!set.EoF)
					{
						codes.Add(set.GetValueAsString("cardCode"));
						set.MoveNext();
						}

					GC.Collect();
					return codes;
					}
			}
			}

		/// <summary>
		/// Business places
		/// </summary>
		public struct BusinessPlaces
		{
			/// <summary>
			/// Gets an instance of the BusinessPlaces
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.BusinessPlaces TemplateObject
			{
				get { return (SAPbobsCOM.BusinessPlaces) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oBusinessPlaces); }
			}

			/// <summary>
			/// Returns true if exists business places with the specified id
			/// </summary>
			/// <param name="key">Placeid code </param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the business places with the specified id
			/// </summary>
			/// <param name="key">Placeid code </param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.BusinessPlaces GetByKey(int key)
			{
				SAPbobsCOM.BusinessPlaces oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Chart of account
		/// </summary>
		public struct ChartOfAccounts
		{
			/// <summary>
			/// Gets an instance of the ChartOfAccounts
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.ChartOfAccounts TemplateObject
			{
				get { return (SAPbobsCOM.ChartOfAccounts) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oChartOfAccounts); }
			}

			/// <summary>
			/// Returns true if exists account with the specified id
			/// </summary>
			/// <param name="accountCode">Account code as string </param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string accountCode)
			{
				// Existence is checked by counting rows in OACT, not through the DI object.
				// Doubling single quotes keeps the account code inside the N'...' literal.
				int result = B1Recordset.GetIntegerValueFromSQL(string.Format("SELECT Count(*) FROM {0} WHERE AcctCode = N'{1}'",
				                                                              "OACT",
				                                                              accountCode.Replace("'", "''")));
				// As with business partners, only a count of exactly 1 means the account exists.
				return result == 1;
			}

			/// <summary>
			/// Returns an instance of the the chart of account with the specified id
			/// </summary>
			/// <param name="accountCode">Account code as string </param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.ChartOfAccounts GetByKey(string accountCode)
			{
				SAPbobsCOM.ChartOfAccounts oObject = TemplateObject;
				if (oObject.GetByKey(accountCode))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Checks for payment
		/// </summary>
		public struct ChecksforPayment
		{
			/// <summary>
			/// Gets an instance of the ChecksforPayment
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.ChecksforPayment TemplateObject
			{
				get { return (SAPbobsCOM.ChecksforPayment) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oChecksforPayment); }
			}

			/// <summary>
			/// Returns true if exists checks for payment with the specified id
			/// </summary>
			/// <param name="key">Check key</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the checks for payment with the specified id
			/// </summary>
			/// <param name="key">Check key</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.ChecksforPayment GetByKey(int key)
			{
				SAPbobsCOM.ChecksforPayment oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
			}
		}
			}

		/// <summary>
		/// Choose from list
		/// </summary>
		public struct ChooseFromList
		{
			/// <summary>
			/// Gets an instance of the ChooseFromList
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.ChooseFromList TemplateObject
			{
				get { return (SAPbobsCOM.ChooseFromList) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oChooseFromList); }
			}

			/// <summary>
			/// Returns true if exists Choose from list with the specified id
			/// </summary>
			/// <param name="key">List Id</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the Choose from list with the specified id
			/// </summary>
			/// <param name="key">List Id</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.ChooseFromList GetByKey(string key)
			{
				SAPbobsCOM.ChooseFromList oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Closing date procedure
		/// </summary>
		public struct ClosingDateProcedure
		{
			/// <summary>
			/// Gets an instance of the ClosingDateProcedure
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.ClosingDateProcedure TemplateObject
			{
				get { return (SAPbobsCOM.ClosingDateProcedure) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oClosingDateProcedure); }
			}

			/// <summary>
			/// Returns true if exists closing date procedure with the specified id
			/// </summary>
			/// <param name="key">Abs Entry</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the closing date procedure with the specified id
			/// </summary>
			/// <param name="key">Abs Entry</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.ClosingDateProcedure GetByKey(int key)
			{
				SAPbobsCOM.ClosingDateProcedure oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Commission group
		/// </summary>
		public struct CommissionGroups
		{
			/// <summary>
			/// Gets an instance of the CommissionGroups
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.CommissionGroups TemplateObject
			{
				get { return (SAPbobsCOM.CommissionGroups) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCommissionGroups); }
			}

			/// <summary>
			/// Returns true if exists commission with the specified id
			/// </summary>
			/// <param name="key">Commission group code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the commission group with the specified id
			/// </summary>
			/// <param name="key">Commission group code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.CommissionGroups GetByKey(int key)
			{
				SAPbobsCOM.CommissionGroups oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Contacts
		/// </summary>
		public struct Contacts
		{
			/// <summary>
			/// Gets an instance of the Contacts
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.Contacts TemplateObject
			{
				get { return (SAPbobsCOM.Contacts) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oContacts); }
			}

			/// <summary>
			/// Returns true if exists contacts with the specified id
			/// </summary>
			/// <param name="key">Contact code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the contacts with the specified id
			/// </summary>
			/// <param name="key">Contact code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.Contacts GetByKey(int key)
			{
				SAPbobsCOM.Contacts oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Contract templates
		/// </summary>
		public struct ContractTemplates
		{
			/// <summary>
			/// Gets an instance of the ContractTemplates
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.ContractTemplates TemplateObject
			{
				get { return (SAPbobsCOM.ContractTemplates) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oContractTemplates); }
			}

			/// <summary>
			/// Determines if it exists a record with the key received as parameter
			/// </summary>
			/// <param name="templateName">Template name</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string templateName)
			{
				return TemplateObject.GetByKey(templateName);
			}

			/// <summary>
			/// Returns an instance of the the contract templates with the specified id
			/// </summary>
			/// <param name="templateName">Template name</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.ContractTemplates GetByKey(string templateName)
			{
				SAPbobsCOM.ContractTemplates oObject = TemplateObject;
				if (oObject.GetByKey(templateName))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Credit card payments
		/// </summary>
		public struct CreditCardPayments
		{
			/// <summary>
			/// Gets an instance of the CreditCardPayments
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.CreditCardPayments TemplateObject
			{
				get { return (SAPbobsCOM.CreditCardPayments) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCreditCardPayments); }
			}

			/// <summary>
			/// Returns true if exists credit card payment with the specified id
			/// </summary>
			/// <param name="key">Unique ID of the credit payment</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the credit payment with the specified id
			/// </summary>
			/// <param name="key">Unique ID of the credit payment</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.CreditCardPayments GetByKey(string key)
			{
				SAPbobsCOM.CreditCardPayments oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Credit cards
		/// </summary>
		public struct CreditCards
		{
			/// <summary>
			/// Gets an instance of the CreditCards
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.CreditCards TemplateObject
			{
				get { return (SAPbobsCOM.CreditCards) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCreditCards); }
			}

			/// <summary>
			/// Determines if it exists a record with the key received as parameter
			/// </summary>
			/// <param name="key">Credit card number</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the credit cards with the specified id
			/// </summary>
			/// <param name="key">Credit card number</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.CreditCards GetByKey(int key)
			{
				SAPbobsCOM.CreditCards oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Credit payment methods
		/// </summary>
		public struct CreditPaymentMethods
		{
			/// <summary>
			/// Gets an instance of the CreditPaymentMethods
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.CreditPaymentMethods TemplateObject
			{
				get { return (SAPbobsCOM.CreditPaymentMethods) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCreditPaymentMethods); }
			}

			/// <summary>
			/// Returns true if exists credit payment method with the specified id
			/// </summary>
			/// <param name="key">Credit payment method code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the credit payment method with the specified id
			/// </summary>
			/// <param name="key">Credit payment method code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.CreditPaymentMethods GetByKey(int key)
			{
				SAPbobsCOM.CreditPaymentMethods oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Currencies
		/// </summary>
		public struct Currencies
		{
			/// <summary>
			/// Gets an instance of the Currencies
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.Currencies TemplateObject
			{
				get { return (SAPbobsCOM.Currencies) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCurrencies); }
			}

			/// <summary>
			/// Returns true if exists currency with the specified id
			/// </summary>
			/// <param name="currency">Currency code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string currency)
			{
				return TemplateObject.GetByKey(currency);
			}

			/// <summary>
			/// Returns an instance of the the currency with the specified id
			/// </summary>
			/// <param name="currency">Currency code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.Currencies GetByKey(string currency)
			{
				SAPbobsCOM.Currencies oObject = TemplateObject;
				if (oObject.GetByKey(currency))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Customer equipment cards
		/// </summary>
		public struct CustomerEquipmentCards
		{
			/// <summary>
			/// Gets an instance of the CustomerEquipmentCards
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.CustomerEquipmentCards TemplateObject
			{
				get { return (SAPbobsCOM.CustomerEquipmentCards) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCustomerEquipmentCards); }
			}

			/// <summary>
			/// Returns true if exists customer equipment card with the specified id
			/// </summary>
			/// <param name="key">Card code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the customer equipment card with the specified id
			/// </summary>
			/// <param name="key">Card code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.CustomerEquipmentCards GetByKey(int key)
			{
				SAPbobsCOM.CustomerEquipmentCards oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Customs groups
		/// </summary>
		public struct CustomsGroups
		{
			/// <summary>
			/// Gets an instance of the CustomsGroups
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.CustomsGroups TemplateObject
			{
				get { return (SAPbobsCOM.CustomsGroups) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCustomsGroups); }
			}

			/// <summary>
			/// Returns true if exists custom group with the specified id
			/// </summary>
			/// <param name="key">Customs group code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the custom group with the specified id
			/// </summary>
			/// <param name="key">Customs group code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.CustomsGroups GetByKey(int key)
			{
				SAPbobsCOM.CustomsGroups oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Deduction tax group
		/// </summary>
		public struct DeductionTaxGroups
		{
			/// <summary>
			/// Gets an instance of the DeductionTaxGroups
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.DeductionTaxGroups TemplateObject
			{
				get { return (SAPbobsCOM.DeductionTaxGroups) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oDeductionTaxGroups); }
			}

			/// <summary>
			/// Returns true if exists deduction tax group with the specified id
			/// </summary>
			/// <param name="key">Abs Entry</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the deduction tax group with the specified id
			/// </summary>
			/// <param name="key">Abs Entry</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.DeductionTaxGroups GetByKey(int key)
			{
				SAPbobsCOM.DeductionTaxGroups oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Deduction tax hierarchies
		/// </summary>
		public struct DeductionTaxHierarchies
		{
			/// <summary>
			/// Gets an instance of the DeductionTaxHierarchies
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.DeductionTaxHierarchies TemplateObject
			{
				get
				{
					return
						(SAPbobsCOM.DeductionTaxHierarchies)
						Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oDeductionTaxHierarchies);
					}
			}

			/// <summary>
			/// Returns true if exists deduction tax hierarchie with the specified id
			/// </summary>
			/// <param name="key">Abs Entry</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the deduction tax hierarchies with the specified id
			/// </summary>
			/// <param name="key">Abs Entry</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.DeductionTaxHierarchies GetByKey(int key)
			{
				SAPbobsCOM.DeductionTaxHierarchies oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Dunning letters
		/// </summary>
		public struct DunningLetters
		{
			/// <summary>
			/// Gets an instance of the DunningLetters
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.DunningLetters TemplateObject
			{
				get { return (SAPbobsCOM.DunningLetters) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oDunningLetters); }
			}

			/// <summary>
			/// Returns true if exists dunning letters with the specified id
			/// </summary>
			/// <param name="key">Abs Entry</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the dunning letters with the specified id
			/// </summary>
			/// <param name="key">Abs Entry</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.DunningLetters GetByKey(int key)
			{
				SAPbobsCOM.DunningLetters oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Dynamic system string
		/// </summary>
		public struct DynamicSystemStrings
		{
			/// <summary>
			/// Gets an instance of the DynamicSystemStrings
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.DynamicSystemStrings TemplateObject
			{
				get { return (SAPbobsCOM.DynamicSystemStrings) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oDynamicSystemStrings); }
			}

			/// <summary>
			/// Returns true if exists dynamic system strings with the specified id
			/// </summary>
			/// <param name="formType">Form type</param>
			/// <param name="itemUid">Item unique ID</param>
			/// <param name="columnUid">Column unique ID</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string formType, string itemUid, string columnUid)
			{
				return TemplateObject.GetByKey(formType, itemUid, columnUid);
			}

			/// <summary>
			/// Returns an instance of the the dynamic system strings with the specified id
			/// </summary>
			/// <param name="formType">Form type</param>
			/// <param name="itemUid">Item unique ID</param>
			/// <param name="columnUid">Column unique ID</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.DynamicSystemStrings GetByKey(string formType, string itemUid, string columnUid)
			{
				SAPbobsCOM.DynamicSystemStrings oObject = TemplateObject;
				if (oObject.GetByKey(formType, itemUid, columnUid))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Employees info
		/// </summary>
		public struct EmployeesInfo
		{
			/// <summary>
			/// Gets an instance of the EmployeesInfo
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.EmployeesInfo TemplateObject
			{
				get { return (SAPbobsCOM.EmployeesInfo) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oEmployeesInfo); }
			}

			/// <summary>
			/// Returns true if exists employee information with the specified id
			/// </summary>
			/// <param name="employeeId">Employee ID</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int employeeId)
			{
				return TemplateObject.GetByKey(employeeId);
			}

			/// <summary>
			/// Returns an instance of the the employee information with the specified id
			/// </summary>
			/// <param name="employeeId">Employee ID</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.EmployeesInfo GetByKey(int employeeId)
			{
				SAPbobsCOM.EmployeesInfo oObject = TemplateObject;
				if (oObject.GetByKey(employeeId))
					return oObject;
				else
				{
					GC.Collect();
					return null;
			}
		}
			}

		/// <summary>
		/// Factoring indicator
		/// </summary>
		public struct FactoringIndicators
		{
			/// <summary>
			/// Gets an instance of the FactoringIndicators
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.FactoringIndicators TemplateObject
			{
				get { return (SAPbobsCOM.FactoringIndicators) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oFactoringIndicators); }
			}

			/// <summary>
			/// Returns true if exists factoring indicators with the specified id
			/// </summary>
			/// <param name="key">Factoring indicator unique key</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the factoring indicators with the specified id
			/// </summary>
			/// <param name="key">Factoring indicator unique key</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.FactoringIndicators GetByKey(string key)
			{
				SAPbobsCOM.FactoringIndicators oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Formatted search 
		/// </summary>
		public struct FormattedSearches
		{
			/// <summary>
			/// Gets an instance of the FormattedSearches
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.FormattedSearches TemplateObject
			{
				get { return (SAPbobsCOM.FormattedSearches) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oFormattedSearches); }
			}

			/// <summary>
			/// Returns true if exists formatted search with the specified id
			/// </summary>
			/// <param name="key">query id</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the formatted search with the specified id
			/// </summary>
			/// <param name="key">query id</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.FormattedSearches GetByKey(int key)
			{
				SAPbobsCOM.FormattedSearches oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Forms 1099
		/// </summary>
		public struct Forms1099
		{
			/// <summary>
			/// Gets an instance of the Forms1099
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.Forms1099 TemplateObject
			{
				get { return (SAPbobsCOM.Forms1099) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oForms1099); }
			}

			/// <summary>
			/// Returns true if exists forms 1099 with the specified id
			/// </summary>
			/// <param name="key">Abs Entry</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the forms 1099 with the specified id
			/// </summary>
			/// <param name="key">Abs Entry</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.Forms1099 GetByKey(int key)
			{
				SAPbobsCOM.Forms1099 oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// House bank accounts
		/// </summary>
		public struct HouseBankAccounts
		{
			/// <summary>
			/// Gets an instance of the HouseBankAccounts
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.HouseBankAccounts TemplateObject
			{
				get { return (SAPbobsCOM.HouseBankAccounts) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oHouseBankAccounts); }
			}

			/// <summary>
			/// Returns true if exists house bank account with the specified id
			/// </summary>
			/// <param name="key">House bank accounts ID number</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the house bank account with the specified id
			/// </summary>
			/// <param name="key">House bank accounts ID number</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.HouseBankAccounts GetByKey(int key)
			{
				SAPbobsCOM.HouseBankAccounts oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Industries
		/// </summary>
		public struct Industries
		{
			/// <summary>
			/// Gets an instance of the Industries
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.Industries TemplateObject
			{
				get { return (SAPbobsCOM.Industries) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oIndustries); }
			}

			/// <summary>
			/// Returns true if exists industries with the specified id
			/// </summary>
			/// <param name="key">Industry code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the industries with the specified id
			/// </summary>
			/// <param name="key">Industry code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.Industries GetByKey(int key)
			{
				SAPbobsCOM.Industries oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Inventory cycles
		/// </summary>
		public struct InventoryCycles
		{
			/// <summary>
			/// Gets an instance of the InventoryCycles
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.InventoryCycles TemplateObject
			{
				get { return (SAPbobsCOM.InventoryCycles) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oInventoryCycles); }
			}

			/// <summary>
			/// Returns true if exists inventory cycles with the specified id
			/// </summary>
			/// <param name="key">inventory cycles code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the inventory cycles with the specified id
			/// </summary>
			/// <param name="key">inventory cycles code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.InventoryCycles GetByKey(int key)
			{
				SAPbobsCOM.InventoryCycles oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Item groups
		/// </summary>
		public struct ItemGroups
		{
			/// <summary>
			/// Gets an instance of the ItemGroups
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.ItemGroups TemplateObject
			{
				get { return (SAPbobsCOM.ItemGroups) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oItemGroups); }
			}

			/// <summary>
			/// Returns true if exists item group with the specified id
			/// </summary>
			/// <param name="key">Item group code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the item group with the specified id
			/// </summary>
			/// <param name="key">Item group code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.ItemGroups GetByKey(int key)
			{
				SAPbobsCOM.ItemGroups oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Item properties
		/// </summary>
		public struct ItemProperties
		{
			/// <summary>
			/// Gets an instance of the ItemProperties
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.ItemProperties TemplateObject
			{
				get { return (SAPbobsCOM.ItemProperties) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oItemProperties); }
			}

			/// <summary>
			/// Returns true if exists item properties with the specified id
			/// </summary>
			/// <param name="key">Item property number</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the item properties with the specified id
			/// </summary>
			/// <param name="key">Item property number</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.ItemProperties GetByKey(int key)
			{
				SAPbobsCOM.ItemProperties oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Items
		/// </summary>
		public struct Items
		{
			/// <summary>
			/// Gets an instance of the Items
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.Items TemplateObject
			{
				get { return (SAPbobsCOM.Items) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oItems); }
			}

			/// <summary>
			/// Returns true if exists item with the specified id
			/// </summary>
			/// <param name="itemCode">Item code </param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string itemCode)
			{
				// A null item code is replaced by an empty string before its quotes are doubled,
				// so Replace is never called on null.
				int result = B1Recordset.GetIntegerValueFromSQL("SELECT Count(*) FROM OITM WHERE itemCode='" + (itemCode ?? string.Empty).Replace("'", "''") + "'");
				// Only a count of exactly 1 means the item exists.
				return result == 1;
			}

			/// <summary>
			/// Returns an instance of the the item with the specified id
			/// </summary>
			/// <param name="itemCode">Item code </param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.Items GetByKey(string itemCode)
			{
				SAPbobsCOM.Items oObject = TemplateObject;
				if (oObject.GetByKey(itemCode))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}

			/// <summary>
			/// Returns an instance of the the item browsing all the items
			/// </summary>
			/// <returns>Returns a instance of the Business Object</returns>
			public static SAPbobsCOM.Items GetAll()
			{
				// This browses every item through the recordset exposed by
				// B1Recordset.Lists.Items, with no filter applied here.
				SAPbobsCOM.Items oObject = TemplateObject;
				oObject.Browser.Recordset = B1Recordset.Lists.Items.InnerRecordset;
				return oObject;
			}

			/// <summary>
			/// The enum's explicit values 0 to 20 fix the numbering. Each member is mapped by name
			/// in the three switches of GetItemGlAccount, so a new member needs a case in each
			/// switch or the method returns null for it.
			/// </summary>
			public enum ItemGlAccounts
			{
				ExpenseAccount = 0,
				RevenuesAccount = 1,
				StockAccount = 2,
				CostOfGoodsSold = 3,
				AllocationAccount = 4,
				VarianceAccount = 5,
				PriceDifferencesAccount = 6,
				StockOffsetDecrease = 7,
				StockOffsetIncrease = 8,
				SalesReturns = 9,
				SalesRevenuesEu = 10,
				EuExpensesAccount = 11,
				SalesRevenueForeign = 12,
				ForeignExpensesAccount = 13,
				ExchangeRateDifferences = 14,
				GoodsClearingAccount = 15,
				DecreaseGlAccount = 16,
				IncreaseGlAccount = 17,
				WipMaterialAccount = 18,
				WipMaterialVarianceAccount = 19,
				ExpensesClearingAccount = 20
			}

			/// <summary>
			/// Returns the G/L account for the item and warehouse and account type passed as parameters
			/// </summary>
			/// <param name="itemCode">Item Code</param>
			/// <param name="warehouseCode">Warehouse Code</param>
			/// <param name="itemAccount">Account Type</param>
			/// <returns>A string with the matching account</returns>
			public static string GetItemGlAccount(string itemCode, string warehouseCode, ItemGlAccounts itemAccount)
			{
				// The row-count check runs first, so an unknown or duplicated code returns null
				// without creating an Items DI object.
				if (Items.Exist(itemCode))
				{
					SAPbobsCOM.Items item = GetByKey(itemCode);
					if (item != null)
					{
						// The item's GL method decides where the account comes from. With glm_WH
						// it comes from the warehouse record, with glm_ItemClass from the item
						// group, and with glm_ItemLevel from the item's own warehouse line.
						switch (item.GLMethod)
						{
							case BoGLMethods.glm_WH:
								ItemWarehouseInfo itemWarehouse = item.WhsInfo;
								bool found = false;
								// The loop condition tests found, so the scan stops right after
								// the matching line is selected. An item with no line for
								// warehouseCode leaves found false.
								for (int i = 0; !found && i < itemWarehouse.Count; i++)
								{
									itemWarehouse.SetCurrentLine(i);
									// Warehouse codes are compared with an exact, case-sensitive
									// string match.
									if (itemWarehouse.WarehouseCode == warehouseCode)
									{
										found = true;
									}
								}
								// In this branch the item line only proves the item is stocked in
								// that warehouse. The accounts themselves are read from a
								// separately loaded Warehouses object.
								if (found)
								{
									// A new Warehouses DI object is created and loaded by code to
									// read the warehouse-level accounts.
									SAPbobsCOM.Warehouses warehouse =
										(SAPbobsCOM.Warehouses) Connection.SboCompany.GetBusinessObject(BoObjectTypes.oWarehouses);
									warehouse.GetByKey(warehouseCode);
									// The warehouse property names differ from the enum names in
									// places. AllocationAccount reads TransfersAcc,
									// StockOffsetDecrease reads DecreasingAccount, and
									// SalesReturns reads ReturningAccount.
									switch (itemAccount)
									{
										case ItemGlAccounts.ExpenseAccount:
											return warehouse.ExpenseAccount;
										case ItemGlAccounts.RevenuesAccount:
											return warehouse.RevenuesAccount;
										case ItemGlAccounts.StockAccount:
											return warehouse.StockAccount;
										case ItemGlAccounts.CostOfGoodsSold:
											return warehouse.CostOfGoodsSold;
										case ItemGlAccounts.AllocationAccount:
											return warehouse.TransfersAcc;
										case ItemGlAccounts.VarianceAccount:
											return warehouse.VarianceAccount;
										case ItemGlAccounts.PriceDifferencesAccount:
											return warehouse.PriceDifferencesAccount;
										case ItemGlAccounts.StockOffsetDecrease:
											return warehouse.DecreasingAccount;
										case ItemGlAccounts.StockOffsetIncrease:
											return warehouse.IncreasingAcc;
										case ItemGlAccounts.SalesReturns:
											return warehouse.ReturningAccount;
										case ItemGlAccounts.SalesRevenuesEu:
											return warehouse.EURevenuesAccount;
										case ItemGlAccounts.EuExpensesAccount:
											return warehouse.EUExpensesAccount;
										case ItemGlAccounts.SalesRevenueForeign:
											return warehouse.ForeignRevenuesAcc;
										case ItemGlAccounts.ForeignExpensesAccount:
											return warehouse.ForeignExpensesAccount;
										case ItemGlAccounts.ExchangeRateDifferences:
											return warehouse.ExchangeRateDifferencesAccount;
										case ItemGlAccounts.GoodsClearingAccount:
											return warehouse.GoodsClearingAcc;
										case ItemGlAccounts.DecreaseGlAccount:
											return warehouse.DecreaseGLAccount;
										case ItemGlAccounts.IncreaseGlAccount:
											return warehouse.IncreaseGLAccount;
										case ItemGlAccounts.WipMaterialAccount:
											return warehouse.WIPMaterialAccount;
										case ItemGlAccounts.WipMaterialVarianceAccount:
											return warehouse.WIPMaterialVarianceAccount;
										case ItemGlAccounts.ExpensesClearingAccount:
											return warehouse.ExpensesClearingAccount;
									}
								}
								// This point is reached when the warehouse is not on the item, and
								// the method then returns null.
								break;
							case BoGLMethods.glm_ItemClass:
								SAPbobsCOM.ItemGroups itemGroup =
									(SAPbobsCOM.ItemGroups) Connection.SboCompany.GetBusinessObject(BoObjectTypes.oItemGroups);
								// The item group is loaded by the item's ItemsGroupCode. If that
								// load fails, the method falls through to return null.
								if (itemGroup.GetByKey(item.ItemsGroupCode))
								{
									// Group properties also differ from the enum names.
									// StockAccount reads InventoryAccount, CostOfGoodsSold reads
									// CostAccount, and ExpensesClearingAccount reads
									// ExpenseClearingAct.
									switch (itemAccount)
									{
										case ItemGlAccounts.ExpenseAccount:
											return itemGroup.ExpensesAccount;
										case ItemGlAccounts.RevenuesAccount:
											return itemGroup.RevenuesAccount;
										case ItemGlAccounts.StockAccount:
											return itemGroup.InventoryAccount;
										case ItemGlAccounts.CostOfGoodsSold:
											return itemGroup.CostAccount;
										case ItemGlAccounts.AllocationAccount:
											return itemGroup.TransfersAccount;
										case ItemGlAccounts.VarianceAccount:
											return itemGroup.VarianceAccount;
										case ItemGlAccounts.PriceDifferencesAccount:
											return itemGroup.PriceDifferencesAccount;
										case ItemGlAccounts.StockOffsetDecrease:
											return itemGroup.DecreasingAccount;
										case ItemGlAccounts.StockOffsetIncrease:
											return itemGroup.IncreasingAccount;
										case ItemGlAccounts.SalesReturns:
											return itemGroup.ReturningAccount;
										case ItemGlAccounts.SalesRevenuesEu:
											return itemGroup.EURevenuesAccount;
										case ItemGlAccounts.EuExpensesAccount:
											return itemGroup.EUExpensesAccount;
										case ItemGlAccounts.SalesRevenueForeign:
											return itemGroup.ForeignRevenuesAccount;
										case ItemGlAccounts.ForeignExpensesAccount:
											return itemGroup.ForeignExpensesAccount;
										case ItemGlAccounts.ExchangeRateDifferences:
											return itemGroup.ExchangeRateDifferencesAccount;
										case ItemGlAccounts.GoodsClearingAccount:
											return itemGroup.GoodsClearingAccount;
										case ItemGlAccounts.DecreaseGlAccount:
											return itemGroup.DecreaseGLAccount;
										case ItemGlAccounts.IncreaseGlAccount:
											return itemGroup.IncreaseGLAccount;
										case ItemGlAccounts.WipMaterialAccount:
											return itemGroup.WIPMaterialAccount;
										case ItemGlAccounts.WipMaterialVarianceAccount:
											return itemGroup.WIPMaterialVarianceAccount;
										case ItemGlAccounts.ExpensesClearingAccount:
											return itemGroup.ExpenseClearingAct;
									}
								}
								break;
							case BoGLMethods.glm_ItemLevel:
								ItemWarehouseInfo itemWarehouseLevel = item.WhsInfo;
								bool foundLevel = false;
								// The scan works as in the warehouse branch. The matched line
								// stays current, so the properties read below belong to that
								// warehouse's line.
								for (int i = 0; !foundLevel && i < itemWarehouseLevel.Count; i++)
								{
									itemWarehouseLevel.SetCurrentLine(i);
									if (itemWarehouseLevel.WarehouseCode == warehouseCode)
									{
										foundLevel = true;
									}
								}
								if (foundLevel)
								{
									// Four account kinds return null in this branch: exchange rate
									// differences, goods clearing, WIP material and WIP material
									// variance.
									switch (itemAccount)
									{
										case ItemGlAccounts.ExpenseAccount:
											return itemWarehouseLevel.ExpensesAccount;
										case ItemGlAccounts.RevenuesAccount:
											return itemWarehouseLevel.RevenuesAccount;
										case ItemGlAccounts.StockAccount:
											return itemWarehouseLevel.InventoryAccount;
										case ItemGlAccounts.CostOfGoodsSold:
											return itemWarehouseLevel.CostAccount;
										case ItemGlAccounts.AllocationAccount:
											return itemWarehouseLevel.TransferAccount;
										case ItemGlAccounts.VarianceAccount:
											return itemWarehouseLevel.VarienceAccount;
										case ItemGlAccounts.PriceDifferencesAccount:
											return itemWarehouseLevel.PriceDifferenceAcc;
										case ItemGlAccounts.StockOffsetDecrease:
											return itemWarehouseLevel.DecreasingAccount;
										case ItemGlAccounts.StockOffsetIncrease:
											return itemWarehouseLevel.IncreasingAccount;
										case ItemGlAccounts.SalesReturns:
											return itemWarehouseLevel.ReturningAccount;
										case ItemGlAccounts.SalesRevenuesEu:
											return itemWarehouseLevel.EURevenuesAccount;
										case ItemGlAccounts.EuExpensesAccount:
											return itemWarehouseLevel.EUExpensesAccount;
										case ItemGlAccounts.SalesRevenueForeign:
											return itemWarehouseLevel.ForeignRevenueAcc;
										case ItemGlAccounts.ForeignExpensesAccount:
											return itemWarehouseLevel.ForeignExpensAcc;
										case ItemGlAccounts.ExchangeRateDifferences: // in DI not used
											return null;
										case ItemGlAccounts.GoodsClearingAccount: // in DI not used
											return null;
										case ItemGlAccounts.DecreaseGlAccount:
											// DecreaseGlAccount and IncreaseGlAccount read the
											// same line properties as StockOffsetDecrease and
											// StockOffsetIncrease.
											return itemWarehouseLevel.DecreasingAccount;
										case ItemGlAccounts.IncreaseGlAccount:
											return itemWarehouseLevel.IncreasingAccount;
										case ItemGlAccounts.WipMaterialAccount: // in DI not used
											return null;
										case ItemGlAccounts.WipMaterialVarianceAccount: // in DI not used
											return null;
										case ItemGlAccounts.ExpensesClearingAccount:
											return itemWarehouseLevel.ExpenseClearingAct;
									}
									}
								break;
							}
						}
					}
				// This is reached when the item does not exist, GetByKey fails, the GL method is
				// not one of the three handled, or the lookup in the chosen branch finds nothing.
				return null;
				}
		}

		/// <summary>
		/// Journal entries
		/// </summary>
		public struct JournalEntries
		{
			/// <summary>
			/// Gets an instance of the JournalEntries
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.JournalEntries TemplateObject
			{
				get { return (SAPbobsCOM.JournalEntries) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oJournalEntries); }
			}

			/// <summary>
			/// Returns true if exists journal entries with the specified id
			/// </summary>
			/// <param name="entryNumber">Jdt number</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int entryNumber)
			{
				return TemplateObject.GetByKey(entryNumber);
			}

			/// <summary>
			/// Returns an instance of the the journal entries with the specified id
			/// </summary>
			/// <param name="entryNumber">Jdt number</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.JournalEntries GetByKey(int entryNumber)
			{
				SAPbobsCOM.JournalEntries oObject = TemplateObject;
				if (oObject.GetByKey(entryNumber))
					return oObject;
				else
				{
					GC.Collect();
					return null;
			}
		}

			public static int GetDocNumFromDocEntry(int docEntry)
			{
				// In OJDT, TransId is the internal key and Number is the displayed entry number.
				// This maps the key to the number.
				return B1Recordset.GetIntegerValueFromSQL("SELECT Number FROM OJDT WHERE TransId = " + docEntry);
			}

			public static int GetDocEntryFromDocNum(int docNum)
			{
				// This maps the displayed number back to TransId. Without a series filter, the
				// same number in more than one series matches more than one row.
				return B1Recordset.GetIntegerValueFromSQL("SELECT TransId FROM OJDT WHERE Number=" + docNum);
			}

			public static int GetDocEntryFromDocNum(int docNum, int series)
			{
				// Adding the series narrows the match to one numbering series. The int series is
				// written inside quotes.
				return B1Recordset.GetIntegerValueFromSQL("SELECT TransId FROM OJDT WHERE Number=" + docNum + " AND Series = '" +
				                                          series + "'");
			}
			}

		/// <summary>
		/// Journal vouchers
		/// </summary>
		public struct JournalVouchers
		{
			/// <summary>
			/// Gets an instance of the JournalVouchers
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.JournalVouchers TemplateObject
			{
				get { return (SAPbobsCOM.JournalVouchers) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oJournalVouchers); }
			}
			}

		/// <summary>
		/// Knowledge base solutions
		/// </summary>
		public struct KnowledgeBaseSolutions
		{
			/// <summary>
			/// Gets an instance of the KnowledgeBaseSolutions
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.KnowledgeBaseSolutions TemplateObject
			{
				get { return (SAPbobsCOM.KnowledgeBaseSolutions) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oKnowledgeBaseSolutions); }
			}

			/// <summary>
			/// Returns true if exists knowledge base solutions with the specified id
			/// </summary>
			/// <param name="key">Solution code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the knowledge base solutions with the specified id
			/// </summary>
			/// <param name="key">Solution code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.KnowledgeBaseSolutions GetByKey(int key)
			{
				SAPbobsCOM.KnowledgeBaseSolutions oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Landed costs
		/// </summary>
		public struct LandedCostsCodes
		{
			/// <summary>
			/// Gets an instance of the LandedCostsCodes
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.LandedCostsCodes TemplateObject
			{
				get { return (SAPbobsCOM.LandedCostsCodes) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oLandedCostsCodes); }
			}

			/// <summary>
			/// Returns true if exists landed costs with the specified id
			/// </summary>
			/// <param name="key">Code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string key)
			{
				return TemplateObject.GetByKey( key);
			}

			/// <summary>
			/// Returns an instance of the the landed costs with the specified id
			/// </summary>
			/// <param name="key">Code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.LandedCostsCodes GetByKey(string key)
			{
				SAPbobsCOM.LandedCostsCodes oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
			}
		}
			}

		/// <summary>
		/// Length measures
		/// </summary>
		public struct LengthMeasures
		{
			/// <summary>
			/// Gets an instance of the LengthMeasures
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.LengthMeasures TemplateObject
			{
				get { return (SAPbobsCOM.LengthMeasures) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oLengthMeasures); }
			}

			/// <summary>
			/// Returns true if exists length measures with the specified id
			/// </summary>
			/// <param name="key">Length measure code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the length measures with the specified id
			/// </summary>
			/// <param name="key">Length measure code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.LengthMeasures GetByKey(int key)
			{
				SAPbobsCOM.LengthMeasures oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Local Era
		/// </summary>
		public struct LocalEra
		{
			/// <summary>
			/// Gets an instance of the LocalEra
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.LocalEra TemplateObject
			{
				get { return (SAPbobsCOM.LocalEra) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oLocalEra); }
			}

			/// <summary>
			/// Returns true if exists local era with the specified id
			/// </summary>
			/// <param name="key">Code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the local era with the specified id
			/// </summary>
			/// <param name="key">Code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.LocalEra GetByKey(string key)
			{
				SAPbobsCOM.LocalEra oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Manufacturers
		/// </summary>
		public struct Manufacturers
		{
			/// <summary>
			/// Gets an instance of the Manufacturers
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.Manufacturers TemplateObject
			{
				get { return (SAPbobsCOM.Manufacturers) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oManufacturers); }
			}

			/// <summary>
			/// Returns true if exists manufactures with the specified id
			/// </summary>
			/// <param name="key">Manufacturer code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the manufactures with the specified id
			/// </summary>
			/// <param name="key">Manufacturer code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.Manufacturers GetByKey(int key)
			{
				SAPbobsCOM.Manufacturers oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Material revaluations
		/// </summary>
		public struct MaterialRevaluation
		{
			/// <summary>
			/// Gets an instance of the MaterialRevaluation
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.MaterialRevaluation TemplateObject
			{
				get { return (SAPbobsCOM.MaterialRevaluation) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oMaterialRevaluation); }
			}

			/// <summary>
			/// Returns true if exists material revaluation procedure with the specified id
			/// </summary>
			/// <param name="key">Revaluation procedure number</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the material revaluation procedure with the specified id
			/// </summary>
			/// <param name="key">Revaluation procedure number</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.MaterialRevaluation GetByKey(int key)
			{
				SAPbobsCOM.MaterialRevaluation oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Message
		/// </summary>
		public struct Messages
		{
			/// <summary>
			/// Gets an instance of the Messages
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.Messages TemplateObject
			{
				get { return (SAPbobsCOM.Messages) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oMessages); }
			}
			}

		/// <summary>
		/// Multi-language translations
		/// </summary>
		public struct MultiLanguageTranslations
		{
			/// <summary>
			/// Gets an instance of the MultiLanguageTranslations
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.MultiLanguageTranslations TemplateObject
			{
				get
				{
					return
						(SAPbobsCOM.MultiLanguageTranslations)
						Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oMultiLanguageTranslations);
					}
			}

			/// <summary>
			/// Returns true if exists multi language translations with the specified id
			/// </summary>
			/// <param name="key">Translation Entry</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the multi language translations with the specified id
			/// </summary>
			/// <param name="key">Translation Entry</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.MultiLanguageTranslations GetByKey(int key)
			{
				SAPbobsCOM.MultiLanguageTranslations oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
			}
		}
			}

		/// <summary>
		/// BR Nota Fiscal CFOP
		/// </summary>
		public struct NotaFiscalCfop
		{
			/// <summary>
			/// Gets an instance of the NotaFiscalCFOP
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.NotaFiscalCFOP TemplateObject
			{
				get { return (SAPbobsCOM.NotaFiscalCFOP) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oNotaFiscalCFOP); }
			}

			/// <summary>
			/// Determines if it exists a record with the key received as parameter
			/// </summary>
			/// <param name="key">Absolute entry</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the nota fiscal CFOP with the specified id
			/// </summary>
			/// <param name="key">Absolute entry</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.NotaFiscalCFOP GetByKey(int key)
			{
				SAPbobsCOM.NotaFiscalCFOP oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// BR Nota Fiscal CST
		/// </summary>
		public struct NotaFiscalCst
		{
			/// <summary>
			/// Gets an instance of the NotaFiscalCST
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.NotaFiscalCST TemplateObject
			{
				get { return (SAPbobsCOM.NotaFiscalCST) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oNotaFiscalCST); }
			}

			/// <summary>
			/// Determines if it exists a record with the key received as parameter
			/// </summary>
			/// <param name="key">Absolute entry</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the nota fiscal CST with the specified id
			/// </summary>
			/// <param name="key">Absolute entry</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.NotaFiscalCST GetByKey(int key)
			{
				SAPbobsCOM.NotaFiscalCST oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// BR Nota Fiscal Usage
		/// </summary>
		public struct NotaFiscalUsage
		{
			/// <summary>
			/// Gets an instance of the NotaFiscalUsage
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.NotaFiscalUsage TemplateObject
			{
				get { return (SAPbobsCOM.NotaFiscalUsage) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oNotaFiscalUsage); }
			}

			/// <summary>
			/// Determines if it exists a record with the key received as parameter
			/// </summary>
			/// <param name="key">Absolute entry</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the nota fiscal usage with the specified id
			/// </summary>
			/// <param name="key">Absolute entry</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.NotaFiscalUsage GetByKey(int key)
			{
				SAPbobsCOM.NotaFiscalUsage oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}
		/// <summary>
		/// Packages types
		/// </summary>
		public struct PackagesTypes
		{
			/// <summary>
			/// Gets an instance of the PackagesTypes
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.PackagesTypes TemplateObject
			{
				get { return (SAPbobsCOM.PackagesTypes) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPackagesTypes); }
			}

			/// <summary>
			/// Returns true if exists packages types with the specified id
			/// </summary>
			/// <param name="key">ID number of the package type</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the packages types with the specified id
			/// </summary>
			/// <param name="key">ID number of the package type</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.PackagesTypes GetByKey(int key)
			{
				SAPbobsCOM.PackagesTypes oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}
		/// <summary>
		/// Payment run export
		/// </summary>
		public struct PaymentRunExport
		{
			/// <summary>
			/// Gets an instance of the PaymentRunExport
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.PaymentRunExport TemplateObject
			{
				get { return (SAPbobsCOM.PaymentRunExport) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPaymentRunExport); }
			}

			/// <summary>
			/// Returns true if exists payment run export with the specified id
			/// </summary>
			/// <param name="key">Document Entry</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the payment run export with the specified id
			/// </summary>
			/// <param name="key">Document Entry</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.PaymentRunExport GetByKey(int key)
			{
				SAPbobsCOM.PaymentRunExport oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Pick lists
		/// </summary>
		public struct PickLists
		{
			/// <summary>
			/// Gets an instance of the PickLists
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.PickLists TemplateObject
			{
				get { return (SAPbobsCOM.PickLists) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPickLists); }
			}

			/// <summary>
			/// Returns true if exists pick list with the specified id
			/// </summary>
			/// <param name="key">Absolute Entry</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the pick list with the specified id
			/// </summary>
			/// <param name="key">Absolute Entry</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.PickLists GetByKey(int key)
			{
				SAPbobsCOM.PickLists oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Payment terms types
		/// </summary>
		public struct PaymentTermsTypes
		{
			/// <summary>
			/// Gets an instance of the PaymentTermsTypes
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.PaymentTermsTypes TemplateObject
			{
				get { return (SAPbobsCOM.PaymentTermsTypes) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPaymentTermsTypes); }
			}

			/// <summary>
			/// Returns true if exists payment terms types with the specified id
			/// </summary>
			/// <param name="key">Absolute Entry</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the payment terms types with the specified id
			/// </summary>
			/// <param name="key">Absolute Entry</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.PaymentTermsTypes GetByKey(int key)
			{
				SAPbobsCOM.PaymentTermsTypes oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Price list
		/// </summary>
		public struct PriceLists
		{
			/// <summary>
			/// Gets an instance of the PriceLists
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.PriceLists TemplateObject
			{
				get { return (SAPbobsCOM.PriceLists) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPriceLists); }
			}

			/// <summary>
			/// Returns true if exists price list with the specified id
			/// </summary>
			/// <param name="key">Price list code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the price list with the specified id
			/// </summary>
			/// <param name="key">Price list code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.PriceLists GetByKey(string key)
			{
				SAPbobsCOM.PriceLists oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Production orders
		/// </summary>
		public struct ProductionOrders
		{
			/// <summary>
			/// Gets an instance of the ProductionOrders
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.ProductionOrders TemplateObject
			{
				get
				{
					return
						(SAPbobsCOM.ProductionOrders) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oProductionOrders);
					}
			}

			/// <summary>
			/// Determines if it exists a record with the key received as parameter
			/// </summary>
			/// <param name="key">Absolute Entry</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the production order with the specified id
			/// </summary>
			/// <param name="key">Absolute Entry</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.ProductionOrders GetByKey(int key)
			{
				SAPbobsCOM.ProductionOrders oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}

			public static SAPbobsCOM.ProductionOrders GetByDocNum(int docNumber)
			{
				SAPbobsCOM.ProductionOrders oObject = TemplateObject;
				// A document number is first turned into its DocEntry, because the DI GetByKey for
				// production orders takes the internal entry, not the number.
				int docEntry =
					B1Recordset.GetIntegerValueFromSQL("SELECT DocEntry FROM OWOR WHERE DocNum = " +
					                                   docNumber);
				// GetByKey runs with whatever entry the query produced. If no row matched, the
				// load fails and null is returned.
				if (oObject.GetByKey(docEntry))
					return oObject;
				else
				{
					GC.Collect();
					return null;
					}
			}

			public static SAPbobsCOM.ProductionOrders GetByDocNum(int docNumber, int series)
			{
				SAPbobsCOM.ProductionOrders oObject = TemplateObject;
				// The series filter picks the right order when the same DocNum exists in several
				// series.
				int docEntry =
					B1Recordset.GetIntegerValueFromSQL("SELECT DocEntry FROM OWOR WHERE DocNum = " + docNumber +
					                                   " AND Series = '" + series + "'");

				if (oObject.GetByKey(docEntry))
					return oObject;
				else
				{
					GC.Collect();
					return null;
					}
			}

			public static int GetDocNumFromDocEntry(int docEntry)
			{
				// The docEntry argument is an int, so it is concatenated without quoting or
				// escaping.
				return B1Recordset.GetIntegerValueFromSQL("SELECT DocNum FROM OWOR WHERE DocEntry = " + docEntry);
			}

			public static int GetDocEntryFromDocNum(int docNum)
			{
				return B1Recordset.GetIntegerValueFromSQL("SELECT DocEntry FROM OWOR WHERE DocNum = " + docNum);
			}

			public static int GetDocEntryFromDocNum(int docNum, int series)
			{
				return B1Recordset.GetIntegerValueFromSQL("SELECT DocEntry FROM OWOR WHERE DocNum = " + docNum + " AND Series = '" +
				                                          series + "'");
			}
			}

		/// <summary>
		/// Product trees
		/// </summary>
		public struct ProductTrees
		{
			/// <summary>
			/// Gets an instance of the ProductTrees
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.ProductTrees TemplateObject
			{
				get { return (SAPbobsCOM.ProductTrees) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oProductTrees); }
			}

			/// <summary>
			/// Returns true if exists product tree with the specified id
			/// </summary>
			/// <param name="key">Parent item no</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the product tree with the specified id
			/// </summary>
			/// <param name="key">Parent item no</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.ProductTrees GetByKey(string key)
			{
				SAPbobsCOM.ProductTrees oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Query categories
		/// </summary>
		public struct QueryCategories
		{
			/// <summary>
			/// Gets an instance of the QueryCategories
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.QueryCategories TemplateObject
			{
				get { return (SAPbobsCOM.QueryCategories) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oQueryCategories); }
			}

			/// <summary>
			/// Returns true if exists query category with the specified id
			/// </summary>
			/// <param name="key">Id number</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the query category with the specified id
			/// </summary>
			/// <param name="key">Id number</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.QueryCategories GetByKey(int key)
			{
				SAPbobsCOM.QueryCategories oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Local queue
		/// </summary>
		public struct Queue
		{
			/// <summary>
			/// Gets an instance of the Queue
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.Queue TemplateObject
			{
				get { return (SAPbobsCOM.Queue) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oQueue); }
			}

			/// <summary>
			/// Returns true if exists queue with the specified id
			/// </summary>
			/// <param name="key">Queue name</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the queue with the specified id
			/// </summary>
			/// <param name="key">Queue name</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.Queue GetByKey(string key)
			{
				SAPbobsCOM.Queue oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Relationship codes
		/// </summary>
		public struct Relationships
		{
			/// <summary>
			/// Gets an instance of the Relationships
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.Relationships TemplateObject
			{
				get { return (SAPbobsCOM.Relationships) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oRelationships); }
			}

			/// <summary>
			/// Returns true if exists relationships with the specified id
			/// </summary>
			/// <param name="key">Relationship code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the relationships with the specified id
			/// </summary>
			/// <param name="key">Relationship code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.Relationships GetByKey(int key)
			{
				SAPbobsCOM.Relationships oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Sales forecast
		/// </summary>
		public struct SalesForecast
		{
			/// <summary>
			/// Gets an instance of the SalesForecast
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.SalesForecast TemplateObject
			{
				get { return (SAPbobsCOM.SalesForecast) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesForecast); }
			}

			/// <summary>
			/// Returns true if exists sales forecast with the specified id
			/// </summary>
			/// <param name="key"> Unique Sales Forecast identifier</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the sales forecast with the specified id
			/// </summary>
			/// <param name="key"> Unique Sales Forecast identifier</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.SalesForecast GetByKey(int key)
			{
				SAPbobsCOM.SalesForecast oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Sales opportunities
		/// </summary>
		public struct SalesOpportunities
		{
			/// <summary>
			/// Gets an instance of the SalesOpportunities
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.SalesOpportunities TemplateObject
			{
				get { return (SAPbobsCOM.SalesOpportunities) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesOpportunities); }
			}

			/// <summary>
			/// Returns true if exists sales opportunity with the specified id
			/// </summary>
			/// <param name="key">Sales opportunity No.</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the sales opportunity with the specified id
			/// </summary>
			/// <param name="key">Sales opportunity No.</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.SalesOpportunities GetByKey(int key)
			{
				SAPbobsCOM.SalesOpportunities oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Sales persons
		/// </summary>
		public struct SalesPersons
		{
			/// <summary>
			/// Gets an instance of the SalesPersons
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.SalesPersons TemplateObject
			{
				get { return (SAPbobsCOM.SalesPersons) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesPersons); }
			}

			/// <summary>
			/// Returns true if exists sales person with the specified id
			/// </summary>
			/// <param name="key">Sales Employee code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the sales person with the specified id
			/// </summary>
			/// <param name="key">Sales Employee code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.SalesPersons GetByKey(int key)
			{
				SAPbobsCOM.SalesPersons oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Sales stages
		/// </summary>
		public struct SalesStages
		{
			/// <summary>
			/// Gets an instance of the SalesStages
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.SalesStages TemplateObject
			{
				get { return (SAPbobsCOM.SalesStages) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesStages); }
			}

			/// <summary>
			/// Returns true if exists sales stage with the specified id
			/// </summary>
			/// <param name="key">SalesStageCode</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the sales stage with the specified id
			/// </summary>
			/// <param name="key">SalesStageCode</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.SalesStages GetByKey(int key)
			{
				SAPbobsCOM.SalesStages oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Sales tax authorites
		/// </summary>
		public struct SalesTaxAuthorities
		{
			/// <summary>
			/// Gets an instance of the SalesTaxAuthorities
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.SalesTaxAuthorities TemplateObject
			{
				get { return (SAPbobsCOM.SalesTaxAuthorities) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesTaxAuthorities); }
			}

			/// <summary>
			/// Returns true if exists sales tax authority with the specified id
			/// </summary>
			/// <param name="code">Authority code</param>
			/// <param name="type">Authority type</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string code, int type)
			{
				return TemplateObject.GetByKey(code, type);
			}

			/// <summary>
			/// Returns an instance of the the sales tax authority with the specified id
			/// </summary>
			/// <param name="code">Authority code</param>
			/// <param name="type">Authority type</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.SalesTaxAuthorities GetByKey(string code, int type)
			{
				SAPbobsCOM.SalesTaxAuthorities oObject = TemplateObject;
				if (oObject.GetByKey(code, type))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Sales tax authorities types
		/// </summary>
		public struct SalesTaxAuthoritiesTypes
		{
			/// <summary>
			/// Gets an instance of the SalesTaxAuthoritiesTypes
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.SalesTaxAuthoritiesTypes TemplateObject
			{
				get
				{
					return
						(SAPbobsCOM.SalesTaxAuthoritiesTypes)
						Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesTaxAuthoritiesTypes);
					}
			}

			/// <summary>
			/// Returns true if exists sales tax authority type with the specified id
			/// </summary>
			/// <param name="key">Type code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the sales tax authority type with the specified id
			/// </summary>
			/// <param name="key">Type code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.SalesTaxAuthoritiesTypes GetByKey(int key)
			{
				SAPbobsCOM.SalesTaxAuthoritiesTypes oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Sales tax codes
		/// </summary>
		public struct SalesTaxCodes
		{
			/// <summary>
			/// Gets an instance of the SalesTaxCodes
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.SalesTaxCodes TemplateObject
			{
				get { return (SAPbobsCOM.SalesTaxCodes) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesTaxCodes); }
			}

			/// <summary>
			/// Returns true if exists sales tax code with the specified id
			/// </summary>
			/// <param name="key">Tax code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string key)
			{
				return TemplateObject.GetByKey( key);
			}

			/// <summary>
			/// Returns an instance of the the sales tax code with the specified id
			/// </summary>
			/// <param name="key">Tax code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.SalesTaxCodes GetByKey(string key)
			{
				SAPbobsCOM.SalesTaxCodes oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Service calls
		/// </summary>
		public struct ServiceCalls
		{
			/// <summary>
			/// Gets an instance of the ServiceCalls
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.ServiceCalls TemplateObject
			{
				get { return (SAPbobsCOM.ServiceCalls) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oServiceCalls); }
			}

			/// <summary>
			/// Returns true if exists service call with the specified id
			/// </summary>
			/// <param name="key">Service call ID</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the service call with the specified id
			/// </summary>
			/// <param name="key">Service call ID</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.ServiceCalls GetByKey(int key)
			{
				SAPbobsCOM.ServiceCalls oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}

			public static int GetDocNumberFromDocEntry(int docEntry)
			{
				// This maps callID, the internal key of a service call in OSCL, to its docNum.
				return B1Recordset.GetIntegerValueFromSQL(string.Format("SELECT docNum FROM {0} WHERE callID={1}", "OSCL", docEntry));
			}
			}

		/// <summary>
		/// Service contracts
		/// </summary>
		public struct ServiceContracts
		{
			/// <summary>
			/// Gets an instance of the ServiceContracts
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.ServiceContracts TemplateObject
			{
				get { return (SAPbobsCOM.ServiceContracts) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oServiceContracts); }
			}

			/// <summary>
			/// Returns true if exists service contract with the specified id
			/// </summary>
			/// <param name="key">Internal key of the service contract</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the service contract with the specified id
			/// </summary>
			/// <param name="key">Internal key of the service contract</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.ServiceContracts GetByKey(int key)
			{
				SAPbobsCOM.ServiceContracts oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Shipping types
		/// </summary>
		public struct ShippingTypes
		{
			/// <summary>
			/// Gets an instance of the ShippingTypes
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.ShippingTypes TemplateObject
			{
				get { return (SAPbobsCOM.ShippingTypes) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oShippingTypes); }
			}

			/// <summary>
			/// Returns true if exists shipping type with the specified id
			/// </summary>
			/// <param name="key">Unique number of the shipping type</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the shipping type with the specified id
			/// </summary>
			/// <param name="key">Unique number of the shipping type</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.ShippingTypes GetByKey(int key)
			{
				SAPbobsCOM.ShippingTypes oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Special prices
		/// </summary>
		public struct SpecialPrices
		{
			/// <summary>
			/// Gets an instance of the SpecialPrices
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.SpecialPrices TemplateObject
			{
				get { return (SAPbobsCOM.SpecialPrices) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSpecialPrices); }
			}

			/// <summary>
			/// Returns true if exists special prices with the specified id
			/// </summary>
			/// <param name="itemCode">Item code</param>
			/// <param name="cardCode">Card code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string itemCode, string cardCode)
			{
				return TemplateObject.GetByKey(itemCode, cardCode);
			}

			/// <summary>
			/// Returns an instance of the the special prices with the specified id
			/// </summary>
			/// <param name="itemCode">Item code</param>
			/// <param name="cardCode">Card code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.SpecialPrices GetByKey(string itemCode, string cardCode)
			{
				SAPbobsCOM.SpecialPrices oObject = TemplateObject;
				if (oObject.GetByKey(itemCode, cardCode))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Stock taking
		/// </summary>
		public struct StockTaking
		{
			/// <summary>
			/// Gets an instance of the StockTaking
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.StockTaking TemplateObject
			{
				get { return (SAPbobsCOM.StockTaking) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oStockTaking); }
			}

			/// <summary>
			/// Returns true if exists stock taking with the specified id
			/// </summary>
			/// <param name="itemCode">Item no.</param>
			/// <param name="warehouseCode">warehouse code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string itemCode, string warehouseCode)
			{
				return TemplateObject.GetByKey(itemCode, warehouseCode);
			}

			/// <summary>
			/// Returns an instance of the the stock taking with the specified id
			/// </summary>
			/// <param name="itemCode">Item no.</param>
			/// <param name="warehouseCode">warehouse code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.StockTaking GetByKey(string itemCode, string warehouseCode)
			{
				SAPbobsCOM.StockTaking oObject = TemplateObject;
				if (oObject.GetByKey(itemCode, warehouseCode))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Stock transfer
		/// </summary>
		public struct StockTransfer
		{
			/// <summary>
			/// Gets an instance of the StockTransfer
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.StockTransfer TemplateObject
			{
				get { return (SAPbobsCOM.StockTransfer) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oStockTransfer); }
			}

			/// <summary>
			/// Returns true if exists stock transfer with the specified id
			/// </summary>
			/// <param name="key">Document Entry No.</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the stock transfer with the specified id
			/// </summary>
			/// <param name="key">Document Entry No.</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.StockTransfer GetByKey(int key)
			{
				SAPbobsCOM.StockTransfer oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Teams
		/// </summary>
		public struct Teams
		{
			/// <summary>
			/// Gets an instance of the Teams
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.Teams TemplateObject
			{
				get { return (SAPbobsCOM.Teams) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oTeams); }
			}

			/// <summary>
			/// Returns true if exists teams with the specified id
			/// </summary>
			/// <param name="key">Team code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the teams with the specified id
			/// </summary>
			/// <param name="key">Team code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.Teams GetByKey(int key)
			{
				SAPbobsCOM.Teams oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Territories
		/// </summary>
		public struct Territories
		{
			/// <summary>
			/// Gets an instance of the Territories
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.Territories TemplateObject
			{
				get { return (SAPbobsCOM.Territories) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oTerritories); }
			}

			/// <summary>
			/// Returns true if exists territories with the specified id
			/// </summary>
			/// <param name="key">Territory ID number</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the territories with the specified id
			/// </summary>
			/// <param name="key">Territory ID number</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.Territories GetByKey(int key)
			{
				SAPbobsCOM.Territories oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// User default groups
		/// </summary>
		public struct UserDefaultGroups
		{
			/// <summary>
			/// Gets an instance of the UserDefaultGroups
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.UserDefaultGroups TemplateObject
			{
				get { return (SAPbobsCOM.UserDefaultGroups) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserDefaultGroups); }
			}

			/// <summary>
			/// Returns true if exists user default group with the specified id
			/// </summary>
			/// <param name="key">Code of the user default group</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the user default group with the specified id
			/// </summary>
			/// <param name="key">Code of the user default group</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.UserDefaultGroups GetByKey(string key)
			{
				SAPbobsCOM.UserDefaultGroups oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// User languages
		/// </summary>
		public struct UserLanguages
		{
			/// <summary>
			/// Gets an instance of the UserLanguages
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.UserLanguages TemplateObject
			{
				get { return (SAPbobsCOM.UserLanguages) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserLanguages); }
			}

			/// <summary>
			/// Returns true if exists user languages with the specified id
			/// </summary>
			/// <param name="key">User language</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the user languages with the specified id
			/// </summary>
			/// <param name="key">User language</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.UserLanguages GetByKey(int key)
			{
				SAPbobsCOM.UserLanguages oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// User permission tree
		/// </summary>
		public struct UserPermissionTree
		{
			/// <summary>
			/// Gets an instance of the UserPermissionTree
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.UserPermissionTree TemplateObject
			{
				get { return (SAPbobsCOM.UserPermissionTree) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserPermissionTree); }
			}

			/// <summary>
			/// Returns true if exists user permission with the specified id
			/// </summary>
			/// <param name="key">Permission ID</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the user permission with the specified id
			/// </summary>
			/// <param name="key">Permission ID</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.UserPermissionTree GetByKey(string key)
			{
				SAPbobsCOM.UserPermissionTree oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// User queries
		/// </summary>
		public struct UserQueries
		{
			/// <summary>
			/// Gets an instance of the UserQueries
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.UserQueries TemplateObject
			{
				get { return (SAPbobsCOM.UserQueries) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUserQueries); }
			}

			/// <summary>
			/// Returns true if exists user query with the specified id
			/// </summary>
			/// <param name="key">Query Id</param>
			/// <param name="queryCategory">Query category</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key, int queryCategory)
			{
				return TemplateObject.GetByKey(key, queryCategory);
			}

			/// <summary>
			/// Returns an instance of the the user query with the specified id
			/// </summary>
			/// <param name="key">Query Id</param>
			/// <param name="queryCategory">Query category</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.UserQueries GetByKey(int key, int queryCategory)
			{
				SAPbobsCOM.UserQueries oObject = TemplateObject;
				if (oObject.GetByKey(key, queryCategory))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Users
		/// </summary>
		public struct Users
		{
			/// <summary>
			/// Gets an instance of the Users
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.Users TemplateObject
			{
				get { return (SAPbobsCOM.Users) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oUsers); }
			}

			/// <summary>
			/// Returns true if exists user with the specified id
			/// </summary>
			/// <param name="key">Internal key</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the user with the specified id
			/// </summary>
			/// <param name="key">Internal key</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.Users GetByKey(int key)
			{
				SAPbobsCOM.Users oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// VAT groups
		/// </summary>
		public struct VatGroups
		{
			/// <summary>
			/// Gets an instance of the VatGroups
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.VatGroups TemplateObject
			{
				get { return (SAPbobsCOM.VatGroups) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oVatGroups); }
			}

			/// <summary>
			/// Returns true if exists vat group with the specified id
			/// </summary>
			/// <param name="code">Code of the vat group</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string code)
			{
				return TemplateObject.GetByKey(code);
			}

			/// <summary>
			/// Returns an instance of the the vat group with the specified id
			/// </summary>
			/// <param name="code">Code of the vat group</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.VatGroups GetByKey(string code)
			{
				SAPbobsCOM.VatGroups oObject = TemplateObject;
				if (oObject.GetByKey(code))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Warehouse locations
		/// </summary>
		public struct WarehouseLocations
		{
			/// <summary>
			/// Gets an instance of the WarehouseLocations
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.WarehouseLocations TemplateObject
			{
				get { return (SAPbobsCOM.WarehouseLocations) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oWarehouseLocations); }
			}

			/// <summary>
			/// Returns true if exists warehouse location with the specified id
			/// </summary>
			/// <param name="key">Location code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the warehouse location with the specified id
			/// </summary>
			/// <param name="key">Location code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.WarehouseLocations GetByKey(int key)
			{
				SAPbobsCOM.WarehouseLocations oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Warehouses
		/// </summary>
		public struct Warehouses
		{
			/// <summary>
			/// Gets an instance of the Warehouses
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.Warehouses TemplateObject
			{
				get { return (SAPbobsCOM.Warehouses) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oWarehouses); }
			}

			/// <summary>
			/// Returns true if exists warehouse with the specified id
			/// </summary>
			/// <param name="code">warehouse code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string code)
			{
				return TemplateObject.GetByKey(code);
			}

			/// <summary>
			/// Returns an instance of the the warehouse with the specified id
			/// </summary>
			/// <param name="code">warehouse code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.Warehouses GetByKey(string code)
			{
				SAPbobsCOM.Warehouses oObject = TemplateObject;
				if (oObject.GetByKey(code))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Weight measures
		/// </summary>
		public struct WeightMeasures
		{
			/// <summary>
			/// Gets an instance of the WeightMeasures
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.WeightMeasures TemplateObject
			{
				get { return (SAPbobsCOM.WeightMeasures) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oWeightMeasures); }
			}

			/// <summary>
			/// Returns true if exists weight measures with the specified id
			/// </summary>
			/// <param name="key">Weight code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the weight measures with the specified id
			/// </summary>
			/// <param name="key">Weight code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.WeightMeasures GetByKey(int key)
			{
				SAPbobsCOM.WeightMeasures oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Withholding tax code
		/// </summary>
		public struct WithholdingTaxCodes
		{
			/// <summary>
			/// Gets an instance of the WithholdingTaxCodes
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.WithholdingTaxCodes TemplateObject
			{
				get
				{
					return
						(SAPbobsCOM.WithholdingTaxCodes)
						Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oWithholdingTaxCodes);
					}
			}

			/// <summary>
			/// Returns true if exists withholding tax code with the specified id
			/// </summary>
			/// <param name="code">Code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string code)
			{
				return TemplateObject.GetByKey(code);
			}

			/// <summary>
			/// Returns an instance of the the withholding tax code with the specified id
			/// </summary>
			/// <param name="code">Code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.WithholdingTaxCodes GetByKey(string code)
			{
				SAPbobsCOM.WithholdingTaxCodes oObject = TemplateObject;
				if (oObject.GetByKey(code))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Wizard payments types
		/// </summary>
		public struct WizardPaymentMethods
		{
			/// <summary>
			/// Gets an instance of the WizardPaymentMethods
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.WizardPaymentMethods TemplateObject
			{
				get
				{
					return
						(SAPbobsCOM.WizardPaymentMethods)
						Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oWizardPaymentMethods);
					}
			}

			/// <summary>
			/// Returns true if exists payments methods with the specified id
			/// </summary>
			/// <param name="code">Code</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(string code)
			{
				return TemplateObject.GetByKey(code);
			}

			/// <summary>
			/// Returns an instance of the the payment method with the specified id
			/// </summary>
			/// <param name="code">Code</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.WizardPaymentMethods GetByKey(string code)
			{
				SAPbobsCOM.WizardPaymentMethods oObject = TemplateObject;
				if (oObject.GetByKey(code))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Work orders
		/// </summary>
		public struct WorkOrders
		{
			/// <summary>
			/// Gets an instance of the WorkOrders
			/// </summary>
			/// <value>The DI Object</value>
			public static SAPbobsCOM.WorkOrders TemplateObject
			{
				get { return (SAPbobsCOM.WorkOrders) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oWorkOrders); }
			}

			/// <summary>
			/// Returns true if exists work order with the specified id
			/// </summary>
			/// <param name="key">Abs Entry</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool Exist(int key)
			{
				return TemplateObject.GetByKey(key);
			}

			/// <summary>
			/// Returns an instance of the the work order with the specified id
			/// </summary>
			/// <param name="key">Abs Entry</param>
			/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
			public static SAPbobsCOM.WorkOrders GetByKey(int key)
			{
				SAPbobsCOM.WorkOrders oObject = TemplateObject;
				if (oObject.GetByKey(key))
					return oObject;
				else
				{
					GC.Collect();
					return null;
				}
			}
			}

		/// <summary>
		/// Stock and purchase documents
		/// </summary>
		public struct Documents
		{
			/// <summary>
			/// Query for a Document Type Business Object (such as Document : InvoiceObject, GoodReceiptPO, etc).
			/// </summary>
			/// <param name="type"></param>
			/// <returns>Returns an instance of the document type identified. Remember to CLEAR the new if you do Update.</returns>
			public static SAPbobsCOM.Documents GetTemplateObject(BoObjectTypes type)
			{
				// The caller picks the object type. The cast succeeds only for types whose DI
				// object implements Documents, such as invoices and orders.
				return (SAPbobsCOM.Documents) Connection.SboCompany.GetBusinessObject(type);
			}

			/// <summary>
			/// Calls the method GetTemplateObject(type) and performs the GetByKey for the document
			/// </summary>
			/// <param name="type"></param>
			/// <param name="docEntry"></param>
			/// <returns>Returns an instance of the document type identified with a Get By Key performed. If the GetByKey fails returns null.</returns>
			public static SAPbobsCOM.Documents GetDocumentByDocEntry(BoObjectTypes type, int docEntry)
			{
				SAPbobsCOM.Documents oObject = GetTemplateObject(type);

				// Unlike the struct wrappers, a failed load here returns null without forcing a
				// collection.
				if (!oObject.GetByKey(docEntry))
					return null;

				return oObject;
			}

			/// <summary>
			/// Calls the method GetTemplateObject(type) and performs the GetByKey for the document
			/// </summary>
			/// <param name="type"></param>
			/// <param name="docNumber"></param>
			/// <returns></returns>
			public static SAPbobsCOM.Documents GetDocumentByDocNumber(BoObjectTypes type, int docNumber)
			{
				SAPbobsCOM.Documents oObject = GetTemplateObject(type);

				// The number is turned into its DocEntry through the document's table, so the type
				// must be one handled by GetTableNameFromDocumentType, or an exception is raised
				// first.
				if (!oObject.GetByKey(GetDocEntryFromDocNumber(type, docNumber.ToString())))
					return null;
				return oObject;
			}

			/// <summary>
			/// Calls the method GetTemplateObject(type) and performs the GetByKey for the document
			/// </summary>
			/// <param name="type"></param>
			/// <param name="docNumber"></param>
			/// <param name="series"></param>
			/// <returns></returns>
			public static SAPbobsCOM.Documents GetDocumentByDocNumber(BoObjectTypes type, int docNumber, int series)
			{
				SAPbobsCOM.Documents oObject = GetTemplateObject(type);

				// The series-aware lookup resolves the entry when DocNum repeats across series.
				if (!oObject.GetByKey(GetDocEntryFromDocNumber(type, docNumber.ToString(), series)))
					return null;
				return oObject;
			}

			/// <summary>
			/// NO LONGER USED, USE Table.GetFromFormType INSTEAD
			/// </summary>
			/// <param name="formTypeEx"></param>
			/// <returns></returns>
			public static string GetTableNameFromFormType(string formTypeEx)
			{
				// This forwards to Table.GetFromFormType.
				return SBO.ID.Table.GetFromFormType(formTypeEx);
			}

			/// <summary>
			/// Gets the correspondent SQL Table name for the given type
			/// </summary>
			/// <param name="type"></param>
			/// <returns></returns>
			public static string GetTableNameFromDocumentType(BoObjectTypes type)
			{
				string tableName;
				switch (type)
				{
					// Each DI document type maps to its header table. Types not listed reach the
					// default branch and throw.
					case BoObjectTypes.oInvoices:
						tableName = "OINV";
						break;
					case BoObjectTypes.oOrders:
						tableName = "ORDR";
						break;
					case BoObjectTypes.oCreditNotes:
						tableName = "ORIN";
						break;
					case BoObjectTypes.oReturns:
						tableName = "ORDN";
						break;
					case BoObjectTypes.oDeliveryNotes:
						tableName = "ODLN";
						break;
					case BoObjectTypes.oPurchaseQuotations:
						tableName = "OPQT";
						break;
					case BoObjectTypes.oQuotations:
						tableName = "OQUT";
						break;
					case BoObjectTypes.oPurchaseInvoices:
						tableName = "OPCH";
						break;
					// Purchase correction invoices and their reversals resolve to the same OPCH
					// table as ordinary A/P invoices.
					case BoObjectTypes.oCorrectionPurchaseInvoice:
						tableName = "OPCH";
						break;
					case BoObjectTypes.oCorrectionPurchaseInvoiceReversal:
						tableName = "OPCH";
						break;
					case BoObjectTypes.oPurchaseCreditNotes:
						tableName = "ORPC";
						break;
					case BoObjectTypes.oPurchaseDeliveryNotes:
						tableName = "OPDN";
						break;
					case BoObjectTypes.oPurchaseOrders:
						tableName = "OPOR";
						break;
					case BoObjectTypes.oPurchaseReturns:
						tableName = "ORPD";
						break;
					case BoObjectTypes.oInventoryGenEntry:
						tableName = "OIGN";
						break;
					case BoObjectTypes.oInventoryGenExit:
						tableName = "OIGE";
						break;
					case BoObjectTypes.oStockTransfer:
						tableName = "OWTR";
						break;
					case BoObjectTypes.oDrafts:
						tableName = "ODRF";
						break;
					case BoObjectTypes.oDownPayments:
						tableName = "ODPI";
						break;
					case BoObjectTypes.oPurchaseDownPayments:
						tableName = "ODPO";
						break;
					default:
						throw new Exception("Document type not implemented in SBO_Functions Yet");
					}

				return tableName;
			}

			/// <summary>
			/// Gets the SQL lines table name for the given form type
			/// </summary>
			/// <param name="formTypeEx"></param>
			/// <returns></returns>
			public static string GetLinesTableFromFormType(string formTypeEx)
			{
		            // A form type not in the switch returns this empty string, so callers must
		            // check for empty before building SQL with the result.
		            string lineTableName = string.Empty;

		            // Form types are matched as exact strings. Several form types share a lines
		            // table; for example, 133, 60090 and 60091 all map to INV1.
		            switch (formTypeEx)
		            {
		                case "133": //A/R INVOICE
		                    lineTableName = "INV1";
		                    break;
		                case "60090": //A/R INVOICE+
		                    lineTableName = "INV1";
		                    break;
		                case "179": //A/R CREDIT NOTE
		                    lineTableName = "RIN1";
		                    break;
		                case "140": //DELIVERY
		                    lineTableName = "DLN1";
		                    break;
		                case "180": //RETURN NOTE
		                    lineTableName = "RDN1";
		                    break;
		                case "139": //ORDER
		                    lineTableName = "RDR1";
		                    break;
		                case "149": //QUOTATION
		                    lineTableName = "QUT1";
		                    break;
		                case "65308": //A/R D.PAYMENT INVOICE
		                    lineTableName = "DPI1";
		                    break;
		                case "65300": //A/R DOWN PAYMENT INVOICE
		                    lineTableName = "DPI1";
		                    break;
		                case "60091": //A/R INVOICE+
		                    lineTableName = "INV1";
		                    break;
		                case "141": //A/P INVOICE
		                    lineTableName = "PCH1";
		                    break;
		                case "65309": //A/P D.PAYMENT INVOICE
		                    lineTableName = "DPO1";
		                    break;
		                case "65301": //A/P DOWN PAYMENT INVOICE
		                    lineTableName = "DPO1";
		                    break;
		                case "181": //A/P CREDIT NOTE
		                    lineTableName = "RPC1";
		                    break;
		                case "143": //GOODS RECEIPT PO
		                    lineTableName = "PDN1";
		                    break;
		                case "182": //RETURN
		                    lineTableName = "RPD1";
		                    break;
		                case "540000988": //PURCHASE QUOTATION
		                    lineTableName = "PQT1";
		                    break;
		                case "142": //PURCHASE ORDER
		                    lineTableName = "POR1";
		                    break;
		                case "60092": //A/P INVOICE
		                    lineTableName = "PCH1";
		                    break;
		                case "721": //GOODS RECEIPT
		                    lineTableName = "IGN1";
		                    break;
		                case "720": //GOODS ISSUE
		                    lineTableName = "IGE1";
		                    break;
		            }
		            return lineTableName;
				}

			/// <summary>
			/// Queries the specified DocEntry number in the RDBMS database in the table related to the BOObjectType
			/// </summary>
			/// <param name="type">The type of the transaction as BOObjectTypes</param>
			/// <param name="docEntry">The DocEntry number as String</param>
			/// <returns>The DocNum as int</returns>
			public static int GetDocNumberFromDocEntry(BoObjectTypes type, string docEntry)
			{
				// The key is compared as a quoted string. A null docEntry becomes '' and quotes
				// are doubled before it is spliced in.
				return B1Recordset.GetIntegerValueFromSQL("SELECT docNum FROM " + Documents.GetTableNameFromDocumentType(type) +" WHERE docEntry='" + (docEntry ?? string.Empty).Replace("'", "''") + "'");
			}

			/// <summary>
			/// Queries the specified DocEntry number in the RDBMS database in the table related to the BOObjectType, resulting in the 
			/// DocNum of the document and the Series of the Document
			/// </summary>
			/// <param name="type">The type of the transaction as BOObjectTypes</param>
			/// <param name="docEntry">The DocEntry number as String</param>
			/// <param name="series">The series of the document. Out parameter</param>
			/// <returns>The DocNum as int</returns>
			public static int GetDocNumberFromDocEntry(BoObjectTypes type, string docEntry, out int series)
			{

				// Both outputs start at 0, so a DocEntry with no row returns DocNum 0 and series
				// 0.
				series = 0;
				int docNum = 0;
				B1Recordset rs =new B1Recordset("SELECT docNum, series FROM " + Documents.GetTableNameFromDocumentType(type) +" WHERE docEntry='" + (docEntry ?? string.Empty).Replace("'", "''") + "'");
				// The values are read only when the query returned at least one row. Otherwise the
				// zeros set above stand.
				if(rs.RecordCount!=0)
				{
					series = rs.GetValueAsInteger("series");
					docNum = rs.GetValueAsInteger("docNum");
				}

				// A collection is forced so the recordset wrapper created here is reclaimed.
				GC.Collect();
				return docNum;
			}

			/// <summary>
			/// Queries the specified DocNum number in the RDBMS database in the table related to the BOObjectType
			/// </summary>
			/// <param name="type">The type of the transaction as BOObjectTypes</param>
			/// <param name="docNumber">The DocNum number as String</param>
			/// <returns>The DocEntry as int</returns>
			public static int GetDocEntryFromDocNumber(BoObjectTypes type, string docNumber)
			{
				// Without a series filter, a DocNum repeated across series matches more than one
				// row.
				return B1Recordset.GetIntegerValueFromSQL("SELECT docEntry FROM " + Documents.GetTableNameFromDocumentType(type) +" WHERE docNum='" + (docNumber ?? string.Empty).Replace("'", "''") + "'");
			}

			/// <summary>
			/// Queries the specified DocNum number in the RDBMS database in the table related to the BOObjectType, filtering the series
			/// </summary>
			/// <param name="type">The type of the transaction as BOObjectTypes</param>
			/// <param name="docNumber">The DocNum number as String</param>
			/// <param name="series">The Series ID of the document</param>
			/// <returns>The DocEntry as int</returns>
			public static int GetDocEntryFromDocNumber(BoObjectTypes type, string docNumber, int series)
			{
				// The series is an int and goes in quoted, alongside the escaped DocNum.
				return
					B1Recordset.GetIntegerValueFromSQL("SELECT docEntry FROM " + Documents.GetTableNameFromDocumentType(type) +" WHERE docNum='" +
					                                   (docNumber ?? string.Empty).Replace("'", "''") + "' AND Series='" + series + "'");
			}

			/// <summary>
			/// Executes query in the RDBMS database in the table related to the BOObjectType with the condition 'where docNum=@param'
			/// </summary>
			/// <param name="type">The type of the transaction as BOObjectTypes</param>
			/// <param name="docNum">The DocNum number as String</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool ExistDocumentWithDocNum(BoObjectTypes type, string docNum)
			{
				// A count above zero means present, so duplicates also count as existing. This
				// differs from the partner, account and item checks, which require exactly 1.
				return
					!(B1Recordset.GetIntegerValueFromSQL("SELECT count(*) FROM " + Documents.GetTableNameFromDocumentType(type) +" WHERE docNum='" + (docNum ?? string.Empty).Replace("'", "''") + "'")
					  == 0);
			}

			/// <summary>
			/// Executes query in the RDBMS database in the table related to the BOObjectType with the condition 'where DocEntry=@param'
			/// </summary>
			/// <param name="type">The type of the transaction as BOObjectTypes</param>
			/// <param name="docEntry">The DocEntry number as String</param>
			/// <returns>Returns true if exists, false otherwise</returns>
			public static bool ExistDocumentWithDocEntry(BoObjectTypes type, string docEntry)
			{
				// This is the same any-count rule, applied to DocEntry.
				return
					!(B1Recordset.GetIntegerValueFromSQL("SELECT count(*) FROM " + Documents.GetTableNameFromDocumentType(type) +" WHERE docEntry='" + (docEntry ?? string.Empty).Replace("'", "''") + "'")
					  == 0);
			}


			/// <summary>
			/// Inventory documents
			/// </summary>
			public struct Inventory
			{
				/// <summary>
				/// Inventory gen exit
				/// </summary>
				public struct InventoryGenExit
				{
					/// <summary>
					/// Gets an instance of the InventoryGenExit
					/// </summary>
					/// <value>The DI Object</value>
					public static SAPbobsCOM.Documents TemplateObject
					{
						get { return (SAPbobsCOM.Documents) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oInventoryGenExit); }
					}

					/// <summary>
					/// Returns true if exists inventory general exit with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns true if exists, false otherwise</returns>
					public static bool Exist(int docEntry)
					{
						return TemplateObject.GetByKey(docEntry);
					}

					/// <summary>
					/// Returns an instance of the the inventory general exit with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
					public static SAPbobsCOM.Documents GetByKey(int docEntry)
					{
						SAPbobsCOM.Documents oObject = TemplateObject;
						if (oObject.GetByKey(docEntry))
							return oObject;
						else
						{
							GC.Collect();
							return null;
						}
					}
					}

				/// <summary>
				/// Inventory gen entry
				/// </summary>
				public struct InventoryGenEntry
				{
					/// <summary>
					/// Gets an instance of the InventoryGenEntry
					/// </summary>
					/// <value>The DI Object</value>
					public static SAPbobsCOM.Documents TemplateObject
					{
						get
						{
							return (SAPbobsCOM.Documents) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oInventoryGenEntry);
							}
					}

					/// <summary>
					/// Returns true if exists inventory gen entry with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns true if exists, false otherwise</returns>
					public static bool Exist(int docEntry)
					{
						return TemplateObject.GetByKey(docEntry);
					}

					/// <summary>
					/// Returns an instance of the the inventory gen entry with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
					public static SAPbobsCOM.Documents GetByKey(int docEntry)
					{
						SAPbobsCOM.Documents oObject = TemplateObject;
						if (oObject.GetByKey(docEntry))
							return oObject;
						else
						{
							GC.Collect();
							return null;
						}
					}
					}
				}

			/// <summary>
			/// Drafts for documents
			/// </summary>
			public struct Drafts
			{
				/// <summary>
				/// Gets an instance of the Drafts
				/// </summary>
				/// <value>The DI Object</value>
				public static SAPbobsCOM.Documents TemplateObject
				{
					get { return (SAPbobsCOM.Documents) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oDrafts); }
				}

				/// <summary>
				/// Returns true if exists drafts with the specified id
				/// </summary>
				/// <param name="docEntry">Document Entry No.</param>
				/// <returns>Returns true if exists, false otherwise</returns>
				public static bool Exist(int docEntry)
				{
					return TemplateObject.GetByKey(docEntry);
				}

				/// <summary>
				/// Returns an instance of the the drafts with the specified id
				/// </summary>
				/// <param name="docEntry">Document Entry No.</param>
				/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
				public static SAPbobsCOM.Documents GetByKey(int docEntry)
				{
					SAPbobsCOM.Documents oObject = TemplateObject;
					if (oObject.GetByKey(docEntry))
						return oObject;
					else
					{
						GC.Collect();
						return null;
					}
				}
				}

			/// <summary>
			/// Purchase documents
			/// </summary>
			public struct Purchase
			{
				/// <summary>
				/// Purchase down payment
				/// </summary>
				public struct DownPayment
				{
					/// <summary>
					/// Gets an instance of the PurchaseDownPayment
					/// </summary>
					/// <value>The DI Object</value>
					public static SAPbobsCOM.Documents TemplateObject
					{
						get
						{
							return
								(SAPbobsCOM.Documents) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseDownPayments);
							}
					}

					/// <summary>
					/// Returns true if exists purchase down payment with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns true if exists, false otherwise</returns>
					public static bool Exist(int docEntry)
					{
						return TemplateObject.GetByKey(docEntry);
					}

					/// <summary>
					/// Returns an instance of the the purchase down payment with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
					public static SAPbobsCOM.Documents GetByKey(int docEntry)
					{
						SAPbobsCOM.Documents oObject = TemplateObject;
						if (oObject.GetByKey(docEntry))
							return oObject;
						else
						{
							GC.Collect();
							return null;
						}
					}
					}

				/// <summary>
				/// Credit notes
				/// </summary>
				public struct CreditNotes
				{
					/// <summary>
					/// Gets an instance of the CreditNotes
					/// </summary>
					/// <value>The DI Object</value>
					public static SAPbobsCOM.Documents TemplateObject
					{
						get { return (SAPbobsCOM.Documents) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseCreditNotes); }
					}

					/// <summary>
					/// Returns true if exists purchase credit notes with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns true if exists, false otherwise</returns>
					public static bool Exist(int docEntry)
					{
						return TemplateObject.GetByKey(docEntry);
					}

					/// <summary>
					/// Returns an instance of the the purchase credit notes with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
					public static SAPbobsCOM.Documents GetByKey(int docEntry)
					{
						SAPbobsCOM.Documents oObject = TemplateObject;
						if (oObject.GetByKey(docEntry))
							return oObject;
						else
						{
							GC.Collect();
							return null;
						}
					}
					}

				/// <summary>
				/// Delivery notes
				/// </summary>
				public struct DeliveryNotes
				{
					/// <summary>
					/// Gets an instance of the PurchaseDeliveryNotes
					/// </summary>
					/// <value>The DI Object</value>
					public static SAPbobsCOM.Documents TemplateObject
					{
						get
						{
							return
								(SAPbobsCOM.Documents) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseDeliveryNotes);
							}
					}

					/// <summary>
					/// Returns true if exists purchase delivery notes with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns true if exists, false otherwise</returns>
					public static bool Exist(int docEntry)
					{
						return TemplateObject.GetByKey(docEntry);
					}

					/// <summary>
					/// Returns an instance of the the purchase delivery notes with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
					public static SAPbobsCOM.Documents GetByKey(int docEntry)
					{
						SAPbobsCOM.Documents oObject = TemplateObject;
						if (oObject.GetByKey(docEntry))
							return oObject;
						else
						{
							GC.Collect();
							return null;
						}
					}
					}

				/// <summary>
				/// Invoices
				/// </summary>
				public struct Invoices
				{
					/// <summary>
					/// Gets an instance of the PurchaseInvoices
					/// </summary>
					/// <value>The DI Object</value>
					public static SAPbobsCOM.Documents TemplateObject
					{
						get { return (SAPbobsCOM.Documents) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseInvoices); }
					}

					/// <summary>
					/// Returns true if exists purchase invoice with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns true if exists, false otherwise</returns>
					public static bool Exist(int docEntry)
					{
						return TemplateObject.GetByKey(docEntry);
					}

					/// <summary>
					/// Returns an instance of the the purchase invoice with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
					public static SAPbobsCOM.Documents GetByKey(int docEntry)
					{
						SAPbobsCOM.Documents oObject = TemplateObject;
						if (oObject.GetByKey(docEntry))
							return oObject;
						else
						{
							GC.Collect();
							return null;
						}
					}
					}

				/// <summary>
				/// Orders
				/// </summary>
				public struct Orders
				{
					/// <summary>
					/// Gets an instance of the PurchaseOrders
					/// </summary>
					/// <value>The DI Object</value>
					public static SAPbobsCOM.Documents TemplateObject
					{
						get { return (SAPbobsCOM.Documents) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseOrders); }
					}

					/// <summary>
					/// Returns true if exists purchase order with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns true if exists, false otherwise</returns>
					public static bool Exist(int docEntry)
					{
						return TemplateObject.GetByKey(docEntry);
					}

					/// <summary>
					/// Returns an instance of the the purchase order with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
					public static SAPbobsCOM.Documents GetByKey(int docEntry)
					{
						SAPbobsCOM.Documents oObject = TemplateObject;
						if (oObject.GetByKey(docEntry))
							return oObject;
						else
						{
							GC.Collect();
							return null;
						}
					}
					}

				/// <summary>
				/// Returns
				/// </summary>
				public struct Returns
				{
					/// <summary>
					/// Gets an instance of the PurchaseReturns
					/// </summary>
					/// <value>The DI Object</value>
					public static SAPbobsCOM.Documents TemplateObject
					{
						get { return (SAPbobsCOM.Documents) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseReturns); }
					}

					/// <summary>
					/// Returns true if exists purchase return with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns true if exists, false otherwise</returns>
					public static bool Exist(int docEntry)
					{
						return TemplateObject.GetByKey(docEntry);
					}

					/// <summary>
					/// Returns an instance of the the purchase return with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
					public static SAPbobsCOM.Documents GetByKey(int docEntry)
					{
						SAPbobsCOM.Documents oObject = TemplateObject;
						if (oObject.GetByKey(docEntry))
							return oObject;
						else
						{
							GC.Collect();
							return null;
						}
					}
					}

				/// <summary>
				/// Purchase correction invoice
				/// </summary>
				public struct CorrectionInvoice
				{
					/// <summary>
					/// Gets an instance of the PCorrectionInvoice
					/// </summary>
					/// <value>The DI Object</value>
					public static SAPbobsCOM.Documents TemplateObject
					{
						get { return (SAPbobsCOM.Documents) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCorrectionPurchaseInvoice); }
					}

					/// <summary>
					/// Returns true if exists purchase correction invoice with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns true if exists, false otherwise</returns>
					public static bool Exist(int docEntry)
					{
						return TemplateObject.GetByKey(docEntry);
					}

					/// <summary>
					/// Returns an instance of the the purchase correction invoice with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
					public static SAPbobsCOM.Documents GetByKey(int docEntry)
					{
						SAPbobsCOM.Documents oObject = TemplateObject;
						if (oObject.GetByKey(docEntry))
							return oObject;
						else
						{
							GC.Collect();
							return null;
						}
					}
					}

				/// <summary>
				/// Purchase correction invoice reversal
				/// </summary>
				public struct CorrectionInvoiceReversal
				{
					/// <summary>
					/// Gets an instance of the PCorrectionInvoiceReversal
					/// </summary>
					/// <value>The DI Object</value>
					public static SAPbobsCOM.Documents TemplateObject
					{
						get
						{
							return
								(SAPbobsCOM.Documents)
								Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCorrectionPurchaseInvoiceReversal);
							}
					}

					/// <summary>
					/// Returns true if exists purchase correction invoice reversal with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns true if exists, false otherwise</returns>
					public static bool Exist(int docEntry)
					{
						return TemplateObject.GetByKey(docEntry);
					}

					/// <summary>
					/// Returns an instance of the the purchase correction invoice reversal with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
					public static SAPbobsCOM.Documents GetByKey(int docEntry)
					{
						SAPbobsCOM.Documents oObject = TemplateObject;
						if (oObject.GetByKey(docEntry))
							return oObject;
						else
						{
							GC.Collect();
							return null;
						}
					}
					}
				}

			/// <summary>
			/// Sales documents
			/// </summary>
			public struct Sales
			{
				/// <summary>
				/// Sales down payment
				/// </summary>
				public struct DownPayment
				{
					/// <summary>
					/// Gets an instance of the SalesDownPayment
					/// </summary>
					/// <value>The DI Object</value>
					public static SAPbobsCOM.Documents TemplateObject
					{
						get { return (SAPbobsCOM.Documents) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oDownPayments); }
					}

					/// <summary>
					/// Returns true if exists sales down payment with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns true if exists, false otherwise</returns>
					public static bool Exist(int docEntry)
					{
						return TemplateObject.GetByKey(docEntry);
					}

					/// <summary>
					/// Returns an instance of the the sales down payment with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
					public static SAPbobsCOM.Documents GetByKey(int docEntry)
					{
						SAPbobsCOM.Documents oObject = TemplateObject;
						if (oObject.GetByKey(docEntry))
							return oObject;
						else
						{
							GC.Collect();
							return null;
						}
					}
					}

				/// <summary>
				/// Returns
				/// </summary>
				public struct Returns
				{
					/// <summary>
					/// Gets an instance of the SalesReturns
					/// </summary>
					/// <value>The DI Object</value>
					public static SAPbobsCOM.Documents TemplateObject
					{
						get { return (SAPbobsCOM.Documents) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oReturns); }
					}

					/// <summary>
					/// Returns true if exists sales return with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns true if exists, false otherwise</returns>
					public static bool Exist(int docEntry)
					{
						return TemplateObject.GetByKey(docEntry);
					}

					/// <summary>
					/// Returns an instance of the the sales return with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
					public static SAPbobsCOM.Documents GetByKey(int docEntry)
					{
						SAPbobsCOM.Documents oObject = TemplateObject;
						if (oObject.GetByKey(docEntry))
							return oObject;
						else
						{
							GC.Collect();
							return null;
						}
					}
					}

				/// <summary>
				/// Orders
				/// </summary>
				public struct Orders
				{
					/// <summary>
					/// Gets an instance of the SalesOrders
					/// </summary>
					/// <value>The DI Object</value>
					public static SAPbobsCOM.Documents TemplateObject
					{
						get { return (SAPbobsCOM.Documents) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oOrders); }
					}

					/// <summary>
					/// Returns true if exists sales order with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns true if exists, false otherwise</returns>
					public static bool Exist(int docEntry)
					{
						return TemplateObject.GetByKey(docEntry);
					}

					/// <summary>
					/// Returns an instance of the the sales order with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
					public static SAPbobsCOM.Documents GetByKey(int docEntry)
					{
						SAPbobsCOM.Documents oObject = TemplateObject;
						if (oObject.GetByKey(docEntry))
							return oObject;
						else
						{
							GC.Collect();
							return null;
						}
					}
					}

				/// <summary>
				/// Quotations
				/// </summary>
				public struct Quotations
				{
					/// <summary>
					/// Gets an instance of the SalesQuotations
					/// </summary>
					/// <value>The DI Object</value>
					public static SAPbobsCOM.Documents TemplateObject
					{
						get { return (SAPbobsCOM.Documents) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oQuotations); }
					}

					/// <summary>
					/// Returns true if exists sales quotation with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns true if exists, false otherwise</returns>
					public static bool Exist(int docEntry)
					{
						return TemplateObject.GetByKey(docEntry);
					}

					/// <summary>
					/// Returns an instance of the the sales quotation with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
					public static SAPbobsCOM.Documents GetByKey(int docEntry)
					{
						SAPbobsCOM.Documents oObject = TemplateObject;
						if (oObject.GetByKey(docEntry))
							return oObject;
						else
						{
							GC.Collect();
							return null;
						}
					}
					}

				/// <summary>
				/// Invoices
				/// </summary>
				public struct Invoices
				{
					/// <summary>
					/// Gets an instance of the SalesInvoices
					/// </summary>
					/// <value>The DI Object</value>
					public static SAPbobsCOM.Documents TemplateObject
					{
						get { return (SAPbobsCOM.Documents) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oInvoices); }
					}

					/// <summary>
					/// Returns true if exists sales invoices with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns true if exists, false otherwise</returns>
					public static bool Exist(int docEntry)
					{
						return TemplateObject.GetByKey(docEntry);
					}

					/// <summary>
					/// Returns an instance of the the sales invoices with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
					public static SAPbobsCOM.Documents GetByKey(int docEntry)
					{
						SAPbobsCOM.Documents oObject = TemplateObject;
						if (oObject.GetByKey(docEntry))
							return oObject;
						else
						{
							GC.Collect();
							return null;
						}
					}
					}

				/// <summary>
				/// Delivery notes
				/// </summary>
				public struct DeliveryNotes
				{
					/// <summary>
					/// Gets an instance of the SalesDeliveryNotes
					/// </summary>
					/// <value>The DI Object</value>
					public static SAPbobsCOM.Documents TemplateObject
					{
						get { return (SAPbobsCOM.Documents) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oDeliveryNotes); }
					}

					/// <summary>
					/// Returns true if exists sales delivery order with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns true if exists, false otherwise</returns>
					public static bool Exist(int docEntry)
					{
						return TemplateObject.GetByKey(docEntry);
					}

					/// <summary>
					/// Returns an instance of the the sales delivery order with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
					public static SAPbobsCOM.Documents GetByKey(int docEntry)
					{
						SAPbobsCOM.Documents oObject = TemplateObject;
						if (oObject.GetByKey(docEntry))
							return oObject;
						else
						{
							GC.Collect();
							return null;
						}
					}
					}

				/// <summary>
				/// Sales correction invoice
				/// </summary>
				public struct CorrectionInvoice
				{
					/// <summary>
					/// Gets an instance of the SCorrectionInvoice
					/// </summary>
					/// <value>The DI Object</value>
					public static SAPbobsCOM.Documents TemplateObject
					{
						get { return (SAPbobsCOM.Documents) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCorrectionInvoice); }
					}

					/// <summary>
					/// Returns true if exists sales correction invoice with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns true if exists, false otherwise</returns>
					public static bool Exist(int docEntry)
					{
						return TemplateObject.GetByKey(docEntry);
					}

					/// <summary>
					/// Returns an instance of the the sales correction invoice with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
					public static SAPbobsCOM.Documents GetByKey(int docEntry)
					{
						SAPbobsCOM.Documents oObject = TemplateObject;
						if (oObject.GetByKey(docEntry))
							return oObject;
						else
						{
							GC.Collect();
							return null;
						}
					}
					}

				/// <summary>
				/// Sales correction invoice reversal
				/// </summary>
				public struct CorrectionInvoiceReversal
				{
					/// <summary>
					/// Gets an instance of the SCorrectionInvoiceReversal
					/// </summary>
					/// <value>The DI Object</value>
					public static SAPbobsCOM.Documents TemplateObject
					{
						get
						{
							return
								(SAPbobsCOM.Documents)
								Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCorrectionInvoiceReversal);
							}
					}

					/// <summary>
					/// Returns true if exists sales correction invoice reversal with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns true if exists, false otherwise</returns>
					public static bool Exist(int docEntry)
					{
						return TemplateObject.GetByKey(docEntry);
					}

					/// <summary>
					/// Returns an instance of the the sales correction invoice reversal with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
					public static SAPbobsCOM.Documents GetByKey(int docEntry)
					{
						SAPbobsCOM.Documents oObject = TemplateObject;
						if (oObject.GetByKey(docEntry))
							return oObject;
						else
						{
							GC.Collect();
							return null;
						}
					}
				}

				/// <summary>
				/// Credit notes
				/// </summary>
				public struct CreditNotes
				{
					/// <summary>
					/// Gets an instance of the SalesCreditNotes
					/// </summary>
					/// <value>The DI Object</value>
					public static SAPbobsCOM.Documents TemplateObject
					{
						get { return (SAPbobsCOM.Documents) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oCreditNotes); }
					}

					/// <summary>
					/// Returns true if exists sales credit note with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns true if exists, false otherwise</returns>
					public static bool Exist(int docEntry)
					{
						return TemplateObject.GetByKey(docEntry);
					}

					/// <summary>
					/// Returns an instance of the the sales credit note with the specified id
					/// </summary>
					/// <param name="docEntry">Document Entry No.</param>
					/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
					public static SAPbobsCOM.Documents GetByKey(int docEntry)
					{
						SAPbobsCOM.Documents oObject = TemplateObject;
						if (oObject.GetByKey(docEntry))
							return oObject;
						else
						{
							GC.Collect();
							return null;
						}
					}
				}
			}
		}

		/// <summary>
		/// Incoming and outgoing payments
		/// </summary>
		public struct Payments
		{
			/// <summary>
			/// Gets the correspondent SQL Table name for the given payment type (incoming or outgoing payments).
			/// </summary>
			/// <param name="type"></param>
			/// <returns>The SQL table name</returns>
			public static string GetTableNameFromDocumentType(BoObjectTypes type)
			{
				// Only incoming (ORCT) and outgoing (OVPM) payments are mapped. Payment drafts and
				// every other type throw.
				string tableName;
				switch (type)
				{
					case BoObjectTypes.oIncomingPayments:
						tableName = "ORCT";
						break;
					case BoObjectTypes.oVendorPayments:
						tableName = "OVPM";
						break;
					default:
						throw new Exception("Document type not implemented in SBO_Functions Yet");
					}

				return tableName;
			}

			/// <summary>
			/// Queries the specified DocEntry number in the RDBMS database in the table related to the BOObjectType
			/// </summary>
			/// <param name="type">The type of the transaction as BOObjectTypes</param>
			/// <param name="docEntry">The DocEntry number as String</param>
			/// <returns>The DocNum as int</returns>
			public static int GetDocNumberFromDocEntry(BoObjectTypes type, string docEntry)
			{
				// A null docEntry becomes '' and quotes are doubled before it is placed in the
				// literal.
				return B1Recordset.GetIntegerValueFromSQL("SELECT docNum FROM " + GetTableNameFromDocumentType(type) + " WHERE docEntry='" + (docEntry ?? string.Empty).Replace("'", "''") + "'");
			}

			/// <summary>
			/// Queries the specified DocNum number in the RDBMS database in the table related to the BOObjectType
			/// </summary>
			/// <param name="type">The type of the transaction as BOObjectTypes</param>
			/// <param name="docNumber">The DocNum number as String</param>
			/// <returns>The DocEntry as int</returns>
			public static int GetDocEntryFromDocNumber(BoObjectTypes type, string docNumber)
			{
				// Without a series filter, a DocNum shared across series matches more than one
				// row.
				return
					B1Recordset.GetIntegerValueFromSQL("SELECT docEntry FROM " + GetTableNameFromDocumentType(type) + " WHERE docNum='" +
					                                   (docNumber ?? string.Empty).Replace("'", "''") + "'");
			}

			/// <summary>
			/// Queries the specified DocNum number in the RDBMS database in the table related to the BOObjectType, filtering the series
			/// </summary>
			/// <param name="type">The type of the transaction as BOObjectTypes</param>
			/// <param name="docNumber">The DocNum number as String</param>
			/// <param name="series">The Series ID of the document</param>
			/// <returns>The DocEntry as int</returns>
			public static int GetDocEntryFromDocNumber(BoObjectTypes type, string docNumber, int series)
			{
				// The series filter selects one numbering series when DocNum repeats.
				return
					B1Recordset.GetIntegerValueFromSQL("SELECT docEntry FROM " + GetTableNameFromDocumentType(type) + " WHERE docNum='" +
					                                   (docNumber ?? string.Empty).Replace("'", "''") + "' AND Series='" + series + "'");
			}

			/// <summary>
			/// Outgoing payments
			/// </summary>
			public struct VendorPayments
			{
				/// <summary>
				/// Gets an instance of the VendorPayments
				/// </summary>
				/// <value>The DI Object</value>
				public static SAPbobsCOM.Payments TemplateObject
				{
					get { return (SAPbobsCOM.Payments) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oVendorPayments); }
				}

				/// <summary>
				/// Returns true if exists outgoing payment with the specified id
				/// </summary>
				/// <param name="rctEntry">Receipt number</param>
				/// <returns>Returns true if exists, false otherwise</returns>
				public static bool Exist(int rctEntry)
				{
					return TemplateObject.GetByKey(rctEntry);
				}

				/// <summary>
				/// Returns an instance of the the outgoing payment with the specified id
				/// </summary>
				/// <param name="rctEntry">Receipt number</param>
				/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
				public static SAPbobsCOM.Payments GetByKey(int rctEntry)
				{
					SAPbobsCOM.Payments oObject = TemplateObject;
					if (oObject.GetByKey(rctEntry))
						return oObject;
					else
					{
						GC.Collect();
						return null;
					}
				}
				}

			/// <summary>
			/// Payments drafts
			/// </summary>
			public struct PaymentsDrafts
			{
				/// <summary>
				/// Gets an instance of the PaymentsDrafts
				/// </summary>
				/// <value>The DI Object</value>
				public static SAPbobsCOM.Payments TemplateObject
				{
					get
					{
						return
							(SAPbobsCOM.Payments) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPaymentsDrafts);
						}
				}

				/// <summary>
				/// Returns true if exists payment draft with the specified id
				/// </summary>
				/// <param name="rctEntry">Receipt number</param>
				/// <returns>Returns true if exists, false otherwise</returns>
				public static bool Exist(int rctEntry)
				{
					return TemplateObject.GetByKey(rctEntry);
				}

				/// <summary>
				/// Returns an instance of the the payment draft with the specified id
				/// </summary>
				/// <param name="rctEntry">Receipt number</param>
				/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
				public static SAPbobsCOM.Payments GetByKey(int rctEntry)
				{
					SAPbobsCOM.Payments oObject = TemplateObject;
					if (oObject.GetByKey(rctEntry))
						return oObject;
					else
					{
						GC.Collect();
						return null;
					}
				}
				}

			/// <summary>
			/// Incoming payments
			/// </summary>
			public struct IncomingPayments
			{
				/// <summary>
				/// Gets an instance of the IncomingPayments
				/// </summary>
				/// <value>The DI Object</value>
				public static SAPbobsCOM.Payments TemplateObject
				{
					get { return (SAPbobsCOM.Payments) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oIncomingPayments); }
				}

				/// <summary>
				/// Returns true if exists incoming payment with the specified id
				/// </summary>
				/// <param name="rctEntry">Receipt number</param>
				/// <returns>Returns true if exists, false otherwise</returns>
				public static bool Exist(int rctEntry)
				{
					return TemplateObject.GetByKey(rctEntry);
				}

				/// <summary>
				/// Returns an instance of the the incoming payment with the specified id
				/// </summary>
				/// <param name="rctEntry">Receipt number</param>
				/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
				public static SAPbobsCOM.Payments GetByKey(int rctEntry)
				{
					SAPbobsCOM.Payments oObject = TemplateObject;
					if (oObject.GetByKey(rctEntry))
						return oObject;
					else
					{
						GC.Collect();
						return null;
					}
				}
					}
			}

		/// <summary>
		/// Tax invoices
		/// </summary>
		public struct TaxInvoices
		{
			/// <summary>
			/// Sales tax invoice
			/// </summary>
			public struct SalesTaxInvoice
			{
				/// <summary>
				/// Gets an instance of the SalesTaxInvoice
				/// </summary>
				/// <value>The DI Object</value>
				public static SAPbobsCOM.TaxInvoices TemplateObject
				{
					get { return (SAPbobsCOM.TaxInvoices) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oSalesTaxInvoice); }
				}

				/// <summary>
				/// Returns true if exists sales tax invoice with the specified id
				/// </summary>
				/// <param name="docEntry">Document Entry</param>
				/// <returns>Returns true if exists, false otherwise</returns>
				public static bool Exist(int docEntry)
				{
					return TemplateObject.GetByKey(docEntry);
				}

				/// <summary>
				/// Returns an instance of the the sales tax invoice with the specified id
				/// </summary>
				/// <param name="docEntry">Document Entry</param>
				/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
				public static SAPbobsCOM.TaxInvoices GetByKey(int docEntry)
				{
					SAPbobsCOM.TaxInvoices oObject = TemplateObject;
					if (oObject.GetByKey(docEntry))
						return oObject;
					else
					{
						GC.Collect();
						return null;
					}
				}
				}

			/// <summary>
			/// Purchase tax invoice
			/// </summary>
			public struct PurchaseTaxInvoice
			{
				/// <summary>
				/// Gets an instance of the PurchaseTaxInvoice
				/// </summary>
				/// <value>The DI Object</value>
				public static SAPbobsCOM.TaxInvoices TemplateObject
				{
					get
					{
						return (SAPbobsCOM.TaxInvoices) Connection.SboCompany.GetBusinessObject(SAPbobsCOM.BoObjectTypes.oPurchaseTaxInvoice);
						}
				}

				/// <summary>
				/// Returns true if exists purchase tax invoice with the specified id
				/// </summary>
				/// <param name="docEntry">Document Entry</param>
				/// <returns>Returns true if exists, false otherwise</returns>
				public static bool Exist(int docEntry)
				{
					return TemplateObject.GetByKey(docEntry);
				}

				/// <summary>
				/// Returns an instance of the the purchase tax invoice with the specified id
				/// </summary>
				/// <param name="docEntry">Document Entry</param>
				/// <returns>Returns a instance of the Business Object if exists a record with the parameter, null otherwise</returns>
				public static SAPbobsCOM.TaxInvoices GetByKey(int docEntry)
				{
					SAPbobsCOM.TaxInvoices oObject = TemplateObject;
					if (oObject.GetByKey(docEntry))
						return oObject;
					else
					{
						GC.Collect();
						return null;
					}
				}
				}
			}
		}
	}
