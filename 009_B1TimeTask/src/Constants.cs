/*
 * Declares the string identifiers the add-in shares with the platform: menu ids, Udo object ids,
 * user table and field names, and the column ids of the report grids. Every member is a const
 * string inside structs that serve only as namespaces, so each value is compiled into every place
 * that uses it. The Constants struct at the end takes its values from Tables rather than from
 * literals, so the report SQL names stay equal to the table definitions. Several literals appear
 * in more than one struct, so before changing one, search for the same text elsewhere.
 */
namespace B1TimeTask
{
    /// <summary>
    /// Each menu id starts with BOY_38_. Task holds the same text as Udo.Task and Tables.Task.Uid,
    /// TaskWorkWeekSetup the same as Tables.WorkWeekTemplate.Uid, and Configuration the same as
    /// Tables.Configuration.Uid.
    /// </summary>
    public struct MenuItems
    {
        // ReSharper disable InconsistentNaming

        public const string B1TimeTaskHeader = "BOY_38_HEAD";
        public const string TaskWorkWeekSetup = "BOY_38_WWT";

        public const string ApproveTimeRegistration = "BOY_38_APP_TR";
        public const string DeleteTimeRegistration = "BOY_38_DEL_TR";
        public const string TaskHeader = "BOY_38_HEADER";

        public const string WeekSheet = "BOY_38_WK_SH";
        public const string Task = "BOY_38_TASK";
        public const string TaskWizard = "BOY_38_TASK_WIZ";
        public const string TimeReg = "BOY_38_TIME_SHORT";

        public const string BillingHeader = "BOY_38_BILLH";
        public const string BillingWizard = "BOY_38_BILL_WIZ";

		public const string AddTaskToOrderLine = "BOY_38_ORDER_LINE_ADD";
		public const string AddTaskToOrderLineMultiple = "BOY_38_ORDER_LINE_ADDM";
		public const string RemoveTaskFromOrderLine = "BOY_38_ORDER_LINE_REM";

		public const string RevertApproveTimeRegistration = "BOY_38_REV_APP";

        public const string TaskTypeConfig = "BOY_38_TT_CONF";
        public const string RefreshCache = "BOY_38_TT_REFRESH";
        public const string Configuration = "BOY_38_CONFIG";

        /// <summary>
        /// Report menu ids share the BOY_38_RE prefix; GotoTask and TaskStatusManagement do not.
        /// </summary>
        public const string ReportHeader = "BOY_38_REHEAD";
        public const string MyTasks = "BOY_38_REMYTASK";
        public const string MyOwnedTasks = "BOY_38_REMYOTASK";
        public const string MyRegistrations = "BOY_38_REMYREG";
        public const string ReportTasksManagment = "BOY_38_RETASKMAN";
        public const string ReportRegistrationsManagment = "BOY_38_REREGMAN";
        public const string GotoTask = "BOY_38_GOTOTASK";
        public const string TaskStatusManagement = "BOY_38_TSM";

        // ReSharper restore InconsistentNaming
    }

    /// <summary>
    /// Ids of the three Udo objects. Task equals Tables.Task.Uid, but TimeRegistration and
    /// WorkWeekTemplate differ from Tables.Registrations.Uid (BOY_38_TIMEREG_EX) and
    /// Tables.WorkWeekTemplate.Uid (BOY_38_WWT), so the two sets cannot stand in for each other.
    /// </summary>
    public struct Udo
    {
        public const string Task = "BOY_38_TASK";
        public const string TimeRegistration = "BOY_38_TIME_REG";
        public const string WorkWeekTemplate = "BOY_38_WORKWEEKTMPL";
    }

    /// <summary>
    /// A struct with a Uid names a user table, and its nested Fields holds that table's column
    /// names. BusinessPartnerMasterData, EmployeeMasterData, ItemMasterData and DocumentLines carry
    /// field names only, with no Uid.
    /// </summary>
    public struct Tables
    {
        public struct AllocatedEmployee
        {
            public const string Uid = "BOY_38_ALLOC_EMP";

            /// <summary>
            /// Column names are scoped to their table, which is why BOY_NAME and BOY_HOURS recur in
            /// several Fields structs below.
            /// </summary>
            public struct Fields
            {
                public const string EmployeeId = "BOY_EMPID";
                public const string EmployeeName = "BOY_NAME";
                public const string AllocatedHours = "BOY_HOURS";
            }
        }

        public struct BusinessPartnerMasterData
        {
            public const string BillingCurrency = "BOY_38_BILCUR";
        }

        public struct Configuration
        {
            public const string Uid = "BOY_38_CONFIG";
            public struct Fields
            {
                public const string RegistrationsAreAutomaticApproved = "BOY_AAPPROVE";
                public const string DefaultBillingTargetType = "BOY_DEFBILTYPE";
                public const string DefaultBillingCreateAsDraft = "BOY_DEFBILASD";

                public const string DefaultTransportUnitReg = "BOY_TUR";
                public const string DefaultTransportUnitRegItem = "BOY_TURI";

                public const string DefaultTransportTimeReg = "BOY_TTR";
                public const string DefaultTransportTimeRegItem = "BOY_TTRI";

                public const string DefaultBillingFormat = "BOY_BF";
                public const string DefaultConnectionType = "BOY_CT";
                /// <summary>
                /// These three names match the BillingType members HourlyRate, FixedPrice and
                /// NotBillable.
                /// </summary>
                public const string DefaultTaskStatusForHourlyRate = "BOY_TSHR";
				public const string DefaultTaskStatusFixedPrice = "BOY_TSFP";
				public const string DefaultTaskStatusNotBillable = "BOY_TSNB";
                /// <summary>
                /// The first profit center column is BOY_PC, with no digit, while 2 to 5 carry one,
                /// so names cannot be built by appending an index to BOY_PC; Task.Fields follows
                /// the same pattern with BOY_PRFC.
                /// </summary>
                public const string DefaultProfitCenter1 = "BOY_PC";
                public const string DefaultProfitCenter2 = "BOY_PC2";
                public const string DefaultProfitCenter3 = "BOY_PC3";
                public const string DefaultProfitCenter4 = "BOY_PC4";
                public const string DefaultProfitCenter5 = "BOY_PC5";
                public const string DefaultProject = "BOY_PROJ";
                public const string DefaultTimeItem = "BOY_TITEM";
                public const string DefaultTaskType = "BOY_TASKTYPE";
                public const string TimeTaskManagers = "BOY_TTAMINS";
                public const string OwnerCanSeeAllRegistrationsForTask = "BOY_OCSARFT";
            }
        }

        /// <summary>
        /// These field names keep the BOY_38_ prefix of the table ids, unlike the field names
        /// inside the user tables.
        /// </summary>
        public struct DocumentLines
        {
            public struct Fields
            {
                public const string ExternalRemarks = "BOY_38_EXT_REM";
                public const string TaskDocEntry = "BOY_38_TASK_ID";
                public const string InvoicedTimeRegistrations = "BOY_38_TIME_REGS";
            }
        }

        public struct EmployeeMasterData
        {
            public const string WorkWeekTemplateFk = "BOY_38_WWT";
            public const string VehicleIdentificationNumber = "BOY_38_VIN";
        }

        public struct Favorites
        {
            public const string Uid = "BOY_38_FAV";
            public struct Fields
            {
                public const string Employee = "BOY_EMP";
                public const string TaskId = "BOY_TASK";
                public const string TaskName = "BOY_NAME";
                public const string InternalRemark = "BOY_INREM";
                public const string ExternalRemark = "BOY_EXREM";
                public const string Hours = "BOY_HOURS";
                public const string TransportationUnit = "BOY_TRANU";
                public const string TransportationTime = "BOY_TRANT";
            }
        }

        public struct ItemMasterData
        {
            public const string IncludeInSalesWizard = "BOY_38_IISW";
        }

        public struct Registrations
        {
            public const string Uid = "BOY_38_TIMEREG_EX";

            public struct Fields
            {
                /// <summary>
                /// Constants.TimeRecording.Columns reuses TaskId and EmployeeId as TaskFk and
                /// EmpFk.
                /// </summary>
                public const string TaskId = "BOY_TASKFK";
                public const string EmployeeId = "BOY_EMPFK";
                public const string Hours = "BOY_HOURS";
                /// <summary>
                /// Hours and BillableHours are separate columns; BillingObjectLineExtensions
                /// multiplies Registration.BillableHours, not Hours, by the price.
                /// </summary>
                public const string BillableHours = "BOY_INV_HOURS";
                public const string InternalRemarks = "BOY_INTCOM_EX";
                public const string ExternalRemarks = "BOY_EXTCOM_EX";
                public const string Date = "BOY_DT";
                public const string Billed = "BOY_INV";
                public const string IsApproved = "BOY_APP_EMP";
                public const string TargetDocEntry = "BOY_DE";
                public const string TargetDocType = "BOY_DOTY";
                /// <summary>
                /// Four transport columns, plain and billable, each for units and for time,
                /// parallel to Hours and BillableHours.
                /// </summary>
                public const string TransportationUnit = "BOY_TRANS";
                public const string TransportationTime = "BOY_TRANSTIME";
                public const string BillableTransportationUnit = "BOY_BTRANS";
                public const string BillableTransportationTime = "BOY_BTRANSTIME";
            }
        }

        /// <summary>
        /// Constants.Tasks.Columns exposes a subset of these fields under report names.
        /// </summary>
        public struct Task
        {
            public const string Uid = "BOY_38_TASK";

            public struct Fields
            {
                public const string Name = "BOY_NAME";
                public const string Description = "BOY_DESC";
                public const string BudgetHours = "BOY_HOURS";
                public const string ConnectedObjectType = "BOY_CONNOBJ";
                public const string ConnectedObjectId = "BOY_CONNOBJID";
                /// <summary>
                /// Date is the start date column (BOY_ST_DT), and ExpectedBillingDate is stored as
                /// BOY_END_DT.
                /// </summary>
                public const string Date = "BOY_ST_DT";
                public const string ExpectedBillingDate = "BOY_END_DT";
                public const string ProfitCentre1 = "BOY_PRFC";
                public const string ProfitCentre2 = "BOY_PRFC2";
                public const string ProfitCentre3 = "BOY_PRFC3";
                public const string ProfitCentre4 = "BOY_PRFC4";
                public const string ProfitCentre5 = "BOY_PRFC5";
                public const string ItemCode = "BOY_ITM";
                public const string TaskType = "BOY_TASK_TYPE";
                public const string Project = "BOY_PROJ";
                public const string CardCode = "BOY_BP_C";
                public const string CardName = "BOY_BP_N";
                public const string InternalRemark = "BOY_INT_REM";
                public const string ExternalRemark = "BOY_EXT_REM";
                public const string BillingType = "BOY_BILLT";
                public const string BillingFormat = "BOY_INV_FORM";
                public const string FixedPriceForBp = "BOY_FIXED";
                public const string FixedPriceCurrencyForBp = "BOY_CURR";
                public const string TaskStatus = "BOY_STAT";
                public const string BilledAmount = "BOY_INV_AM";
                public const string InvoicedAmountCurrency = "BOY_INV_AM_C";
                public const string TransportRegistration = "BOY_USETR";
                public const string TransportTimeRegistration = "BOY_USETTR";
                public const string TransportRegistrationItemCode = "BOY_USETRIC";
                public const string TransportTimeRegistrationItemCode = "BOY_USETTRIC";
                public const string Owner = "BOY_OWNER";
            }
        }

        public struct TaskStatus
        {
            public const string Uid = "BOY_38_TASK_STAT";

            public struct Fields
            {
                public const string CanRegisterTime = "BOY_CAN_REG";
                public const string CanBeBilled = "BOY_CAN_BILL";
                public const string TaskIsEditable = "BOY_TIE";
            }
        }

        public struct TaskType
        {
            public const string Uid = "BOY_38_TASK_TYPE";
        }

        /// <summary>
        /// Eight standard time columns, one for each weekday plus one for holidays.
        /// </summary>
        public struct WorkWeekTemplate
        {
            public const string Uid = "BOY_38_WWT";

            public struct Fields
            {
                public const string Name = "BOY_NAME";
                public const string Description = "BOY_DESCR";
                public const string StandardTimeMonday = "BOY_ST_MON";
                public const string StandardTimeTuesday = "BOY_ST_TUE";
                public const string StandardTimeWednesday = "BOY_ST_WED";
                public const string StandardTimeThursday = "BOY_ST_THU";
                public const string StandardTimeFriday = "BOY_ST_FRI";
                public const string StandardTimeSaturday = "BOY_ST_SAT";
                public const string StandardTimeSunday = "BOY_ST_SUN";
                public const string StandardTimeHoliday = "BOY_ST_HOL";
            }
        }
    }

    /// <summary>
    /// Table and column names the report SQL uses (the values of Tables), and the column ids of
    /// the report grids.
    /// </summary>
    public struct Constants
    {
        public struct Tasks
        {
            /// <summary>
            /// Being consts set from Tables, these names follow any change to a Tables literal at
            /// compile time.
            /// </summary>
            public const string TableName = Tables.Task.Uid;

            public struct Columns
            {
                public const string Description = Tables.Task.Fields.Description;
                /// <summary>
                /// The report names differ from the field names: StartDate is Date, EndDate is
                /// ExpectedBillingDate, Billable is BillingType, and CostCenter1 to 5 are
                /// ProfitCentre1 to 5.
                /// </summary>
                public const string StartDate = Tables.Task.Fields.Date;
                public const string EndDate = Tables.Task.Fields.ExpectedBillingDate;
                public const string Billable = Tables.Task.Fields.BillingType;
                public const string ConnectedType = Tables.Task.Fields.ConnectedObjectType;
                public const string CostCenter1 = Tables.Task.Fields.ProfitCentre1;
                public const string CostCenter2 = Tables.Task.Fields.ProfitCentre2;
                public const string CostCenter3 = Tables.Task.Fields.ProfitCentre3;
                public const string CostCenter4 = Tables.Task.Fields.ProfitCentre4;
                public const string CostCenter5 = Tables.Task.Fields.ProfitCentre5;
                public const string Owner = Tables.Task.Fields.Owner;
                public const string TaskType = Tables.Task.Fields.TaskType;
                public const string BpCode = Tables.Task.Fields.CardCode;
                public const string Status = Tables.Task.Fields.TaskStatus;
            }
        }

        public struct TaskTypes
        {
            public const string TableName = Tables.TaskType.Uid;
        }

        public struct TaskState
        {
            /// <summary>
            /// TaskState is the report name for the TaskStatus table.
            /// </summary>
            public const string TableName = Tables.TaskStatus.Uid;
        }

        public struct AllocateEmployee
        {
            public const string TableName = Tables.AllocatedEmployee.Uid;

            public struct Columns
            {
                public const string EmpId = Tables.AllocatedEmployee.Fields.EmployeeId;
                public const string Hours = Tables.AllocatedEmployee.Fields.AllocatedHours;
            }
        }

        public struct TimeRecording
        {
            /// <summary>
            /// The registrations table, BOY_38_TIMEREG_EX.
            /// </summary>
            public const string TableName = Tables.Registrations.Uid;

            public struct Columns
            {
                public const string TaskFk = Tables.Registrations.Fields.TaskId;
                public const string EmpFk = Tables.Registrations.Fields.EmployeeId;
            }
        }

        public struct B1Values
        {
            /// <summary>
            /// Column ids of the task report grids (the DataTable columns of the report forms).
            /// </summary>
            public struct PresentTasksColNames
            {
                /// <summary>
                /// Each id is BOY_02 followed by a letter from a to s.
                /// </summary>
                public const string Id = "BOY_02a";
                public const string CustomerId = "BOY_02b";
                public const string Customer = "BOY_02c";
                public const string Note = "BOY_02d";
                public const string StartDate = "BOY_02e";
                public const string FinishDate = "BOY_02f";
                public const string Status = "BOY_02g";
                public const string AllocHours = "BOY_02h";
                public const string RemainingHours = "BOY_02i";
                public const string Type = "BOY_02j";
                public const string Billable = "BOY_02k";
                public const string CostCenter1 = "BOY_02l";
                public const string CostCenter2 = "BOY_02m";
                public const string CostCenter3 = "BOY_02n";
                public const string CostCenter4 = "BOY_02o";
                public const string CostCenter5 = "BOY_02p";
                public const string Owner = "BOY_02q";
                public const string TouchedHours = "BOY_02r";
                public const string SelectedEmployee = "BOY_02r";
                public const string GeneralWorkedHours = "BOY_02s";
            }
        }
    }
}
