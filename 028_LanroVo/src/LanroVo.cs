/*
 * Plugs a material planning add-on into the SAP Business One client through PluginAdapter. It asks
 * for a set of UI event types, builds a popup menu of planning screens, and creates the user
 * tables, user fields and indexes those screens read and write. A single BraleVex helper, held in
 * _calralorCommon, does the menu, table, field, status-bar and error work. Either SetupMenuItems
 * or SetupTables creates it, and every other method that uses it assumes it already exists. Each
 * hand-off of SboCompany and SboApplication copies them into locals, passes those by ref and
 * writes them back, so any object the callee swaps in is kept. The constructor also copies the
 * embedded help file out to disk, so the help menu entry can open it.
 */
using System;
using Elderix.Plugin;
using SAPbouiCOM;
using SAPbobsCOM;
using BraleVex;

using System.Collections.Generic;
using System.Reflection;
using System.IO;
using System.Xml;
using CALRALOR_ValidValue = BraleVex.BraleVex.CALRALOR_ValidValue;

namespace LanroVo
{
	/// <summary>
	/// Overrides the PluginAdapter hooks. Many overrides only call the base; the real work is in
	/// the menu, setup, license and seeding methods.
	/// </summary>
	public class LanroVo : PluginAdapter
	{
		#region Fields

        /// <summary>
        /// Shared helper passed by ref into every screen, security and record object built here. It
        /// stays null until SetupMenuItems or SetupTables creates it.
        /// </summary>
        private BraleVex.BraleVex _calralorCommon;
		#endregion

		#region Constructor/Destructors

        /// <summary>
        /// Used twice: as the text to find among the embedded resource names, and as the file name
        /// written out. MenuEvent later opens it from the startup folder.
        /// </summary>
        public const string HELP_FILE = "B1MaterialPlanning.chm";
        /// <summary>
        /// Topic page names inside the help file for the individual planning screens.
        /// </summary>
        public const string HELP_GENERATION = @"8_Modules.htm";
        public const string HELP_ITEM_PLAN_DETAILS = @"10_B1ItemPlanningDetails.htm";
        public const string HELP_PROJECTED_AVAIL  = @"11_B1ItemProjectedAvailability.htm";
        public const string HELP_ORDER_REC = @"12_B1OrderRecommendations.htm";
        public const string HELP_WHATIF_ORDER_REC = @"13_B1WhatIfOrderRecommendations.htm";
        /// <summary>
        /// Page that LaunchHelp opens when the help menu entry is chosen.
        /// </summary>
        public const string HELP_TOC = @"1.htm";
		/// <summary>
		/// Turns on the base license check under this product name, then extracts the help file.
		/// Write errors inside CopyHelpToAppDir are caught there, and its bool result is not looked
		/// at.
		/// </summary>
		public LanroVo()
		{
            // PostLicenseCheck below takes the planning menu down when it is told the license is
            // not valid.
            LicenseCheck = true;
            // Product name the base class uses alongside LicenseCheck.
            ProductIdentifier = "LanroVo";
            // Resource name and output file name are the same string, so the file is written under
            // the name it was searched by.
            CopyHelpToAppDir(HELP_FILE, HELP_FILE);
		}
        #endregion

		#region Events

        /// <summary>
        /// Adds twelve event types to the inherited EventFilter and returns that same object. Menu
        /// clicks, form lifecycle, item, key, matrix link, choose-from-list, right-click and
        /// validate events are all in the set.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
		{
			// Menu clicks must be in the filter for the screen menu entries to reach MenuEvent.
			EventFilter.Add(BoEventTypes.et_MENU_CLICK);
			EventFilter.Add(BoEventTypes.et_FORM_LOAD);
			EventFilter.Add(BoEventTypes.et_FORM_UNLOAD);
			EventFilter.Add(BoEventTypes.et_FORM_ACTIVATE);
			EventFilter.Add(BoEventTypes.et_ITEM_PRESSED);
			EventFilter.Add(BoEventTypes.et_CLICK);
			EventFilter.Add(BoEventTypes.et_KEY_DOWN);
			EventFilter.Add(BoEventTypes.et_MATRIX_LINK_PRESSED);
			EventFilter.Add(BoEventTypes.et_CHOOSE_FROM_LIST);
			EventFilter.Add(BoEventTypes.et_RIGHT_CLICK);
			EventFilter.Add(BoEventTypes.et_FORM_CLOSE);
			EventFilter.Add(BoEventTypes.et_VALIDATE);

			// Returns the inherited object itself, now holding the added types, not a copy.
			return EventFilter;
		}

        /// <summary>
        /// Builds the menu: one popup under parent menu 43543 at position 999, then eight entries
        /// inside it at positions 1 to 8 in the order shown. If any step throws, the message is
        /// shown in a box and the entries after it are not added.
        /// </summary>
        public override void SetupMenuItems()
		{
			base.SetupMenuItems();

			try
			{
                // SetupTables holds the same null guard, so the shared helper is created exactly
                // once, by whichever of the two runs first. SetupFields, SetupData, MenuEvent and
                // SetupUserPermissionTree use _calralorCommon with no guard and rely on it already
                // existing.
                if (_calralorCommon == null)
                {
                    // Local copies are needed because properties cannot be passed by ref.
                    SAPbouiCOM.Application application = SboApplication;
                    SAPbobsCOM.Company company = SboCompany;
                    // The helper takes both by ref; writing them back keeps whatever it leaves in
                    // them.
                    _calralorCommon = new BraleVex.BraleVex(ref application, ref company);
                    SboCompany = company;
                    SboApplication = application;
                }
                //'Add CALRALOR Material Planning Menu if it does not already exist
                _calralorCommon.AddMenuItem("CALRALOR_MRP", "B1 Material Planning", "43543", 999, BoMenuType.mt_POPUP);

                //'Add Menu Items
                _calralorCommon.AddMenuItem(LanroVoGenerate.MenuId, "B1 Planning Generation", "CALRALOR_MRP", 1, BoMenuType.mt_STRING);
                // Every entry names CALRALOR_MRP as its parent, so all of them appear under the
                // popup added just above.
                _calralorCommon.AddMenuItem(LanroVoItemDetail.MenuId, "B1 Item Planning Details", "CALRALOR_MRP", 2, BoMenuType.mt_STRING);
                _calralorCommon.AddMenuItem(LanroVoItemProjAvail.MenuID, "B1 Item Projected Availability", "CALRALOR_MRP", 3, BoMenuType.mt_STRING);
                _calralorCommon.AddMenuItem(LanroVoOrderRec.MenuId, "B1 Order Recommendations", "CALRALOR_MRP", 4, BoMenuType.mt_STRING);
                _calralorCommon.AddMenuItem(LanroVoWhatIfRec.MenuId, "B1 What If Order Recommendations", "CALRALOR_MRP", 5, BoMenuType.mt_STRING);
                // The two schedule board screens come from the BraleVex namespace but share this
                // popup and the same open-once rule in MenuEvent.
                _calralorCommon.AddMenuItem(BraleVex.CALRALOR_SOSchedBoard.MenuId, "B1 Sales Order Schedule Board", "CALRALOR_MRP", 6, BoMenuType.mt_STRING);
                _calralorCommon.AddMenuItem(BraleVex.CALRALOR_PrdOrdSchedBoard.MenuId, "B1 Production Order Schedule Board", "CALRALOR_MRP", 7, BoMenuType.mt_STRING);
                // The help entry has no screen class. MenuEvent matches this literal id directly.
                _calralorCommon.AddMenuItem("CALRALOR_MPLANHELP", "B1 Material Planning Help", "CALRALOR_MRP", 8, BoMenuType.mt_STRING);
			}
			catch (Exception ex)
			{
				// Calls MessageBox directly rather than going through the helper, which still
				// works when the helper's own construction threw and _calralorCommon is null.
				SboApplication.MessageBox(ex.Message);
			}
		}

		/// <summary>
		/// Handles the event when a menu is clicked
		/// </summary>
		/// <param name="pVal">Information about the menu event</param>
		/// <param name="bubbleEvent">Indicates if the menu event has been handled by the Add-On</param>
		public override void MenuEvent(ref MenuEvent pVal, out bool bubbleEvent)
		{
            // The base sets bubbleEvent first. Every branch below that matches sets it to false,
            // and an unmatched menu id keeps whatever the base chose.
            base.MenuEvent(ref pVal, out bubbleEvent);

            // Holds the open-form count for the branch being checked; only the item detail branch
            // skips it.
            int formCount = 0;
            // Upper-casing both sides makes the screen id checks case-insensitive. The help id is
            // compared as a literal, so it matches only because it is already in capitals.
            string menuUid = pVal.MenuUID.ToUpper();
            SAPbobsCOM.Company company;
            SAPbouiCOM.Application application;

            // Every screen branch keeps one rule: a new screen opens only when CheckFormCount
            // reports zero open forms of that type; otherwise an error goes to the status bar.
            // Both paths set bubbleEvent to false.
            if (menuUid == LanroVoGenerate.MenuId.ToUpper())
            {
                // With one screen already open, formCount is 1, the else branch runs and no second
                // screen is built.
                formCount = _calralorCommon.CheckFormCount(LanroVoGenerate.FormType);
                if (formCount == 0)
                {
                    company = SboCompany;
                    application = SboApplication;
                    // The screen builds itself inside its constructor. The local reference is
                    // dropped, so this class keeps no handle to the open form.
                    LanroVoGenerate objMatlPlanGenScrn = new LanroVoGenerate(ref _calralorCommon, ref company, ref application);
                    SboApplication = application;
                    SboCompany = company;
                    // False tells the client the add-on has dealt with this menu click.
                    bubbleEvent = false;
                }
                else
                {
                    // The status message is flagged as an error, but nothing is thrown and the
                    // open screen is left as it is.
                    _calralorCommon.UpdateStatus("Another Material Planning Generation screen is already open", BoStatusBarMessageType.smt_Error);
                    bubbleEvent = false;
                }
            }
            else if (menuUid == LanroVoItemDetail.MenuId.ToUpper())
            {
                // Same open-once check as the other branches, written inline without storing
                // formCount.
                if (_calralorCommon.CheckFormCount(LanroVoItemDetail.FormType) == 0)
                {
                    company = SboCompany;
                    application = SboApplication;
                    // Like every screen here, it gets the shared helper by ref along with the
                    // company and application.
                    LanroVoItemDetail objMatlPlanGenScrn = new LanroVoItemDetail(ref _calralorCommon, ref company, ref application);
                    SboApplication = application;
                    SboCompany = company;
                    bubbleEvent = false;
                }
                else
                {
                    _calralorCommon.UpdateStatus("Another Material Planning Item Detail screen is already open", BoStatusBarMessageType.smt_Error);
                    bubbleEvent = false;
                }
            }
            else if (menuUid == LanroVoItemProjAvail.MenuID.ToUpper())
            {
                // Reads LanroVoItemProjAvail.MenuID, spelled with a capital D, as the branch
                // condition above does.
                formCount = _calralorCommon.CheckFormCount(LanroVoItemProjAvail.FormType);
                if (formCount == 0)
                {
                    company = SboCompany;
                    application = SboApplication;
                    LanroVoItemProjAvail objMatlPlanGenScrn = new LanroVoItemProjAvail(ref _calralorCommon, ref company, ref application);
                    SboApplication = application;
                    SboCompany = company;
                    bubbleEvent = false;
                }
                else
                {
                    _calralorCommon.UpdateStatus("Another Material Planning Item Projected Availability screen is already open", BoStatusBarMessageType.smt_Error);
                    bubbleEvent = false;
                }
            }
            else if (menuUid == LanroVoOrderRec.MenuId.ToUpper())
            {
                formCount = _calralorCommon.CheckFormCount(LanroVoOrderRec.FormType);
                if (formCount == 0)
                {
                    company = SboCompany;
                    application = SboApplication;
                    LanroVoOrderRec objMatlPlanGenScrn = new LanroVoOrderRec(ref _calralorCommon, ref company, ref application);
                    SboApplication = application;
                    SboCompany = company;
                    bubbleEvent = false;
                }
                else
                {
                    _calralorCommon.UpdateStatus("Another Material Planning Order Recommendation screen is already open", BoStatusBarMessageType.smt_Error);
                    bubbleEvent = false;
                }
            }
            else if (menuUid == LanroVoWhatIfRec.MenuId.ToUpper())
            {
                formCount = _calralorCommon.CheckFormCount(LanroVoWhatIfRec.FormType);
                if (formCount == 0)
                {
                    company = SboCompany;
                    application = SboApplication;
                    LanroVoWhatIfRec objMatlPlanGenScrn = new LanroVoWhatIfRec(ref _calralorCommon, ref company, ref application);
                    SboApplication = application;
                    SboCompany = company;
                    bubbleEvent = false;
                }
                else
                {
                    _calralorCommon.UpdateStatus("Another Material Planning What If Order Recommendation screen is already open", BoStatusBarMessageType.smt_Error);
                    bubbleEvent = false;
                }
            }
            else if (menuUid == CALRALOR_SOSchedBoard.MenuId.ToUpper())
            {
                // Form type and menu id both come from the BraleVex schedule board class, as in
                // SetupMenuItems.
                formCount = _calralorCommon.CheckFormCount(CALRALOR_SOSchedBoard.FormType);
                if (formCount == 0)
                {
                    company = SboCompany;
                    application = SboApplication;
                    // Built the same way as the planning screens, with the shared helper and both
                    // session objects by ref.
                    CALRALOR_SOSchedBoard objMatlPlanGenScrn = new CALRALOR_SOSchedBoard(ref _calralorCommon, ref company, ref application);
                    SboApplication = application;
                    SboCompany = company;
                    bubbleEvent = false;
                }
                else
                {
                    _calralorCommon.UpdateStatus("Another Sales Order Schedule Board screen is already open", BoStatusBarMessageType.smt_Error);
                    bubbleEvent = false;
                }
            }
            else if (menuUid == CALRALOR_PrdOrdSchedBoard.MenuId.ToUpper())
            {
                // The production order board is counted by its own form type, so it can be open
                // alongside the sales order board.
                formCount = _calralorCommon.CheckFormCount(CALRALOR_PrdOrdSchedBoard.FormType);
                if (formCount == 0)
                {
                    company = SboCompany;
                    application = SboApplication;
                    CALRALOR_PrdOrdSchedBoard objMatlPlanGenScrn = new CALRALOR_PrdOrdSchedBoard(ref _calralorCommon, ref company, ref application);
                    SboApplication = application;
                    SboCompany = company;
                    bubbleEvent = false;
                }
                else
                {
                    _calralorCommon.UpdateStatus("Another Production Order Schedule Board screen is already open", BoStatusBarMessageType.smt_Error);
                    bubbleEvent = false;
                }
            }
            else if (menuUid == "CALRALOR_MPLANHELP")
            {
                string strHelpFilePath;
                // StartupPath is the folder of the running executable, so the path becomes that
                // folder plus a backslash plus B1MaterialPlanning.chm.
                strHelpFilePath = System.Windows.Forms.Application.StartupPath + @"\" + HELP_FILE;
                // Opens the HELP_TOC page inside that file. This branch never counts open forms,
                // so help can be opened any number of times.
                _calralorCommon.LaunchHelp(strHelpFilePath, HELP_TOC);
                bubbleEvent = false;
            }
			
		}

        /// <summary>
        /// Removes the planning popup after the base removal runs. Exists is checked first, so
        /// nothing is removed when the popup was never added.
        /// </summary>
        public override void RemoveMenuItems()
        {
            base.RemoveMenuItems();

            // Only the popup id is removed here; the eight entry ids are not removed one by one.
            if (SboApplication.Menus.Exists("CALRALOR_MRP") == true)
                SboApplication.Menus.RemoveEx("CALRALOR_MRP");
        }

		/// <summary>
		/// Pass-through; form data events get only the base handling.
		/// </summary>
		public override void FormDataEvent(ref BusinessObjectInfo businessObjectInfo, out bool bubbleEvent)
		{
			base.FormDataEvent(ref businessObjectInfo, out bubbleEvent);
		}

		/// <summary>
		/// Pass-through. Item events reach the base only, so anything done with them happens in the
		/// base or in the screen objects.
		/// </summary>
		public override void ItemEvent(string formUid, ref ItemEvent pVal, out bool bubbleEvent)
		{
			base.ItemEvent(formUid, ref pVal, out bubbleEvent);
		}

		/// <summary>
		/// Runs the base handling, then takes the planning menu down when the license is reported
		/// as invalid. A valid result leaves the menu as built.
		/// </summary>
		public override void PostLicenseCheck(bool valid)
		{
			base.PostLicenseCheck(valid);

			if (valid == false)
			{
				// RemoveMenuItems checks that the popup exists, so this is harmless when the menu
				// was never added.
				RemoveMenuItems();
			}
		}

		/// <summary>
		/// Pass-through to the base for print events.
		/// </summary>
		public override void PrintEvent(ref PrintEventInfo eventInfo, out bool bubbleEvent)
		{
			base.PrintEvent(ref eventInfo, out bubbleEvent);
		}
		/// <summary>
		/// Pass-through to the base for progress bar events.
		/// </summary>
		public override void ProgressBarEvent(ref ProgressBarEvent pVal, out bool bubbleEvent)
		{
			base.ProgressBarEvent(ref pVal, out bubbleEvent);
		}

		/// <summary>
		/// Seeds default parameter, warehouse and planner rows, then makes sure the session entry
		/// exists. Both steps use _calralorCommon with no null check.
		/// </summary>
		public override void SetupData()
		{
            base.SetupData();

            // The bool result is ignored; CheckMatlPlanParamRec reports its own failures through
            // HandleException, so the session check below still runs.
            CheckMatlPlanParamRec();            
            // Runs even when seeding failed, since nothing here depends on the seeding result.
            _calralorCommon.CheckCalralorSessionEntry();
		}

		#endregion

		#region Event Handlers


		/// <summary>
		/// Pass-through to the base for report data events.
		/// </summary>
		public override void ReportDataEvent(ref ReportDataInfo eventInfo, out bool bubbleEvent)
		{
			base.ReportDataEvent(ref eventInfo, out bubbleEvent);
		}

		/// <summary>
		/// Pass-through to the base. Right clicks are in the event filter, but nothing is added to
		/// the context menu here.
		/// </summary>
		public override void RightClickEvent(ref ContextMenuInfo eventInfo, out bool bubbleEvent)
		{
			base.RightClickEvent(ref eventInfo, out bubbleEvent);
		}
		#endregion

		#region Setup Methods

		/// <summary>
		/// Pass-through; the base decides metadataChanges for keys. Indexes are added in
		/// SetupFields instead.
		/// </summary>
		public override void SetupKeys(ref bool metadataChanges)
		{
			base.SetupKeys(ref metadataChanges);
		}

		/// <summary>
		/// Pass-through to the base for language setup.
		/// </summary>
		public override void SetupLanguage()
		{
			base.SetupLanguage();
		}

		/// <summary>
		/// Adds user fields to the seven planning tables and to OITW, OITM and ITT1, then the
		/// session fields, then the indexes for a super user only. Any AddFieldToTable call that
		/// returns false ends the method at once, so the later fields, the session fields and the
		/// indexes are all skipped on that run.
		/// </summary>
		public override void SetupFields(ref bool metadataChanges)
		{
			// The metadataChanges flag goes only to the base; nothing below changes it.
			base.SetupFields(ref metadataChanges);

            // One list reused by every field with fixed values. It is cleared and refilled before
            // each group, so each field gets exactly the pairs added since the last Clear.
            List<BraleVex.BraleVex.CALRALOR_ValidValue> lstValidValue = new List<BraleVex.BraleVex.CALRALOR_ValidValue>();
            CALRALOR_Security objSecurity;

            try
            {
                // Arguments run table, field name, description, type and size, then either a
                // subtype or, for fixed-value fields, a zero, a linked table name, the value list
                // and the default value.
                if (_calralorCommon.AddFieldToTable("@LBSIPEGD", "ItemCode", "Item", SAPbobsCOM.BoFieldTypes.db_Alpha, 20) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGD", "DemType", "Demand Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGD", "DemWhsCode", "Demand Whse Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGD", "PegMsg", "Msg Text", SAPbobsCOM.BoFieldTypes.db_Alpha, 100) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGD", "PegCode", "Msg Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGD", "PegDate", "Pegging Date", SAPbobsCOM.BoFieldTypes.db_Date, 10) == false)
                    return;

                // Numeric sizes count digits, so DemObjId holds up to three digits and DemPri a
                // single digit.
                if (_calralorCommon.AddFieldToTable("@LBSIPEGD", "DemObjId", "Demand Object ID", SAPbobsCOM.BoFieldTypes.db_Numeric, 3) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGD", "DemPri", "Demand Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 1) == false)
                    return;

                // Quantities are db_Float with the st_Quantity subtype, so they follow the
                // company's quantity decimal setting.
                if (_calralorCommon.AddFieldToTable("@LBSIPEGD", "DemQtyPeg", "Demand Qty Pegged", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGD", "DemDocNum", "Demand Doc Num", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGD", "DemLineNum", "Demand Line Num", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGD", "DemDocEntry", "Demand Doc Entry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGD", "DemQtyReq", "Demand Quantity Required", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGD", "DemDate", "Demand Date", SAPbobsCOM.BoFieldTypes.db_Date, 20) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGD", "FCQ", "Forecast Consumption Qty", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGD", "DemLvl", "Demand Level", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGD", "DemParItem", "Demand Parent Item", SAPbobsCOM.BoFieldTypes.db_Alpha, 20) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGD", "DemOrdDate", "Demand Order Date", SAPbobsCOM.BoFieldTypes.db_Date, 20) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGD", "DemActQty", "Actual Qty Demanded", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGD", "DemParDocNum", "Demand Parent Doc #", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGD", "DemParDocEntry", "Demand Parent Doc Entry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGD", "DemParType", "Demand Parent Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10) == false)
                    return;

                //**********************************************Supply Order Headers

                if (_calralorCommon.AddFieldToTable("@LBSIPEGO", "SupType", "Supply Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10) == false)
                    return;

                // Fields for the supply order header table, named in SetupTables as the
                // recommendations table.
                if (_calralorCommon.AddFieldToTable("@LBSIPEGO", "SupWhs", "Whs", SAPbobsCOM.BoFieldTypes.db_Alpha, 10) == false)
                    return;

                // Vendor business partner code for the recommended order.
                if (_calralorCommon.AddFieldToTable("@LBSIPEGO", "CardCode", "Vendor", SAPbobsCOM.BoFieldTypes.db_Alpha, 15) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGO", "ItemCode", "Item", SAPbobsCOM.BoFieldTypes.db_Alpha, 20) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGO", "QtyReq", "Qty Required", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGO", "DueDate", "Due Date", SAPbobsCOM.BoFieldTypes.db_Date, 20) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGO", "OrderDate", "Order Date", SAPbobsCOM.BoFieldTypes.db_Date, 20) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGO", "DocNum", "Doc Num", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGO", "LineNum", "Line Num", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGO", "OrderUser", "Order User", SAPbobsCOM.BoFieldTypes.db_Alpha, 10) == false)
                    return;

                // OrderByDate sits beside DueDate, and both appear in the LBSIPEGO indexes added
                // below.
                if (_calralorCommon.AddFieldToTable("@LBSIPEGO", "OrderByDate", "Order By Date", SAPbobsCOM.BoFieldTypes.db_Date, 20) == false)
                    return;

                // Order multiple and minimum order quantity are stored per recommendation row,
                // each as a quantity.
                if (_calralorCommon.AddFieldToTable("@LBSIPEGO", "OrdrMulti", "Order Multiple", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGO", "MinOrdrQty", "Minimum Order Quantity", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGO", "AvgUsage", "Average Usage", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity) == false)
                    return;

                //'**********************************************CALRALOR Parameters

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "FcstCode", "Default Forecast Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 16) == false)
                    return;

                // Each demand or supply source has its own priority field of size 1, a single
                // digit. SSPri below is given size 10.
                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "POPri", "Purch Order Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 1) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "SOPri", "Sales Order Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 1) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "QUPri", "Quote Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 1) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "ProdOPri", "Prod Order Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 1) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "ProdCPri", "Prod Comp Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 1) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "FcstPri", "Forecast Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 1) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "ReqPri", "Requisition Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 1) == false)
                    return;

                // Days-supply, expedite and delay settings are whole-day numbers, kept separately
                // for purchase and production orders.
                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "PODaysSupply", "PO Days Supply", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "ProdDaysSupply", "Prod Days Supply", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "POExpediteDays", "PO Expedite Days", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "PODelayDays", "PO Delay Days", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "ProdExpediteDays", "Prod Expedite Days", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "ProdDelayDays", "Prod Delay Days", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                // Forecast consumption window, in days before and after.
                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "FcstConBefore", "Forecast Consume Before Days", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "FcstConAfter", "Forecast Consume After Days", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "SSPri", "Safety Stock Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                // Number of days through which inventory is allocated.
                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "AllocInvThruDays", "Allocate Inv Through Days", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;
                
                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "DockToStockDays", "Dock To Stock Lead Days", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                //'CALRALOR Parameter Flags - Default N
                //*************************************************************************************************************

                lstValidValue.Clear();
                // Y/N pair shared by each yes/no flag that follows; every one of them defaults to
                // N.
                lstValidValue.Add(new CALRALOR_ValidValue("Y", "Yes"));
                lstValidValue.Add(new CALRALOR_ValidValue("N", "No"));

                // Fixed-value fields have size 1, matching the one-letter codes in the list.
                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "PlanByWhs", "Plan By Warehouse", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, 0, "", lstValidValue, "N") == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "CmbPoQtyForDisc", "Combine PO Qty for Discount", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, 0, "", lstValidValue, "N") == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "RndUpPlanSup", "Round Up Planned Supply", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, 0, "", lstValidValue, "N") == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "PoUseCalendar", "PO Use SAP Calendar", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, 0, "", lstValidValue, "N") == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "ProdUseCalendar", "Prod Use SAP Calendar", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, 0, "", lstValidValue, "N") == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "ProjAvail", "Update Projected Avail Data?", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, 0, "", lstValidValue, "N") == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "MsgDifWhs", "Create Msg:Sup Whse<>Dem Whse?", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, 0, "", lstValidValue, "N") == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "MsgEOQ", "Create Msg:Qty < EOQ?", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, 0, "", lstValidValue, "N") == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "MsgOMIN", "Create Msg:Qty < Order Min?", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, 0, "", lstValidValue, "N") == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "MsgMultSup", "Create Mult Msgs per Supply?", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, 0, "", lstValidValue, "N") == false)
                    return;

                // PrdOrdSupType takes P, R or A, and defaults to A.
                lstValidValue.Clear();
                lstValidValue.Add(new CALRALOR_ValidValue("P", "Planned"));
                lstValidValue.Add(new CALRALOR_ValidValue("R", "Released"));
                lstValidValue.Add(new CALRALOR_ValidValue("A", "All"));

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "PrdOrdSupType", "Prod Ord Supply Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, 0, "", lstValidValue, "A") == false)
                    return;

                // The list is reset to Y/N because the previous Clear left only P, R and A.
                lstValidValue.Clear();
                lstValidValue.Add(new CALRALOR_ValidValue("Y", "Yes"));
                lstValidValue.Add(new CALRALOR_ValidValue("N", "No"));

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "PrdOrdCParDue", "Prod Ord Comp ParDue-LT?", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, 0, "", lstValidValue, "N") == false)
                    return;

                // Number of months used for average usage. It has no value list, so any whole
                // number is accepted.
                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "NumMthsAvg", "Number of Avg Usage Months", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                // Last generation run details are kept on the parameter table.
                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "LastGenStDate", "Last Generation Start Date", SAPbobsCOM.BoFieldTypes.db_Date, 20) == false)
                    return;

                // Times use db_Date with the st_Time subtype, so each timestamp is split into a
                // date field and a separate time field.
                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "LastGenStTime", "Last Generation Start Time", SAPbobsCOM.BoFieldTypes.db_Date, 20, SAPbobsCOM.BoFldSubTypes.st_Time) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "LastGenEndDate", "Last Generation End Date", SAPbobsCOM.BoFieldTypes.db_Date, 20) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "LastGenEndTime", "Last Generation End Time", SAPbobsCOM.BoFieldTypes.db_Date, 20, SAPbobsCOM.BoFldSubTypes.st_Time) == false)
                    return;

                // The user who ran the last generation is stored as a number, not a name.
                if (_calralorCommon.AddFieldToTable("@LBSIPEGP", "LastGenUser", "Last Generation User", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                //'**********************************************Results (calculated results)

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "ItemCode", "Item", SAPbobsCOM.BoFieldTypes.db_Alpha, 20) == false)
                    return;

                // Results rows hold demand and supply columns side by side, each with its own
                // type, warehouse, due date, document keys and parent item, type and document.
                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "DemType", "Demand Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "DemWhsCode", "Demand Whse Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "DemDue", "Demand Due Date", SAPbobsCOM.BoFieldTypes.db_Date, 20) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "SupType", "Supply Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "SupWhsCode", "Supply Whse Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "SupDue", "Supply Due Date", SAPbobsCOM.BoFieldTypes.db_Date, 20) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "PegMsg", "Msg Text", SAPbobsCOM.BoFieldTypes.db_Alpha, 100) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "PegCode", "Msg Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "PegDate", "Pegging Date", SAPbobsCOM.BoFieldTypes.db_Date, 20) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "DemObjId", "Demand Object ID", SAPbobsCOM.BoFieldTypes.db_Numeric, 3) == false)
                    return;

                // Object ids for demand and supply are numeric with three digits, the same width
                // as DemObjId on the demand table.
                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "SupObjId", "Supply Object ID", SAPbobsCOM.BoFieldTypes.db_Numeric, 3) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "SupPri", "Supply Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 1) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "DemPri", "Demand Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 1) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "DemQtyReq", "Demand Qty Required", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity) == false)
                    return;

                // SupQtyPeg here sits beside DemQtyReq, so one row shows both the quantity
                // required and the supply quantity pegged.
                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "SupQtyPeg", "Supply Qty Pegged", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "DemDocNum", "Demand Doc Num", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "DemLineNum", "Demand Line Num", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "DemDocEntry", "Demand Doc Entry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "SupDocNum", "Supply Doc", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "SupLineNum", "Supply Line Num", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "SupDocEntry", "Supply Doc Entry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "DemOrdDate", "Demand Order Date", SAPbobsCOM.BoFieldTypes.db_Date, 20) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "DemActQty", "Actual Qty Demanded", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "DemParItem", "Demand Parent Item", SAPbobsCOM.BoFieldTypes.db_Alpha, 20) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "DemParType", "Demand Parent Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "DemParDocNum", "Demand Parent Doc #", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "DemParDocEntry", "Demand Parent Doc Entry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "SupParItem", "Supply Parent Item", SAPbobsCOM.BoFieldTypes.db_Alpha, 20) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "SupParType", "Supply Parent Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "SupParDocNum", "Supply Parent Doc #", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGR", "SupParDocEntry", "Supply Parent Doc Entry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                //'**********************************************Supplies

                if (_calralorCommon.AddFieldToTable("@LBSIPEGS", "ItemCode", "Item", SAPbobsCOM.BoFieldTypes.db_Alpha, 20) == false)
                    return;

                // Supply table fields mirror the supply half of the results table, plus SupQtyDue
                // and SupLvl.
                if (_calralorCommon.AddFieldToTable("@LBSIPEGS", "SupType", "Supply Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGS", "SupWhsCode", "Supply Whse Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGS", "SupDue", "Supply Due Date", SAPbobsCOM.BoFieldTypes.db_Date, 20) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGS", "PegMsg", "Msg Text", SAPbobsCOM.BoFieldTypes.db_Alpha, 100) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGS", "PegCode", "Msg Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGS", "PegDate", "Pegging Date", SAPbobsCOM.BoFieldTypes.db_Date, 20) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGS", "SupObjId", "Supply Object ID", SAPbobsCOM.BoFieldTypes.db_Numeric, 3) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGS", "SupPri", "Supply Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 1) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGS", "SupQtyPeg", "Supply Qty Pegged", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGS", "SupDocNum", "Supply Doc", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGS", "SupLineNum", "Supply Line Num", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGS", "SupDocEntry", "Supply Doc Entry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGS", "SupQtyDue", "Supply Qty Due", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGS", "SupParItem", "Supply Parent Item", SAPbobsCOM.BoFieldTypes.db_Alpha, 20) == false)
                    return;

                // SupLvl here corresponds to DemLvl on the demand table.
                if (_calralorCommon.AddFieldToTable("@LBSIPEGS", "SupLvl", "Supply Level", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGS", "SupParType", "Supply Parent Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGS", "SupParDocNum", "Supply Parent Doc #", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIPEGS", "SupParDocEntry", "Supply Parent Doc Entry", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                //'**********************************************Whse Priority

                if (_calralorCommon.AddFieldToTable("@LBSIPEGW", "WhsCode", "Whse Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 10) == false)
                    return;

                // Warehouse priority is numeric with size 10, unlike the single-digit source
                // priorities.
                if (_calralorCommon.AddFieldToTable("@LBSIPEGW", "WhsPri", "Whse Priority", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                // Reset to Y/N; Active defaults to Y, unlike the parameter flags, which default to
                // N.
                lstValidValue.Clear();
                lstValidValue.Add(new CALRALOR_ValidValue("Y", "Yes"));
                lstValidValue.Add(new CALRALOR_ValidValue("N", "No"));

                if (_calralorCommon.AddFieldToTable("@LBSIPEGW", "Active", "Active", SAPbobsCOM.BoFieldTypes.db_Alpha, 1, 0, "", lstValidValue, "Y") == false)
                    return;

                //'**********************************************Projected Availability

                if (_calralorCommon.AddFieldToTable("@LBSIMATLPA", "ItemCode", "Item Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 20) == false)
                    return;

                // Projected availability rows are keyed by item and warehouse, with a line number,
                // a due date and a plan type.
                if (_calralorCommon.AddFieldToTable("@LBSIMATLPA", "WhsCode", "Whse Code", SAPbobsCOM.BoFieldTypes.db_Alpha, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIMATLPA", "LineNum", "Line #", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIMATLPA", "DueDate", "Due Date", SAPbobsCOM.BoFieldTypes.db_Date, 20) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIMATLPA", "PType", "Plan Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIMATLPA", "DocNum", "Document #", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIMATLPA", "DocEntry", "Document Key", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIMATLPA", "DocLn", "Document Line", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIMATLPA", "Quantity", "Quantity", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity) == false)
                    return;

                // Projected on-hand quantity is stored alongside each row's own quantity.
                if (_calralorCommon.AddFieldToTable("@LBSIMATLPA", "ProjOnHand", "Projected On Hand", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity) == false)
                    return;

                // Message text has size 100, the same as PegMsg on the pegging tables.
                if (_calralorCommon.AddFieldToTable("@LBSIMATLPA", "Message", "Message", SAPbobsCOM.BoFieldTypes.db_Alpha, 100) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIMATLPA", "DemParItem", "Demand Parent Item", SAPbobsCOM.BoFieldTypes.db_Alpha, 20) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIMATLPA", "DemParType", "Demand Parent Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIMATLPA", "DemParDocNum", "Demand Parent Doc #", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                if (_calralorCommon.AddFieldToTable("@LBSIMATLPA", "DemParDocEntry", "Demand Parent Doc Key", SAPbobsCOM.BoFieldTypes.db_Numeric, 10) == false)
                    return;

                //'CALRALOR Enhancements to OITW
                //'--------------------------
                if (_calralorCommon.AddFieldToTable("OITW", "LBSISSQ", "Safety Stock", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity) == false)
                    return;

                //'CALRALOR Enhancements to Item Master Data
                //'--------------------------------------
                //'LBSIEOQ - Economic Order Qty
                //'LBSIPOrdType - Plan Order Type: 'PRDORD' or PO - Default: PRODORD for Production Orders
                //'CALRALORYield - Yield % on a BOM Code level
                //'CALRALORPlanner - Planner on an Item level 
                //'--------------------------------------

                if (_calralorCommon.AddFieldToTable("OITM", "LBSIEOQ", "Economic Order Qty", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity) == false)
                    return;

                // PRDORD and PO are wider than one letter, so this field has size 10. The default
                // is PRDORD.
                lstValidValue.Clear();
                lstValidValue.Add(new CALRALOR_ValidValue("PRDORD", "Production Order"));
                lstValidValue.Add(new CALRALOR_ValidValue("PO", "Purchase Order"));
                if (_calralorCommon.AddFieldToTable("OITM", "LBSIPOrdType", "Planning Order Type", SAPbobsCOM.BoFieldTypes.db_Alpha, 10, 0, "", lstValidValue, "PRDORD") == false)
                    return;

                // The st_Percentage subtype stores the yield as a percent value.
                if (_calralorCommon.AddFieldToTable("OITM", "CALRALORYield", "Yield %", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Percentage) == false)
                    return;

                // The seventh argument links the field to the LBSIMATLPL table, which SetupTables
                // creates before this runs.
                if (_calralorCommon.AddFieldToTable("OITM", "CALRALORPlanner", "Planner", SAPbobsCOM.BoFieldTypes.db_Alpha, 8, 0, "LBSIMATLPL") == false)
                    return;

                //'LBSIOSPoFactor - PO Factor at the Outside Processing Item Level
                //'----------------------------------------------------------------
                if (_calralorCommon.AddFieldToTable("ITT1", "LBSIOSPoFactor", "Outside Svc PO Factor", SAPbobsCOM.BoFieldTypes.db_Float, 20, SAPbobsCOM.BoFldSubTypes.st_Quantity) == false)
                    return;

                //'CALRALOR Session Fields
                //'----------------------------------------------------------------
                if (_calralorCommon.AddCalralorSessionFields() == false)
                    return;

                //'Code to add in CALRALOR Item Index if the database team agrees to the additional performance
                //'overhead
                //'-----------------------------------------------------------------------------------------
                SAPbobsCOM.Company company = SboCompany;
                // Built only to check the super-user flag below.
                SAPbouiCOM.Application application = SboApplication;
                objSecurity = new CALRALOR_Security(ref _calralorCommon, ref company, ref application);
                SboApplication = application;
                SboCompany = company;
                // Only a super user, judged by the current company user name, gets the indexes;
                // for anyone else the fields stay in place but no indexes are added.
                if (objSecurity.IsSuperUser(SboCompany.UserName) == true)
                {
                    List<string> keyFields;

                    // Demand index columns run item, priority, date, then document entry and line,
                    // in that order.
                    keyFields = new List<string> { "ItemCode", "DemPri", "DemDate", "DemDocEntry", "DemLineNum" };
                    // The index names repeat across tables (IX_CALRALOR_01 on five of them), so a
                    // name only needs to be unique within its table. Results of AddUserKey are not
                    // checked, so one failing index does not stop the others.
                    _calralorCommon.AddUserKey("IX_CALRALOR_01", "LBSIPEGD", false, ref keyFields);

                    // Supply index in due-date order per item, with the document keys last.
                    keyFields = new List<string> { "ItemCode", "SupDue", "SupDocEntry", "SupLineNum" };
                    _calralorCommon.AddUserKey("IX_CALRALOR_01", "LBSIPEGS", false, ref keyFields);

                    // Second supply index leads with supply type, for lookups of one type across
                    // items.
                    keyFields = new List<string> { "SupType", "ItemCode" };
                    _calralorCommon.AddUserKey("IX_CALRALOR_02", "LBSIPEGS", false, ref keyFields);

                    // The results table gets two indexes: supply-side and demand-side.
                    keyFields = new List<string> { "ItemCode", "SupType", "SupDocNum", "SupLineNum" };
                    _calralorCommon.AddUserKey("IX_CALRALOR_01", "LBSIPEGR", false, ref keyFields);

                    keyFields = new List<string> { "ItemCode", "DemDue", "DemType", "DemDocNum", "DemLineNum" };
                    _calralorCommon.AddUserKey("IX_CALRALOR_02", "LBSIPEGR", false, ref keyFields);

                    keyFields = new List<string> { "ItemCode", "DueDate" };
                    _calralorCommon.AddUserKey("IX_CALRALOR_01", "LBSIPEGO", false, ref keyFields);

                    // The LBSIPEGO indexes lead with vendor, order-by date or item, so that table
                    // ends up with five keys.
                    keyFields = new List<string> { "CardCode", "ItemCode", "DueDate" };
                    _calralorCommon.AddUserKey("IX_CALRALOR_02", "LBSIPEGO", false, ref keyFields);

                    keyFields = new List<string> { "CardCode", "SupType", "ItemCode", "OrderByDate", "DueDate" };
                    _calralorCommon.AddUserKey("IX_CALRALOR_03", "LBSIPEGO", false, ref keyFields);

                    keyFields = new List<string> { "ItemCode", "OrderByDate", "DueDate", "SupType" };
                    _calralorCommon.AddUserKey("IX_CALRALOR_04", "LBSIPEGO", false, ref keyFields);

                    keyFields = new List<string> { "OrderByDate", "ItemCode", "DueDate", "SupType" };
                    _calralorCommon.AddUserKey("IX_CALRALOR_05", "LBSIPEGO", false, ref keyFields);

                    // Projected availability is indexed by item and warehouse.
                    keyFields = new List<string> { "ItemCode", "WhsCode" };
                    _calralorCommon.AddUserKey("IX_CALRALOR_01", "LBSIMATLPA", false, ref keyFields);
                }

            }
            catch (Exception ex)
            {
                // Reports the error under Class.Method, for example LanroVo.SetupFields. Nothing
                // is rethrown, so setup carries on with the next step.
                _calralorCommon.HandleException(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, ex);
            }

		}

		/// <summary>
		/// Creates eight user tables in a fixed order, then the session table. A false result from
		/// any call stops the ones after it, and any exception goes to HandleException.
		/// </summary>
		public override void SetupTables(ref bool metadataChanges)
		{
			// The metadataChanges flag goes only to the base; nothing below sets it.
			base.SetupTables(ref metadataChanges);

            try
            {
                // Same null guard as in SetupMenuItems, so only one helper is ever created.
                if (_calralorCommon == null)
                {
                    SAPbouiCOM.Application application = SboApplication;
                    SAPbobsCOM.Company company = SboCompany;
                    _calralorCommon = new BraleVex.BraleVex(ref application, ref company);
                    SboCompany = company;
                    SboApplication = application;
                }

                // Names are passed without the @ that SetupFields uses when it adds fields to
                // these same tables.
                if (_calralorCommon.AddTableToDB("LBSIPEGD", "CALRALOR MATL PLAN DEMANDS", BoUTBTableType.bott_NoObject) == false)
                    return;

                if (_calralorCommon.AddTableToDB("LBSIPEGO", "CALRALOR MATL PLAN RECOMMENDATIONS", BoUTBTableType.bott_NoObject) == false)
                    return;

                if (_calralorCommon.AddTableToDB("LBSIPEGP", "CALRALOR MATL PLAN PARAMETERS", BoUTBTableType.bott_NoObject) == false)
                    return;

                if (_calralorCommon.AddTableToDB("LBSIPEGR", "CALRALOR MATL PLAN RESULTS", BoUTBTableType.bott_NoObject) == false)
                    return;

                if (_calralorCommon.AddTableToDB("LBSIPEGS", "CALRALOR MATL PLAN SUPPLIES", BoUTBTableType.bott_NoObject) == false)
                    return;

                if (_calralorCommon.AddTableToDB("LBSIPEGW", "CALRALOR MATL PLAN WHSE PRIORITY", BoUTBTableType.bott_NoObject) == false)
                    return;

                if (_calralorCommon.AddTableToDB("LBSIMATLPA", "CALRALOR MATL PLAN PROJECTED AVAIL", BoUTBTableType.bott_NoObject) == false)
                    return;

                // The planner table must exist before SetupFields adds OITM.CALRALORPlanner,
                // because that field is linked to LBSIMATLPL.
                if (_calralorCommon.AddTableToDB("LBSIMATLPL", "CALRALOR MATL PLAN PLANNER", BoUTBTableType.bott_NoObject) == false)
                    return;

                // The session table is created last; AddCalralorSessionFields in SetupFields adds
                // its fields.
                if (_calralorCommon.AddCalralorSessionTable() == false)
                    return;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, ex);
            }
		}

		/// <summary>
		/// Pass-through; no user-defined objects are registered, and every table here is
		/// bott_NoObject.
		/// </summary>
		public override void SetupUDO(ref bool metadataChanges)
		{
			base.SetupUDO(ref metadataChanges);
		}

        /// <summary>
        /// Builds the permission tree from B1MPlan_Security.xml through CALRALOR_Security.
        /// </summary>
        public override void SetupUserPermissionTree()
        {
            // Runs the base handling first, then adds this add-on's authorizations.
            base.SetupUserPermissionTree();

            try
            {
                XmlDocument xmlSecurity;

                SAPbobsCOM.Company company = SboCompany;
                SAPbouiCOM.Application application = SboApplication;
                CALRALOR_Security objSecurity = new CALRALOR_Security(ref _calralorCommon, ref company, ref application);
                SboApplication = application;
                SboCompany = company;
                // When the resource does not load and null comes back, no authorizations are added
                // and nothing is reported.
                xmlSecurity = _calralorCommon.GetXMLResource("B1MPlan_Security.xml");
                if (xmlSecurity != null)
                {
                    // The document is passed by ref, so AddUserAuthorizations may replace the
                    // instance held in xmlSecurity.
                    objSecurity.AddUserAuthorizations(ref xmlSecurity);
                }
            }
            catch (Exception ex)
            {
                // Reports the error under the class and method name, for example
                // LanroVo.SetupUserPermissionTree, and does not rethrow.
                _calralorCommon.HandleException(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, ex);
            }

        }
		#endregion

        /// <summary>
        /// Pass-through to the base for status bar events.
        /// </summary>
        public override void StatusBarEvent(string text, SAPbouiCOM.BoStatusBarMessageType messageType)
        {
            base.StatusBarEvent(text, messageType);
        }
        #region MetaData Methods

        /// <summary>
        /// Builds the three record objects and seeds defaults; warehouse and planner rows are added
        /// only when the parameter record's AddInitialRecord returns true. Returns true when no
        /// exception occurred, even if nothing was added, and false after one has been reported.
        /// </summary>
        private bool CheckMatlPlanParamRec()
        {
            // Starts at false; only the end of the try block sets it to true.
            bool functionReturnValue = default(bool);
            LBSIMATLPL objPlanner;
            LBSIPEGP objMatlPlanParams;
            LBSIPEGW objMatlPlanWhsParams;
            try
            {
                SAPbobsCOM.Company company = SboCompany;
                SAPbouiCOM.Application application = SboApplication;
                objMatlPlanParams = new LBSIPEGP(ref _calralorCommon, ref company, ref application);
                SboApplication = application;
                SboCompany = company;

                // The properties are read again before each constructor, so the next object gets
                // whatever the previous one wrote back.
                company = SboCompany;
                application = SboApplication;
                objMatlPlanWhsParams = new LBSIPEGW(ref _calralorCommon, ref company, ref application);
                SboApplication = application;
                SboCompany = company;

                company = SboCompany;
                application = SboApplication;
                objPlanner = new LBSIMATLPL(ref _calralorCommon, ref company, ref application);
                SboApplication = application;
                SboCompany = company;

                // The warehouse and planner seeding runs only in the call where AddInitialRecord
                // reports true; on any other call both are skipped.
                if (objMatlPlanParams.AddInitialRecord() == true)
                {
                    // The results of these two calls are not checked, so a false from either still
                    // ends in a return of true.
                    objMatlPlanWhsParams.AddInitialRecords();
                    objPlanner.AddInitialRecords();
                }
                functionReturnValue = true;
            }
            catch (Exception ex)
            {
                _calralorCommon.HandleException(this.GetType().Name + "." + MethodBase.GetCurrentMethod().Name, ex);
                // False is returned only on this path, after the error has been reported.
                functionReturnValue = false;
            }

            return functionReturnValue;
        }


        /// <summary>
        /// Finds the first manifest resource whose name contains resourceName, ignoring case, and
        /// writes its bytes to fileName, replacing any file already there.
        /// </summary>
        private bool CopyHelpToAppDir(string resourceName, string fileName)
        {
            bool functionReturnValue = default(bool);

            Assembly thisExe;
            thisExe = Assembly.GetExecutingAssembly();

            // Manifest names carry a namespace-and-folder prefix, which is why the loop below
            // matches on a substring rather than on the whole name.
            string[] resources = thisExe.GetManifestResourceNames();

            foreach (string resource in resources)
            {
                // Both sides are lowered, so a name such as LanroVo.B1MaterialPlanning.chm
                // contains b1materialplanning.chm and matches.
                if (resource.ToLower().IndexOf(resourceName.ToLower()) != -1)
                {
                    using (Stream file = thisExe.GetManifestResourceStream(resource))
                    {
                        // GetManifestResourceStream can return null; in that case nothing is
                        // written, but the loop still stops at the break below.
                        if (file != null)
                        {
                            using (BinaryReader br = new BinaryReader(file))
                            {
                                // Reads the whole stream at once. The cast to int assumes the
                                // resource fits in an int length.
                                byte[] data = br.ReadBytes((int)file.Length);

                                // Errors opening or writing the target, such as a locked or
                                // read-only file, are caught here so that construction goes on
                                // without a fresh help file.
                                try
                                {
                                    // FileMode.Create overwrites an existing file, so each start
                                    // rewrites it from the embedded copy.
                                    using (FileStream fs = new FileStream(fileName, FileMode.Create))
                                    using (BinaryWriter bw = new BinaryWriter(fs))
                                    {
                                        bw.Write(data);
                                    }
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }
                    }
                    // Stops after the first match, whether or not the write worked. If no resource
                    // matches, nothing is written.
                    break;
                }
            }

            return functionReturnValue;
        }

        #endregion
    }
}
