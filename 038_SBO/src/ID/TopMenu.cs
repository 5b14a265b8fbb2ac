namespace SBO.ID
{
	///<summary>
	///Static class containing all Topmenu-References
	///</summary>
	public abstract class Topmenu
	{
		#region Constructor

		///<summary>
		///	Prohibit instantiating
		///</summary>
		protected Topmenu()
		{
			// Left blank intentionally
		}

		#endregion

		#region Structs

		///<summary>
		///	Contains Uids for Edit
		///</summary>
		public struct Data
		{
			///<summary>
			///	Parent Uid for all Uids in this structure
			///</summary>
			public const string _UID = "1280";

			///<summary>
			///	Find
			///</summary>
			public const string Find = "1281";

			///<summary>
			///	Add
			///</summary>
			public const string Add = "1282";

			///<summary>
			///	First Data Record
			///</summary>
			public const string FirstDataRecord = "1290";

			///<summary>
			///	Next Data Record
			///</summary>
			public const string NextDataRecord = "1288";

			///<summary>
			///	Previous Data Record
			///</summary>
			public const string PreviousDataRecord = "1289";

			///<summary>
			///	Last Data Record
			///</summary>
			public const string LastDatarecord = "1291";

			///<summary>
			///	Remove
			///</summary>
			public const string Remove = "1283";

			///<summary>
			///	Cancel
			///</summary>
			public const string Cancel = "1284";

			///<summary>
			///	Restore
			///</summary>
			public const string Restore = "1285";

			///<summary>
			///	Close Form
			///</summary>
			public const string Close = "1286";

			///<summary>
			///	Duplicate
			///</summary>
			public const string Duplicate = "1287";

			///<summary>
			///	Add Row
			///</summary>
			public const string AddRow = "1292";

			///<summary>
			///	Delete Row
			///</summary>
			public const string DeleteRow = "1293";

			///<summary>
			///	Duplicate Row
			///</summary>
			public const string DuplicateRow = "1294";

			///<summary>
			///	Close Row
			///</summary>
			public const string CloseRow = "1299";

			///<summary>
			///	Last Row
			///</summary>
			public const string LastRow = "5902";

			///<summary>
			///	CopyFromCellAbove
			///</summary>
			public const string CopyFromCellAbove = "1295";

			///<summary>
			///	CopyFromCellBelow
			///</summary>
			public const string CopyFromCellBelow = "1296";

			///<summary>
			///	Filter Table
			///</summary>
			public const string FilterTable = "4870";

			///<summary>
			///	Sort Table
			///</summary>
			public const string SortTable = "4869";

			#region Structs

			///<summary>
			///	Contains Uids for advanced features
			///</summary>
			public struct Advanced
			{
				///<summary>
				///Parent Uids for all Uids in this structure
				///</summary>
				public const string _UID = "43775";
			}

			#endregion
		}

		///<summary>
		///	Constainer for all Edit Sub-Uids
		///</summary>
		public struct Edit
		{
			///<summary>
			///	Parent Uid for all Uids in this structure
			///</summary>
			public const string _UID = "768";

			///<summary>
			///	Undo the previous step
			///</summary>
			public const string Undo = "769";

			///<summary>
			///	Redo the previously Performed
			///</summary>
			public const string Redo = "770";

			///<summary>
			///	Cut
			///</summary>
			public const string Cut = "771";

			///<summary>
			///	Copy
			///</summary>
			public const string Copy = "772";

			///<summary>
			///	Paste
			///</summary>
			public const string Paste = "773";

			///<summary>
			///	Delete
			///</summary>
			public const string Delete = "774";

			///<summary>
			///	Select All
			///</summary>
			public const string SelectAll = "775";
		}

		///<summary>
		///	Constainer for all File and Sub-Uids
		///</summary>
		public struct Files
		{
			///<summary>
			///    Parent Uid for all Uids in this structure
			///</summary>
			public const string _UID = "512";

			///<summary>
			///	Close
			///</summary>
			public const string Close = "514";

			///<summary>
			///	Save as draft
			///</summary>
			public const string SaveAsDraft = "5907";

			///<summary>
			///	Print setup
			///</summary>
			public const string Pagesetup = "518";

			///<summary>
			///	Print Preview
			///</summary>
			public const string PrintPreview = "519";

			///<summary>
			///	Print
			///</summary>
			public const string Print = "520";

			///<summary>
			///	Launch Application
			///</summary>
			public const string LaunchApplikation = "523";

			///<summary>
			///	Lock Screen
			///</summary>
			public const string LockScreen = "524";

			///<summary>
			///	Exit Application
			///</summary>
			public const string Exit = "526";

			#region Structs

			///<summary>
			///	Constainer for all ExportTo and Sub-Uids
			///</summary>
			public struct ExportTo
			{
				// Parent-Child-Relation
				///<summary>
				///	Parent Uid for all Uids in this structure
				///</summary>
				public const string _UID = "7168";

				///<summary>
				///	Export To Excel
				///</summary>
				public const string ExportToExcel = "7169";

				///<summary>
				///	Export To Word (RTF)
				///</summary>
				public const string ExportToWord = "7170";

				#region Structs

				///<summary>
				///	Constainer for all File and Sub-Uids
				///</summary>
				public struct File
				{
					///<summary>
					///	Parent Uid for all Uids in this structure
					///</summary>
					public const string _UID = "7171";

					///<summary>
					///	Text File
					///</summary>
					public const string Text = "7172";

					///<summary>
					///	XML File
					///</summary>
					public const string XML = "7174";

					///<summary>
					///	Picture File
					///</summary>
					public const string Picture = "7173";
				}

				#endregion
			}

			///<summary>
			///	Constainer for all Send and Sub-Uids
			///</summary>
			public struct Send
			{
				// Parent-Child-Relation
				///<summary>
				///Parent Uid for all Uids in this structure
				///</summary>
				public const string _UID = "3336";

				///<summary>
				///	Send As Message
				///</summary>
				public const string SendMessage = "3337";

				///<summary>
				///	Send As Email
				///</summary>
				public const string Email = "6657";

				///<summary>
				///	Send As SMS
				///</summary>
				public const string SMS = "6658";

				///<summary>
				///	Send As Fax
				///</summary>
				public const string Fax = "6659";
			}

			#endregion
		}

		///<summary>
		///	Constainer for all GoTo and Sub-Uids
		///</summary>
		public struct GoTo
		{
			///<summary>
			///Parent Uids for all Uids in this structure
			///</summary>
			public const string _UID = "5888";
		}

		///<summary>
		///	Constainer for all Help and Sub-Uids
		///</summary>
		public struct Help
		{
			///<summary>
			///	Parent Uid for all Uids in this structure
			///</summary>
			public const string _UID = "43564";

			///<summary>
			/// Help Entry
			///</summary>
			public const string HelpEntry = "272";

			///<summary>
			///	Contex Help
			///</summary>
			public const string ContexHelp = "275";

			///<summary>
			///	Help Settings
			///</summary>
			public const string HelpSettings = "276";

			///<summary>
			///	About SAP Business One
			///</summary>
			public const string AboutSapBusinessOne = "257";
		}

		///<summary>
		///	Constainer for all Modules and Sub-Uids
		///</summary>
		public struct Modules
		{
			///<summary>
			///Parent Uids for all Uids in this structure
			///</summary>
			public const string _UID = "43520";
		}

		///<summary>
		///	Constainer for all PrintLayoutDesigner and Sub-Uids
		///</summary>
		public struct PrintLayoutDesigner
		{
			///<summary>
			///Parent Uids for all Uids in this structure
			///</summary>
			public const string _UID = "129";
		}

		///<summary>
		///	Contains Uids for Tools
		///</summary>
		public struct Tools
		{
			///<summary>
			///Parent Uids for all Uids in this structure
			///</summary>
			public const string _UID = "4864";

			///<summary>
			///Print Layout Designer
			///</summary>
			public const string PrintLayOutDesigner = "5895";

			///<summary>
			///Form Layout For Printing
			///</summary>
			public const string FormSettings = "5890";

			///<summary>
			///Change Log
			///</summary>
			public const string ChangeLog = "4876";


			#region Structs

			///<summary>
			///	Contains Uids for Query
			///</summary>
			public struct Queries
			{
				///<summary>
				///	Parent Uids for all Uids in this structure
				///</summary>
				public const string _UID = "43573";

				///<summary>
				///Query Manager
				///</summary>
				public const string QueryManager = "4865";

				///<summary>
				///Query Print-Layout
				///</summary>
				/// <remarks>
				///status available in Service Pack 3
				/// </remarks>
				public const string QueryPrintLayout = "4868";

				#region Structs

				///<summary>
				///	Contains Uids for System Queries
				///</summary>
				public struct SystemQueries
				{
					///<summary>
					///	Parent Uids for all Uids in this structure
					///</summary>
					public const string _UID = "5120";
				}

				///<summary>
				///	Contains Uids for User Queries
				///</summary>
				public struct UserQueries
				{
					///<summary>
					///	Parent Uids for all Uids in this structure
					///</summary>
					public const string _UID = "53248";
				}

				#endregion       
			}

			///<summary>
			///	Contains Uids for Search Function
			///</summary>
			public struct SearchFunction
			{
				///<summary>
				///	Parent Uids for all Uids in this structure
				///</summary>
				public const string _UID = "7424";

				#region Sub UIDs

				/// <summary>
				/// Expert Search FIelds
				/// </summary>
				public const string Search = "7425";

				/// <summary>
				/// Define Global Fields
				/// </summary>
				public const string Define = "7426";

				#endregion
			}

			///<summary>
			///	Contains all uids for User Defined Fields
			///</summary>
			public struct UserDefinedFields
			{
				///<summary>
				///	Parent Uid for all UIDs in this structure
				///</summary>
				public const string _UID = "43569";

				///<summary>
				/// Mangae User Fields
				///</summary>
				public const string ManageUserFields = "4875";

				///<summary>
				/// First Field
				///</summary>
				public const string FirstField = "6914";

				///<summary>
				/// Settings
				///</summary>
				public const string Setting = "6915";
			}

			///<summary>
			///	Contains all uid's for User Defined Objects
			///</summary>
			public struct UserDefinedObjects
			{
				///<summary>
				///	Parent Uid for all UIDs in this structure
				///</summary>
				public const string _UID = "43570";

				///<summary>
				/// Object Registration Wizard
				///</summary>
				public const string RegistratonWizard = "4879";

				#region Nested type: DefaultForm

				/// <summary>
				/// Define UDO Default Form
				/// </summary>	
				public struct DefaultForm
				{
					/// <summary>
					/// Parent Uids for all Uids in this structure
					/// </summary>
					public const string _UID = "47616";
				}

				#endregion
			}

			///<summary>
			///	Contains all uid's for User Menu
			///</summary>
			public struct UserMenu
			{
				///<summary>
				///	Parent Uid for all UIDs in this structure
				///</summary>
				public const string _UID = "43567";

				///<summary>
				/// Add to Customer Menu
				///</summary>
				public const string AddToUserMenu = "4877";

				///<summary>
				/// Organize Customer Menu
				///</summary>
				public const string Organize = "4878";
			}

			///<summary>
			///	Contains all uid's for User Shortcuts
			///</summary>
			public struct UserShortcuts
			{
				///<summary>
				///	Parent Uid for all UIDs in this structure
				///</summary>
				public const string _UID = "43567";

				///<summary>
				/// Manage Shortcuts
				///</summary>
				public const string Configure = "4871";

				#region Structs

				/// <remarks>
				/// In: 2007, 2007A, 2007B
				/// </remarks>
				public struct Shortscuts
				{
					/// <summary>
					/// This is the parent menu UID of the shortcuts submenu. It is a top-level
					/// value of this struct with no children listed.
					/// </summary>
					public const string _UID = "6400";
				}

				#endregion
			}

			///<summary>
			///	Contains all uid's for User Tables
			///</summary>
			public struct Usertables
			{
				///<summary>
				///	Parent Uid for all UIDs in this structure
				///</summary>
				public const string _UID = "51200";
			}

			#endregion
		}

		///<summary>
		///	Contains Uids for View
		///</summary>
		public struct View
		{
			///<summary>
			///	Parent Uid for all Uids in this structure
			///</summary>
			public const string _UID = "40960";

			///<summary>
			///	Manage FIelds
			///</summary>
			public const string UserDefinedFields = "6913";

			///<summary>
			///	Search Field
			///</summary>
			public const string SearchField = "7427";

			///<summary>
			///	Translation
			///</summary>
			public const string ItemsToTranslate = "15875";

			///<summary>
			///	System Information
			///</summary>
			public const string SystemInformation = "15874";

			///<summary>
			///	Restore Standard Column Widths
			///</summary>
			public const string RestoreColumnWidth = "1297";

			///<summary>
			///	Status Bar Legend
			///</summary>
			public const string Legend = "1298";

			///<summary>
			///	Language Mode
			///</summary>
			public const string TranslatedValues = "5954";
		}

		///<summary>
		///	Contains Uids for Window
		///</summary>
		public struct Window
		{
			///<summary>
			///	Parent Uid for all Uids in this structure
			///</summary>
			public const string _UID = "1024";

			///<summary>
			///	Cascade
			///</summary>
			public const string Cascade = "1025";

			///<summary>
			///	Close all
			///</summary>
			public const string CloseAll = "1026";

			///<summary>
			///	Main Menu
			///</summary>
			public const string MainMenu = "1030";

			///<summary>
			///	Message Browser
			///</summary>
			public const string MessagesAndAlertOverview = "1029";

			///<summary>
			///	Calendar
			///</summary>
			public const string Calendar = "10770";

			#region Structs

			/// <summary>
			///	Contains Uids for Colors
			/// </summary>
			/// <remarks>
			///	Status available from Service Pack 3
			/// </remarks>
			public struct Color
			{
				///<summary>
				///	Parent Uid for all Uids in this structure
				///</summary>
				public const string _UID = "5632";

				///<summary>
				///	Classic
				///</summary>
				public const string Classic = "5633";

				///<summary>
				///	Gray
				///</summary>
				public const string Gray = "5634";

				///<summary>
				///	Violet
				///</summary>
				public const string Violet = "5635";

				///<summary>
				///	Blue
				///</summary>
				public const string Blue = "5636";

				///<summary>
				///	Green
				///</summary>
				public const string Green = "5637";

				///<summary>
				///	Yellow
				///</summary>
				public const string Yellow = "5638";

				///<summary>
				///	Orange
				///</summary>
				public const string Orange = "5639";

				///<summary>
				///	Red
				///</summary>
				public const string Red = "5640";

				///<summary>
				///	Brown
				///</summary>
				public const string Brown = "5641";
			}

			#endregion
		}

		#endregion
	}
}
