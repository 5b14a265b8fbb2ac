/*
 * Registers the time and task add-on with its host framework by overriding the setup hooks of its
 * base adapter: user tables, document objects, user fields, default data, a permission tree, an
 * event filter and menus. The user fields and document objects name tables that SetupTables
 * creates, so those tables have to exist before those hooks run. A bool passed by reference
 * through the table, object and field hooks lets each call record that it changed the schema. At
 * run time the class handles two menu commands, removes its menus when the licence check fails,
 * and builds a feedback report from the task count and the static Feedback.BillingRuns counter.
 */
using System;
using System.Linq;
using Elderix.Utilities;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.DI;
using SBO.DI.Metadata;
using SBO.Feedback.Control;
using SBO.Feedback.Model;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using B1TimeTask.Control;
using B1TimeTask.Model;
using SAPbobsCOM;
using SAPbouiCOM;
using Metadata = SBO.DI.Metadata;

namespace B1TimeTask
{
    /// <summary>
    /// Subclass of ModuleAdapter whose overrides each call the base method first, where one exists,
    /// and then add this module's own tables, fields, events or menus.
    /// </summary>
    public class Module : ModuleAdapter
    {
        /// <summary>
        /// Holds counters for ReportFeedback; the counter is a static field, so one value is shared
        /// across the whole process no matter how many Module instances exist.
        /// </summary>
        public struct Feedback
        {
            /// <summary>
            /// Read only by ReportFeedback, which reports it with Operation.Sum; nothing in this
            /// class increments it.
            /// </summary>
            public static int BillingRuns;
        }

        /// <summary>
        /// Passed as the module identifier to the FeedbackModule built in ReportFeedback.
        /// </summary>
        public const string ProductIdentifier = "BOY_38_B1TT";

        /// <summary>
        /// Keeps no state of its own; AddonData goes straight to the base adapter, and the menu and
        /// folder code below reads it back from there.
        /// </summary>
        public Module(AddonData addonData) : base(addonData)
        {
            
        }

        /// <summary>
        /// Creates the eight user tables that the UDOs and fields below refer to by name.
        /// </summary>
        public override void SetupTables(ref bool metadataChanges)
        {
            base.SetupTables(ref metadataChanges);
            // The NoObject tables hold configuration and lookup rows. The Document and
            // DocumentLines tables back the document UDOs registered in SetupUDO.
            Metadata.UserDefinedTables.Add("BOY_38_CONFIG", "B1TT: Configuration", BoUTBTableType.bott_NoObject, ref metadataChanges);
            // DocumentLines type because SetupUDO attaches this table to the task UDO as its child
            // table, through childTables.
            Metadata.UserDefinedTables.Add("BOY_38_ALLOC_EMP", "B1TT: AllocatedEmployees", BoUTBTableType.bott_DocumentLines, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_38_TASK", "B1TT: Task", BoUTBTableType.bott_Document, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_38_TIMEREG_EX", "B1TT: Time registration", BoUTBTableType.bott_Document, ref metadataChanges);
            // The task table's Task type and Status fields, added in SetupFields, pass these two
            // table names when they are created.
            Metadata.UserDefinedTables.Add("BOY_38_TASK_TYPE", "B1TT: Task types", BoUTBTableType.bott_NoObject, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_38_TASK_STAT", "B1TT: Task status", BoUTBTableType.bott_NoObject, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_38_WWT", "B1TT: Work week template", BoUTBTableType.bott_Document, ref metadataChanges);
            Metadata.UserDefinedTables.Add("BOY_38_FAV", "B1TT: Favorites", BoUTBTableType.bott_NoObject, ref metadataChanges);
        }

        /// <summary>
        /// Registers three document UDOs, each over a table created in SetupTables, and then makes
        /// sure their stored names match the names given here.
        /// </summary>
        public override void SetupUDO(ref bool metadataChanges)
        {
            base.SetupUDO(ref metadataChanges);

            // Search columns for the task UDO. U_BOY_NAME is the database column of the BOY_NAME
            // user field that SetupFields adds to the task table.
            UserDefinedObjectsSearchFields findColumns = new UserDefinedObjectsSearchFields
            {
                {"DocEntry", "Document number"},
                { "U_BOY_NAME", "Name" }
            };
            // Makes the allocated-employee lines table a child of the task document, so its rows
            // belong to a task entry.
            UserDefinedObjectsLines childTables = new UserDefinedObjectsLines
            {
                "BOY_38_ALLOC_EMP"
            };

            // Search columns for the work week template UDO. They read the template's BOY_NAME and
            // BOY_DESCR fields.
            UserDefinedObjectsSearchFields wwtColumns = new UserDefinedObjectsSearchFields
            {
                { "DocEntry", "Document Number" },
                { "U_BOY_NAME", "Name" },
                { "U_BOY_DESCR", "Description" }
            };

            // The UDO code and its table name are separate arguments, and they need not match: the
            // time registration UDO has the code BOY_38_TIME_REG but sits on BOY_38_TIMEREG_EX.
            UserDefinedObjects.AddDocumentUdo("BOY_38_TASK", "B1TT_Task", "BOY_38_TASK", false, false, true, false, false, findColumns,childTables, ref metadataChanges);
            // Passes no search fields and no child table. The explicit cast picks the overload
            // that takes search fields when the argument is null.
            UserDefinedObjects.AddDocumentUdo("BOY_38_TIME_REG", "B1TT_TimeRegistration", "BOY_38_TIMEREG_EX", false, false, true, false, false, (UserDefinedObjectsSearchFields)null, ref metadataChanges);
            UserDefinedObjects.AddDocumentUdo("BOY_38_WORKWEEKTMPL", "B1TT_Work_Week_Template", "BOY_38_WWT", false, false, true, false, false, wwtColumns, ref metadataChanges);
            // All three renames share one try block, so an exception from the first rename skips
            // the other two. The error is logged rather than passed up, which lets setup go on.
            try
            {
                // The codes here must match the first argument of the AddDocumentUdo calls above,
                // because UpdateUdoName looks each UDO up by that code.
                UpdateUdoName("BOY_38_TASK", "B1TT_Task", ref metadataChanges);
                UpdateUdoName("BOY_38_TIME_REG", "B1TT_TimeRegistration", ref metadataChanges);
                UpdateUdoName("BOY_38_WORKWEEKTMPL", "B1TT_Work_Week_Template", ref metadataChanges);
            }
            catch (Exception ex)
            {
                // metadataChanges keeps any true value that an earlier, successful rename set
                // before the failure.
                Log.WriteDefaultLogEntry("Error changing UDO Names: " + ex, LogEntryType.Error);
            }
        }

        /// <summary>
        /// Adds user fields, grouped by table under the existing comments. Each call names the
        /// table, field, description and type, and optionally a size, valid values, a default and a
        /// flag.
        /// </summary>
        public override void SetupFields(ref bool metadataChanges)
        {
            base.SetupFields(ref metadataChanges);
//Config Table
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_CONFIG", "BOY_DEFBILASD", "Default Billing As Draft", 1, "N", false, metadataChanges: ref metadataChanges);
            // Single-character flag with default N, like the billing-as-draft flag above it.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_CONFIG", "BOY_AAPPROVE", "Automatic Approval", 1, "N", false, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_CONFIG", "BOY_DEFBILTYPE", "Default Billing Type", 20, "13", false, metadataChanges: ref metadataChanges);
            // The default is the enum member's integer as text. For example, if
            // TransportRegistration.No were 0, the default would be "0". Changing the enum's
            // numbering changes the default for new fields but not the values already stored.
            Metadata.UserDefinedFields.AddNumeric("BOY_38_CONFIG", "BOY_TUR", "DefaultTransportUnitReg", 11, Convert.ToInt32(TransportRegistration.No).ToString(), false, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_CONFIG", "BOY_TURI", "DefaultTransportUnitRegItem", 20, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_38_CONFIG", "BOY_TTR", "DefaultTransportTimeReg", 11, Convert.ToInt32(TransportTimeRegistration.No).ToString(), false, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_CONFIG", "BOY_TTRI", "DefaultTransportTimeRegItem", 20, metadataChanges: ref metadataChanges);
            // Same enum-to-text default as above, here taken from BillingType.Undefined.
            Metadata.UserDefinedFields.AddNumeric("BOY_38_CONFIG", "BOY_BF", "DefaultBillingFormat", 11, Convert.ToInt32(BillingType.Undefined).ToString(), false, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_CONFIG", "BOY_CT", "DefaultConnectionType", 8, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_CONFIG", "BOY_TSHR", "DefaultTaskStatusForHourlyRate", 8, "O", true, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_CONFIG", "BOY_TSFP", "DefaultTaskStatusFixedPrice", 8, "ONRFB", true, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_CONFIG", "BOY_TSNB", "DefaultTaskStatusNotBillable", 8, "ONRFB", true, metadataChanges: ref metadataChanges);
            // Five profit-centre defaults, each 8 characters long, matching the five profit-centre
            // fields on the task table.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_CONFIG", "BOY_PC", "DefaultProfitCenter1", 8, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_CONFIG", "BOY_PC2", "DefaultProfitCenter2", 8, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_CONFIG", "BOY_PC3", "DefaultProfitCenter3", 8, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_CONFIG", "BOY_PC4", "DefaultProfitCenter4", 8, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_CONFIG", "BOY_PC5", "DefaultProfitCenter5", 8, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_CONFIG", "BOY_PROJ", "DefaultProject", 8, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_CONFIG", "BOY_TITEM", "DefaultTimeItem", 20, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_CONFIG", "BOY_TASKTYPE", "DefaultTaskType", 8, metadataChanges: ref metadataChanges);
            // A text field rather than a sized alpha field, so the length of the administrator
            // list is not capped by a size argument here.
            Metadata.UserDefinedFields.AddText("BOY_38_CONFIG", "BOY_TTAMINS", "TT Administrators", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_CONFIG", "BOY_OCSARFT", "Owner can see all task regs", 1, "N", false, metadataChanges: ref metadataChanges);
//Task status table
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK_STAT", "BOY_CAN_REG", "Can register hours", 1, UserDefinedFieldsValidValues.Common.YesNo, "Y", false, metadataChanges: ref metadataChanges);
            // Each task status flag uses the common Yes/No valid values and defaults to Y.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK_STAT", "BOY_CAN_BILL", "Can be billed", 1, UserDefinedFieldsValidValues.Common.YesNo, "Y", false, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK_STAT", "BOY_TIE", "Task is editable", 1, UserDefinedFieldsValidValues.Common.YesNo, "Y", false, metadataChanges: ref metadataChanges);
// INV1 table for invoice.
            Metadata.UserDefinedFields.AddText("INV1", "BOY_38_EXT_REM", "External Remarks", metadataChanges: ref metadataChanges);
            // These invoice-line fields tie an invoice line back to its time registrations and to
            // a task id.
            Metadata.UserDefinedFields.AddText("INV1", "BOY_38_TIME_REGS", "Time Registrations", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("INV1", "BOY_38_TASK_ID", "Task Id", metadataChanges: ref metadataChanges);
//Allocated Employees Table
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_ALLOC_EMP", "BOY_EMPID", "EmployeeId", 100, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_ALLOC_EMP", "BOY_NAME", "Employee Name", 100, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddQuantity("BOY_38_ALLOC_EMP", "BOY_HOURS", "AllocatedHours", metadataChanges: ref metadataChanges); 
//Task table
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK", "BOY_NAME", "Task name", 100, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK", "BOY_DESC", "Description", 254, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK", "BOY_CONNOBJ", "Connected object", 8, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK", "BOY_CONNOBJID", "Connected object id", 20, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddQuantity("BOY_38_TASK", "BOY_HOURS", "Budget hours", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddDate("BOY_38_TASK", "BOY_ST_DT", "Start date", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddDate("BOY_38_TASK", "BOY_END_DT", "Expected billing date", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK", "BOY_PRFC", "Profit centre 1", 8, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK", "BOY_PRFC2", "Profit centre 2", 8, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK", "BOY_PRFC3", "Profit centre 3", 8, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK", "BOY_PRFC4", "Profit centre 4", 8, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK", "BOY_PRFC5", "Profit centre 5", 8, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK", "BOY_ITM", "Item", 20, metadataChanges: ref metadataChanges);
            // Passes the task type table's name in the fifth argument position. Other calls use
            // that position for a default value.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK", "BOY_TASK_TYPE", "Task type", 8, "BOY_38_TASK_TYPE", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK", "BOY_PROJ", "Project", 8, metadataChanges: ref metadataChanges);
            // Numeric fields with no size or default argument; billing type and invoice format
            // values are stored as numbers.
            Metadata.UserDefinedFields.AddNumeric("BOY_38_TASK", "BOY_BILLT", "Billing type", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_38_TASK", "BOY_INV_FORM", "Invoice format", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK", "BOY_BP_C", "CardCode", 15, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK", "BOY_BP_N", "CardName", 100, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK", "BOY_EXT_REM", "External remark", 254, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK", "BOY_INT_REM", "Internal remark", 254, metadataChanges: ref metadataChanges);
            // Fixed price goes with BOY_CURR below, and invoiced amount goes with its own currency
            // field BOY_INV_AM_C. Both currency fields are 3 characters long.
            Metadata.UserDefinedFields.AddPrice("BOY_38_TASK", "BOY_FIXED", "Fixed price", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK", "BOY_CURR", "Currency", 3, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK", "BOY_STAT", "Status", 8, "BOY_38_TASK_STAT", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddPrice("BOY_38_TASK", "BOY_INV_AM", "Invoiced amount", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK", "BOY_INV_AM_C", "Currency", 3, metadataChanges: ref metadataChanges);
            // Uses the same enum-derived defaults as the matching DefaultTransport… configuration
            // fields. If one enum changes, both tables follow it for newly created fields.
            Metadata.UserDefinedFields.AddNumeric("BOY_38_TASK", "BOY_USETR", "UseTransportRegistration", 11, Convert.ToInt32(TransportRegistration.No).ToString(), false, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_38_TASK", "BOY_USETTR", "UseTransportTimeRegistration", 11, Convert.ToInt32(TransportTimeRegistration.No).ToString(), false, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK", "BOY_USETRIC", "TransRegistrationItemCode", 20, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK", "BOY_USETTRIC", "TransTimeRegistrationItemCode", 20, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TASK", "BOY_OWNER", "Owner", 30, "-1", false, metadataChanges: ref metadataChanges);
//Time registration table
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TIMEREG_EX", "BOY_TASKFK", "Task id", 13, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddQuantity("BOY_38_TIMEREG_EX", "BOY_HOURS", "Hours", metadataChanges: ref metadataChanges);
            // Hours worked and hours to invoice are stored separately, so the two can differ for
            // one registration.
            Metadata.UserDefinedFields.AddQuantity("BOY_38_TIMEREG_EX", "BOY_INV_HOURS", "Hours to be invoiced", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddNumeric("BOY_38_TIMEREG_EX", "BOY_EMPFK", "Employee id", 11, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_38_TIMEREG_EX", "BOY_INTCOM_EX", "Internal remarks", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_38_TIMEREG_EX", "BOY_EXTCOM_EX", "External remarks", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddDate("BOY_38_TIMEREG_EX", "BOY_DT", "Date", metadataChanges: ref metadataChanges);
            // The invoiced and approved flags both default to N.
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TIMEREG_EX", "BOY_INV", "Is invoiced", 1, "N", false, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TIMEREG_EX", "BOY_APP_EMP", "Approved", 1, "N", false, metadataChanges: ref metadataChanges);
            // Together with BOY_DOTY, this records which invoice document a registration was
            // billed on.
            Metadata.UserDefinedFields.AddNumeric("BOY_38_TIMEREG_EX", "BOY_DE", "Invoice DocEntry", 11, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_TIMEREG_EX", "BOY_DOTY", "Invoice DocType", 11, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddQuantity("BOY_38_TIMEREG_EX", "BOY_TRANS", "Transportation", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddQuantity("BOY_38_TIMEREG_EX", "BOY_TRANSTIME", "Transportation Time", metadataChanges: ref metadataChanges);
            // Each transport quantity has a billable counterpart, in the same way that hours have
            // hours to invoice.
            Metadata.UserDefinedFields.AddQuantity("BOY_38_TIMEREG_EX", "BOY_BTRANS", "Billable Trans.", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddQuantity("BOY_38_TIMEREG_EX", "BOY_BTRANSTIME", "Billable Trans. Time", metadataChanges: ref metadataChanges);
//Employee master data table
            Metadata.UserDefinedFields.AddAlphaRegular("OHEM", "BOY_38_VIN", "Vehicle identification number", 254, metadataChanges: ref metadataChanges);
            // An 11-character alpha field on the employee master record that holds that employee's
            // work week template.
            Metadata.UserDefinedFields.AddAlphaRegular("OHEM", "BOY_38_WWT", "Work week template", 11, metadataChanges: ref metadataChanges);
//Work week template table
            Metadata.UserDefinedFields.AddQuantity("BOY_38_WWT", "BOY_ST_MON", "St. Time. Monday", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddQuantity("BOY_38_WWT", "BOY_ST_TUE", "St. Time. Tuesday", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddQuantity("BOY_38_WWT", "BOY_ST_WED", "St. Time. Wednesday", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddQuantity("BOY_38_WWT", "BOY_ST_THU", "St. Time. Thursday", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddQuantity("BOY_38_WWT", "BOY_ST_FRI", "St. Time. Friday", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddQuantity("BOY_38_WWT", "BOY_ST_SAT", "St. Time. Saturday", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddQuantity("BOY_38_WWT", "BOY_ST_SUN", "St. Time. Sunnday", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddQuantity("BOY_38_WWT", "BOY_ST_HOL", "St. Time. Holiday", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_WWT", "BOY_NAME", "Name", 254, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_WWT", "BOY_DESCR", "Description", 254, metadataChanges: ref metadataChanges);

            // A 3-character billing currency on the business partner, the same size as the task
            // currency fields.
            Metadata.UserDefinedFields.AddAlphaRegular("OCRD", "BOY_38_BILCUR", "B1TT: Billing Currency", 3, metadataChanges: ref metadataChanges);
//Personal favorites table
            Metadata.UserDefinedFields.AddNumeric("BOY_38_FAV", "BOY_EMP", "B1TT: Employee", 11, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_FAV", "BOY_TASK", "B1TT: Task", 30, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddAlphaRegular("BOY_38_FAV", "BOY_NAME", "B1TT: Name", 100, metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_38_FAV", "BOY_INREM", "B1TT: Internal remark", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddText("BOY_38_FAV", "BOY_EXREM", "B1TT: External remark", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddQuantity("BOY_38_FAV", "BOY_HOURS", "B1TT: Hours", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddQuantity("BOY_38_FAV", "BOY_TRANU", "B1TT: Tranport Unit", metadataChanges: ref metadataChanges);
            Metadata.UserDefinedFields.AddQuantity("BOY_38_FAV", "BOY_TRANT", "B1TT: Transport Time", metadataChanges: ref metadataChanges);
//Item master data
            Metadata.UserDefinedFields.AddAlphaRegular("OITM", "BOY_38_IISW", StringHelper.ShortenString(LRF.Translation.IncludeInTaskWizard,30), 1, UserDefinedFieldsValidValues.Common.YesNo, "N", false, metadataChanges: ref metadataChanges);
        }

        /// <summary>
        /// Registers each event type together with the form types whose events the add-on handles,
        /// and returns the same EventFilter instance it filled in.
        /// </summary>
        public override AddonEventFilter SetupEventFilter()
        {
            // The only registration that passes no form types, unlike every other call below.
            EventFilter.Add(BoEventTypes.et_MENU_CLICK);
            // Form type IDs here are not the menu UIDs from SetupMenuItems. For example, the tasks
            // overview report is BOY_38_RTAKSMAN here but BOY_38_RETASKMAN as a menu UID, so
            // adding a form means updating both.
            EventFilter.Add(BoEventTypes.et_ITEM_PRESSED, "BOY_38_TASK", "BOY_38_WEEK", "BOY_38_TIMEREG", "BOY_38_BILL_WIZ", "BOY_38_TASK_WIZ", "BOY_TASK_CHOOSE", "BOY_TIME_CHOOSE", "60100", "9999", "BOY_WORKWEEK", "BOY_38_TT_CONF", "BOY_38_CONFIG", "BOY_38_RMYTAKS", "BOY_38_RMYOTAKS", "BOY_38_RTAKSMAN", "BOY_38_RREGMAN", "BOY_38_RMYREG", "BOY_38_TASKSTATUS","BOY_38_MYFAV","BOY_38_LTTM");
            EventFilter.Add(BoEventTypes.et_MATRIX_LINK_PRESSED, "BOY_38_TASK", "BOY_38_WEEK", "BOY_38_BILL_WIZ", "BOY_TIME_CHOOSE", "BOY_38_TASK_WIZ", "BOY_38_RMYREG", "BOY_38_RMYOTAKS", "BOY_38_RTAKSMAN", "BOY_38_RREGMAN", "BOY_38_RMYTAKS","BOY_38_MYFAV");
            EventFilter.Add(BoEventTypes.et_CHOOSE_FROM_LIST, "BOY_38_TASK", "BOY_38_TIMEREG", "60100", "BOY_38_WEEK", "BOY_38_BILL_WIZ", "BOY_38_TASK_WIZ", "BOY_38_CONFIG", "BOY_38_RMYTAKS", "BOY_38_RMYOTAKS", "BOY_38_RTAKSMAN", "BOY_38_RREGMAN", "BOY_38_RMYREG","BOY_38_MYFAV","BOY_38_LTTM");
            EventFilter.Add(BoEventTypes.et_COMBO_SELECT, "BOY_38_TASK", "BOY_38_TIMEREG", "BOY_38_TASK_WIZ", "BOY_38_BILL_WIZ", "BOY_38_RMYTAKS", "BOY_38_RMYOTAKS", "BOY_38_RMYREG", "BOY_38_RTAKSMAN", "BOY_38_RREGMAN","BOY_38_WEEK", "BOY_38_LTTM", "BOY_38_TIMEREG");
            EventFilter.Add(BoEventTypes.et_VALIDATE, "BOY_38_TASK", "60100", "BOY_38_TIMEREG", "BOY_38_BILL_WIZ", "BOY_38_WEEK", "BOY_WORKWEEK","BOY_38_LTTM");
            // Data load events are registered only for the task and time registration forms. Add,
            // update and delete events cover somewhat different sets of forms.
            EventFilter.Add(BoEventTypes.et_FORM_DATA_LOAD, "BOY_38_TASK", "BOY_38_TIMEREG");
            EventFilter.Add(BoEventTypes.et_FORM_DATA_ADD, "BOY_38_TIMEREG", "BOY_38_TASK", "60100");
            EventFilter.Add(BoEventTypes.et_FORM_DATA_UPDATE, "BOY_38_TASK", "60100");
            EventFilter.Add(BoEventTypes.et_FORM_DATA_DELETE, "BOY_38_TASK", "60100");
            EventFilter.Add(BoEventTypes.et_CLICK, "BOY_38_TASK", "BOY_38_WEEK", "BOY_38_TASK_WIZ", "BOY_38_BILL_WIZ", "BOY_TIME_CHOOSE", "BOY_38_TT_CONF", "BOY_38_TASKSTATUS", "BOY_TASK_CHOOSE","BOY_38_MYFAV");
            EventFilter.Add(BoEventTypes.et_DOUBLE_CLICK, "BOY_38_WEEK", "9999");
            // Unload and resize events are registered only for the billing wizard form, and close
            // only for the favorites form.
            EventFilter.Add(BoEventTypes.et_FORM_UNLOAD, "BOY_38_BILL_WIZ");
            EventFilter.Add(BoEventTypes.et_FORM_LOAD, "60100", "139");
            EventFilter.Add(BoEventTypes.et_GOT_FOCUS, "BOY_38_WEEK", "BOY_38_TIMEREG", "BOY_38_TASK");
            EventFilter.Add(BoEventTypes.et_LOST_FOCUS, "BOY_38_BILL_WIZ", "BOY_38_RMYREG", "BOY_38_RMYOTAKS", "BOY_38_RTAKSMAN", "BOY_38_RREGMAN", "BOY_38_RMYTAKS");
            EventFilter.Add(BoEventTypes.et_RIGHT_CLICK, "BOY_38_WEEK", "139", "BOY_38_TIMEREG");
            EventFilter.Add(BoEventTypes.et_FORM_RESIZE, "BOY_38_BILL_WIZ");
            EventFilter.Add(BoEventTypes.et_FORM_CLOSE, "BOY_38_MYFAV");
            EventFilter.Add(BoEventTypes.et_PICKER_CLICKED, "BOY_38_WEEK");
            // Returns the filter inherited from the base class after adding to it, not a new
            // object.
            return EventFilter;
        }

        /// <summary>
        /// Builds two menu trees: administration items under the add-on's own header, and a
        /// top-level header with the user-facing items, billing and reports.
        /// </summary>
        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            // The bitmap for the top-level header is loaded from the add-on's resource folder.
            string menuImageFileName = new FolderController(AddonData).GetAddonResourceFolder() + "\\b1project.bmp";

            B1MenuItem currentMenu = AddonData.AddonMenuItemHeader;
            // When ModuleLicenseCheck is true, the administration items go under their own
            // BOY_38_HEAD header. Otherwise they sit directly under the add-on header.
            // RemoveMenuItems uses the same check.
            if (ModuleLicenseCheck)
            {
                currentMenu = currentMenu.AddMenuHeader("BOY_38_HEAD", LRF.Translation.B1TimeTask);
            }
            currentMenu.AddMenuItem("BOY_38_CONFIG", SBO.QuariFen.LRF.SboTranslation.Configuration);
            currentMenu.AddMenuItem("BOY_38_TT_CONF", LRF.Translation.SetupTaskTypes);
            currentMenu.AddMenuItem("BOY_38_WWT", LRF.Translation.SetupStandardWorkHours);
            currentMenu.AddMenuItem("BOY_38_TSM", LRF.Translation.TaskStatusManagement);
            // BOY_38_TT_REFRESH is handled in EventMenu, where it triggers RefreshCache.
            currentMenu.AddMenuItem("BOY_38_TT_REFRESH", LRF.Translation.RefreshCache);

            // Reassigns currentMenu to a new header under the main menu, passing position 99 and
            // the bitmap path. Every item after this line is built under that header.
            currentMenu = B1MenuItem.MainMenu.AddMenuHeader("BOY_38_HEADER", LRF.Translation.B1TimeTask, 99, menuImageFileName);
            currentMenu.AddMenuItem("BOY_38_TASK", LRF.Translation.Task);
            currentMenu.AddMenuItem("BOY_38_TASK_WIZ", LRF.Translation.TaskCreationWizard);
            currentMenu.AddMenuItem("BOY_38_WK_SH", LRF.Translation.WorkSheetWeek);
            currentMenu.AddMenuItem("BOY_38_TIME_SHORT", LRF.Translation.TimeRegistration);
            // Billing and reports are nested headers inside the top-level header, each holding its
            // own items.
            B1MenuItem billingMenu = currentMenu.AddMenuHeader("BOY_38_BILLH", LRF.Translation.Billing);
            billingMenu.AddMenuItem("BOY_38_BILL_WIZ", LRF.Translation.BillingWizard);
            B1MenuItem reportMenu = currentMenu.AddMenuHeader("BOY_38_REHEAD", SBO.QuariFen.LRF.SboTranslation.Reports);
            reportMenu.AddMenuItem("BOY_38_RETASKMAN", LRF.Translation.TasksOverview);
            reportMenu.AddMenuItem("BOY_38_REREGMAN", LRF.Translation.RegistrationsOverview);
            reportMenu.AddMenuItem("BOY_38_REMYOTASK", LRF.Translation.TasksIOwn);
            reportMenu.AddMenuItem("BOY_38_REMYTASK", LRF.Translation.MyTasks);
            reportMenu.AddMenuItem("BOY_38_REMYREG", LRF.Translation.MyRegistrations);
        }

        /// <summary>
        /// Removes headers by UID. BOY_38_HEAD is removed only under the same ModuleLicenseCheck
        /// condition that created it.
        /// </summary>
        public override void RemoveMenuItems()
        {
            base.RemoveMenuItems();
            B1MenuItem.RemoveMenuItem("BOY_38_HEADER");
            if (ModuleLicenseCheck)
            {
                B1MenuItem.RemoveMenuItem("BOY_38_HEAD");
            }
        }

        /// <summary>
        /// Default data is written after the base setup: first the standard work week
        /// configuration, then the default task statuses.
        /// </summary>
        public override void SetupData()
        {
            base.SetupData();
            WorkWeekTemplateController.SetupStandardConfiguration();
            TaskStatusController.AddDefaultTaskStatus();
        }

        public override void SetupUserPermissionTree()
        {
            base.SetupUserPermissionTree();
            // The module's own permission tree is built after the base tree has been set up.
            PermissionTreeController.CreatePermissionTree();
        }

        /// <summary>
        /// Lets the base class handle the menu event first, then handles two menu UIDs. Menu events
        /// arrive in a before-action phase and an after-action phase, so each case checks
        /// BeforeAction so that it runs only once per click.
        /// </summary>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
                case "275":
                    // Context help runs in the before-action phase. Only HelpNotFoundException is
                    // caught and shown to the user; any other exception propagates.
                    if (pVal.BeforeAction)
                    {
                        try
                        {
                            HelpController.ActivateContextSensitiveHelp(AddonData, pVal, eventForm);
                        }
                        catch (HelpNotFoundException ex)
                        {
                            Notification.MessageBox(ex.Message);
                        }
                    }
                    break;
                case "BOY_38_TT_REFRESH":
                    // The refresh runs only after the click has been processed, not in the
                    // before-action phase.
                    if (!pVal.BeforeAction)
                    {
                        RefreshCache();
                    }
                    break;
            }
        }

        /// <summary>
        /// Renames an existing UDO when its stored name differs from udoName. It does nothing when
        /// the user lacks full permission or the code is not found, and it throws when the update
        /// fails.
        /// </summary>
        private static void UpdateUdoName(string udoCode, string udoName, ref bool metadataChanges)
        {
            B1BOB b1Bob = new B1BOB();
            // Reads the current UI user's permission on system permission "500". Any level below
            // boper_Full skips the rename silently and leaves metadataChanges unchanged.
            BoPermission userPermission = b1Bob.GetSystemPermission(SBO.UI.Connection.SboApplication.Company.UserName, "500");
            if (userPermission == BoPermission.boper_Full)
            {
                UserObjectsMD udo = (UserObjectsMD)SBO.DI.Connection.SboCompany.GetBusinessObject(BoObjectTypes.oUserObjectsMD);
                try
                {
                    // GetByKey returns false when no UDO has this code, in which case nothing is
                    // changed.
                    if (udo.GetByKey(udoCode))
                    {
                        // Comparing the names first means a second run with names that already
                        // match reports no metadata change.
                        if (udo.Name != udoName)
                        {
                            udo.Name = udoName;
                            // A result of 0 means the update succeeded. Any other value produces
                            // an exception that carries the last DI error description.
                            int result = udo.Update();
                            if (result == 0)
                            {
                                metadataChanges = true;
                            }
                            else
                            {
                                // udo.Name already holds the new name at this point. For example,
                                // a failed rename to B1TT_Task reports B1TT_Task in the message,
                                // not the old name.
                                throw new Exception(string.Format("Error updating UDO name: {0} - {1} ({2})", udo.Code, udo.Name, new GetLastError().Description));    
                            }
                        }
                    }
                }
                finally
                {
                    // Dropping the reference and forcing a collection lets the runtime release the
                    // DI API COM object, whether the update succeeded or threw.
                    udo = null;
                    GC.Collect();
                }
                
            }
        }

        /// <summary>
        /// Called only from EventMenu, after the refresh menu command has been processed.
        /// </summary>
        private static void RefreshCache()
        {
            Notification.StatusbarWarning(LRF.Translation.RefreshingCachedThisCanTakeSeveralSeconds);
            // If this throws, the success message is not shown and the exception goes up to
            // EventMenu. The warning set on the previous line stays in the status bar.
            CacheController.RefreshAllCache();
            Notification.StatusbarSuccess(LRF.Translation.RefreshComplete);
        }

        /// <summary>
        /// Any status other than Status.Valid removes both menu trees through RemoveMenuItems,
        /// after the base class has handled the check.
        /// </summary>
        public override void PostLicenseCheck(Status licenseStatus)
        {
            base.PostLicenseCheck(licenseStatus);
            if (licenseStatus != Status.Valid)
            {
                RemoveMenuItems();
            }
        }
        /// <summary>
        /// Builds a feedback report with two entries: the current number of tasks, reported with
        /// Operation.Set, and the billing wizard run counter, reported with Operation.Sum.
        /// </summary>
        public override FeedbackModule ReportFeedback()
        {
            FeedbackModule feedbackModule = new FeedbackModule(ProductIdentifier, "B1 Time Task");
            // Counts every task that TaskController.GetTasks returns at the moment the report is
            // built.
            feedbackModule.AddEntry(new ModuleEntry("Number of Tasks", TaskController.GetTasks().Count,Operation.Set));
            feedbackModule.AddEntry(new ModuleEntry("Billing Wizard runs", Feedback.BillingRuns, Operation.Sum));
        return feedbackModule;
        }
    }
}
