/*
 * Collects user table names and their field names as string constants, grouped in nested partial
 * structs so that a name reads like Tables.DeliveryLog.Fields.Date. Uids carry no @ and field
 * names no U_: DeliveryLogEntry maps to @BOY_85_DEL_LOG and U_BOY_DATE, the prefixed forms of
 * DeliveryLog's constants. Each table's names sit in their own struct, so a string such as
 * BOY_TYPE or BOY_ACTIVE can appear under several tables as separate columns.
 */
namespace B1Print
{
    public partial struct Tables
    {
        public partial struct ReportAction
        {
            /// <summary>
            /// Header table of report actions; ReportActionLines01 to 10 below use this uid with
            /// _L01 to _L10 appended.
            /// </summary>
            public const string Uid = "BOY_85_ACTION";

            public partial struct Fields
            {
                /// <summary>
                /// BOY_TYPE also appears in BusinessPartnerReportSelection, its Order table and
                /// ReportConfiguration, each time as a column of a different table.
                /// </summary>
                public const string Type = "BOY_TYPE";
                public const string Remarks = "BOY_REMARKS";

                public const string MarkAsPrinted = "BOY_MARKASPRINT";

                public partial struct Email
                {
                    /// <summary>
                    /// Email columns share the BOY_MAIL_ prefix except the SMTP and Exchange
                    /// configuration references and the two Exchange draft names.
                    /// </summary>
                    public const string Subject = "BOY_MAIL_SUBJECT";
                    public const string Body = "BOY_MAIL_BODY";
                    public const string BodyFormat = "BOY_MAIL_BODYFOR";
                    public const string OutlookDraft = "BOY_MAIL_ODRAFT";
                    public const string DeliveryMethod = "BOY_MAIL_DELI";
                    public const string GroupEmails = "BOY_MAIL_GROUP";
                    public const string GroupTypeEmails = "BOY_MAIL_GROUPTYPE";
                    public const string AttachementFileTemplate = "BOY_MAIL_ATTFILE";
                    public const string AttachementType = "BOY_MAIL_ATTTYPE";
                    public const string AdditionalAttachment = "BOY_MAIL_ADDATT";
                    public const string SmtpConfiguration = "BOY_SMTP_CONFIG";
                    /// <summary>
                    /// These Server variants repeat OutlookDraft, DeliveryMethod and
                    /// SmtpConfiguration with S appended to each base name.
                    /// </summary>
                    public const string OutlookDraftServer = "BOY_MAIL_ODRAFTS";
                    public const string DeliveryMethodServer = "BOY_MAIL_DELIS";
                    public const string SmtpConfigurationServer = "BOY_SMTP_CONFIGS";
                    /// <summary>
                    /// The Exchange pair breaks that pattern: the server variant changes EXCH to
                    /// EXCG instead of adding a suffix.
                    /// </summary>
                    public const string ExchangeConfiguration = "BOY_EXCH_CONFIG";
                    public const string ExchangeConfigurationServer = "BOY_EXCG_CONFIG";
                    /// <summary>
                    /// These two are static fields, not const, so they are read at run time, can be
                    /// reassigned, and cannot appear in attribute arguments or switch case labels.
                    /// </summary>
                    public static string ExchangeDraft = "BOY_EXCC_DRAFT";
                    public static string ExchangeDraftServer = "BOY_EXCG_DRAFTS";
                }

                public partial struct Print
                {
                    /// <summary>
                    /// Print, Save, Show and Sql group the columns used by the other action kinds
                    /// on the same header table.
                    /// </summary>
                    public const string NumberOfCopies = "BOY_PRINT_COPIES";
                    public const string PrinterName = "BOY_PRINT_NAME";
                    public const string UsePrinterDialog = "BOY_PRINT_DIALOG";
                }

                public partial struct Save
                {
                    public const string OpenAfterGeneration = "BOY_SAVE_OPEN";
                    public const string ReportExportType = "BOY_SAVE_TYPE";
                    public const string TemplateFileName = "BOY_SAVE_FILE";
                }

                public partial struct Show
                {
                    public const string ViewerType = "BOY_SHOW_VIEWER";
                }

                public partial struct Sql
                {
                    /// <summary>
                    /// The SQL action's column carries the BOY_PRINT_ prefix although it sits in
                    /// the Sql group, so search by constant rather than by string prefix.
                    /// </summary>
                    public const string SqlToExecute = "BOY_PRINT_SQL";
                }
            }
        }

        public partial struct BaseConfiguration
        {
            /// <summary>
            /// Single settings table mixing shared folder, default actions, wizard, draft printing,
            /// delivery log and sorting options.
            /// </summary>
            public const string Uid = "BOY_85_BASECONFIG";

            public partial struct Fields
            {
                public const string SharedFolder = "BOY_SHAREDIR";

                /// <summary>
                /// There are three separate default-action columns: account balance, mass delivery
                /// and the dunning wizard.
                /// </summary>
                public const string DefaultActionInAccountBalance = "BOY_DEFABA";
                public const string DefaultActionInMassDelivery = "BOY_DEFMD";
                public const string DefaultActionInDunningWizard = "BOY_DUNNING";
                public const string ShowStartupWizard = "BOY_SHOWSWIZARD";
                public const string AllowDraftPrinting = "BOY_ADRFTPRINT";
                public const string UseDeliveryLog = "BOY_USE_DEL_LOG";
                public const string UseBankInIntegration = "BOY_UBII";
                public const string DefaultAccountBalanceSortingMethod = "BOY_DABSM";
            }
        }

        public partial struct BusinessPartnerReportSelection
        {
            /// <summary>
            /// The uid of BusinessPartnerReportSelectionOrder below is this uid with ORDER
            /// appended.
            /// </summary>
            public const string Uid = "BOY_85_BP_SEL";

            public partial struct Fields
            {
                public const string Report = "BOY_REPORT";
                public const string Type = "BOY_TYPE";
                public const string FormType = "BOY_FORM";
                public const string CardCode = "BOY_BP";
                public const string Language = "BOY_LANG";
                public const string BusinessPartnerGroup = "BOY_GROUP";
                public const string UdfValue = "BOY_UDF_VAL";
                public const string PropertyValue = "BOY_PROP_VAL";
            }
        }

        public partial struct BusinessPartnerReportSelectionOrder
        {
            public const string Uid = "BOY_85_BP_SELORDER";

            public partial struct Fields
            {
                public const string Order = "BOY_ORDER";
                public const string Type = "BOY_TYPE";
                public const string UdfUid = "BOY_UDF_UID";
            }
        }

        public partial struct ContactPersons
        {
            public partial struct Fields
            {
                /// <summary>
                /// ContactPersons and DunningWizard declare fields but no Uid, and their field
                /// names carry the BOY_85_ prefix that elsewhere only uids use. EmailCategory1 has
                /// no digit, while 2 to 5 end in their number.
                /// </summary>
                public const string EmailCategory1 = "BOY_85_ECAT";
                public const string EmailCategory2 = "BOY_85_ECAT2";
                public const string EmailCategory3 = "BOY_85_ECAT3";
                public const string EmailCategory4 = "BOY_85_ECAT4";
                public const string EmailCategory5 = "BOY_85_ECAT5";
            }
        }

        public partial struct CrystalReportDefinition
        {
            /// <summary>
            /// CrystalReportDefinitionParameters uses this uid with _L appended and holds name and
            /// value columns.
            /// </summary>
            public const string Uid = "BOY_85_REP_DEF";

            public partial struct Fields
            {
                public const string Remarks = "BOY_REMARKS";
                public const string ReportDataSource = "BOY_SOURCE";
                public const string CrystalReportFile = "BOY_FILE";
            }
        }

        public partial struct CrystalReportDefinitionParameters
        {
            public const string Uid = "BOY_85_REP_DEF_L";

            public partial struct Fields
            {
                public const string Name = "BOY_PNAME";
                public const string Value = "BOY_PVALUE";
            }
        }

        public partial struct DeliveryLog
        {
            /// <summary>
            /// DeliveryLogEntry's attributes refer to this table and these fields with @ and U_
            /// prepended.
            /// </summary>
            public const string Uid = "BOY_85_DEL_LOG";

            public partial struct Fields
            {
                public const string Date = "BOY_DATE";
                public const string Time = "BOY_TIME";
                public const string UserSign = "BOY_USER";
                public const string ReportActionType = "BOY_ACTION";
                /// <summary>
                /// This constant is named ObjectType here, but DeliveryLogEntry calls the same
                /// column ObjectId.
                /// </summary>
                public const string ObjectType = "BOY_OBJECTID";
                public const string Entry = "BOY_ENTRY";
                public const string Id = "BOY_ID";
                public const string Remarks = "BOY_NOTES";
                public const string BusinessPartner = "BOY_BP";
            }
        }

        public partial struct DunningWizard
        {
            public partial struct Fields
            {
                public const string DunningStatus = "BOY_85_DSTATUS";
            }
        }

        public partial struct DynamicSyntaxMapper
        {
            /// <summary>
            /// Each row relates a form type and an item uid to a field and a table.
            /// </summary>
            public const string Uid = "BOY_85_DYN_SYN";

            public partial struct Fields
            {
                public const string FormType = "BOY_FORMTYPE";
                public const string ItemUid = "BOY_ITEMUID";
                public const string Field = "BOY_FIELD";
                public const string Table = "BOY_TABLE";
            }
        }

        public partial struct EmailCategory
        {
            public const string Uid = "BOY_85_EMAIL_CAT";
        }

        public partial struct ExchangeConfiguration
        {
            public const string Uid = "BOY_85_EXCH_CONF";

            public partial struct Fields
            {
                public const string Username = "BOY_EXCH_USER";
                public const string Server = "BOY_EXCH_SERVER";
                public const string Password = "BOY_EXCH_PASS";
                public const string ExchangeVersion = "BOY_EXCH_VER";
            }
        }

        public partial struct InvoiceTable
        {
            /// <summary>
            /// InvoiceTable differs from the others: its uid lacks the 85 segment, and its names
            /// sit in a Columns struct instead of Fields.
            /// </summary>
            public const string Uid = "BOY_ACCOUNT_BANK";

            public partial struct Columns
            {
                public const string FikNumber = "BOY_FIK";
                public const string DocNum = "BOY_BINR";
                public const string DocType = "BOY_BITY";
                public const string CustomerNumber = "BOY_CUS";
                public const string Debit = "BOY_DEB";
                public const string Credit = "BOY_CRE";
            }
        }

        public partial struct MassDelivery
        {
            /// <summary>
            /// The uid BOY_85_CUSTOMPRINT does not echo the struct name MassDelivery, so look this
            /// table up by the constant.
            /// </summary>
            public const string Uid = "BOY_85_CUSTOMPRINT";

            public partial struct Fields
            {
                public const string Remarks = "BOY_RMKS";
                public const string ConfigurationType = "BOY_DTYPE";

                public const string Active = "BOY_ACTIVE";
                public const string ShowInForm = "BOY_SHOWF";
                public const string ShowReportSelection = "BOY_SHOWRS";
                public const string SqlWhere = "BOY_SQLCON";
                public const string Users = "BOY_USR";
                public const string UserSettings = "BOY_USRS";
                public const string CustomSql = "BOY_SQLCUSTOM";
                public const string CustomFormType = "BOY_CUSTOMFORMT";
                public const string CustomTable = "BOY_CUSTOMTABLE";
                /// <summary>
                /// Each Custom...Ui column has a twin below with DI appended to the same base name,
                /// covering card code, contact, language and doc key.
                /// </summary>
                public const string CustomCardCodeUi = "BOY_CUSTOMCARD";
                public const string CustomContactCodeUi = "BOY_CUSTOMCONT";
                public const string CustomLanguageIdUi = "BOY_CUSTOMLANG";
                public const string CustomDocKeyUi = "BOY_CUSTOMKEY";
                public const string SqlOrderByCondition = "BOY_ORDERBY";
                public const string CustomCardCodeDi = "BOY_CUSTOMCARDDI";
                public const string CustomContactCodeDi = "BOY_CUSTOMCONTDI";
                public const string CustomLanguageIdDi = "BOY_CUSTOMLANGDI";
                public const string CustomDocKeyDi = "BOY_CUSTOMKEYDI";
            }
        }

        public partial struct ReportActionLines01MultipleActions
        {
            /// <summary>
            /// L01 declares a SubAction column. L02 and L04 to L10 declare only their uids here.
            /// </summary>
            public const string Uid = "BOY_85_ACTION_L01";

            public partial struct Fields
            {
                public const string SubAction = "BOY_SUBACTION";
            }
        }

        public partial struct ReportActionLines02
        {
            public const string Uid = "BOY_85_ACTION_L02";
        }

        public partial struct ReportActionLines03EmailRecipient
        {
            public const string Uid = "BOY_85_ACTION_L03";

            public partial struct Fields
            {
                /// <summary>
                /// The recipient columns cover To, Cc or Bcc, which email source to use, a direct
                /// address and an email category.
                /// </summary>
                public const string ToCcBcc = "BOY_TO_CC_BCC";
                public const string EmailToUse = "BOY_EMAILTYPE";

                /// <summary>
                /// Marked obsolete, so any reference draws a compiler warning that points to
                /// DirectMailEx.
                /// </summary>
                [System.Obsolete("Use EX version")] public const string DirectMail = "BOY_DIRECTMAIL";
                public const string DirectMailEx = "BOY_DIRECTMAILEX";
                public const string EmailCategory = "BOY_EMAILCAT";
            }
        }

        public partial struct ReportActionLines04
        {
            public const string Uid = "BOY_85_ACTION_L04";
        }

        public partial struct ReportActionLines05
        {
            public const string Uid = "BOY_85_ACTION_L05";
        }

        public partial struct ReportActionLines06
        {
            public const string Uid = "BOY_85_ACTION_L06";
        }

        public partial struct ReportActionLines07
        {
            public const string Uid = "BOY_85_ACTION_L07";
        }

        public partial struct ReportActionLines08
        {
            public const string Uid = "BOY_85_ACTION_L08";
        }

        public partial struct ReportActionLines09
        {
            public const string Uid = "BOY_85_ACTION_L09";
        }

        public partial struct ReportActionLines10
        {
            public const string Uid = "BOY_85_ACTION_L10";
        }

        public partial struct ReportConfiguration
        {
            /// <summary>
            /// Report configuration header; ReportConfigurationLines uses this uid with L appended.
            /// </summary>
            public const string Uid = "BOY_85_REP_CONFIG";

            public partial struct Fields
            {
                public const string Default = "BOY_DEFAULT";
                public const string Category = "BOY_CATEGORY";
                public const string Active = "BOY_ACTIVE";
                public const string Description = "BOY_DESC";
                public const string Type = "BOY_TYPE";
                public const string ShowOnRightClick = "BOY_SHOW";
            }
        }

        public partial struct ReportConfigurationCategory
        {
            public const string Uid = "BOY_85_REP_CATEGORY";
        }

        public partial struct ReportConfigurationLines
        {
            public const string Uid = "BOY_85_REP_CONFIGL";

            public partial struct Fields
            {
                /// <summary>
                /// Besides the Crystal definition, each line has one column per action kind.
                /// </summary>
                public const string CrystalDefinition = "BOY_CRYSTAL";
                public const string PrintAction = "BOY_PRINT";
                public const string PreviewAction = "BOY_PREVIEW";
                public const string EmailAction = "BOY_EMAIL";
                public const string AddAction = "BOY_ADD";
                /// <summary>
                /// BOY_PDF is also Schedules.PostingdateFrom. The two belong to different tables,
                /// so they do not collide.
                /// </summary>
                public const string PdfAction = "BOY_PDF";
                public const string DocumentPrintingAction = "BOY_DOCPRINT";
                public const string WordAction = "BOY_WORD";
                public const string ExcelAction = "BOY_EXCEL";
            }
        }

        public partial struct ReportConfigurationType
        {
            public const string Uid = "BOY_85_REP_TYPE";

            public partial struct Fields
            {
                public const string Description = "BOY_DESC";
                /// <summary>
                /// The type table stores its category as BOY_CAT, while ReportConfiguration uses
                /// BOY_CATEGORY.
                /// </summary>
                public const string Category = "BOY_CAT";
                public const string FormType = "BOY_FORMTYPE";
                public const string CanBeDeleted = "BOY_CBD";
            }
        }

        public partial struct Schedules
        {
            /// <summary>
            /// A schedule row references a mass delivery, a report configuration and a report
            /// action, alongside document and business partner filters.
            /// </summary>
            public const string Uid = "BOY_85_SCHEDULES";

            public partial struct Fields
            {
                public const string Name = "BOY_NAME";

                public const string MassDelivery = "BOY_MASS";
                public const string ReportConfiguration = "BOY_RCONF";
                public const string Active = "BOY_ACTIVE";
                public const string ReportAction = "BOY_ACTION";

                /// <summary>
                /// Posting date and internal number filters are stored as From/To column pairs,
                /// like the partner range further down.
                /// </summary>
                public const string PostingdateFrom = "BOY_PDF";
                public const string PostingdateTo = "BOY_PDT";
                public const string InternalNumberFrom = "BOY_INF";
                public const string InternalNumberTo = "BOY_INT";

                /// <summary>
                /// Flags that decide whether already handled, already printed or only open
                /// documents are included.
                /// </summary>
                public const string IncludeDocumentsAlreadyHandled = "BOY_IDAH";
                public const string IncludeDocumentsAlreadyPrinted = "BOY_IDAP";
                public const string OpenOnly = "BOY_ODSTBP";

                public const string ConfigurationId = "BOY_CONFID";

                /// <summary>
                /// Partner filters: group, zero-balance inclusion, code range and properties with
                /// an and/or and an ignore option.
                /// </summary>
                public const string BpGroup = "BOY_BPGRP";
                public const string BpIncludeBpWithZeroBalance = "BOY_BPIBWZB";
                public const string BpFrom = "BOY_BPFROM";
                public const string BpTo = "BOY_BPTO";
                public const string BpProperties = "BOY_BPPROP";
                public const string BpPropertiesAndOr = "BOY_BPPROPAO";
                public const string BpPropertiesIgnore = "BOY_PBPROPI";
            }
        }

        public partial struct SmtpConfiguration
        {
            /// <summary>
            /// SMTP settings: credentials, server, domain, authentication flag, sender address,
            /// port and SSL.
            /// </summary>
            public const string Uid = "BOY_85_SMTP_CONF";

            public partial struct Fields
            {
                public const string Username = "BOY_MAIL_USER";
                public const string Server = "BOY_MAIL_SERVER";
                public const string Password = "BOY_MAIL_PASS";
                public const string Domain = "BOY_MAIL_DOMAIN";
                public const string UseAuthentication = "BOY_UA";
                public const string FromEmail = "BOY_FROM";
                public const string Port = "BOY_PORT";
                public const string UseSsl = "BOY_SSL";
            }
        }
    }
}
