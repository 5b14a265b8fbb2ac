/*
 * Groups string constants for menu ids, table ids, their field names and object ids into nested
 * structs, so callers write paths such as Tables.FunctionConfiguration.Fields.Macro.MacroText.
 * Each member is a const, so its value is copied into every referencing assembly at build time,
 * and a changed string takes effect there only after a rebuild. Several values repeat across
 * groups, and each match is noted where it occurs.
 */
using System;
using System.IO;

namespace UniversalFunctions
{
	public struct MenuItems
	{
		/// <summary>
		/// Same string as Tables.FunctionConfiguration.Uid and Udo.Functions, so the three compare
		/// equal; editing one does not update the others.
		/// </summary>
		public const string Configuration = "BOY_41_FUNCTIONS";
		public const string PickColor = "BOY_41_PICK_COLOR";
		public const string ExportAll = "BOY_41_EXALL";
		public const string EditSqlReportFromVars = "BOY_41_EQSLVR";
		public const string EditSqlReportFromReport = "BOY_41_EQSLR";
		/// <summary>
		/// Equal to Tables.UniversalFunctionSchedules.Uid, while Udo.Schedule lacks the trailing S.
		/// </summary>
		public const string UniversalFunctionSchedules = "BOY_41_UFSCHEDULES";
		/// <summary>
		/// Equal to Udo.UniversalFunctionBatch, while Tables.UniversalFunctionBatch.Uid ends in
		/// BATCHES instead.
		/// </summary>
		public const string BatchUniversalFunction = "BOY_41_UFBATCH";
		public const string OpenDotNetCodeForm = "BOY_41_DOTNETCODE";
		public const string BatchUniversalFunctionRunner = "BOY_41_UFBRUNNER";
	}

	/// <summary>
	/// Table ids with their field names: each table struct pairs a Uid with a nested Fields struct,
	/// except the L07 to L10 tables, which declare only a Uid.
	/// </summary>
	public struct Tables
	{
		public struct FunctionConfiguration
		{
			public const string Uid = "BOY_41_FUNCTIONS";

			/// <summary>
			/// Field names of this one table, split into groups by function kind. Every value
			/// across all the groups here differs from the others, so keep new values distinct too,
			/// because every group sits under this one Uid.
			/// </summary>
			public struct Fields
			{
				public const string FunctionType = "BOY_FUNC";
				public const string Remarks = "BOY_RMKS";
				public const string Category = "BOY_CATE";

				public struct ContentCreator
				{
					public const string RenderMode = "BOY_CCRENMODE";
				}

				public struct Macro
				{
					public const string MacroText = "BOY_MCRO";
					public const string Debug = "BOY_MCRODEBUG";
				}

				/// <summary>
				/// BOY_WDT and BOY_HGT also appear as Width and Height in the L02 line table; the
				/// strings match, but they belong to different tables.
				/// </summary>
				public struct SqlReport
				{
					public const string Sql = "BOY_SQL";
					public const string FormWidth = "BOY_WDT";
					public const string FormHeight = "BOY_HGT";
					public const string Collapslevel = "BOY_CL";
					public const string StartCollapsed = "BOY_SCL";
					public const string FormTitle = "BOY_TIT";
					public const string FormState = "BOY_STA";

					/// <summary>
					/// Obsolete members keep their column strings beside the Ex replacements, so
					/// references still compile but are flagged; the old and Ex values differ, as
					/// with BOY_FOR and BOY_FOREX.
					/// </summary>
					[Obsolete("Use EX version")]
					public const string Format = "BOY_FOR";

					public const string FormatEx = "BOY_FOREX";

					[Obsolete("Use EX version")]
					public const string SqlVars = "BOY_SQLVAR";

					public const string SqlVarsEx = "BOY_SQLVAREX";
					public const string Refresh = "BOY_REFR";

					[Obsolete("Use EX version")]
					public const string SelectDataTarget = "BOY_SSDT";

					public const string SelectDataTargetEx = "BOY_SSDTEX";
					public const string AutoRefreshSeconds = "BOY_ARSEC";
				}

				public struct DynamicCode
				{
					public const string Code = "BOY_DYCO";
					public const string Language = "BOY_DYCOL";
					public const string References = "BOY_DYCOR";
					public const string Usings = "BOY_DYCOU";
				}

				/// <summary>
				/// BlockEvent here is BOY_CRBLOCK, which stays distinct from Message.BlockEvent
				/// (BOY_MSGB) because both are in the same table.
				/// </summary>
				public struct CrystalReport
				{
					public const string File = "BOY_CRFILE";
					public const string ActionOpenReport = "BOY_CRACTOR";
					public const string ActionSaveReport = "BOY_CRACTSR";
					public const string ActionPrintReport = "BOY_CRACTPR";
					public const string SaveFile = "BOY_CRSAVEFILE";
					public const string SaveFileType = "BOY_CRSAVEFILEFOR";
					public const string Printer = "BOY_CRPRINTER";
					public const string BlockEvent = "BOY_CRBLOCK";
					public const string NumberOfCopies = "BOY_CRNUMCP";
					public const string Datasource = "BOY_CRDS";
					public const string OpenReportAfterGeneration = "BOY_OCRAG";
					public const string ReportViewerType = "BOY_VIEWER";
				}

				public struct Message
				{
					public const string Text = "BOY_MSG";
					public const string Type = "BOY_MSGT";
					public const string BlockEvent = "BOY_MSGB";
				}

				public struct ExternalLauncher
				{
					public const string File = "BOY_FILE";

					/// <summary>
					/// Obsolete in the same way as the SqlReport members; ArgsEx holds the
					/// replacement string BOY_ARGSEX.
					/// </summary>
					[Obsolete("Use EX version")]
					public const string Args = "BOY_ARGS";

					public const string ArgsEx = "BOY_ARGSEX";
					public const string Style = "BOY_STY";
					public const string WorkDir = "BOY_WDIR";
				}

				/// <summary>
				/// Body, header and footer each have a SQL source ending in S, a C# source ending
				/// in C and a template; MarkAsHandled has only the S and C pair.
				/// </summary>
				public struct FileExporter
				{
					public const string BodyDataSql = "BOY_FE_BODYDATAS";
					public const string BodyDataCsharp = "BOY_FE_BODYDATAC";
					public const string BodyTemplate = "BOY_FE_BTEMPLATE";
					public const string HeaderDataSql = "BOY_FE_HEADERDATAS";
					public const string HeaderDataCsharp = "BOY_FE_HEADERDATAC";
					public const string HeaderTemplate = "BOY_FE_HTEMPLATE";
					public const string FooterDataSql = "BOY_FE_FOOTERDATAS";
					public const string FooterDataCsharp = "BOY_FE_FOOTERDATAC";
					public const string FooterTemplate = "BOY_FE_FTEMPLATE";
					public const string FileName = "BOY_FE_FILENAME";
					public const string FileType = "BOY_FE_FILETYPE";
					public const string FileEncoding = "BOY_FE_ENCODING";
					public const string OpenDocument = "BOY_FE_OPENDOC";
					public const string ExportType = "BOY_FE_EXPORTTYPE";
					public const string MarkAsHandledSql = "BOY_FE_MAHS";
					public const string MarkAsHandledCsharp = "BOY_FE_MAHC";
					public const string NumberGroupSeparator = "BOY_FE_FORNGS";
					public const string NumberDecimalSeparator = "BOY_FE_FORNDS";
					public const string NumberDecimalDigits = "BOY_FE_FORNDD";
					public const string DateTimeFormat = "BOY_FE_FORDTF";
					public const string CodeReferences = "BOY_FE_CODER";
					public const string LogFolder = "BOY_FE_LOG";
				}

				/// <summary>
				/// Values use the BOY_FI_ prefix, so LogFolder here (BOY_FI_LOG) differs from
				/// FileExporter.LogFolder (BOY_FE_LOG).
				/// </summary>
				public struct FileImporter
				{
					public const string GuidOfCode = "BOY_FI_GUIDOFCO";
					public const string WorkFolder = "BOY_FI_WORK";
					public const string SuccessFolder = "BOY_FI_SUCCESS";
					public const string ErrorFolder = "BOY_FI_ERROR";
					public const string LogFolder = "BOY_FI_LOG";
					public const string FileFilter = "BOY_FI_FFILTER";
					public const string CodeReferences = "BOY_FI_CODEREF";
				}

				/// <summary>
				/// Values use the BOY_LL_ prefix; the four NoConditionentry fields end in NCFPUF,
				/// NCLUF, NCFRV and NCFRT.
				/// </summary>
				public struct LineLoop
				{
					public const string FreezeDuringLineLoop = "BOY_LL_FDLL";
					public const string LineItemUid = "BOY_LL_IUID";
					public const string IgnoreLastLine = "BOY_LL_ILL";
					public const string IgnoreTextLinesAndSubTotals = "BOY_LL_ITLST";
					public const string Direction = "BOY_LL_DIR";
					public const string ConditionType = "BOY_LL_CT";
					public const string NoConditionentryFirstPassUniversalFunction = "BOY_LL_NCFPUF";
					public const string NoConditionentryLinePassUniversalFunction = "BOY_LL_NCLUF";
					public const string NoConditionentryFinalResultValue = "BOY_LL_NCFRV";
					public const string NoConditionentryFinalResultType = "BOY_LL_NCFRT";
					public const string SqlConditionSql = "BOY_LL_SCSQL";
				}
			}
		}

		/// <summary>
		/// L02 line table. Its column names apply within this table only, so BOY_WDT, BOY_HGT,
		/// BOY_DESC and BOY_VV also appear in other groups without clashing.
		/// </summary>
		public struct FunctionConfigurationLineContentCreator
		{
			public const string Uid = "BOY_41_FUNC_L02";

			public struct Fields
			{
				public const string Active = "BOY_ACT";
				public const string ItemUid = "BOY_UID";
				public const string Top = "BOY_TOP";
				public const string Left = "BOY_LFT";
				public const string Width = "BOY_WDT";
				public const string Height = "BOY_HGT";
				public const string FromPane = "BOY_FPN";
				public const string ToPane = "BOY_TPN";
				public const string Type = "BOY_TYP";
				public const string DescriptionAndCaption = "BOY_DESC";
				public const string EditableInOk = "BOY_EOK";
				public const string EditAbleInFind = "BOY_EFI";
				public const string EditAbleInAdd = "BOY_EAD";
				public const string BindingTable = "BOY_BTBL";
				public const string BindingField = "BOY_BFLD";
				public const string ValidValues = "BOY_VV";
				public const string AffectsFormMode = "BOY_AFM";
				public const string RightJustified = "BOY_RJ";
				public const string SuppressZeroes = "BOY_SZ";
				public const string TextStyle = "BOY_TS";
				public const string ForeColor = "BOY_FC";
				public const string BackColor = "BOY_BC";
				public const string FontSize = "BOY_FS";
				public const string LinkedObject = "BOY_LO";
				public const string LinkTo = "BOY_LT";
				public const string GroupWith = "BOY_GW";
				public const string ValOff = "BOY_VOFF";
				public const string ValOn = "BOY_VON";
				public const string IsPassword = "BOY_ISPASS";
			}
		}

		/// <summary>
		/// L03 line table with two columns, Parameter and Value.
		/// </summary>
		public struct FunctionConfigurationLineCrystalReport
		{
			public const string Uid = "BOY_41_FUNC_L03";

			public struct Fields
			{
				public const string Parameter = "BOY_PAR";
				public const string Value = "BOY_VAL";
			}
		}

		/// <summary>
		/// L05 line table, declared ahead of L04; its columns use the BOY_LL_FR prefix.
		/// </summary>
		public struct FunctionConfigurationLineLineLoopFinalResult
		{
			public const string Uid = "BOY_41_FUNC_L05";

			public struct Fields
			{
				public const string Condition = "BOY_LL_FRC";
				public const string ConditionCompareValue = "BOY_LL_FRCCV";
				public const string CompareType = "BOY_LL_FRCT";
				public const string CompareValueType = "BOY_LL_FRCVT";
				public const string UniversalFunctionToExecute = "BOY_LL_FRUF";
			}
		}

		/// <summary>
		/// L04 line table; its FirstPass, LinePass and FinalResult names drop the NC of the
		/// header's NoConditionentry strings, so FPUF pairs with NCFPUF and FRT with NCFRT.
		/// </summary>
		public struct FunctionConfigurationLineLineLoopSql
		{
			public const string Uid = "BOY_41_FUNC_L04";

			public struct Fields
			{
				public const string Result = "BOY_LL_RES";
				public const string BreakLoop = "BOY_LL_BL";
				public const string FirstPassUniversalFunction = "BOY_LL_FPUF";
				public const string LinePassUniversalFunction = "BOY_LL_LUF";
				public const string FinalResultValue = "BOY_LL_FRV";
				public const string FinalResultType = "BOY_LL_FRT";
			}
		}

		/// <summary>
		/// L07 to L10 declare only a Uid and no field names.
		/// </summary>
		public struct FunctionConfigurationLines07
		{
			public const string Uid = "BOY_41_FUNC_L07";
		}

		public struct FunctionConfigurationLines08
		{
			public const string Uid = "BOY_41_FUNC_L08";
		}

		public struct FunctionConfigurationLines09
		{
			public const string Uid = "BOY_41_FUNC_L09";
		}

		public struct FunctionConfigurationLines10
		{
			public const string Uid = "BOY_41_FUNC_L10";
		}

		/// <summary>
		/// L01 line table, declared last among the numbered tables; Description and ValidValues
		/// share BOY_DESC and BOY_VV with the L02 table.
		/// </summary>
		public struct FunctionConfigurationLinesMustHaveValidValues
		{
			public const string Uid = "BOY_41_FUNC_L01";

			public struct Fields
			{
				public const string ItemUid = "BOY_ITM";
				public const string ColumnUid = "BOY_COL";
				public const string Description = "BOY_DESC";
				public const string IgnoreLastRow = "BOY_ILL";
				public const string ValidValues = "BOY_VV";
				public const string EmptyValue = "BOY_ETV";
				public const string ValueType = "BOY_VTYP";
			}
		}

		/// <summary>
		/// L06 line table with Key, Data and DataType columns.
		/// </summary>
		public struct FunctionConfigurationFileExporter
		{
			public const string Uid = "BOY_41_FUNC_L06";

			public struct Fields
			{
				public const string Key = "BOY_FE_KEY";
				public const string Data = "BOY_FE_DATA";
				public const string DataType = "BOY_FE_TYPE";
			}
		}

		/// <summary>
		/// Schedule table; UniversalFunction, Active and LoggingEnabled reuse the strings BOY_UNI,
		/// BOY_ACTIVE and BOY_LOGGING that the batch table uses.
		/// </summary>
		public struct UniversalFunctionSchedules
		{
			public const string Uid = "BOY_41_UFSCHEDULES";

			public struct Fields
			{
				public const string Name = "BOY_NAME";
				public const string UniversalFunction = "BOY_UNI";
				public const string UniversalFunctionScheduleType = "BOY_UNITYPE";
				public const string ConfigurationId = "BOY_CONFID";
				public const string Active = "BOY_ACTIVE";
				public const string LoggingEnabled = "BOY_LOGGING";
			}
		}

		/// <summary>
		/// Batch table; its Uid ends in BATCHES, while MenuItems.BatchUniversalFunction and
		/// Udo.UniversalFunctionBatch both hold BOY_41_UFBATCH. Sql reuses the BOY_SQL string of
		/// FunctionConfiguration.Fields.SqlReport.Sql.
		/// </summary>
		public struct UniversalFunctionBatch
		{
			public const string Uid = "BOY_41_UFBATCHES";

			public struct Fields
			{
				public const string Remarks = "BOY_REMARK";
				public const string UniversalFunction = "BOY_UNI";
				public const string ShowInForm = "BOY_SHOWIF";
				public const string LoggingEnabled = "BOY_LOGGING";
				public const string Users = "BOY_USERS";
				public const string UserSettings = "BOY_USETTINGS";
				public const string Active = "BOY_ACTIVE";
				public const string Sql = "BOY_SQL";
			}
		}
	}

	/// <summary>
	/// Object ids: Functions equals the function configuration table Uid, Schedule is one S short
	/// of the schedule table Uid, and UniversalFunctionBatch is the batch table Uid without the
	/// final ES.
	/// </summary>
	public struct Udo
	{
		public const string Functions = "BOY_41_FUNCTIONS";
		public const string Schedule = "BOY_41_UFSCHEDULE";
		public const string UniversalFunctionBatch = "BOY_41_UFBATCH";
	}
}
