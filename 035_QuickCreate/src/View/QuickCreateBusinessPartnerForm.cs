/*
 * Builds and runs a quick-entry form that creates a business partner through the SAP Business One
 * UI and DI APIs. OpenForm takes the layout from an XML cache or designs it: fixed items,
 * configured field placement and generated UDF items. It then fills combo lists and defaults and
 * raises FormBusinessPartnerLoadedEvent. EventItem reloads dependent lists when the type or
 * country changes, and on Add, QuickAddBusinessPartner copies the user datasources into a
 * BusinessPartners object, raises QuickCreateBusinessPartnerEvent and adds it. On success the form
 * closes and the code goes to the form that opened it. Three methods derive UDF item names
 * BOY_U{n} by counting the same sorted fields, so those counts must stay in step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using SAPbobsCOM;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.Businesslogic.Control;
using static SBO.Businesslogic.ValidValuesHelper;
using SBO.DI;
using SBO.ID;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItemCollections;
using SBO.UI.FormItems;
using SBO.UI.FormItems.Xml;
using Shared.Control;
using QuickCreate.Control;
using QuickCreate.LRF;
using QuickCreate.Model;
using B1Form = SBO.UI.B1Form;

namespace QuickCreate.View
{
	// ReSharper disable once InconsistentNaming
	// ReSharper disable once UnusedMember.Global
	public class QuickCreateBusinessPartnerForm : ModuleFormAdapter
	{
		/// <summary>
		/// Form type of this form; EventItem and SetValidValuesAndDefaultValueGroupCbx compare
		/// against it, and DesignForm uses it as the key for the cached XML layout.
		/// </summary>
		public const string FormType = "BOY_23_01";

		/// <summary>
		/// Right-click menu entry added and removed in EventRightClick; EventMenu opens the
		/// configuration form when it is chosen.
		/// </summary>
		private const string ConfigurationMenuUid = "BOY_23_QUIC_QCCONFB";

		// ReSharper disable MemberCanBePrivate.Global
		public struct Button
		{
			/// <summary>
			/// Also the OK-type button created by Buttons.AddOk, so pressing it is what triggers
			/// QuickAddBusinessPartner.
			/// </summary>
			public const string Add = "BOY_23_31";
		}

		public struct ComboBox
		{
			/// <summary>
			/// The selected value is a BoCardTypes number as text, as built in OpenForm.
			/// </summary>
			public const string Type = "BOY_23_10";
			public const string Group = "BOY_23_11";
			public const string AddressCountry = "BOY_23_12";
			public const string PaymentTerms = "BOY_23_13";
			/// <summary>
			/// Its list depends on the selected country and is rebuilt by SetValidStates.
			/// </summary>
			public const string AddressState = "BOY_23_62";
			public const string Currency = "BOY_23_64";
			public const string ShippingType = "BOY_23_70";
			public const string Project = "BOY_23_71";
			public const string SalesEmployee = "BOY_23_72";
			public const string Language = "BOY_23_73";
			/// <summary>
			/// Bound to the customer price list datasource only; the supplier price list has no
			/// item here.
			/// </summary>
			public const string PaymentPriceList = "BOY_23_78";
		}

		public struct EditText
		{
			/// <summary>
			/// Read directly by EventItem after a successful add to hand the new code to the parent
			/// form.
			/// </summary>
			public const string Code = "BOY_23_14";
			public const string Name = "BOY_23_15";
			public const string Address = "BOY_23_16";
			public const string AddressZipCode = "BOY_23_17";
			public const string AddressCity = "BOY_23_18";
			public const string FederalTaxId = "BOY_23_19";
			public const string Phone = "BOY_23_34";
			public const string Phone2 = "BOY_23_65";
			public const string Mobile = "BOY_23_66";
			public const string Fax = "BOY_23_67";
			public const string Email = "BOY_23_68";
			public const string Website = "BOY_23_69";
			public const string ContactId = "BOY_23_74";
			public const string ContactPhone = "BOY_23_75";
			public const string ContactEmail = "BOY_23_76";
			public const string AddressStreet = "BOY_23_77";
			public const string PaymentTotalDiscount = "BOY_23_79";
			public const string PaymentCreditLimit = "BOY_23_80";
			public const string ContactPhone2 = "BOY_23_85";
			public const string ContactFax = "BOY_23_86";
			public const string ContactMobil = "BOY_23_87";
			public const string ContactTitle = "BOY_23_88";
			public const string ContactPosition = "BOY_23_89";
		}

		private struct LinkedButton
		{
			public const string PaymentTerms = "BOY_23_30";
		}

		private struct StaticText
		{
			/// <summary>
			/// Invisible anchor placed at x 300; AddCustomizedFields starts the second column of
			/// fields below it.
			/// </summary>
			public const string ExpandWidth1 = "BOY_23_81";
			/// <summary>
			/// Invisible anchor placed at x 600 to widen the layout area.
			/// </summary>
			public const string ExpandWidth2 = "BOY_23_82";
			/// <summary>
			/// Labels of BP field items follow the same pattern, item UID plus "L", which
			/// PlaceBpItems relies on.
			/// </summary>
			public const string Code = "BOY_23_14L";
			public const string Name = "BOY_23_15L";
		}

		/// <summary>
		/// User datasource UIDs; most are bound to an item in DesignForm and all are read back when
		/// the partner is added.
		/// </summary>
		public struct Userdatasource
		{
			public const string Type = "BOY_23_10U";
			public const string Group = "BOY_23_11U";
			public const string Country = "BOY_23_12U";
			public const string PaymentTerms = "BOY_23_13U";
			public const string State = "BOY_23_62U";
			public const string Currency = "BOY_23_64U";
			public const string ShippingType = "BOY_23_70U";
			public const string Project = "BOY_23_71U";
			public const string SalesEmployee = "BOY_23_72U";
			public const string Language = "BOY_23_73U";
			public const string PriceListCustomer = "BOY_23_51U";
			public const string Code = "BOY_23_14U";
			public const string Name = "BOY_23_15U";
			public const string Address = "BOY_23_16U";
			public const string ZipCode = "BOY_23_17U";
			public const string City = "BOY_23_18U";
			public const string FederalTaxId = "BOY_23_19U";
			public const string Phone = "BOY_23_34U";
			public const string Phone2 = "BOY_23_65U";
			public const string Mobile = "BOY_23_66U";
			public const string Fax = "BOY_23_67U";
			public const string Email = "BOY_23_68U";
			public const string Website = "BOY_23_69U";
			public const string ContactId = "BOY_23_74U";
			public const string ContactPhone1 = "BOY_23_75U";
			public const string ContactEmail = "BOY_23_76U";
			public const string AddressStreet = "BOY_23_77U";
			public const string TotalDiscount = "BOY_23_54U";
			public const string CreditLimit = "BOY_23_55U";
			public const string ContactPhone2 = "BOY_23_81U";
			public const string ContactFax = "BOY_23_82U";
			public const string ContactMobil = "BOY_23_83U";
			public const string ContactTitle = "BOY_23_88U";
			public const string ContactPosition = "BOY_23_89U";
			/// <summary>
			/// Holds the UID of the form that opened this one, so the new code can be written back
			/// to it after the add.
			/// </summary>
			public const string ParentFormUid = "BOY_23_32";
			/// <summary>
			/// The entries from here on have no item bound to them in DesignForm;
			/// QuickAddBusinessPartner and ApplyAdditionalData still read them.
			/// </summary>
			public const string TaxTypeCustomer = "BOY_23_47";
			public const string TaxGroupCustomer = "BOY_23_48";
			public const string TaxTypeSupplier = "BOY_23_49";
			public const string TaxGroupSupplier = "BOY_23_50";
			public const string PriceListSupplier = "BOY_23_52";
			public const string InterestOnArrears = "BOY_23_53";
			public const string CommitmentLimit = "BOY_23_56";
			public const string BankCountryCode = "BOY_23_57";
			public const string BankCode = "BOY_23_58";
			public const string BankAccount = "BOY_23_59";
			/// <summary>
			/// Only the value "Y" makes QuickAddBusinessPartner call ApplyAdditionalData.
			/// </summary>
			public const string UseAdditionalData = "BOY_23_60";
		}

		// ReSharper restore MemberCanBePrivate.Global

		public QuickCreateBusinessPartnerForm(AddonData addonData) : base(addonData)
		{
		}

		/// <summary>
		/// Signature of the event raised at the end of OpenForm, with the form and the card type it
		/// was opened for.
		/// </summary>
		public delegate void FormQuickCreateBusinessPartnerLoadedHandler(B1Form loadedForm, BoCardTypes defaultCardType);

		/// <summary>
		/// Static, so one subscription receives notifications for every quick-create form opened.
		/// </summary>
		public static event FormQuickCreateBusinessPartnerLoadedHandler FormBusinessPartnerLoadedEvent;

		/// <summary>
		/// Signature of the event raised just before the DI Add, so subscribers can still change
		/// the business partner.
		/// </summary>
		public delegate void QuickCreateBusinessPartnerHandler(B1Form quickCreateBusinessPartnerForm, BusinessPartners bp);

		public static event QuickCreateBusinessPartnerHandler QuickCreateBusinessPartnerEvent;

		/// <summary>
		/// Runs for item events of every form this adapter receives, so each branch first filters
		/// on FormType.
		/// </summary>
		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);
			if (pVal.FormTypeEx == FormType)
			{
				// A new card type needs the matching group list and the matching default payment
				// terms.
				if (pVal.IsComboSelect(ComboBox.Type))
				{
					SetValidValuesAndDefaultValueGroupCbx(eventForm);
					SetDefaultValuePaymentTerms(eventForm);
				}

				// ItemChanged prevents reloading states, and losing the chosen one, when the same
				// country is picked again.
				if (pVal.IsComboSelect(ComboBox.AddressCountry) && pVal.ItemChanged)
				{
					SetValidStates(eventForm);
				}
				else if (pVal.IsItemPressed(Button.Add))
				{
					// The DI Add result is 0 on success; any other value sends the API's last
					// error text to the status bar.
					if (QuickAddBusinessPartner(eventForm) == 0)
					{
						Notification.StatusbarSuccess(Translation.OperationCompletedSuccessfully);

						// The parent UID and the new code are read before Close because the form's
						// datasources and items are gone afterwards.
						string parentFormUid = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;
						// A parent that was closed in the meantime becomes null, which makes the
						// parent update a no-op.
						B1Form parentForm = B1Form.IsFormOpen(parentFormUid, false) ? B1Form.GetForm(parentFormUid) : null;
						string addedBpCode = eventForm.EditTexts[EditText.Code].Value;

						eventForm.Close();
						// Runs after Close so the parent form ends up selected and in front.
						UpdateParentFormAfterQuickCreateBusinessPartnerAdd(parentForm, addedBpCode);
					}
					else
					{
						Notification.StatusbarError(GetLastError.ErrorDescription);
					}
				}
			}
		}

		public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
		{
			base.EventMenu(pVal, eventForm);
			switch (pVal.MenuUID)
			{
				// Handled only after the menu action, so the configuration form opens once per
				// click.
				case ConfigurationMenuUid when pVal.BeforeAction == false:
					ConfigurationForm.OpenForm();
					break;
			}
		}

		public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
		{
			base.EventRightClick(pVal, eventForm);
			// Only superusers get the configuration entry, and only on this form.
			if (SBO.Enviroment.UserInformation.CurrentUser.IsSuperUser && eventForm.TypeEx == FormType)
			{
				// The entry is added before the context menu shows and removed afterwards, so it
				// never stays on other forms' menus.
				if (pVal.BeforeAction)
				{
					RightClickController.GetRightClickMenuItemParent().AddMenuItem(ConfigurationMenuUid, Translation.QuickCreateConfiguration, $@"{AddonData.GetAddonResourceFolder()}\quick_create.bmp");
				}
				else
				{
					B1MenuItem.RemoveMenuItem(ConfigurationMenuUid);
				}
			}
		}

		#region Usedform

		/// <summary>
		/// Clears the stored state first so a state code from the previous country is not kept
		/// against the new one.
		/// </summary>
		private static void SetValidStates(B1Form eventForm)
		{
			eventForm.UserDatasources[Userdatasource.State].ValueAsString = string.Empty;
			B1ComboBox cbxState = eventForm.ComboBoxes[ComboBox.AddressState];
			cbxState.Clear();
			// The state list is built from the country currently in the Country datasource, so
			// that value must be set before this runs.
			cbxState.SetValidValues(Common.GetStatesAsValidValues(eventForm.UserDatasources[Userdatasource.Country].ValueAsString));
		}

		private static void NotifyQuickCreateBusinessPartner(B1Form qcForm, BusinessPartners bp)
		{
			QuickCreateBusinessPartnerEvent?.Invoke(qcForm, bp);
		}
		#endregion

		#region Public



		/// <summary>
		/// Entry point for other forms: builds or loads the form, fills every list and default,
		/// then notifies subscribers.
		/// </summary>
		public static void OpenForm(string parentUid, BoCardTypes defaultCardType, AllowedBusinessPartnerTypes allowedBusinessPartnerTypes)
		{
			// All three types start allowed; any value not matched below leaves them all enabled.
			var canCreateCustomers = true;
			var canCreateSupplier = true;
			var canCreateLeads = true;
			switch (allowedBusinessPartnerTypes)
			{
				case AllowedBusinessPartnerTypes.OnlyCustomers:
					canCreateLeads = false;
					canCreateSupplier = false;
					break;
				case AllowedBusinessPartnerTypes.OnlySuppliers:
					canCreateCustomers = false;
					canCreateLeads = false;
					break;
				case AllowedBusinessPartnerTypes.LeadsAndCustomers:
					canCreateSupplier = false;
					break;
			}

			Module.FeedbackUseOfBusinessPartner++;
			// The returned form may come from the XML cache, so everything set below happens on
			// every open, never only at design time.
			B1Form quickCreateBusinessPartnerForm = DesignForm();

			try
			{
				// Freeze batches the many UI updates; the finally block unfreezes even when a step
				// throws.
				quickCreateBusinessPartnerForm.Freeze();
				quickCreateBusinessPartnerForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentUid;

				B1ComboBox cbxType = quickCreateBusinessPartnerForm.ComboBoxes[ComboBox.Type];
				// Keys are BoCardTypes numbers as text, the same form in which the Type datasource
				// stores the default card type further down.
				Dictionary<string, string> validValues = new Dictionary<string, string>();
				if (canCreateCustomers)
				{
					// ReSharper disable once QualifiedExpressionMaybeNull
					validValues.Add(((int) BoCardTypes.cCustomer).ToString(), SboTranslation.Customer);
				}

				if (canCreateLeads)
				{
					// ReSharper disable once QualifiedExpressionMaybeNull
					validValues.Add(((int) BoCardTypes.cLid).ToString(), SboTranslation.Lead);
				}

				if (canCreateSupplier)
				{
					// ReSharper disable once QualifiedExpressionMaybeNull
					validValues.Add(((int) BoCardTypes.cSupplier).ToString(), SboTranslation.Supplier);
				}

				cbxType.SetValidValues(validValues);
				quickCreateBusinessPartnerForm.ComboBoxes[ComboBox.AddressCountry].SetValidValues(Common.Countries);
				quickCreateBusinessPartnerForm.ComboBoxes[ComboBox.Currency].SetValidValues(Common.Currencies);
				quickCreateBusinessPartnerForm.ComboBoxes[ComboBox.PaymentTerms].SetValidValues(Common.PaymentTerms);

				#region Additional data

				// A blank entry keyed "0" comes first; ApplyAdditionalData treats shipping type 0
				// as no choice and leaves the partner's value untouched.
				Dictionary<string, string> shippingTypeValidValues = new Dictionary<string, string>()
				{
					{"0", string.Empty}
				};
				var shippingTypes = Common.ShippingTypes;
				// Keys already present are skipped because Dictionary.Add throws on a duplicate,
				// e.g. a shipping type whose key is also "0".
				foreach (var shippingType in shippingTypes.Where(shippingType => shippingTypeValidValues.ContainsKey(shippingType.Key) == false))
				{
					shippingTypeValidValues.Add(shippingType.Key, shippingType.Value);
				}

				// The blank project keyed by an empty string lets the user pick no project, which
				// ApplyAdditionalData then skips.
				Dictionary<string, string> projectValidValues = new Dictionary<string, string>()
				{
					{string.Empty, string.Empty}
				};
				var projects = Common.Projects;
				foreach (var project in projects.Where(project => projectValidValues.ContainsKey(project.Key) == false))
				{
					projectValidValues.Add(project.Key, project.Value);
				}

				quickCreateBusinessPartnerForm.ComboBoxes[ComboBox.ShippingType].SetValidValues(shippingTypeValidValues);
				quickCreateBusinessPartnerForm.ComboBoxes[ComboBox.Project].SetValidValues(projectValidValues);
				quickCreateBusinessPartnerForm.ComboBoxes[ComboBox.SalesEmployee].SetValidValues(Common.SalesEmployees);
				quickCreateBusinessPartnerForm.ComboBoxes[ComboBox.Language].SetValidValues(Common.Languages);
				Dictionary<string, string> pricelist = Common.Pricelists;
				// The pair keyed "0" matches the zero check in ApplyAdditionalData, so choosing it
				// leaves PriceListNum unset; the dictionary is passed by ref so the helper may
				// replace it.
				ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>("0",""), ref pricelist);
				quickCreateBusinessPartnerForm.ComboBoxes[ComboBox.PaymentPriceList].SetValidValues(pricelist);

				#endregion Additional data

				// Must be set before the group list is built, because
				// SetValidValuesAndDefaultValueGroupCbx reads this value.
				quickCreateBusinessPartnerForm.UserDatasources[Userdatasource.Type].ValueAsString = ((int) defaultCardType).ToString();

				// set Valid Values of Group-ComboBox
				SetValidValuesAndDefaultValueGroupCbx(quickCreateBusinessPartnerForm);

				// Company defaults prefill language, sales employee and country.
				var companyInfo = B1CompanyInfo.GetCompanyInfo();
				// ReSharper disable PossibleInvalidOperationException
				// defaultvalues
				quickCreateBusinessPartnerForm.UserDatasources[Userdatasource.Language].ValueAsInteger = companyInfo.DefaultLanguage;
				// Country is set before SetValidStates below, which loads the states for it.
				quickCreateBusinessPartnerForm.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger = companyInfo.DefaultSalesEmployee;
				// ReSharper restore PossibleInvalidOperationException
				quickCreateBusinessPartnerForm.UserDatasources[Userdatasource.Country].ValueAsString = companyInfo.Address.Country;

				// UDF lists and defaults are not stored in the cached layout, so they are refilled
				// on every open.
				SetValidValuesForUdf(quickCreateBusinessPartnerForm);

				SetValidStates(quickCreateBusinessPartnerForm);
				SetDefaultValuePaymentTerms(defaultCardType, quickCreateBusinessPartnerForm);
				// Raised last so subscribers see a fully filled form and can override any default.
				NotifyBusinessPartnerFormLoaded(quickCreateBusinessPartnerForm, defaultCardType);
			}
			finally
			{
				quickCreateBusinessPartnerForm.UnFreeze();
			}
		}

		/// <summary>
		/// Fills each generated UDF item with its valid values or default value, using the same
		/// BOY_U{n} numbering as AddAndPlaceUdfItems.
		/// </summary>
		private static void SetValidValuesForUdf(B1Form f)
		{
			List<BusinessPartnerField> bpFields = BusinessPartnerFieldsController.GetBpFields();
			// Sorting gives the same field order as during design; without it the numbers would
			// point at other UDFs.
			bpFields.Sort();

			int udfNumber = 0;
			foreach (BusinessPartnerField businessPartnerField in bpFields)
			{
				// Example: sorted fields A (UDF), B (named item), C (UDF with Position 999), D
				// (UDF) give A the number 0 and D the number 1, with B and C skipped.
				if (businessPartnerField.Position != 999 && !String.IsNullOrEmpty(businessPartnerField.Udf))
				{
					string itemUid = $"BOY_U{udfNumber}";

					UdfHelper.Udf udf = BusinessPartnerFieldsController.GetUdfByAlias(businessPartnerField.Udf);
					var udfValidValues = UdfHelper.GetValidValuesFromUdf(udf.Table, udf.Alias);
					// Same test as in AddAndPlaceUdfItems, so a UDF with valid values was built as
					// a combo box and is looked up as one here.
					if (udfValidValues.Count != 0)
					{
						B1ComboBox cbx = f.ComboBoxes[itemUid];
						cbx.SetValidValues(udfValidValues);
						// The combo default is always written, while an edit text gets one only
						// when the UDF default is not empty.
						cbx.SetDatasourceValue(udf.DefaultValue);
					}
					else if (!String.IsNullOrEmpty(udf.DefaultValue))
					{
						f.EditTexts[itemUid].SetDatasourceValue(udf.DefaultValue);
					}

					udfNumber++;
				}
			}
		}

		/// <summary>
		/// Returns the cached XML form when one is valid; otherwise it builds every item, lays it
		/// out, saves the XML and updates the stored hash.
		/// </summary>
		private static B1Form DesignForm()
		{
			B1Form form = null;
			if (CacheController.CheckXmlFile(FormType))
			{
				// Get the Form with the fix items already added
				form = B1Form.GetFromXml(FormType, CacheController.GetPath(FormType));
			}

			// Also covers a cache check that succeeded but whose form could not be created from
			// the XML.
			if (form == null)
			{
				#region form definition

				// 300 by 110 is the base size; SetDefaultHeightAndWidth later grows it by the
				// number of configured fields.
				form = new B1Form(Translation.QuickCreate, FormType, BoFormBorderStyle.fbs_FixedNoTitle, 300, 110, string.Empty, false);

				#endregion form definition
				#region userdatasource defintion

				// Sizes limit how many characters each datasource accepts, e.g. 15 for the code
				// and 50 for the name.
				form.UserDatasources.Add(Userdatasource.Code, BoDataType.dt_SHORT_TEXT, 15);
				form.UserDatasources.Add(Userdatasource.Type, BoDataType.dt_SHORT_TEXT, 1);
				form.UserDatasources.Add(Userdatasource.Name, BoDataType.dt_SHORT_TEXT, 50);
				form.UserDatasources.Add(Userdatasource.Group, BoDataType.dt_SHORT_NUMBER);
				form.UserDatasources.Add(Userdatasource.Address, BoDataType.dt_SHORT_TEXT, 100);
				form.UserDatasources.Add(Userdatasource.ZipCode, BoDataType.dt_SHORT_TEXT, 20);
				form.UserDatasources.Add(Userdatasource.City, BoDataType.dt_SHORT_TEXT, 100);
				form.UserDatasources.Add(Userdatasource.Country, BoDataType.dt_SHORT_TEXT, 3);
				form.UserDatasources.Add(Userdatasource.State, BoDataType.dt_SHORT_TEXT, 3);
				form.UserDatasources.Add(Userdatasource.PaymentTerms, BoDataType.dt_SHORT_TEXT, 100);
				form.UserDatasources.Add(Userdatasource.FederalTaxId, BoDataType.dt_SHORT_TEXT, 32);
				form.UserDatasources.Add(Userdatasource.Currency, BoDataType.dt_SHORT_TEXT, 3);
				form.UserDatasources.Add(Userdatasource.Phone,BoDataType.dt_SHORT_TEXT, 20);
				form.UserDatasources.Add(Userdatasource.Phone2,BoDataType.dt_SHORT_TEXT, 20);
				form.UserDatasources.Add(Userdatasource.Mobile,BoDataType.dt_SHORT_TEXT, 50);
				form.UserDatasources.Add(Userdatasource.Fax,BoDataType.dt_SHORT_TEXT, 20);
				form.UserDatasources.Add(Userdatasource.Email,BoDataType.dt_SHORT_TEXT, 100);
				form.UserDatasources.Add(Userdatasource.Website,BoDataType.dt_SHORT_TEXT, 100);
				form.UserDatasources.Add(Userdatasource.ShippingType,BoDataType.dt_LONG_NUMBER);
				form.UserDatasources.Add(Userdatasource.Project,BoDataType.dt_SHORT_TEXT, 8);
				form.UserDatasources.Add(Userdatasource.SalesEmployee,BoDataType.dt_SHORT_NUMBER);
				form.UserDatasources.Add(Userdatasource.Language,BoDataType.dt_SHORT_NUMBER);
				form.UserDatasources.Add(Userdatasource.ContactId,BoDataType.dt_SHORT_TEXT, 50);
				form.UserDatasources.Add(Userdatasource.ContactPhone1,BoDataType.dt_SHORT_TEXT, 20);
				form.UserDatasources.Add(Userdatasource.ContactPhone2,BoDataType.dt_SHORT_TEXT, 20);
				form.UserDatasources.Add(Userdatasource.ContactEmail,BoDataType.dt_SHORT_TEXT, 100);
				form.UserDatasources.Add(Userdatasource.ContactFax,BoDataType.dt_SHORT_TEXT, 20);
				form.UserDatasources.Add(Userdatasource.ContactMobil, BoDataType.dt_SHORT_TEXT, 50);
				form.UserDatasources.Add(Userdatasource.ContactTitle,BoDataType.dt_SHORT_TEXT, 10);
				form.UserDatasources.Add(Userdatasource.ContactPosition,BoDataType.dt_SHORT_TEXT, 90);
				form.UserDatasources.Add(Userdatasource.AddressStreet,BoDataType.dt_SHORT_TEXT, 100);
				form.UserDatasources.Add(Userdatasource.PriceListCustomer,BoDataType.dt_LONG_NUMBER);
				form.UserDatasources.Add(Userdatasource.TotalDiscount,BoDataType.dt_PERCENT);
				form.UserDatasources.Add(Userdatasource.CreditLimit, BoDataType.dt_SUM);

				form.DBDatasources.Add("@BOY_23_QCCBF");

				#endregion userdatasource defintion

				#region std items

				// These datasources get no bound item below; their values are read in
				// QuickAddBusinessPartner and ApplyAdditionalData.
				form.UserDatasources.Add(Userdatasource.UseAdditionalData, BoDataType.dt_SHORT_TEXT, 1);
				form.UserDatasources.Add(Userdatasource.TaxTypeCustomer, BoDataType.dt_SHORT_TEXT, 1);
				form.UserDatasources.Add(Userdatasource.TaxGroupCustomer, BoDataType.dt_SHORT_TEXT, 8);
				form.UserDatasources.Add(Userdatasource.TaxTypeSupplier, BoDataType.dt_SHORT_TEXT, 1);
				form.UserDatasources.Add(Userdatasource.TaxGroupSupplier, BoDataType.dt_SHORT_TEXT, 8);
				form.UserDatasources.Add(Userdatasource.PriceListSupplier,BoDataType.dt_LONG_NUMBER);
				form.UserDatasources.Add(Userdatasource.InterestOnArrears,BoDataType.dt_PERCENT);
				form.UserDatasources.Add(Userdatasource.CommitmentLimit,BoDataType.dt_SUM);
				form.UserDatasources.Add(Userdatasource.BankCountryCode,BoDataType.dt_SHORT_TEXT, 3);
				form.UserDatasources.Add(Userdatasource.BankCode,BoDataType.dt_SHORT_TEXT, 30);
				form.UserDatasources.Add(Userdatasource.BankAccount,BoDataType.dt_SHORT_TEXT, 50);
				// Set by OpenForm on each open; the Add branch of EventItem reads it back.
				form.UserDatasources.Add(Userdatasource.ParentFormUid,BoDataType.dt_SHORT_TEXT, 20);

				#endregion

				B1StaticText staticItemCode = form.StaticTexts.Add(StaticText.Code, SboTranslation.Code, 100);
				B1StaticText staticItemName = form.StaticTexts.Add(StaticText.Name, SboTranslation.Name, 100);

				B1EditText code = form.EditTexts.Add(EditText.Code, SboTranslation.Code, Userdatasource.Code, 80);
				B1EditText name = form.EditTexts.Add(EditText.Name, SboTranslation.Name, Userdatasource.Name, 150);
				B1ComboBox type = form.ComboBoxes.Add(ComboBox.Type, true, Userdatasource.Type, 69);

				// no visible edittext
				form.EditTexts.Add(EditText.Address, string.Empty, Userdatasource.Address, 150);
				form.EditTexts.Add(EditText.AddressZipCode, string.Empty, Userdatasource.ZipCode, 150);
				form.EditTexts.Add(EditText.AddressCity, string.Empty, Userdatasource.City, 150);
				form.EditTexts.Add(EditText.FederalTaxId, string.Empty, Userdatasource.FederalTaxId, 150);
				form.EditTexts.Add(EditText.Phone, string.Empty, Userdatasource.Phone, 150);
				form.EditTexts.Add(EditText.Phone2, string.Empty, Userdatasource.Phone2, 150);
				form.EditTexts.Add(EditText.Mobile, string.Empty, Userdatasource.Mobile, 150);
				form.EditTexts.Add(EditText.Fax, string.Empty, Userdatasource.Fax, 150);
				form.EditTexts.Add(EditText.Email, string.Empty, Userdatasource.Email, 150);
				form.EditTexts.Add(EditText.Website, string.Empty, Userdatasource.Website, 150);
				form.EditTexts.Add(EditText.ContactId, string.Empty, Userdatasource.ContactId, 150);
				form.EditTexts.Add(EditText.ContactPhone, string.Empty, Userdatasource.ContactPhone1, 150);
				form.EditTexts.Add(EditText.ContactPhone2, string.Empty, Userdatasource.ContactPhone2, 150);
				form.EditTexts.Add(EditText.ContactMobil, string.Empty, Userdatasource.ContactMobil, 150);
				form.EditTexts.Add(EditText.ContactFax, string.Empty, Userdatasource.ContactFax, 150);
				form.EditTexts.Add(EditText.ContactEmail, string.Empty, Userdatasource.ContactEmail, 150);
				form.EditTexts.Add(EditText.ContactTitle, string.Empty, Userdatasource.ContactTitle, 150);
				form.EditTexts.Add(EditText.ContactPosition, string.Empty, Userdatasource.ContactPosition, 150);
				form.EditTexts.Add(EditText.AddressStreet, string.Empty, Userdatasource.AddressStreet, 150);
				
				//Additional data
				form.EditTexts.Add(EditText.PaymentTotalDiscount, string.Empty, Userdatasource.TotalDiscount, 150);
				form.EditTexts.Add(EditText.PaymentCreditLimit, string.Empty, Userdatasource.CreditLimit, 150);
				form.ComboBoxes.Add(ComboBox.Group, true, Userdatasource.Group, 150);
				form.ComboBoxes.Add(ComboBox.AddressCountry, true, Userdatasource.Country, 150);
				form.ComboBoxes.Add(ComboBox.AddressState, true, Userdatasource.State, 150);
				form.ComboBoxes.Add(ComboBox.Currency, true, Userdatasource.Currency, 150);
				form.ComboBoxes.Add(ComboBox.ShippingType, true, Userdatasource.ShippingType, 150);
				form.ComboBoxes.Add(ComboBox.Project, true, Userdatasource.Project, 150);
				form.ComboBoxes.Add(ComboBox.SalesEmployee, true, Userdatasource.SalesEmployee, 150);
				form.ComboBoxes.Add(ComboBox.Language, true, Userdatasource.Language, 150);
				// Bound to the customer price list datasource; the supplier one has no item.
				form.ComboBoxes.Add(ComboBox.PaymentPriceList, true, Userdatasource.PriceListCustomer, 150);
				B1StaticText staticExpand1 = form.StaticTexts.Add(StaticText.ExpandWidth1, string.Empty);
				B1StaticText staticExpand2 = form.StaticTexts.Add(StaticText.ExpandWidth2, string.Empty);
				B1ComboBox paymentTerms = form.ComboBoxes.Add(ComboBox.PaymentTerms, true, Userdatasource.PaymentTerms, 150);
				// The linked button opens the selected payment terms record.
				B1LinkedButton paymentTermsLB = form.LinkedButtons.Add(LinkedButton.PaymentTerms, paymentTerms.UniqueID, BoLinkedObject.lf_PaymentTermsTypes);
				form.Buttons.AddOk(Button.Add, SboTranslation.Add);
				form.Buttons.AddCancel();

				// Code and name labels anchor the top rows; configured fields are stacked below
				// the name label.
				staticItemCode.Move(10, 10);
				staticItemName.PlaceBelow(staticItemCode);
				code.PlaceRightTo(staticItemCode);
				type.PlaceRightTo(code, 1);
				name.PlaceRightTo(staticItemName);
				// Both anchors are invisible text at x 300 and x 600; the first one starts the
				// second field column.
				staticExpand1.Move(300, -5);
				staticExpand2.Move(600, -5);
				// Must run before AddCustomizedFields, because it creates the "L" labels that
				// PlaceBpItems looks up.
				PlaceUnusedFieldsAndAddStatictexts(form);
				// BP-Payment-Terms Linked ItemPress
				paymentTerms.LinkToLinkButton(paymentTermsLB);
				// Code, type and name come first in tab order; configured fields continue from 20.
				form.SetTabOrder(code, type, name);
				// statics linked
				staticItemCode.LinkTo(code);
				staticItemName.LinkTo(name);

				// Only OK mode is supported; the form is never used to find or update records.
				form.SupportedModes = BoAutoFormMode.afm_Ok;
				form.ActiveItem = EditText.Code;

				// Places the configured fields under the name label and creates the UDF items.
				AddCustomizedFields(form, form.StaticTexts[StaticText.Name]);
				SetDefaultHeightAndWidth(form);
				form.AddSupportForHebrewLanguage();
				// After saving, later opens take the cached branch as long as CheckXmlFile returns
				// true, so none of this building code runs then.
				form.SaveToXML(CacheController.GetPath(FormType));
				CacheController.UpdateDatabaseXmlHash(FormType);
			}

			return form;
		}

		/// <summary>
		/// Grows the form and moves both buttons down by the space the configured fields need.
		/// </summary>
		private static void SetDefaultHeightAndWidth(B1Form f)
		{
			// Only the count matters here, so the list is not sorted; Position 999 fields take no
			// row.
			List<BusinessPartnerField> businessPartnerFields = BusinessPartnerFieldsController.GetBpFields().Where(bpField => !(bpField.Position == 999)).ToList();

			int formExpandedHeight = 0;
			int formExpandedWidth = 0;

			// 15 is the height of one default userdatasource
			if (businessPartnerFields.Count <= 16)
			{
				// Each field adds 15; e.g. 10 fields add 150 to the height.
				formExpandedHeight += businessPartnerFields.Sum(bpField => 15);
			}
			else
			{
				// 240 is 16 rows of 15, the most one column holds in AddCustomizedFields.
				formExpandedHeight += 240;
			}

			if (businessPartnerFields.Count > 16)
			{
				// More than 16 fields need the second column, e.g. 20 fields add 240 in height and
				// 300 in width.
				formExpandedWidth += 300;
			}

			f.Buttons[Button.Add].Move(0, formExpandedHeight);
			// CANCEL BUTTON
			f.Buttons["2"].Move(0, formExpandedHeight);
			f.Width += formExpandedWidth;
			f.Height += formExpandedHeight;
		}

		/// <summary>
		/// Moves every item named by a BP field, used or not, off the visible area and gives it a
		/// label, so PlaceBpItems can pull the used ones back.
		/// </summary>
		private static void PlaceUnusedFieldsAndAddStatictexts(B1Form f)
		{
			List<BusinessPartnerField> businessPartnerFields = BusinessPartnerFieldsController.GetBpFields();
			businessPartnerFields.Sort();

			// Fields with Position 999 are included here; they keep this off-screen place because
			// AddCustomizedFields never places them.
			foreach (BusinessPartnerField businessPartnerField in businessPartnerFields.Where(bpField => !String.IsNullOrEmpty(bpField.ItemUid)))
			{
				// The ItemUid has to name an item created in DesignForm.
				B1Item item = f.Items[businessPartnerField.ItemUid];
				switch (item.Type)
				{
					case BoFormItemTypes.it_EDIT:
						// The raw item is wrapped as an edit text or combo box to set its tab
						// order; 999 puts it after all visible items.
						B1EditText edittext = new B1EditText(item.InnerItem, item.InnerForm);
						edittext.TabOrder = 999;
						break;
					case BoFormItemTypes.it_COMBO_BOX:
						B1ComboBox cbx = new B1ComboBox(item.InnerItem, item.InnerForm);
						cbx.TabOrder = 999;
						break;
				}

				item.Move(-200, 0);
				// places unused field out of the visible zone
				// unused fields must exist in order to have mapped data
				B1StaticText statictext = f.StaticTexts.Add(businessPartnerField.ItemUid + "L", businessPartnerField.Name, 100);
				statictext.Move(-200, 0);
			}
		}

		/// <summary>
		/// Stacks the configured fields in sorted order, one row each below the previous, starting
		/// under the name label, with tab order from 20.
		/// </summary>
		private static void AddCustomizedFields(B1Form f, B1StaticText staticName)
		{
			List<BusinessPartnerField> businessPartnerFields = BusinessPartnerFieldsController.GetBpFields();
			businessPartnerFields.Sort();

			B1Item placeBelow = staticName;
			int udfNumber = 0;
			// position in right form part
			int expandedPosition = 0;
			int tabOrder = 20;
			// Position 999 fields are skipped, and fields with neither an item UID nor a UDF take
			// no row.
			foreach (BusinessPartnerField businessPartnerField in businessPartnerFields.Where(bpField => bpField.Position != 999))
			{
				// After 16 rows placement restarts below the x 300 anchor; this switch happens
				// once, so fields beyond 32 keep growing the second column.
				if (expandedPosition == 16)
				{
					placeBelow = f.StaticTexts["BOY_23_81"];
				}

				if (!String.IsNullOrEmpty(businessPartnerField.ItemUid))
				{
					// Named field exist
					placeBelow = PlaceBpItems(f, businessPartnerField, placeBelow, tabOrder);
					// The returned label becomes the anchor for the next row.
					expandedPosition++;
					tabOrder++;
				}
				else if (!String.IsNullOrEmpty(businessPartnerField.Udf))
				{
					// Field is an udf
					placeBelow = AddAndPlaceUdfItems(businessPartnerField, f, placeBelow, udfNumber, tabOrder);
					// The UDF number advances only for fields in this branch, which the BOY_U{n}
					// lookups in other methods count on.
					udfNumber++;
					expandedPosition++;
					tabOrder++;
				}
			}
		}



		/// <summary>
		/// Generates a datasource, label and input item for one UDF through XML, then places the
		/// label below the given anchor and the input to its right.
		/// </summary>
		private static B1Item AddAndPlaceUdfItems(BusinessPartnerField businessPartnerField, B1Form f, B1Item placeBelow, int udfNumber, int tabOrder)
		{
			string staticItemUid = $"BOY_U{udfNumber}L";
			string itemUid = $"BOY_U{udfNumber}";
			// Example: udfNumber 2 gives label BOY_U2L, input BOY_U2 and datasource BOY_U2U.
			string userDataSourceUid = $"BOY_U{udfNumber}U";

			UdfHelper.Udf udf = BusinessPartnerFieldsController.GetUdfByAlias(businessPartnerField.Udf);

			XmlGuiGenerator gui = new XmlGuiGenerator();
			// The datasource type from GetBoDataTypeFromUdfType later decides how
			// QuickAddBusinessPartner converts the value.
			XmlUserDatasource userDatasource = new XmlUserDatasource(userDataSourceUid, GetBoDataTypeFromUdfType(udf.UdfType), udf.SizeId);
			XmlStaticText staticText = new XmlStaticText(staticItemUid, businessPartnerField.Name) {Width = 100};

			gui.AddUserDatasource(userDatasource);
			gui.AddItem(staticText);
			var udfValidValues = UdfHelper.GetValidValuesFromUdf(udf.Table, udf.Alias);
			// A UDF with valid values becomes a combo box, any other UDF an edit text;
			// SetValidValuesForUdf uses the same test.
			if (udfValidValues.Count != 0)
			{
				XmlComboBox xmlCbx = new XmlComboBox(itemUid) {DisplayDesc = true, DataBindTable = string.Empty, DatabindAlias = userDataSourceUid, Width = 150, TabOrder = tabOrder, LinkTo = staticItemUid};
				gui.AddItem(xmlCbx);
			}
			else
			{
				XmlEditText xmlEdit = new XmlEditText(itemUid) {Description = udf.Description, DataBindTable = string.Empty, DatabindAlias = userDataSourceUid, Width = 150, TabOrder = tabOrder, LinkTo = staticItemUid};
				gui.AddItem(xmlEdit);
			}

			// The XML items exist on the form only after Apply, so they are looked up and moved
			// afterwards.
			gui.Apply(f.UniqueID);
			B1Item stItem = f.Items[staticItemUid];
			stItem.PlaceBelow(placeBelow);
			B1Item eb = f.Items[itemUid];
			eb.PlaceRightTo(stItem);
			// The label is returned so the next field lines up under it.
			return stItem;
		}

		/// <summary>
		/// Moves the label and item of a named BP field into its row, links them, and sets the tab
		/// order for that row.
		/// </summary>
		private static B1StaticText PlaceBpItems(B1Form f, BusinessPartnerField businessPartnerField, B1Item placeBelow, int tabOrder)
		{
			B1StaticText statictext = f.StaticTexts[businessPartnerField.ItemUid + "L"];
			statictext.PlaceBelow(placeBelow);

			B1Item item = f.Items[businessPartnerField.ItemUid];
			item.PlaceRightTo(statictext);
			statictext.LinkTo(item);
			switch (item.Type)
			{
				case BoFormItemTypes.it_EDIT:
					// The edit text description takes the configured field name; combo boxes keep
					// theirs.
					item.Description = businessPartnerField.Name;
					B1EditText edittext = new B1EditText(item.InnerItem, item.InnerForm);
					edittext.TabOrder = tabOrder;
					break;
				case BoFormItemTypes.it_COMBO_BOX:
					B1ComboBox cbx = new B1ComboBox(item.InnerItem, item.InnerForm);
					cbx.TabOrder = tabOrder;
					break;
			}

			return statictext;
		}

		/// <summary>
		/// Maps UDF types to user datasource types; any type not listed throws, which aborts
		/// designing the form.
		/// </summary>
		private static BoDataType GetBoDataTypeFromUdfType(UdfType udfType)
		{
			BoDataType result;
			switch (udfType)
			{
				case UdfType.AlphaRegular:
				case UdfType.AlphaAddress:
				case UdfType.AlphaPhone:
					result = BoDataType.dt_SHORT_TEXT;
					break;
				case UdfType.AlphaText:
					result = BoDataType.dt_LONG_TEXT;
					break;
				case UdfType.Hour:
					result = BoDataType.dt_SHORT_NUMBER;
					break;
				case UdfType.Date:
					result = BoDataType.dt_DATE;
					break;
				case UdfType.Numeric:
					result = BoDataType.dt_LONG_NUMBER;
					break;
				case UdfType.Price:
					result = BoDataType.dt_PRICE;
					break;
				case UdfType.Measure:
					result = BoDataType.dt_MEASURE;
					break;
				case UdfType.Sum:
					result = BoDataType.dt_SUM;
					break;
				case UdfType.Rate:
					result = BoDataType.dt_RATE;
					break;
				case UdfType.Percentage:
					result = BoDataType.dt_PERCENT;
					break;
				case UdfType.Quantity:
					result = BoDataType.dt_QUANTITY;
					break;
				default:
					// Thrown for UDF types without a datasource type here.
					throw new ArgumentOutOfRangeException(nameof(udfType));
			}

			return result;
		}

		/// <exception cref="System.ArgumentException">form type is invalid</exception>
		private static void SetValidValuesAndDefaultValueGroupCbx(B1Form quickCreateBusinessPartnerForm)
		{
// ReSharper disable once StringLiteralTypo
			string quickCreateBusinessPartnerFormtypeEx = quickCreateBusinessPartnerForm.TypeEx;
			// Only this form has the Group combo and Type datasource used below.
			if (quickCreateBusinessPartnerFormtypeEx.Equals(FormType))
			{
				B1ComboBox cbxGroup = quickCreateBusinessPartnerForm.ComboBoxes[ComboBox.Group];
				UserDatasourceCollection userDatasources = quickCreateBusinessPartnerForm.UserDatasources;
				// A stored type of 1 loads supplier groups; any other value, including customers
				// and leads, loads customer groups.
				if (userDatasources[Userdatasource.Type].ValueAsInteger == 1)
				{
					cbxGroup.Clear();
					cbxGroup.SetValidValues(Common.BpSupplierGroups);
				}
				else
				{
					cbxGroup.Clear();
					cbxGroup.SetValidValues(Common.BpCustomerGroups);
				}

				// The first list entry becomes the group, so the default follows whatever order
				// the group list has.
				userDatasources[Userdatasource.Group].ValueAsInteger = Convert.ToInt32(cbxGroup.ValidValues[0].Value);
			}
			else
			{
				throw new ArgumentException($"Form type '{quickCreateBusinessPartnerFormtypeEx}' not valid for this method.");
			}
		}

		/// <summary>
		/// Convenience overload that reads the card type from the Type datasource, for use after
		/// the user changes it.
		/// </summary>
		private static void SetDefaultValuePaymentTerms(B1Form quickCreateBusinessPartnerForm)
		{
			SetDefaultValuePaymentTerms((BoCardTypes) quickCreateBusinessPartnerForm.UserDatasources[Userdatasource.Type].ValueAsInteger, quickCreateBusinessPartnerForm);
		}

		/// <summary>
		/// Suppliers get the company default vendor payment terms; customers and leads get the
		/// default customer payment terms.
		/// </summary>
		private static void SetDefaultValuePaymentTerms(BoCardTypes defaultCardType, B1Form f)
		{
			AdminInfo adminInfo = SBO.DI.Connection.SboCompany.GetCompanyService().GetAdminInfo();
			string defaultPaymentTermId;
			if (defaultCardType == BoCardTypes.cSupplier)
			{
				defaultPaymentTermId = adminInfo.DefaultVendorPaymentTerms.ToString();
			}
			else
			{
				int defaultCustomerPaymentTerms = adminInfo.DefaultCustomerPaymentTerms;
				defaultPaymentTermId = defaultCustomerPaymentTerms.ToString();
			}

			// Stored as text because the datasource is short text; QuickAddBusinessPartner reads
			// it back as an integer.
			f.UserDatasources[Userdatasource.PaymentTerms].ValueAsString = defaultPaymentTermId;
		}





		/// <summary>
		/// Copies the form's values into the BusinessPartners template, raises the event and
		/// returns the DI Add result, where 0 means success.
		/// </summary>
		private static int QuickAddBusinessPartner(B1Form eventForm)
		{
			BusinessPartners bpTemplate = B1BusinessObjects.BusinessPartners.TemplateObject;
			bpTemplate.CardCode = eventForm.UserDatasources[Userdatasource.Code].ValueAsString;
			bpTemplate.CardType = (BoCardTypes) eventForm.UserDatasources[Userdatasource.Type].ValueAsInteger;
			string name = eventForm.UserDatasources[Userdatasource.Name].ValueAsString;
			bpTemplate.CardName = name;
			bpTemplate.GroupCode = eventForm.UserDatasources[Userdatasource.Group].ValueAsInteger;
			bpTemplate.Phone1 = eventForm.UserDatasources[Userdatasource.Phone].ValueAsString;
			bpTemplate.Phone2 = eventForm.UserDatasources[Userdatasource.Phone2].ValueAsString;
			bpTemplate.Cellular = eventForm.UserDatasources[Userdatasource.Mobile].ValueAsString;
			// ReSharper disable once PossibleInvalidOperationException
			bpTemplate.SalesPersonCode = eventForm.UserDatasources[Userdatasource.SalesEmployee].ValueAsInteger;
			bpTemplate.LanguageCode = eventForm.UserDatasources[Userdatasource.Language].ValueAsInteger;
			bpTemplate.Fax = eventForm.UserDatasources[Userdatasource.Fax].ValueAsString;
			bpTemplate.EmailAddress = eventForm.UserDatasources[Userdatasource.Email].ValueAsString;
			bpTemplate.Website = eventForm.UserDatasources[Userdatasource.Website].ValueAsString;
			// Only one contact person is filled, on the template's current contact line.
			bpTemplate.ContactEmployees.Name = eventForm.UserDatasources[Userdatasource.ContactId].ValueAsString;
			bpTemplate.ContactEmployees.Phone1 = eventForm.UserDatasources[Userdatasource.ContactPhone1].ValueAsString;
			bpTemplate.ContactEmployees.Phone2 = eventForm.UserDatasources[Userdatasource.ContactPhone2].ValueAsString;
			bpTemplate.ContactEmployees.MobilePhone = eventForm.UserDatasources[Userdatasource.ContactMobil].ValueAsString;
			bpTemplate.ContactEmployees.Fax = eventForm.UserDatasources[Userdatasource.ContactFax].ValueAsString;
			bpTemplate.ContactEmployees.E_Mail = eventForm.UserDatasources[Userdatasource.ContactEmail].ValueAsString;
			bpTemplate.ContactEmployees.Title = eventForm.UserDatasources[Userdatasource.ContactTitle].ValueAsString;
			bpTemplate.ContactEmployees.Position = eventForm.UserDatasources[Userdatasource.ContactPosition].ValueAsString;

			#region address definition

			string address = eventForm.UserDatasources[Userdatasource.Address].ValueAsString;
			string street = eventForm.UserDatasources[Userdatasource.AddressStreet].ValueAsString;
			// Example: address "Main 1" with no street becomes street "Main 1" and address name
			// CardName; no address at all makes CardName the address name; both filled are kept as
			// they are.
			if (!string.IsNullOrEmpty(address))
			{
				// System-Address Mapping is already done
				if (string.IsNullOrEmpty(street))
				{
					// single Field mapping
					street = address;
					address = name;
				}
			}
			else
			{
				// No Address
				address = name;
			}

			bpTemplate.Addresses.AddressName = address;
			bpTemplate.Addresses.Street = street;
			bpTemplate.Addresses.City = eventForm.UserDatasources[Userdatasource.City].ValueAsString;
			bpTemplate.Addresses.ZipCode = eventForm.UserDatasources[Userdatasource.ZipCode].ValueAsString;
			bpTemplate.Addresses.Country = eventForm.UserDatasources[Userdatasource.Country].ValueAsString;
			// The first address line is always the bill-to address.
			bpTemplate.Addresses.AddressType = BoAddressType.bo_BillTo; // Always added Bill to Address
			bpTemplate.Addresses.State = eventForm.UserDatasources[Userdatasource.State].ValueAsString;

			// With this setting, the addon creates both a billing address and a shipping address
			
			var configuration = ConfigurationController.GetConfiguration();
			if (configuration.QuickCreateBp.CreateBothBillToAndShipToAddress)
			{
				// Addresses.Add appends a new line and makes it current, so the next values fill a
				// ship-to copy of the bill-to address.
				bpTemplate.Addresses.Add();
				bpTemplate.Addresses.AddressName = address;
				bpTemplate.Addresses.Street = street;
				bpTemplate.Addresses.City = eventForm.UserDatasources[Userdatasource.City].ValueAsString;
				bpTemplate.Addresses.ZipCode = eventForm.UserDatasources[Userdatasource.ZipCode].ValueAsString;
				bpTemplate.Addresses.Country = eventForm.UserDatasources[Userdatasource.Country].ValueAsString;
				bpTemplate.Addresses.AddressType = BoAddressType.bo_ShipTo;
				bpTemplate.Addresses.State = eventForm.UserDatasources[Userdatasource.State].ValueAsString;
			}

			#endregion address definition
			// Payment terms are written even when the additional data flag is off.
			bpTemplate.PayTermsGrpCode = eventForm.UserDatasources[Userdatasource.PaymentTerms].ValueAsInteger;
			bpTemplate.FederalTaxID = eventForm.UserDatasources[Userdatasource.FederalTaxId].ValueAsString;

			#region udf

			// Sorted and filtered as in AddAndPlaceUdfItems, so udfNumber leads to the same
			// BOY_U{n}U datasource that was generated for this UDF.
			List<BusinessPartnerField> bpFields = BusinessPartnerFieldsController.GetBpFields();
			bpFields.Sort();
			int udfNumber = 0;
			foreach (BusinessPartnerField businessPartnerField in bpFields)
			{
				if (!String.IsNullOrEmpty(businessPartnerField.Udf) && businessPartnerField.Position != 999)
				{
					string userdatasourceUid = $"BOY_U{udfNumber}U";
					// Incremented before the empty check so empty UDFs still use up their number
					// and later ones keep their match.
					udfNumber++;
					B1UserDatasource userdatasource = eventForm.UserDatasources[userdatasourceUid];
					// is a udf
					if (!String.IsNullOrEmpty(userdatasource.ValueAsString))
					{
						// DI user field names carry the "U_" prefix in front of the alias.
						SAPbobsCOM.Field udf = bpTemplate.UserFields.Fields.Item("U_" + businessPartnerField.Udf);
						// The datasource type comes from GetBoDataTypeFromUdfType, so e.g. a
						// Percentage UDF is read as a double and a Date UDF as a DateTime.
						switch (userdatasource.DataType)
						{
							case BoDataType.dt_DATE:
								udf.Value = userdatasource.ValueAsDateTime;
								break;
							case BoDataType.dt_SHORT_NUMBER:
							case BoDataType.dt_LONG_NUMBER:
								// ReSharper disable once PossibleInvalidOperationException
								int value = userdatasource.ValueAsInteger;
								udf.Value = value;
								break;
							case BoDataType.dt_PRICE:
							case BoDataType.dt_PERCENT:
							case BoDataType.dt_MEASURE:
							case BoDataType.dt_QUANTITY:
							case BoDataType.dt_RATE:
							case BoDataType.dt_SUM:
								// ReSharper disable once PossibleInvalidOperationException
								double doubleValue = userdatasource.ValueAsDouble;
								udf.Value = doubleValue;
								break;
							default:
								udf.Value = userdatasource.ValueAsString.ToString(CultureInfo.InvariantCulture);
								break;
						}
					}
				}
			}

			#endregion udf
			// additional data
			if (eventForm.UserDatasources[Userdatasource.UseAdditionalData].ValueAsString == "Y")
			{
				ApplyAdditionalData(bpTemplate, eventForm);
			}

			// Raised before Add so subscribers can still change the template.
			NotifyQuickCreateBusinessPartner(eventForm, bpTemplate);
			return bpTemplate.Add();
		}

		/// <summary>
		/// Copies optional extras onto the partner; zero or empty values are skipped so DI defaults
		/// stay in place.
		/// </summary>
		private static void ApplyAdditionalData(BusinessPartners bp, B1Form eventForm)
		{
			string currency = eventForm.UserDatasources[Userdatasource.Currency].ValueAsString;
			// ReSharper disable once PossibleInvalidOperationException
			int shippingType = eventForm.UserDatasources[Userdatasource.ShippingType].ValueAsInteger;
			string project = eventForm.UserDatasources[Userdatasource.Project].ValueAsString;
			double interestOnArrears = eventForm.UserDatasources[Userdatasource.InterestOnArrears].ValueAsDouble;
			
			double totalDiscount = eventForm.UserDatasources[Userdatasource.TotalDiscount].ValueAsDouble;
			double creditLimit = eventForm.UserDatasources[Userdatasource.CreditLimit].ValueAsDouble;
			double commitmentLimit = eventForm.UserDatasources[Userdatasource.CommitmentLimit].ValueAsDouble;
			string bankCountryCode = eventForm.UserDatasources[Userdatasource.BankCountryCode].ValueAsString;
			string bankCode = eventForm.UserDatasources[Userdatasource.BankCode].ValueAsString;
			string bankAccount = eventForm.UserDatasources[Userdatasource.BankAccount].ValueAsString;
			string taxType;
			string taxGroup;
			// ReSharper disable once PossibleInvalidOperationException
			int priceListResultId;
			// Suppliers read the supplier tax and price list datasources; customers and leads read
			// the customer ones.
			if (bp.CardType == BoCardTypes.cSupplier)
			{
				// Supplier
				taxType = eventForm.UserDatasources[Userdatasource.TaxTypeSupplier].ValueAsString;
				taxGroup = eventForm.UserDatasources[Userdatasource.TaxGroupSupplier].ValueAsString;
				// ReSharper disable once PossibleInvalidOperationException
				priceListResultId = eventForm.UserDatasources[Userdatasource.PriceListSupplier].ValueAsInteger;
			}
			else
			{
				// Customer or Lead
				taxType = eventForm.UserDatasources[Userdatasource.TaxTypeCustomer].ValueAsString;
				taxGroup = eventForm.UserDatasources[Userdatasource.TaxGroupCustomer].ValueAsString;
				// ReSharper disable once PossibleInvalidOperationException
				priceListResultId = eventForm.UserDatasources[Userdatasource.PriceListCustomer].ValueAsInteger;
			}

			if (!string.IsNullOrEmpty(currency))
			{
				bp.Currency = currency;
			}

			// 0 is the blank entry added in OpenForm and means no shipping type.
			if (shippingType != 0)
			{
				bp.ShippingType = shippingType;
			}

			if (!string.IsNullOrEmpty(project))
			{
				bp.ProjectCode = project;
			}

			if (interestOnArrears != 0)
			{
				bp.IntrestRatePercent = interestOnArrears;
			}

			if (totalDiscount != 0)
			{
				bp.DiscountPercent = totalDiscount;
			}

			if (creditLimit != 0)
			{
				bp.CreditLimit = creditLimit;
			}

			if (commitmentLimit != 0)
			{
				bp.MaxCommitment = commitmentLimit;
			}

			// The house bank is set only when country, bank code and account are all filled; a
			// partial entry is ignored.
			if (!string.IsNullOrEmpty(bankCountryCode) && !string.IsNullOrEmpty(bankCode) && !string.IsNullOrEmpty(bankAccount))
			{
				bp.HouseBankCountry = bankCountryCode;
				bp.HouseBank = bankCode;
				bp.HouseBankAccount = bankAccount;
			}

			if (!string.IsNullOrEmpty(taxType))
			{
				// Y sets the partner to liable, N and E set it to exempted, and any other text
				// leaves the VAT status unchanged.
				switch (taxType)
				{
					case "Y":
						bp.VatLiable = BoVatStatus.vLiable;
						break;
					case "N":
						bp.VatLiable = BoVatStatus.vExempted;
						break;
					case "E":
						bp.VatLiable = BoVatStatus.vExempted;
						break;
					default:
						break;
				}
			}

			if (!string.IsNullOrEmpty(taxGroup))
			{
				bp.VatGroup = taxGroup;
			}

			// 0 is the blank price list entry added in OpenForm.
			if (priceListResultId != 0)
			{
				bp.PriceListNum = priceListResultId;
			}
		}

		/// <summary>
		/// Writes the new code into the form that opened this one, choosing the target field by its
		/// form type; a null parent or an unlisted type does nothing.
		/// </summary>
		private static void UpdateParentFormAfterQuickCreateBusinessPartnerAdd(B1Form parentForm, string addedBpCode)
		{
			if (parentForm != null)
			{
				// ReSharper disable once StringLiteralTypo
				if (parentForm.TypeEx.Equals("134"))
				{
					// Find-Modus
					parentForm.SwitchToFind();
					// With the code in find mode, clicking button "1" runs the search and opens
					// the new record.
					parentForm.EditTexts["5"].Value = addedBpCode;
					// triggers click of the find button (magnifier)
					parentForm.Buttons["1"].Click();
					parentForm.Select();
				}
				else if (SBO.ID.FormType.IsSalesOrPurchaseDocument(parentForm.TypeEx))
				{
					// Document forms go to add mode, get the code in item "4" and focus item "54".
					parentForm.SwitchToAdd();
					parentForm.EditTexts["4"].Value = addedBpCode;
					parentForm.Items["54"].Focus();
					parentForm.Select();
				}
				else if (parentForm.TypeEx.Equals("651"))
				{
					// The remaining form types each switch to add mode and receive the code in
					// their own edit text.
					parentForm.SwitchToAdd();
					parentForm.EditTexts["9"].Value = addedBpCode;
					parentForm.Select();
				}
				else if (parentForm.TypeEx.Equals("60110"))
				{
					parentForm.SwitchToAdd();
					parentForm.EditTexts["14"].Value = addedBpCode;
					parentForm.Select();
				}
				else if (parentForm.TypeEx.Equals("60150"))
				{
					parentForm.SwitchToAdd();
					parentForm.EditTexts["48"].Value = addedBpCode;
					parentForm.Select();
				}
				else if (parentForm.TypeEx.Equals("60126"))
				{
					parentForm.SwitchToAdd();
					parentForm.EditTexts["2"].Value = addedBpCode;
					parentForm.Select();
				}
				else if (parentForm.TypeEx.Equals("320"))
				{
					parentForm.SwitchToAdd();
					parentForm.EditTexts["9"].Value = addedBpCode;
					parentForm.Select();
				}
				else if (parentForm.TypeEx.Equals("170"))
				{
					parentForm.SwitchToAdd();
					parentForm.EditTexts["5"].Value = addedBpCode;
					parentForm.Select();
				}
				else if (parentForm.TypeEx.Equals("426"))
				{
					parentForm.SwitchToAdd();
					parentForm.EditTexts["5"].Value = addedBpCode;
					parentForm.Select();
				}
			}
		}

		/// <summary>
		/// Raised by OpenForm once all defaults are set; with no subscriber nothing happens.
		/// </summary>
		private static void NotifyBusinessPartnerFormLoaded(B1Form loadedForm, BoCardTypes defaultCardType)
		{
			FormBusinessPartnerLoadedEvent?.Invoke(loadedForm, defaultCardType);
		}

		#endregion Private
	}
}
