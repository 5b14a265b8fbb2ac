/*
 * Runs a SAP Business One form for building, checking and exporting batches of outgoing bank
 * payments. Menu events open the form, fill default values and route printing. Item events
 * dispatch the buttons, linked buttons and combo box: a payment suggestion queries open supplier
 * invoices for the chosen configuration and due-date range into the lines matrix, while validation
 * and adding are handed to ValidatorController. A successful add, or the re-export button, writes
 * the file through FileController. State is shared through the header and lines data sources bound
 * to the controls, which the matrix loads from and flushes to.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using BankOut.Control;
using BankOut.Model;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DI;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using BoLinkedObject = SAPbouiCOM.BoLinkedObject;

namespace BankOut. View {
	/// <summary>
	/// Adapter that receives every item, menu and form-data event routed to this module and acts
	/// only on those belonging to its own form type.
	/// </summary>
	public class BankOutForm : ModuleFormAdapter {
		/// <summary>
		/// Used as the form type, as the menu UID that opens the form, and as the name of the
		/// cached XML layout, so these three must stay equal.
		/// </summary>
		public const string FormType = "BOY_BANK_UD";

		public BankOutForm( AddonData addonData ) : base( addonData ) { }

		/// <summary>
		/// The base handler runs first; the branches are tested in order and only the first match
		/// runs, so a press is never handled twice.
		/// </summary>
		public override void EventItem( B1ItemEvent pVal , B1Form eventForm ) {
			base.EventItem( pVal , eventForm );

			if( pVal.FormTypeEx == FormType ) {
				// "BOY_17" is the same UID as Button.LavBetalingsforslag, and the press is handled
				// only in add mode and before the platform acts.
				if( pVal.IsItemPressed("BOY_17",BoFormMode.fm_ADD_MODE , EventState.Before )) {
					CreatePaymentSuggestion( pVal , eventForm );
				} else if( pVal.IsItemPressed( Button.Valider , EventState.Before ) ) {
					// Checks the lines against the invoice and payment totals without saving
					// anything.
					ValidatorController.ValidateData( pVal , eventForm , eventForm.Matrixes[ Matrix.Linier.Uid ] ,
						eventForm.EditTexts[ EditText.FakturaTotal ] , eventForm.EditTexts[ EditText.BetalingTotal ] );
				} else if( pVal.IsItemPressed( Button.Udlæs , EventState.Before ) ) {
					// OpenForm enables this button only in OK mode, so re-export works only on a
					// document that is already stored.
					RewriteFile( eventForm );
				} else if( pVal.IsColumnLinkedButtonPressed( Matrix.Linier.Uid , Matrix.Linier.Columns.Faktura ) ) {
					// The invoice column is bound with no linked object type, so the link is
					// opened here by hand.
					OpenApInvoiceFromLinkedButton( pVal , eventForm );
				} else if( pVal.IsItemPressed( LinkedButton.Config ) ) {
					ConfigurationForm.OpenForm( eventForm.ComboBoxes[ ComboBox.Konfiguration ].SelectedValue );
				} else if( pVal.IsComboSelect( ComboBox.Konfiguration ) ) {
					ChooseNewConfiguration( eventForm );
				} else if( pVal.IsColumnLinkedButtonPressed( Matrix.Linier.Uid , Matrix.Linier.Columns.RefBetaling ) ) {
					OpenBankRefFromLinkedButton( pVal , eventForm );
				} else if( pVal.IsDoubleClick( Matrix.Linier.Uid, EventState.Before ) && pVal.ColUID == Matrix.Linier.Columns.LavBetaling && pVal.Row == 0 && pVal.IsFormModeAdd ) {
					SelectAllNone ( pVal , eventForm );
				} else if( pVal.IsItemPressed( "1" , BoFormMode.fm_ADD_MODE , EventState.Before ) ) {
					ValidatorController.ValidateAndAddPayments( pVal , eventForm , eventForm.EditTexts[ EditText.Bankkonto ].GetDataSourceValueAsString () ,
						eventForm.Matrixes[ Matrix.Linier.Uid ] , eventForm.EditTexts[ EditText.FakturaTotal ] ,
						eventForm.EditTexts[ EditText.BetalingTotal ] );
				}
			}
		}




		/// <summary>
		/// Also receives menu events for other forms, so the cases below check the form type where
		/// it matters.
		/// </summary>
		public override void EventMenu( B1MenuEvent pVal , B1Form eventForm ) {
			base.EventMenu( pVal , eventForm );
			// Called on every menu event, ahead of the switch, with the UID of the from-date
			// field.
			pVal.SetupAutoNumberControl( eventForm , FormType , "BOY_13"  );

			switch( pVal.MenuUID ) {
				case FormType:
					// Opens the form before the platform handles the menu, so only this module's
					// layout is shown.
					if( pVal.BeforeAction ) {
						OpenForm();
					}
					break;

				case "519":
				case "520":
					// Print handling is taken over only when the active form is this one; other
					// forms keep the default behaviour.
					if( pVal.BeforeAction && eventForm.TypeEx == FormType ) {
						Print( pVal , eventForm );
					}
					break;

				case "1282":
					// Runs after the menu action has finished, so the defaults land on the freshly
					// reset form.
					if( !pVal.BeforeAction && eventForm.TypeEx == FormType ) {
						ShowDefaultData( eventForm );
					}
					break;
			}
		}

		/// <summary>
		/// Collects the header fields as displayed strings, plus every row of the lines data
		/// source, into a PrintData and passes it to PrintController.
		/// </summary>
		private static void Print( B1MenuEvent pVal , B1Form eventForm ) {
			// Stops the platform's own handling of the menu, so only this custom print runs.
			pVal.BubbleEvent = false;

			string Nr = eventForm.EditTexts[ EditText.Nummer ].String;
			// The configuration value is read from the configuration combo box.
			string selectedConfiguration = eventForm.ComboBoxes[ ComboBox.Konfiguration ].SelectedValue;
			string Bankkonto = eventForm.EditTexts[ EditText.Bankkonto ].String;
			string Udlæsningsdato = eventForm.EditTexts[ EditText.Udlæsningsdato ].String;
			string Kommentar = eventForm.EditTexts[ EditText.Kommentar ].String;

			double FakturaTotal = eventForm.EditTexts[ EditText.FakturaTotal ].ValueAsDouble;
			double BetalingTotal = eventForm.EditTexts[ EditText.BetalingTotal ].ValueAsDouble;

			List< PrintDateLine > lines = new List< PrintDateLine > ();

			B1DBDatasource detailsDataSource = eventForm.DBDatasources[ "@BOY_BANK_UD_LINES" ];
			// Reads the lines data source rather than the matrix, so it prints every stored row
			// whether or not it is marked for payment.
			for( int i = 0 ; i < detailsDataSource.Size ; i++ ) {
				string Linie = detailsDataSource.GetValueAsString( "U_BOY_LNR" , i );
				int Faktura = detailsDataSource.GetValueAsInteger( "U_BOY_FAK" , i );
				string Leverandørnummer = detailsDataSource.GetValueAsString( "U_BOY_SUPP" , i );
				string Leverandør = detailsDataSource.GetValueAsString( "U_BOY_SUNA" , i );
				double Kontosaldo = detailsDataSource.GetValueAsDouble( "U_BOY_KONT" , i );
				DateTime Bogføringsdato = detailsDataSource.GetValueAsDateTime( "U_BOY_DODA" , i );
				DateTime Forfaldsdato = detailsDataSource.GetValueAsDateTime( "U_BOY_DUDA" , i );
				DateTime Bilagsdato = detailsDataSource.GetValueAsDateTime( "U_BOY_TADA" , i );
				string BetalingsReference = detailsDataSource.GetValueAsString( "U_BOY_PARE" , i );
				double FakturaBeløb = detailsDataSource.GetValueAsDouble( "U_BOY_AMOU" , i );
				double BetalingsBeløb = detailsDataSource.GetValueAsDouble( "U_BOY_BEAM" , i );
				int RefBetaling = detailsDataSource.GetValueAsInteger( "U_BOY_REFB" , i );
				int RefJournal = detailsDataSource.GetValueAsInteger( "U_BOY_REFJ" , i );

				lines.Add( new PrintDateLine( Linie , Faktura , Leverandørnummer , Leverandør , Kontosaldo , Bogføringsdato ,
					Forfaldsdato , Bilagsdato , BetalingsReference , FakturaBeløb , BetalingsBeløb , RefBetaling , RefJournal ) );
			}

			PrintData data = new PrintData( Nr , selectedConfiguration , Udlæsningsdato , Bankkonto , Kommentar , FakturaTotal ,
				BetalingTotal , lines );
			PrintController.Print( data );
		}

		/// <summary>
		/// After a successful add of this form type, writes the bank file for the newly stored
		/// document.
		/// </summary>
		public override void EventFormData( B1FormDataEvent pVal , B1Form eventForm ) {
			base.EventFormData( pVal , eventForm );

			switch( pVal.FormTypeEx ) {
				case FormType:
					if( pVal.IsDataAdd() && pVal.ActionSuccess ) {
						// The number and the combined-amount checkbox are read after the add, so
						// they describe the stored document.
						int Nr = eventForm.EditTexts[ EditText.Nummer ].ValueAsInteger;
						bool udskrivSamletBeløb = eventForm.CheckBoxes[ CheckBox.SamletBeløb ].Checked;
						FileController.UdskrivTilFil( Nr , udskrivSamletBeløb , AddonData.AddonPath );
					}

					break;
			}
		}

		/// <summary>
		/// Builds or loads the form, sets which controls are enabled in each form mode and fills
		/// the defaults.
		/// </summary>
		private static void OpenForm() {
			B1Form form = DesignForm();

			try {
				// The form is frozen during setup, and the finally block unfreezes it even if a
				// step throws.
				form.Freeze();
				// Fills the configuration combo before ShowDefaultData tries to select the default
				// configuration.
				form.ComboBoxes[ ComboBox.Konfiguration ].SetValidValues( ConfigurationController.GetValidValues() );

				// Number, date, bank account and totals are set read-only in every mode, and the
				// next call opens number, date and bank account again for find mode.
				form.MassSetEnabledStatus( BoAutoFormMode.afm_All , false , EditText.Bankkonto , EditText.Udlæsningsdato , EditText.Nummer , EditText.FakturaTotal , EditText.BetalingTotal );
				form.MassSetEnabledStatus( BoAutoFormMode.afm_Find , true , EditText.Bankkonto , EditText.Udlæsningsdato , EditText.Nummer );

				form.MassSetEnabledStatus( BoAutoFormMode.afm_Find , false , Button.LavBetalingsforslag );
				// Re-export is enabled in OK mode and disabled in add mode, so it only acts on
				// stored documents.
				form.MassSetEnabledStatus( BoAutoFormMode.afm_Ok , true , Button.Udlæs );

				// In OK mode the lines, configuration, date range, suggestion and validation
				// controls are disabled, so a stored batch cannot be rebuilt.
				form.MassSetEnabledStatus( BoAutoFormMode.afm_Ok , false , Matrix.Linier.Uid , ComboBox.Konfiguration , Button.LavBetalingsforslag , Button.Valider , EditText.DatoFra , EditText.DatoTil );
				form.MassSetEnabledStatus( BoAutoFormMode.afm_Add , false , Button.Udlæs );

				ShowDefaultData( form );

				form.SetNextAutoNumber( EditText.DatoFra );
			}
			finally {
				form.UnFreeze();
			}
		}

		/// <summary>
		/// Builds the controls in code only when no cached XML layout exists, then saves it as XML.
		/// While that cache exists, changes made in this method do not appear.
		/// </summary>
		private static B1Form DesignForm() {
			B1Form form = B1Form.GetFromXml( FormType );

			if( form == null ) {
				form = new B1Form( "Bank Udlæsning" , FormType , BoFormBorderStyle.fbs_Fixed , 1000 , 550 , FormType , true );
				// The supplier list is restricted by the common business-partner condition named
				// in the call.
				form.ChooseFromLists.Add( ChooseFromList.Leverandør , "2" , false , B1Conditions.CommonConditions.BpOnlySuppliers );
				form.ChooseFromLists.Add( ChooseFromList.Faktura , "18" , false );
				form.AddUniversalLinkButton();

				B1StaticText staticTextNr = form.StaticTexts.Add( StaticText.Nummer , "Nummer" , 100 );
				B1StaticText staticTextDate = form.StaticTexts.Add( StaticText.Udlæsningsdato , "Udlæsningsdato" , 100 );
				B1StaticText staticTextDatoFra = form.StaticTexts.Add( StaticText.DataFra , "Forfaldsdato fra" , 100 );
				B1StaticText staticTextDatoTil = form.StaticTexts.Add( StaticText.DatoTil , "Forfaldsdato til" , 100 );
				B1StaticText staticTextBank = form.StaticTexts.Add( StaticText.Bankkonto , "Bankkonto" , 100 );
				B1StaticText staticTextKonfiguration = form.StaticTexts.Add( StaticText.Konfiguration , "Konfiguration" , 100 );
				B1StaticText staticTextKommentar = form.StaticTexts.Add( StaticText.Kommentar , "Kommentar" );
				B1StaticText staticTextTotal = form.StaticTexts.Add( StaticText.FakturaTotal , "Total" , 100 );
				
				// The checkbox is bound to U_BOY_SAB, and its value is passed to FileController
				// when the file is written.
				B1CheckBox checkBoxLavEtSamletBeløbForEachFp = form.CheckBoxes.Add( CheckBox.SamletBeløb , "Lav ét samlet beløb for hver FP på samme forfaldsdato i fil" , "@BOY_BANK_UD" , "U_BOY_SAB" , 310 );

				// Bound to DocNum, which BrowseBy uses below for record navigation.
				B1EditText editNr = form.EditTexts.Add( EditText.Nummer , "Nummer" , "@BOY_BANK_UD" , "DocNum" );
				// With AffectsFormMode off, editing these header fields does not switch the form
				// into update mode.
				editNr.AffectsFormMode = false;

				B1EditText editTextDato = form.EditTexts.Add( EditText.Udlæsningsdato , "Udlæsningsdato" , "@BOY_BANK_UD" , "U_BOY_DATE" );
				editTextDato.AffectsFormMode = false;

				B1EditText editTextDatoFra = form.EditTexts.Add( EditText.DatoFra , "Dato fra" , "@BOY_BANK_UD" , "U_BOY_DAFR" );
				editTextDatoFra.AffectsFormMode = false;

				B1EditText editTextBankkonto = form.EditTexts.Add( EditText.Bankkonto , "Artskonto" , "@BOY_BANK_UD" , "U_BOY_ACCT" );
				editTextBankkonto.AffectsFormMode = false;

				B1EditText editTextDatoTil = form.EditTexts.Add( EditText.DatoTil , "Dato til" , "@BOY_BANK_UD" , "U_BOY_DATO" );
				editTextDatoTil.AffectsFormMode = false;

				// The comment is a 350 by 50 text area.
				B1EditText editTextKommentar = form.EditTexts.AddTextArea( EditText.Kommentar , "Kommentar" , "@BOY_BANK_UD" , "U_BOY_REMA" , 350, 50, false );

				B1EditText editTextTotal = form.EditTexts.Add( EditText.FakturaTotal , "Faktura total" , "@BOY_BANK_UD" , "U_BOY_TOTA" , 80 );
				editTextTotal.RightJustified = true;
				editTextTotal.AffectsFormMode = false;

				B1EditText editTextBeløb = form.EditTexts.Add( EditText.BetalingTotal , "Betaling total" , "@BOY_BANK_UD" , "U_BOY_BETO" , 80 );
				editTextBeløb.RightJustified = true;
				editTextBeløb.AffectsFormMode = false;

				B1ComboBox comboBoxKonfiguration = form.ComboBoxes.Add( ComboBox.Konfiguration , true , "@BOY_BANK_UD" , "U_BOY_CONF" );
				comboBoxKonfiguration.AffectsFormMode = false;

				B1Button buttonLavBetalingsforslag = form.Buttons.Add( Button.LavBetalingsforslag , "&Lav betalingsforslag" , 100 );
				B1Button buttonValider = form.Buttons.Add( Button.Valider , "&Valider" , 75 );
				B1Button buttonUdlæs = form.Buttons.Add( Button.Udlæs , "&Genudlæs til fil" , 75 );

				// Every column is bound to a field of @BOY_BANK_UD_LINES. Print and
				// CreatePaymentSuggestion read and write the same field names, so a column binding
				// must match those names.
				B1Matrix matrix = form.Matrixes.Add( Matrix.Linier.Uid , 950 , 340 , BoMatrixSelect.ms_Auto );

				matrix.Columns.AddEditText(Matrix.Linier.Columns.Hash, "#", 25, false, true, "@BOY_BANK_UD_LINES", "U_BOY_LNR");
				matrix.Columns.AddCheckBox(Matrix.Linier.Columns.LavBetaling, "Lav betaling", 65, true, true, "@BOY_BANK_UD_LINES", "U_BOY_MPAY");
				// Zero width hides the column, but it still holds the document key that
				// OpenApInvoiceFromLinkedButton reads for the clicked row.
				matrix.Columns.AddEditText(Matrix.Linier.Columns.DocEntry, "DocEntry", 0, false, false, "@BOY_BANK_UD_LINES", "U_BOY_DOCE");
				B1Column columnFaktura = matrix.Columns.AddLinkedButton(Matrix.Linier.Columns.Faktura, "Faktura", 70, false, true, "@BOY_BANK_UD_LINES", "U_BOY_FAK", BoLinkedObject.lf_None);
				columnFaktura.SetChooseFromList(ChooseFromList.Faktura, "DocNum");
				B1Column columnLeverandør = matrix.Columns.AddLinkedButton(Matrix.Linier.Columns.Leverandør, "Leverandør", 100, false, true, "@BOY_BANK_UD_LINES", "U_BOY_SUPP", BoLinkedObject.lf_BusinessPartner);
				columnLeverandør.SetChooseFromList(ChooseFromList.Leverandør, "CardCode");
				matrix.Columns.AddEditText(Matrix.Linier.Columns.Navn, "Leverandør navn", 150, false, true, "@BOY_BANK_UD_LINES", "U_BOY_SUNA");
				B1Column columnKontosaldo = matrix.Columns.AddEditText(Matrix.Linier.Columns.Kontosaldo, "Kontosaldo", 100, false, true, "@BOY_BANK_UD_LINES", "U_BOY_KONT");
				columnKontosaldo.RightJustified = true;
				matrix.Columns.AddEditText(Matrix.Linier.Columns.Bogføringsdato, "Bogføringsdato", 80, true, true, "@BOY_BANK_UD_LINES", "U_BOY_DODA");
				matrix.Columns.AddEditText(Matrix.Linier.Columns.Forfaldsdato, "Forfaldsdato", 70, true, true, "@BOY_BANK_UD_LINES", "U_BOY_DUDA");
				matrix.Columns.AddEditText(Matrix.Linier.Columns.Bilagsdato, "Bilagsdato", 60, true, true, "@BOY_BANK_UD_LINES", "U_BOY_TADA");
				// Its valid values are not set here; SetBankFormatValues fills them from the
				// selected configuration's bank.
				matrix.Columns.AddComboBox(Matrix.Linier.Columns.BankFormat, "Bank format", 150, true, true, "@BOY_BANK_UD_LINES", "U_BOY_FORM");
				matrix.Columns.AddEditText(Matrix.Linier.Columns.BetalingsReference, "Betalingsreference", 90, true, true, "@BOY_BANK_UD_LINES", "U_BOY_PARE");
				matrix.Columns.AddEditText(Matrix.Linier.Columns.Valuta, "Valuta", 50, false, true, "@BOY_BANK_UD_LINES", "U_BOY_CUR");
				B1Column columnFakturaBeløb = matrix.Columns.AddEditText(Matrix.Linier.Columns.FakturaBeløb, "Faktura beløb", 80, false, true, "@BOY_BANK_UD_LINES", "U_BOY_AMOU");
				columnFakturaBeløb.RightJustified = true;
				B1Column columnBetalingsBeløb = matrix.Columns.AddEditText(Matrix.Linier.Columns.BetalingsBeløb, "Betalingsbeløb", 80, true, true, "@BOY_BANK_UD_LINES", "U_BOY_BEAM");
				columnBetalingsBeløb.RightJustified = true;
				// Also bound with no linked object type; OpenBankRefFromLinkedButton opens the
				// target through a find.
				matrix.Columns.AddLinkedButton(Matrix.Linier.Columns.RefBetaling, "Ref (Betaling)", 75, false, true, "@BOY_BANK_UD_LINES", "U_BOY_REFB", BoLinkedObject.lf_None);
				matrix.Columns.AddLinkedButton(Matrix.Linier.Columns.RefJournal, "Ref (Journal)", 75, false, true, "@BOY_BANK_UD_LINES", "U_BOY_REFJ", BoLinkedObject.lf_JournalPosting);

				B1LinkedButton linkedButtonKonto = form.LinkedButtons.Add( LinkedButton.Bankkonto , EditText.Bankkonto , BoLinkedObject.lf_GLAccounts );
				B1LinkedButton linkedButtonConfig = form.LinkedButtons.Add( LinkedButton.Config , ComboBox.Konfiguration , BoLinkedObject.lf_None );

				// Layout is a chain of relative placements starting from the number label at 5,5.
				// Each control is placed against one placed before it, so moving a control shifts
				// the ones that follow it.
				staticTextNr.Move( 5 , 5 );
				editNr.PlaceRightTo( staticTextNr );
				staticTextDate.PlaceBelow( staticTextNr );
				editTextDato.PlaceRightTo( staticTextDate );
				staticTextKonfiguration.PlaceBelow( staticTextDate );
				comboBoxKonfiguration.PlaceRightTo( staticTextKonfiguration );
				staticTextBank.PlaceRightTo( comboBoxKonfiguration );
				editTextBankkonto.PlaceRightTo( staticTextBank );
				staticTextDatoFra.PlaceBelow( staticTextKonfiguration );
				editTextDatoFra.PlaceRightTo( staticTextDatoFra );
				staticTextDatoTil.PlaceRightTo( editTextDatoFra );
				editTextDatoTil.PlaceRightTo( staticTextDatoTil );
				buttonLavBetalingsforslag.PlaceRightTo( editTextDatoTil , 20 );
				// Placed relative to item "2", with an offset of 650.
				buttonValider.PlaceRightTo( "2" , 650 );
				buttonUdlæs.PlaceRightTo( buttonValider );
				matrix.PlaceBelow( staticTextDatoFra , 20 );
				staticTextKommentar.PlaceBelow( matrix , 10 );
				editTextKommentar.PlaceRightTo( staticTextKommentar );
				staticTextTotal.PlaceRightTo( editTextKommentar , 100 );
				editTextTotal.PlaceRightTo( staticTextTotal );
				editTextBeløb.PlaceRightTo( editTextTotal , 1 );

				editTextBankkonto.LinkToLinkButton( linkedButtonKonto );
				comboBoxKonfiguration.LinkToLinkButton( linkedButtonConfig );
				checkBoxLavEtSamletBeløbForEachFp.PlaceRightTo( editNr);

				staticTextNr.LinkTo( editNr );
				staticTextDate.LinkTo( editTextDato );
				staticTextDatoFra.LinkTo( editTextDatoFra );
				staticTextDatoTil.LinkTo( editTextDatoTil );
				staticTextKonfiguration.LinkTo( comboBoxKonfiguration );
				staticTextBank.LinkTo( editTextBankkonto );
				staticTextKommentar.LinkTo( editTextKommentar );
				// The "Total" label is linked to the payment total field, not to the invoice total
				// beside it.
				staticTextTotal.LinkTo( editTextBeløb );
				form.BrowseBy = EditText.Nummer;
				form.Buttons.AddHelpButton( CheckBox.SamletBeløb , true);
				// Stores the finished layout so the next open takes the XML path.
				form.SaveToXML();
			}
			return form;
		}

		/// <summary>
		/// Sets today's date and zeroes both totals. When a default configuration exists, it also
		/// selects it, shows its bank account and loads its bank formats.
		/// </summary>
		private static void ShowDefaultData( B1Form eventForm ) {
			eventForm.EditTexts[ EditText.Udlæsningsdato ].SetDatasourceValue( DateTime.Today );
			// Update refreshes the control after its data-source value has been set.
			eventForm.EditTexts[ EditText.Udlæsningsdato ].Update();

			eventForm.EditTexts[ EditText.FakturaTotal ].SetDatasourceValue( 0.00 );
			eventForm.EditTexts[ EditText.FakturaTotal ].Update();

			eventForm.EditTexts[ EditText.BetalingTotal ].SetDatasourceValue( 0.00 );
			eventForm.EditTexts[ EditText.BetalingTotal ].Update();

			// default konfiguration!
			if( ConfigurationController.IsThereAnyDefaultConfiguration() ) {
				string defaultKonfiguration = ConfigurationController.GetDefaultConfigurationCode();
				eventForm.ComboBoxes[ ComboBox.Konfiguration ].SetDatasourceValue( defaultKonfiguration );
				VisKonto( eventForm , defaultKonfiguration );

				SetBankFormatValues( eventForm , defaultKonfiguration );
			}
		}

		/// <summary>
		/// Flushes the matrix first so other unsaved edits survive the reload. It then sets the pay
		/// flag on every row to the result of comparing the event's modifier value with 512, true
		/// on a match and false otherwise.
		/// </summary>
		private static void SelectAllNone( B1ItemEvent pVal , B1Form eventForm ) {
			if( eventForm.Matrixes[ Matrix.Linier.Uid ].RowCount > 0 ) {
				eventForm.Matrixes[ Matrix.Linier.Uid ].FlushToDataSource();

				B1DBDatasource detailsDataSource = eventForm.DBDatasources[ "@BOY_BANK_UD_LINES" ];
				for( int i = 0 ; i < detailsDataSource.Size ; i++ ) {
					detailsDataSource.SetValue( "U_BOY_MPAY" , i , ( int )pVal.Modifiers == 512 );
				}
			}
			// Reloads the matrix even when there are no rows, so the display always matches the
			// data source.
			eventForm.Matrixes[ Matrix.Linier.Uid ].LoadFromDataSource();
		}

		/// <summary>
		/// Reads the payment reference of the clicked row, opens menu "2818" and takes the form
		/// that is then active. It switches that form to find mode, enters the reference in item
		/// "3" and presses item "1" to search.
		/// </summary>
		private static void OpenBankRefFromLinkedButton( B1ItemEvent pVal , B1Form eventForm ) {
			B1Matrix matrix = eventForm.Matrixes[ Matrix.Linier.Uid ];
			// Loads the clicked row into the column data sources so the next line reads that row's
			// value.
			matrix.GetLineData( pVal.Row );
			int RefBetaling = matrix.Columns[ Matrix.Linier.Columns.RefBetaling ].GetDataSourceValueAsInteger();
			B1MenuItem.ActivateMenuItem( "2818" );
			// Relies on the menu action making the opened form the active one before this line
			// runs.
			B1Form eventForms = B1Form.ActiveForm;
			eventForms.SwitchToFind();
			eventForms.EditTexts[ "3" ].ValueAsInteger = RefBetaling;
			eventForms.Buttons[ "1" ].Click();
		}

		/// <summary>
		/// Shows the new configuration's bank account and clears the lines and totals, because
		/// those lines were filtered by the old configuration's type. It then loads that
		/// configuration's bank formats.
		/// </summary>
		private static void ChooseNewConfiguration( B1Form eventForm ) {
			string selectedConfiguration = eventForm.ComboBoxes[ ComboBox.Konfiguration ].SelectedValue;
			VisKonto( eventForm , selectedConfiguration );

			eventForm.Matrixes[ Matrix.Linier.Uid ].Clear();
			// Unlike ShowDefaultData, the totals are set without calling Update.
			eventForm.EditTexts[ EditText.FakturaTotal ].SetDatasourceValue( 0.00 );
			eventForm.EditTexts[ EditText.BetalingTotal ].SetDatasourceValue( 0.00 );

			SetBankFormatValues( eventForm , selectedConfiguration );
		}

		private static void OpenApInvoiceFromLinkedButton( B1ItemEvent pVal , B1Form eventForm ) {
			// Takes the key from the hidden DocEntry column of the clicked row, not the displayed
			// invoice number.
			string ID = eventForm.Matrixes[ Matrix.Linier.Uid ].Columns[ Matrix.Linier.Columns.DocEntry ].GetValueAsString( pVal.Row );
			eventForm.ActivateUniversalLinkButton( "18" , ID );
		}

		/// <summary>
		/// An instance method, because it needs AddonData for the output path. It writes the file
		/// again for the current document only after the user confirms.
		/// </summary>
		private void RewriteFile( B1Form eventForm ) {
			bool doIt = Notification.Prompt( "Er du sikker på at du vil udlæse til fil?" );
			if( doIt ) {
				int nr = eventForm.EditTexts[ EditText.Nummer ].ValueAsInteger;
				bool samletBeløb = eventForm.CheckBoxes[ CheckBox.SamletBeløb ].Checked;

				FileController.UdskrivTilFil( nr , samletBeløb , AddonData.AddonPath );
			}
		}

		/// <summary>
		/// Checks the date range and reads the type, date rule and document-date option from the
		/// selected configuration. It queries matching invoices, rebuilds the lines data source row
		/// by row, loads the matrix and sets both totals.
		/// </summary>
		private static void CreatePaymentSuggestion( B1ItemEvent pVal , B1Form eventForm ) {
			string datoFra = eventForm.EditTexts[ EditText.DatoFra ].Value;
			string datoTil = eventForm.EditTexts[ EditText.DatoTil ].Value;

			// Despite its name, "stop" is true when the work should go on. Each missing date
			// reports its own error and cancels the press, so both errors show when both dates are
			// empty.
			bool stop = true;
			if (datoFra == string.Empty)
			{
				pVal.BubbleEvent = false;
				Notification.StatusbarError("Ingen fra dato valgt.");
				stop = false;
			}

			if (datoTil == string.Empty)
			{
				pVal.BubbleEvent = false;
				Notification.StatusbarError("Ingen til dato valgt.");
				stop = false;
			}

			if (!stop) return;

			// Edit-text values of date fields come in yyyyMMdd form; ParseExact throws on any
			// other form.
			DateTime datoFraAsDate = DateTime.ParseExact(datoFra, "yyyyMMdd", CultureInfo.InvariantCulture);
			DateTime datoTilAsDate = DateTime.ParseExact(datoTil, "yyyyMMdd", CultureInfo.InvariantCulture);

			B1CompanyInfo companyInfo = B1CompanyInfo.GetCompanyInfo();

			// find betalingsform på konfigurationen
			string selectedConfiguration = eventForm.ComboBoxes[ ComboBox.Konfiguration ].SelectedValue;
			// Single quotes in the code are doubled by EscapeSqlValue before the value is placed
			// inside the quoted literal.
			string betFSql = "SELECT * FROM [@BOY_BANKOUT_CONFIG] WHERE Code = '" + EscapeSqlValue( selectedConfiguration ) + "'";

			string Type;
			string Dokumentdato;
			DocumentDateOption DueDateOption;

			// The record is closed in the finally block even if reading a field throws.
			IDataLayerRecord r = DataLayer.GetRecord( betFSql );
			try {
				Type = r.GetValueAsString( "U_BOY_TYPE" );
				Dokumentdato = r.GetValueAsString( "U_BOY_DAT" );
				// The stored integer is cast straight to the enum; any value other than Today or
				// AsPostingDate reaches the throw in the switch below.
				DueDateOption = ( DocumentDateOption )r.GetValueAsInteger( "U_BOY_DDATOPT" );
			}
			finally {
				r.Close();
			}

			// Selects open invoices without a payment block and with a payment method set, whose
			// supplier's U_BOY_BAFO contains the configuration type anywhere. For example, type
			// "AB" also matches "XABY".
			string sqlPrefix = "SELECT OPCH.DocCur, OPCH.DocEntry, OPCH.DocNum, OPCH.CardCode, OPCH.CardName, OPCH.DocDate, OPCH.DocDueDate, OPCH.TaxDate, OPCH.PaymentRef, OPCH.DocTotal, OPCH.DocTotalFC, OPCH.PaidToDate, OPCH.PaidFC, OCRD.U_BOY_BAFO, OCRD.Balance " +
				"FROM OPCH JOIN OCRD ON OCRD.CardCode = OPCH.CardCode " +
				"WHERE OPCH.PayBlock = 'N' AND OPCH.DocStatus = 'O' AND OCRD.U_BOY_BAFO LIKE '%" + EscapeSqlValue( Type ) + "%' AND OPCH.PeyMethod IS NOT NULL";

			// Bounds are compared as yyyyMMdd strings and are inclusive at both ends.
			if( datoFra != string.Empty ) {
				sqlPrefix = sqlPrefix + " AND OPCH.DocDueDate >= '" + datoFraAsDate.ToString( "yyyyMMdd" ) + "'";
			}
			if( datoFra != string.Empty ) {
				sqlPrefix = sqlPrefix + " AND OPCH.DocDueDate <= '" + datoTilAsDate.ToString( "yyyyMMdd" ) + "'";
			}

			bool ok = true;
			// Asks for confirmation only when lines already exist; if the user declines, the
			// existing lines are left as they are.
			if( eventForm.Matrixes[ Matrix.Linier.Uid ].RowCount > 0 ) {
				ok = Notification.Prompt( "Skal betalingsforslag genindlæses?" );
			}

			if( ok ) {
				B1DBDatasource detailsDataSource = eventForm.DBDatasources[ "@BOY_BANK_UD_LINES" ];
				// The lines are cleared before the configuration check, so a missing configuration
				// still leaves the matrix data source empty.
				detailsDataSource.Clear();

				if( eventForm.ComboBoxes[ ComboBox.Konfiguration ].SelectedValue != string.Empty ) {
					B1Recordset rs = new B1Recordset( sqlPrefix );
					if( rs.RecordCount > 0 ) {
						double fakturaTotal = 0.00;
						double betalingsTotal = 0.00;

						// c is both the data-source row index and the line number source: the
						// first row, c = 0, gets line number 1.
						int c = 0;
						while( !rs.EoF ) {
							detailsDataSource.InsertRecord();
							detailsDataSource.SetValue( "U_BOY_LNR" , c , c + 1 );
							detailsDataSource.SetValue( "U_BOY_MPAY" , c , "Y" );

							detailsDataSource.SetValue( "U_BOY_DOCE" , c , rs.GetValueAsString( "DocEntry" ) );
							detailsDataSource.SetValue( "U_BOY_FAK" , c , rs.GetValueAsString( "DocNum" ) );
							detailsDataSource.SetValue( "U_BOY_SUPP" , c , rs.GetValueAsString( "CardCode" ) );
							detailsDataSource.SetValue( "U_BOY_SUNA" , c , rs.GetValueAsString( "CardName" ) );

							DateTime dueDate = rs.GetValueAsDateTime( "DocDueDate" );
							// With the "I" rule, a due date that has passed or is now is moved to
							// now and a future one is kept. With any other value, every line gets
							// now. The result is used as both posting and due date.
							if( Dokumentdato == "I" ) {
								if (dueDate <= DateTime.Now) {
									dueDate = DateTime.Now;
								}
							}
							else {
								dueDate = DateTime.Now;
							}

							detailsDataSource.SetValue( "U_BOY_DODA" , c , dueDate );
							detailsDataSource.SetValue( "U_BOY_DUDA" , c , dueDate );

							// The document date is either now or the adjusted due date, depending
							// on the configuration option.
							switch( DueDateOption ) {
								case DocumentDateOption.Today:
									detailsDataSource.SetValue( "U_BOY_TADA" , c , DateTime.Now );
									break;
								case DocumentDateOption.AsPostingDate:
									detailsDataSource.SetValue( "U_BOY_TADA" , c , dueDate );
									break;
								default:
									throw new ArgumentOutOfRangeException();
							}

							detailsDataSource.SetValue( "U_BOY_FORM" , c , rs.GetValueAsString( "U_BOY_BAFO" ) );
							detailsDataSource.SetValue( "U_BOY_PARE" , c , rs.GetValueAsString( "PaymentRef" ) );
							double kontosaldo = rs.GetValueAsDouble( "Balance" );
							detailsDataSource.SetValue( "U_BOY_KONT" , c , kontosaldo );

							double docTotal = rs.GetValueAsDouble( "DocTotal" );
							double docTotalFC = rs.GetValueAsDouble( "DocTotalFC" );
							double paidToDate = rs.GetValueAsDouble( "PaidToDate" );
							double paidFC = rs.GetValueAsDouble( "PaidFC" );
							string docCurrency = rs.GetValueAsString( "DocCur" );

							detailsDataSource.SetValue( "U_BOY_CUR" , c , docCurrency );
							// Invoices in a foreign currency show foreign-currency amounts. For
							// example, DocTotalFC 1000 with PaidFC 250 gives a payment amount of
							// 750.
							if( docCurrency != companyInfo.LocalCurrency ) {
								detailsDataSource.SetValue( "U_BOY_AMOU" , c , docTotalFC );
								detailsDataSource.SetValue( "U_BOY_BEAM" , c , ( docTotalFC - paidFC ) );
							}
							else {
								detailsDataSource.SetValue( "U_BOY_AMOU" , c , docTotal );
								detailsDataSource.SetValue( "U_BOY_BEAM" , c , ( docTotal - paidToDate ) );
							}

							// The totals always add the local-currency fields (DocTotal and
							// PaidToDate), whatever the line's currency.
							fakturaTotal = fakturaTotal + docTotal;
							betalingsTotal = betalingsTotal + ( docTotal - paidToDate );

							c = c + 1;

							// Shows progress as the current count over the record count, such as
							// "3 / 10".
							Notification.StatusbarWarning( "Laver betalingsforslag " + c + " / " + rs.RecordCount );
							rs.MoveNext();
						}

						// The matrix is loaded once after all rows are inserted, not per row.
						eventForm.Matrixes[ Matrix.Linier.Uid ].LoadFromDataSource();

						eventForm.EditTexts[ EditText.FakturaTotal ].SetDatasourceValue( fakturaTotal );
						eventForm.EditTexts[ EditText.BetalingTotal ].SetDatasourceValue( betalingsTotal );
						eventForm.EditTexts[ EditText.FakturaTotal ].Update();
						eventForm.EditTexts[ EditText.BetalingTotal ].Update();
					}
					else {
						Notification.StatusbarError( "Ingen data fundet i valgte periode!" );
					}
				}
				else {
					Notification.StatusbarError( "Ingen konfigurationer valgt eller ingen oprettet!" );
				}
			}
			else {
				Notification.StatusbarWarning( "Indlæsning af betalingsforslag afbrudt!" );
			}
		}

		/// <summary>
		/// Doubles every single quote so the value can sit inside a quoted SQL literal; "a'b"
		/// becomes "a''b". Null is returned unchanged, and concatenating it adds nothing to the
		/// query.
		/// </summary>
		private static string EscapeSqlValue( string value ) {
			return value == null ? null : value.Replace( "'" , "''" );
		}

		/// <summary>
		/// Looks up the configuration's account, writes it into the bank account field and
		/// refreshes the control.
		/// </summary>
		private static void VisKonto( B1Form eventForm , string selectedConfiguration ) {
			string bankkonto = ConfigurationController.GetAccountFromConfiguration( selectedConfiguration );
			eventForm.EditTexts[ EditText.Bankkonto ].SetDatasourceValue( bankkonto );
			eventForm.EditTexts[ EditText.Bankkonto ].Update();
		}

		private static void SetBankFormatValues( B1Form f , string defaultKonfiguration ) {
			// "BOY_50" and "BOY_50p" are the same UIDs as Matrix.Linier.Uid and its BankFormat
			// column.
			B1Column colBanFormapFormat = f.Matrixes[ "BOY_50" ].Columns[ "BOY_50p" ];
			// Old values are cleared first so formats from a previous bank do not remain in the
			// list.
			colBanFormapFormat.ClearValidValues();

			// bank format
			string selectedBank = ConfigurationController.GetBankFromConfiguration( defaultKonfiguration );
			colBanFormapFormat.SetValidValues( BankFormatController.GetBankSubFormatsFromBank( selectedBank ) );
		}

		/// <summary>
		/// UID constants for the form's items. Each value must match the UIDs used in the layout
		/// and in the event checks, including the literal copies above.
		/// </summary>
		private struct Button {
			public const string LavBetalingsforslag = "BOY_17";
			public const string Valider = "BOY_18";
			public const string Udlæs = "BOY_19";
		}

		/// <summary>
		/// Public, unlike the other UID holders.
		/// </summary>
		public struct CheckBox {
			public const string SamletBeløb = "BOY_25";
		}

		private struct ChooseFromList {
			public const string Leverandør = "BOY_20";
			public const string Faktura = "BOY_21";
		}

		private struct ComboBox {
			public const string Konfiguration = "BOY_24";
		}

		private struct EditText {
			public const string Nummer = "BOY_09";
			public const string Udlæsningsdato = "BOY_10";
			public const string Bankkonto = "BOY_11";
			public const string Kommentar = "BOY_12";
			public const string DatoFra = "BOY_13";
			public const string DatoTil = "BOY_14";
			public const string FakturaTotal = "BOY_15";
			public const string BetalingTotal = "BOY_16";
		}

		private struct LinkedButton {
			public const string Bankkonto = "BOY_22";
			public const string Config = "BOY_23";
		}

		/// <summary>
		/// The lines matrix UID and its column UIDs. The column letters are independent of the
		/// order in which DesignForm adds the columns.
		/// </summary>
		private struct Matrix {
			public struct Linier {
				public const string Uid = "BOY_50";

				public struct Columns {
					public const string Hash = "BOY_50a";
					public const string LavBetaling = "BOY_50b";
					public const string DocEntry = "BOY_50c";
					public const string Faktura = "BOY_50d";
					public const string Leverandør = "BOY_50e";
					public const string Kontosaldo = "BOY_50f";
					public const string Navn = "BOY_50g";
					public const string Bogføringsdato = "BOY_50h";
					public const string Forfaldsdato = "BOY_50i";
					public const string Bilagsdato = "BOY_50j";
					public const string BetalingsReference = "BOY_50k";
					public const string FakturaBeløb = "BOY_50l";
					public const string BetalingsBeløb = "BOY_50m";
					public const string RefBetaling = "BOY_50n";
					public const string RefJournal = "BOY_50o";
					public const string BankFormat = "BOY_50p";
					public const string Valuta = "BOY_50q";
				}
			}
		}

		/// <summary>
		/// Label UIDs, each linked in DesignForm to its field.
		/// </summary>
		private struct StaticText {
			public const string Nummer = "BOY_01";
			public const string Udlæsningsdato = "BOY_02";
			public const string Bankkonto = "BOY_03";
			public const string Kommentar = "BOY_04";
			public const string DataFra = "BOY_05";
			public const string DatoTil = "BOY_06";
			public const string Konfiguration = "BOY_07";
			public const string FakturaTotal = "BOY_08";
		}
	}
}
