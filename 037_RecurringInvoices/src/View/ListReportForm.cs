/*
 * Builds and drives a SAP Business One form that collects filters for an invoice list report and
 * hands them to InvoiceListsReportController to produce a PDF. A menu event calls OpenForm, which
 * gets the form from DesignForm and then writes default values. DesignForm loads the stored design
 * by FormType, or builds, lays out and saves a new one when none is found. Item events for this
 * form type send the Ok press to RunReport, the All and None buttons to CheckMonths, and the two
 * choose-from-list fields to ChooseCustomer. All filter state lives in the form's user data
 * sources, written by those handlers and read back by RunReport.
 */
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.UI;
using static SBO.UI.B1Conditions;
using SBO.UI.Events;
using SBO.UI.FormItems;
using RecurringInvoices.Controller;
using RecurringInvoices.Model;
using Notification = SBO.UI.Notification;

namespace RecurringInvoices.View
{
  public class ListReportForm : ModuleFormAdapter
  {
    /// <summary>
    /// Used both to load the stored design in DesignForm and to filter item events in EventItem, so
    /// changing it affects both.
    /// </summary>
    public const string FormType = "BOY_ABON_LISTE";

    /// <summary>
    /// Each data source id is the id of the item bound to it plus a trailing U. For example,
    /// Checkbox.Jan "BOY_14" binds to "BOY_14U".
    /// </summary>
    private struct Userdatasource
    {
      public const string KundeFra = "BOY_9U";
      public const string KundeTil = "BOY_10U";
      public const string FakturaDag = "BOY_11U";
      public const string Liste = "BOY_4U";
      public const string Detaljer = "BOY_5U";
      public const string SorterFakturaDag = "BOY_7U";
      public const string SorterKunde = "BOY_8U";
      public const string Aktiv = "BOY_12U";
      public const string InAktiv = "BOY_13U";
      public const string Jan = "BOY_14U";
      public const string Feb = "BOY_15U";
      public const string Mar = "BOY_16U";
      public const string Apr = "BOY_17U";
      public const string Maj = "BOY_18U";
      public const string Jun = "BOY_19U";
      public const string Jul = "BOY_20U";
      public const string Aug = "BOY_21U";
      public const string Sep = "BOY_22U";
      public const string Okt = "BOY_23U";
      public const string Nov = "BOY_24U";
      public const string Dec = "BOY_25U";
    }

    /// <summary>
    /// Item ids grouped by item kind. EventItem and DesignForm refer to items only through these
    /// constants.
    /// </summary>
    private struct EditText
    {
      public const string KundeFra = "BOY_9";
      public const string KundeTil = "BOY_10";
      public const string FakturaDag = "BOY_11";
    }

    private struct RadioButton
    {
      public const string Liste = "BOY_4";
      public const string Detaljer = "BOY_5";
      public const string SorterFakturaDag = "BOY_7";
      public const string SorterKunde = "BOY_8";
    }

    private struct Label
    {
      public const string Fakturadag = "BOY_1";
      public const string Kunde = "BOY_2";
      public const string Sorter = "BOY_3";
      public const string KundeFra = "BOY_26";
      public const string KundeTil = "BOY_27";
      public const string Måneder = "BOY_31";
      public const string Status = "BOY_32";
      public const string Visning = "BOY_33";
    }

    private struct Checkbox
    {
      public const string Aktiv = "BOY_12";
      public const string InAktiv = "BOY_13";
      public const string Jan = "BOY_14";
      public const string Feb = "BOY_15";
      public const string Mar = "BOY_16";
      public const string Apr = "BOY_17";
      public const string Maj = "BOY_18";
      public const string Jun = "BOY_19";
      public const string Jul = "BOY_20";
      public const string Aug = "BOY_21";
      public const string Sep = "BOY_22";
      public const string Okt = "BOY_23";
      public const string Nov = "BOY_24";
      public const string Dec = "BOY_25";
    }

    private struct Button
    {
      public const string Ok = "BOY_28";
      public const string AllMonths = "BOY_29";
      public const string NoMonths = "BOY_30";
    }

    private struct ChooseFromLists
    {
      public const string KundeFra = "BOY_34";
      public const string KundeTil = "BOY_35";
    }

    public ListReportForm(AddonData addonData) : base(addonData) { }

    /// <summary>
    /// Calls the base handler first, then acts only on events of this form type. The else-if chain
    /// means one event triggers at most one action. The Ok button is matched only in the After
    /// state, so the report runs once the press itself has been handled. The other presses and
    /// choose-from-list events are matched without an explicit state.
    /// </summary>
    public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
    {
      base.EventItem(pVal, eventForm);

      if (pVal.FormTypeEx == FormType)
      {
        if (pVal.IsItemPressed(Button.Ok, EventState.After))
        {
          RunReport(pVal, eventForm);
        }
        else if (pVal.IsItemPressed(Button.AllMonths))
        {
          CheckMonths(eventForm, true);
        }
        else if (pVal.IsItemPressed(Button.NoMonths))
        {
          CheckMonths(eventForm, false);
        }
        else if (pVal.IsChooseFromList(EditText.KundeFra, ChooseFromLists.KundeFra))
        {
          ChooseCustomer(pVal, eventForm, Userdatasource.KundeFra);
        }
        else if (pVal.IsChooseFromList(EditText.KundeTil, ChooseFromLists.KundeTil))
        {
          ChooseCustomer(pVal, eventForm, Userdatasource.KundeTil);
        }
      }
    }

    /// <summary>
    /// Menu events are not filtered by FormTypeEx; the menu UID alone decides. OpenForm runs only
    /// in the before-action pass, so it runs once rather than in both passes.
    /// </summary>
    public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
    {
      base.EventMenu(pVal, eventForm);

      switch (pVal.MenuUID)
      {
        case "BOY_ABON_RAP_LISTE":
          if (pVal.BeforeAction) OpenForm();
          break;
      }
    }

    /// <summary>
    /// Copies the CardCode from row 0 of the chosen objects into the given data source, so only the
    /// first selected row is used. An empty code leaves the field's current value untouched.
    /// </summary>
    private static void ChooseCustomer(B1ItemEvent pVal, B1Form eventForm, string userDatasourceOfCustomer)
    {
      string chosenCustomer = pVal.SelectedObjects.GetValueAsString("CardCode", 0);
      if (chosenCustomer != string.Empty)
        eventForm.UserDatasources[userDatasourceOfCustomer].ValueAsString = chosenCustomer;
    }

    private static void CheckMonths(B1Form eventForm, bool @checked)
    {
      // Freeze and UnFreeze bracket the twelve month writes, and the Aktiv and InAktiv sources are
      // left as they are. Writing "Y" or "N" matches what OpenForm stores.
      eventForm.Freeze();
      eventForm.UserDatasources[Userdatasource.Apr].ValueAsString = @checked ? "Y" : "N";
      eventForm.UserDatasources[Userdatasource.Aug].ValueAsString = @checked ? "Y" : "N";
      eventForm.UserDatasources[Userdatasource.Dec].ValueAsString = @checked ? "Y" : "N";
      eventForm.UserDatasources[Userdatasource.Feb].ValueAsString = @checked ? "Y" : "N";
      eventForm.UserDatasources[Userdatasource.Jan].ValueAsString = @checked ? "Y" : "N";
      eventForm.UserDatasources[Userdatasource.Jul].ValueAsString = @checked ? "Y" : "N";
      eventForm.UserDatasources[Userdatasource.Jun].ValueAsString = @checked ? "Y" : "N";
      eventForm.UserDatasources[Userdatasource.Maj].ValueAsString = @checked ? "Y" : "N";
      eventForm.UserDatasources[Userdatasource.Mar].ValueAsString = @checked ? "Y" : "N";
      eventForm.UserDatasources[Userdatasource.Nov].ValueAsString = @checked ? "Y" : "N";
      eventForm.UserDatasources[Userdatasource.Okt].ValueAsString = @checked ? "Y" : "N";
      eventForm.UserDatasources[Userdatasource.Sep].ValueAsString = @checked ? "Y" : "N";
      eventForm.UnFreeze();
    }

    /// <summary>
    /// Reads every filter from the form, bundles them in ListReportParameters, and lets
    /// InvoiceListsReportController build and show the PDF. Only the two exceptions below are
    /// caught. Each shows a status bar message and sets BubbleEvent to false; any other exception
    /// propagates to the caller.
    /// </summary>
    private static void RunReport(B1ItemEvent pVal, B1Form eventForm)
    {
      try
      {
        // Each display and sort choice is read from only one button of its pair. Detaljer selected
        // means one per page, and SorterFakturaDag selected turns on the group header underline.
        // The partner buttons Liste and SorterKunde are never read.
        bool isOnePerPage = eventForm.OptionBtns[RadioButton.Detaljer].Selected;
        int invoiceDay = eventForm.UserDatasources[Userdatasource.FakturaDag].ValueAsInteger;
        bool showGroupHeaderUnderline = eventForm.OptionBtns[RadioButton.SorterFakturaDag].Selected;
        // The month and status sources hold "Y" or "N", as written by OpenForm and CheckMonths,
        // and are read back through ValueAsBoolean.
        bool showJan = eventForm.UserDatasources[Userdatasource.Jan].ValueAsBoolean;
        bool showFeb = eventForm.UserDatasources[Userdatasource.Feb].ValueAsBoolean;
        bool showMar = eventForm.UserDatasources[Userdatasource.Mar].ValueAsBoolean;
        bool showApr = eventForm.UserDatasources[Userdatasource.Apr].ValueAsBoolean;
        bool showMay = eventForm.UserDatasources[Userdatasource.Maj].ValueAsBoolean;
        bool showJun = eventForm.UserDatasources[Userdatasource.Jun].ValueAsBoolean;
        bool showJul = eventForm.UserDatasources[Userdatasource.Jul].ValueAsBoolean;
        bool showAug = eventForm.UserDatasources[Userdatasource.Aug].ValueAsBoolean;
        bool showSep = eventForm.UserDatasources[Userdatasource.Sep].ValueAsBoolean;
        bool showOct = eventForm.UserDatasources[Userdatasource.Okt].ValueAsBoolean;
        bool showNov = eventForm.UserDatasources[Userdatasource.Nov].ValueAsBoolean;
        bool showDec = eventForm.UserDatasources[Userdatasource.Dec].ValueAsBoolean;
        bool showActive = eventForm.UserDatasources[Userdatasource.Aktiv].ValueAsBoolean;
        bool showInactive = eventForm.UserDatasources[Userdatasource.InAktiv].ValueAsBoolean;
        // Customer bounds are read as strings and are limited to 15 characters by the source size
        // set in DesignForm.
        string fromCustomer = eventForm.UserDatasources[Userdatasource.KundeFra].ValueAsString;
        string toCustomer = eventForm.UserDatasources[Userdatasource.KundeTil].ValueAsString;

        // The booleans are positional, so their order must match the ListReportParameters
        // constructor, with months in calendar order Jan through Dec. Swapping two of them still
        // compiles.
        var parameters = new ListReportParameters(isOnePerPage, invoiceDay, showGroupHeaderUnderline,
          showJan, showFeb, showMar, showApr, showMay, showJun, showJul, showAug, showSep,
          showOct, showNov, showDec, showActive, showInactive, fromCustomer, toCustomer);

        InvoiceListsReportController.CreateAndShowPdfReport(parameters);
      }
      catch (CouldNotCreatePdfFileException)
      {
        Notification.StatusbarError(LRF.Translation.APdfListIsAlreadyOpenCloseItAndTryAgain);
        pVal.BubbleEvent = false;
      }
      catch (NoDataException)
      {
        Notification.StatusbarWarning(SboTranslation.NoData);
        pVal.BubbleEvent = false;
      }
    }

    /// <summary>
    /// Gets the form from DesignForm and fills its defaults: Aktiv checked, InAktiv and every month
    /// unchecked, sorting by SorterKunde, display as Liste, and focus on the FakturaDag field.
    /// These defaults are written whether the design was loaded or newly built.
    /// </summary>
    private static void OpenForm()
    {
      B1Form eventForm = DesignForm();

      // Freeze sits inside the try, so the finally unfreezes even if setting a default throws.
      // DesignForm runs before the try, so a failure there leaves nothing frozen.
      try
      {
        eventForm.Freeze();
        eventForm.AddEnviromentInformationToTitle();

        eventForm.UserDatasources[Userdatasource.Aktiv].ValueAsString = "Y";
        eventForm.UserDatasources[Userdatasource.Apr].ValueAsString = "N";
        eventForm.UserDatasources[Userdatasource.Aug].ValueAsString = "N";
        eventForm.UserDatasources[Userdatasource.Dec].ValueAsString = "N";
        eventForm.UserDatasources[Userdatasource.Feb].ValueAsString = "N";
        eventForm.UserDatasources[Userdatasource.InAktiv].ValueAsString = "N";
        eventForm.UserDatasources[Userdatasource.Jan].ValueAsString = "N";
        eventForm.UserDatasources[Userdatasource.Jul].ValueAsString = "N";
        eventForm.UserDatasources[Userdatasource.Jun].ValueAsString = "N";
        eventForm.UserDatasources[Userdatasource.Maj].ValueAsString = "N";
        eventForm.UserDatasources[Userdatasource.Mar].ValueAsString = "N";
        eventForm.UserDatasources[Userdatasource.Nov].ValueAsString = "N";
        eventForm.UserDatasources[Userdatasource.Okt].ValueAsString = "N";
        eventForm.UserDatasources[Userdatasource.Sep].ValueAsString = "N";

        // Each of these buttons belongs to one of the two pairs grouped in DesignForm, and this
        // sets the starting choice of its pair.
        eventForm.OptionBtns[RadioButton.SorterKunde].Selected = true;
        eventForm.OptionBtns[RadioButton.Liste].Selected = true;

        eventForm.ActiveItem = EditText.FakturaDag;
      }
      finally
      {
        eventForm.UnFreeze();
      }
    }

    /// <summary>
    /// Returns the stored design for FormType when GetFromXml finds one. Otherwise it builds a 435
    /// by 250 floating form, adds data sources, choose-from-lists and items, then positions and
    /// links them. When a stored design is found, none of the construction below runs, so edits to
    /// items or layout here only show when GetFromXml returns null.
    /// </summary>
    private static B1Form DesignForm()
    {
      B1Form form = B1Form.GetFromXml(FormType);
      if (form == null)
      {
        form = new B1Form(LRF.Translation.InvoiceLists, FormType, BoFormBorderStyle.fbs_Floating, 435, 250, false);

        // The two customer sources are 15-character short text. The radio button, status and month
        // sources hold a single character, enough for "Y" or "N".
        form.UserDatasources.Add(Userdatasource.KundeFra, BoDataType.dt_SHORT_TEXT, 15);
        form.UserDatasources.Add(Userdatasource.KundeTil, BoDataType.dt_SHORT_TEXT, 15);
        form.UserDatasources.Add(Userdatasource.FakturaDag, BoDataType.dt_LONG_NUMBER);
        form.UserDatasources.Add(Userdatasource.Liste, BoDataType.dt_SHORT_TEXT, 1);
        form.UserDatasources.Add(Userdatasource.Detaljer, BoDataType.dt_SHORT_TEXT, 1);
        form.UserDatasources.Add(Userdatasource.SorterFakturaDag, BoDataType.dt_SHORT_TEXT, 1);
        form.UserDatasources.Add(Userdatasource.SorterKunde, BoDataType.dt_SHORT_TEXT, 1);
        form.UserDatasources.Add(Userdatasource.Aktiv, BoDataType.dt_SHORT_TEXT, 1);
        form.UserDatasources.Add(Userdatasource.InAktiv, BoDataType.dt_SHORT_TEXT, 1);
        form.UserDatasources.Add(Userdatasource.Jan, BoDataType.dt_SHORT_TEXT, 1);
        form.UserDatasources.Add(Userdatasource.Feb, BoDataType.dt_SHORT_TEXT, 1);
        form.UserDatasources.Add(Userdatasource.Mar, BoDataType.dt_SHORT_TEXT, 1);
        form.UserDatasources.Add(Userdatasource.Apr, BoDataType.dt_SHORT_TEXT, 1);
        form.UserDatasources.Add(Userdatasource.Maj, BoDataType.dt_SHORT_TEXT, 1);
        form.UserDatasources.Add(Userdatasource.Jun, BoDataType.dt_SHORT_TEXT, 1);
        form.UserDatasources.Add(Userdatasource.Jul, BoDataType.dt_SHORT_TEXT, 1);
        form.UserDatasources.Add(Userdatasource.Aug, BoDataType.dt_SHORT_TEXT, 1);
        form.UserDatasources.Add(Userdatasource.Sep, BoDataType.dt_SHORT_TEXT, 1);
        form.UserDatasources.Add(Userdatasource.Okt, BoDataType.dt_SHORT_TEXT, 1);
        form.UserDatasources.Add(Userdatasource.Nov, BoDataType.dt_SHORT_TEXT, 1);
        form.UserDatasources.Add(Userdatasource.Dec, BoDataType.dt_SHORT_TEXT, 1);

        // Both lists take the same object type argument and the CommonConditions.BpOnlyCustomers
        // filter. Their ids are what EventItem matches in IsChooseFromList.
        form.ChooseFromLists.Add(ChooseFromLists.KundeFra, "2", false,
          CommonConditions.BpOnlyCustomers);
        form.ChooseFromLists.Add(ChooseFromLists.KundeTil, "2", false,
          CommonConditions.BpOnlyCustomers);

        var lblFakturaDag = form.StaticTexts.Add(Label.Fakturadag, LRF.Translation.InvoiceDay);
        var lblKunde = form.StaticTexts.Add(Label.Kunde, SboTranslation.Customer, 50);
        var lblKundeFra = form.StaticTexts.Add(Label.KundeFra, SboTranslation.From, 30);
        var lblKundeTil = form.StaticTexts.Add(Label.KundeTil, SboTranslation.To, 30);
        var lblSorter = form.StaticTexts.Add(Label.Sorter, LRF.Translation.SortBy);
        var lblMåneder = form.StaticTexts.Add(Label.Måneder, SboTranslation.Months);
        var lblStatus = form.StaticTexts.Add(Label.Status, SboTranslation.Status);
        var lblVisning = form.StaticTexts.Add(Label.Visning, SboTranslation.Show);

        var edtFakturaDag = form.EditTexts.Add(EditText.FakturaDag, LRF.Translation.InvoiceDay, Userdatasource.FakturaDag);
        var edtKundeFra = form.EditTexts.Add(EditText.KundeFra, SboTranslation.From, Userdatasource.KundeFra);
        // Ties each field to its list by id and to the CardCode column, the same field name
        // ChooseCustomer reads from the selection.
        edtKundeFra.SetChooseFromList(ChooseFromLists.KundeFra, "CardCode");
        var edtKundeTil = form.EditTexts.Add(EditText.KundeTil, SboTranslation.To, Userdatasource.KundeTil);
        edtKundeTil.SetChooseFromList(ChooseFromLists.KundeTil, "CardCode");

        // The last argument links SorterKunde to SorterFakturaDag and Liste to Detaljer, forming
        // two pairs. The first button of each pair passes string.Empty.
        var optSorterFakturadag = form
          .OptionBtns.Add(RadioButton.SorterFakturaDag, LRF.Translation.InvoiceDay, Userdatasource.SorterFakturaDag, string.Empty);
        var optSorterKunde = form
          .OptionBtns.Add(RadioButton.SorterKunde, SboTranslation.Customer, Userdatasource.SorterKunde, RadioButton.SorterFakturaDag);
        var optVisningDetaljer = form
          .OptionBtns.Add(RadioButton.Detaljer, LRF.Translation.OnePerPage, Userdatasource.Detaljer, string.Empty);
        // AffectsFormMode is false on the display buttons, so switching between Liste and Detaljer
        // does not change the form mode.
        optVisningDetaljer.AffectsFormMode = false;
        var optVisningListe = form
          .OptionBtns.Add(RadioButton.Liste, LRF.Translation.List, Userdatasource.Liste, RadioButton.Detaljer);
        optVisningListe.AffectsFormMode = false;

        var cbAktiv = form.CheckBoxes.Add(Checkbox.Aktiv, LRF.Translation.IncludeActive, Userdatasource.Aktiv, 150);
        cbAktiv.Width = 85;
        var cbInAktiv = form.CheckBoxes.Add(Checkbox.InAktiv, LRF.Translation.IncludeInactive, Userdatasource.InAktiv, 150);
        var cbJan = form.CheckBoxes.Add(Checkbox.Jan, SboTranslation.JanuaryShort, Userdatasource.Jan);
        var cbFeb = form.CheckBoxes.Add(Checkbox.Feb, SboTranslation.FebruaryShort, Userdatasource.Feb);
        var cbMar = form.CheckBoxes.Add(Checkbox.Mar, SboTranslation.MarchShort, Userdatasource.Mar);
        var cbApr = form.CheckBoxes.Add(Checkbox.Apr, SboTranslation.AprilShort, Userdatasource.Apr);
        var cbMaj = form.CheckBoxes.Add(Checkbox.Maj, SboTranslation.MayShort, Userdatasource.Maj);
        var cbJun = form.CheckBoxes.Add(Checkbox.Jun, SboTranslation.JuneShort, Userdatasource.Jun);
        var cbJul = form.CheckBoxes.Add(Checkbox.Jul, SboTranslation.JulyShort, Userdatasource.Jul);
        var cbAug = form.CheckBoxes.Add(Checkbox.Aug, SboTranslation.AugustShort, Userdatasource.Aug);
        var cbSep = form.CheckBoxes.Add(Checkbox.Sep, SboTranslation.SeptemberShort, Userdatasource.Sep);
        var cbOkt = form.CheckBoxes.Add(Checkbox.Okt, SboTranslation.OctoberShort, Userdatasource.Okt);
        var cbNov = form.CheckBoxes.Add(Checkbox.Nov, SboTranslation.NovemberShort, Userdatasource.Nov);
        var cbDec = form.CheckBoxes.Add(Checkbox.Dec, SboTranslation.DecemberShort, Userdatasource.Dec);

        var btnAll = form.Buttons.Add(Button.AllMonths, SboTranslation.All);
        btnAll.Width = 45;
        var btnNone = form.Buttons.Add(Button.NoMonths, SboTranslation.None);
        btnNone.Width = 45;

        // AddOk uses Button.Ok, the id EventItem checks to run the report. AddCancel is passed no
        // id.
        form.Buttons.AddOk(Button.Ok, SboTranslation.Ok);
        form.Buttons.AddCancel();

        // Layout
        lblFakturaDag.Move(5, 5);
        // Each item is placed relative to one already placed, starting from lblFakturaDag at 5,5.
        // The order of these calls therefore matters, since moving an item shifts everything
        // placed against it.
        edtFakturaDag.PlaceRightTo(lblFakturaDag);
        lblKunde.PlaceBelow(lblFakturaDag, 10);
        lblKundeFra.PlaceRightTo(lblKunde, 0);
        edtKundeFra.PlaceRightTo(lblKundeFra);
        lblKundeTil.PlaceRightTo(edtKundeFra);
        edtKundeTil.PlaceRightTo(lblKundeTil);
        lblStatus.PlaceBelow(lblKunde, 10);
        cbAktiv.PlaceRightTo(lblStatus);
        cbInAktiv.PlaceRightTo(cbAktiv, 10);
        lblMåneder.PlaceBelow(lblStatus, 10);
        cbJan.PlaceRightTo(lblMåneder);
        // The months are listed in triples: Jan, Maj, Sep, then Feb, Jun, Okt, then Mar, Jul, Nov,
        // then Apr, Aug, Dec. Reading the same position across the triples gives consecutive
        // months. cbJan was placed first beside lblMåneder and anchors the grid.
        form.PlaceItems(3, false, cbJan, cbMaj, cbSep, cbFeb, cbJun, cbOkt, cbMar, cbJul, cbNov, cbApr, cbAug, cbDec);
        // btnAll sits right of cbSep, the last box of the first triple, and btnNone stacks below
        // it.
        btnAll.PlaceRightTo(cbSep, 0);
        btnNone.PlaceBelow(btnAll);
        // The 50 gap, against 10 for the other rows, leaves room below lblMåneder for the month
        // boxes.
        lblSorter.PlaceBelow(lblMåneder, 50);
        optSorterKunde.PlaceRightTo(lblSorter);
        optSorterFakturadag.PlaceRightTo(optSorterKunde);
        lblVisning.PlaceBelow(lblSorter, 10);
        optVisningListe.PlaceRightTo(lblVisning);
        optVisningDetaljer.PlaceRightTo(optVisningListe);

        // Links
        lblFakturaDag.LinkTo(edtFakturaDag);
        lblKunde.LinkTo(lblKundeFra);
        lblKundeFra.LinkTo(lblKundeTil);
        lblKundeTil.LinkTo(edtKundeTil);

        form.AddSupportForHebrewLanguage();
        // Runs after every item, layout and link call, so the design it stores includes all of
        // them.
        form.SaveToXML();
      }

      // Both paths return through here, so callers cannot tell a loaded design from a newly built
      // one. OpenForm writes its defaults in either case.
      return form;
    }
  }
}
