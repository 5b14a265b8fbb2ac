/*
 * Shows and saves the add-on's settings form for recurring invoices. Choosing the menu entry whose
 * ID equals the form type opens the form, building it in code the first time and saving its layout
 * as XML. The form's seven checkboxes are filled from the @BOY_ABON_CONFIG table. Pressing item
 * "1" while the form is in update mode turns the checkbox values into a Configuration and hands it
 * to ConfigurationController. Among other things, the stored flags decide which template line
 * columns InvoiceTemplateController overwrites on a refresh.
 */
using RecurringInvoices.LRF;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using RecurringInvoices.Controller;
using RecurringInvoices.Model;
using SBO.UI.FormItems;

namespace RecurringInvoices.View
{
	public class ConfigurationForm : ModuleFormAdapter
	{
		public const string FormType = "BOY_ABON_CONFIG";

		public ConfigurationForm(AddonData addonData)
			: base(addonData)
		{        
		}

		///<summary>
		/// Used to treat (*B1Item) events after standard treatment if any
		///</summary>
		///<param name="pVal">the item event parameters</param>
		/// <param name="eventForm">the form that event has has happened for</param>
		public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);

			// AfterAction means the form's own handling of the press has already run. Presses
			// outside update mode are ignored here.
			if (pVal.FormTypeEx == FormType && pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.AfterAction))
			{
				UpdateConfiguration(eventForm);
			}
		}

		/// <summary>
		/// Each checkbox counts as ticked only when its bound data source value is exactly "Y". The
		/// constructor arguments are positional, and alternative invoice date comes before open
		/// document printing, the reverse of the read order. Changing their order would swap
		/// settings without any error.
		/// </summary>
		private static void UpdateConfiguration(B1Form eventForm)
		{
			var openDocument = eventForm.CheckBoxes[Checkbox.OpenDocumentPrinting].GetDataSourceValueAsString() == "Y";
			var alternativeInvoiceDate = eventForm.CheckBoxes[Checkbox.AlternativeInvoiceDate].GetDataSourceValueAsString() == "Y";
			var saveAsDraft = eventForm.CheckBoxes[Checkbox.SaveAsDraft].GetDataSourceValueAsString() == "Y";
			var updateLineDescription = eventForm.CheckBoxes[Checkbox.UpdateLineDescription].GetDataSourceValueAsString() == "Y";
			var updatePriceAndCurrency = eventForm.CheckBoxes[Checkbox.UpdatePriceAndCurrency].GetDataSourceValueAsString() == "Y";
			var updateSalesEmployee = eventForm.CheckBoxes[Checkbox.UpdateSalesEmployee].GetDataSourceValueAsString() == "Y";
			var updateVatGroup = eventForm.CheckBoxes[Checkbox.UpdateVatGroup].GetDataSourceValueAsString() == "Y";
			var configuration = new Configuration(
				alternativeInvoiceDate,
				openDocument,
				saveAsDraft,
				updateLineDescription,
				updatePriceAndCurrency,
				updateSalesEmployee,
				updateVatGroup);
			ConfigurationController.UpdateConfiguration(configuration);
		}

		///<summary>
		/// Used to treat (*B1Menu) events after standard treatment
		///</summary>
		///<param name="pVal">The Menu event.</param>
		/// <param name="eventForm"></param>While receiving event BeforeAction = true this method will be called before the
		///standard treatment from SBO.
		///
		///While receiving event BeforeAction = false this method will be called after the
		///standard treatment from SBO.
		public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
		{
			base.EventMenu(pVal, eventForm);

			switch (pVal.MenuUID)
			{
				case FormType:
					// The form is opened in the before-action phase, so it opens once per menu
					// choice.
					if (pVal.BeforeAction)
					{
						OpenForm();
					}
					break;
			}
		}

		private static void OpenForm()
		{
		    // The returned configuration is discarded. The checkboxes get their values from the
		    // data source query below.
		    ConfigurationController.GetConfiguration();
            B1Form configurationForm = DesignForm();
            configurationForm.AddEnviromentInformationToTitle();
			// Loads the config table into the data source the checkboxes are bound to, which sets
			// their ticked state.
			configurationForm.DBDatasources["@BOY_ABON_CONFIG"].Query();
		}

		private static B1Form DesignForm()
		{
			// A layout saved earlier by SaveToXML is reused. The form is built in code only when
			// GetFromXml returns null, so layout changes below take effect only when no saved XML
			// is found.
			var form = B1Form.GetFromXml(FormType);
			if (form == null)
			{
				form = new B1Form(Translation.RecurringInvoiceConfiguration,
								  FormType,
								  BoFormBorderStyle.fbs_FixedNoTitle,
								  500,
								  150,
								  true);
				form.DBDatasources.Add("@BOY_ABON_CONFIG");

				var openDocumentPrinting = form.CheckBoxes.Add(Checkbox.OpenDocumentPrinting, Translation.OpenDocumentPrintingAfterInvoicing, "@BOY_ABON_CONFIG", "U_BOY_ODP", 200);
				var alternativeInvoiceDate = form.CheckBoxes.Add(Checkbox.AlternativeInvoiceDate, Translation.AlternativeInvoiceData, "@BOY_ABON_CONFIG", "U_BOY_AID", 200);
				var saveAsDraft = form.CheckBoxes.Add(Checkbox.SaveAsDraft, SboTranslation.SaveAsDraft, "@BOY_ABON_CONFIG", "U_BOY_SAD", 200);
				var updateLineDescription = form.CheckBoxes.Add(Checkbox.UpdateLineDescription, Translation.UpdateOptionLineDescription, "@BOY_ABON_CONFIG", "U_BOY_UPDLD", 200);
				var updatePriceAndCurrency = form.CheckBoxes.Add(Checkbox.UpdatePriceAndCurrency, Translation.UpdateOptionPriceAndCurrency, "@BOY_ABON_CONFIG", "U_BOY_UPDPAC", 200);
				var updateSalesEmployee = form.CheckBoxes.Add(Checkbox.UpdateSalesEmployee, Translation.UpdateOptionSalesEmployee, "@BOY_ABON_CONFIG", "U_BOY_UPDSE", 200);
				var updateVatGroup = form.CheckBoxes.Add(Checkbox.UpdateVatGroup, Translation.UpdateOptionVatGroup, "@BOY_ABON_CONFIG", "U_BOY_UPDVG", 200);

				// Two columns: printing, draft and alternative date on the left, and the four
				// update options on the right, starting level with the first checkbox.
				openDocumentPrinting.Move(5, 5);
				saveAsDraft.PlaceBelow(openDocumentPrinting);	
				alternativeInvoiceDate.PlaceBelow(saveAsDraft);
				updateLineDescription.PlaceRightTo(openDocumentPrinting);
				updatePriceAndCurrency.PlaceBelow(updateLineDescription);
				updateSalesEmployee.PlaceBelow(updatePriceAndCurrency);
				updateVatGroup.PlaceBelow(updateSalesEmployee);

				form.AddSupportForHebrewLanguage();
				form.SaveToXML();
			}

			return form;
		}

		private struct Checkbox
		{
			public const string OpenDocumentPrinting = "BOY_1";
			public const string AlternativeInvoiceDate = "BOY_2";
			public const string SaveAsDraft = "BOY_3";
			public const string UpdateLineDescription = "BOY_4";
			public const string UpdatePriceAndCurrency = "BOY_5";
			public const string UpdateSalesEmployee = "BOY_6";
			public const string UpdateVatGroup = "BOY_7";
		}
	}
}
