/*
 * Shows a fixed-size dialog for a failed SQL statement, with the error message, the SQL text and
 * the inner error's message. OpenForm logs the exception as a warning, gets the form from
 * DesignForm and fills the fields inside a Freeze/UnFreeze pair. DesignForm loads the layout saved
 * under FormType and builds and saves it only when none is found. EventItem closes the dialog when
 * its Close button is pressed.
 */
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.Logging;
using SBO.UI;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace SBO.QuariFen.View
{
	public class SqlErrorForm : ModuleFormAdapter
	{
		/// <summary>
		/// Used both as the key for the saved XML layout and to pick out this dialog's events in
		/// EventItem.
		/// </summary>
		public const string FormType = "BOY_SBO_SQLREPORT_E";

		public SqlErrorForm(AddonData addonData) : base(addonData)
		{
		}

		public override void EventItem(UI.Events.B1ItemEvent pVal, B1Form eventForm)
		{
			base.EventItem(pVal, eventForm);

			// Events from other form types fall through with no effect.
			if (pVal.FormTypeEx == FormType)
			{
				if (pVal.IsItemPressed(Button.Close))
				{
					eventForm.Close();
				}
			}
		}

		/// <summary>
		/// Wraps the SQL with a generic message and no inner exception, so the original-error field
		/// is not written.
		/// </summary>
		public static void OpenForm(string sqlThatFailed)
		{
		    var sqlErrorException = new SqlErrorException(SboTranslation.ErrorExecutingSql, sqlThatFailed);
		    OpenForm(sqlErrorException);
		}

        public static void OpenForm(SqlErrorException exception)
		{
			// Logged before the form is built, so the entry exists even if building the form
			// fails.
			Log.WriteDefaultLogEntry(exception.ToString(), LogEntryType.Warning);

			var form = DesignForm();
			try
			{
				// The finally block makes sure UnFreeze runs even if setting one of the fields
				// throws.
				form.Freeze();
                form.AddEnviromentInformationToTitle();
				// An empty message leaves the header with the caption the layout already has.
				if (!string.IsNullOrEmpty(exception.Message))
				{
					form.StaticTexts[StaticText.Header].Caption = exception.Message;
				}

			    if (exception.InnerException != null)
			    {
			        form.UserDatasources[UserDatasources.OriginalError].ValueAsString = exception.InnerException.Message;
			    }
				form.UserDatasources[UserDatasources.SqlThatFailed].ValueAsString = exception.SqlThatFailed;
			}
			finally
			{
				form.UnFreeze();
			}
		}

		private static B1Form DesignForm()
		{
			// A null result means there is no saved layout yet; the code below builds one and
			// saves it, so later calls load it instead.
			B1Form form = B1Form.GetFromXml(FormType);
			if (form == null)
			{
				form = new B1Form(SboTranslation.SQLError, FormType, BoFormBorderStyle.fbs_Fixed, 800, 500, false);

				form.UserDatasources.Add(UserDatasources.SqlThatFailed, BoDataType.dt_MEMO_TEXT);
			    form.UserDatasources.Add(UserDatasources.OriginalError, BoDataType.dt_MEMO_TEXT);

				var errorWhileExecutingSql = form.StaticTexts.Add(StaticText.Header, SboTranslation.ErrorExecutingSql, 700);

				var pleaseCheckTheAboveSql = form.StaticTexts.Add(StaticText.Footer,
				                                                  SboTranslation.
				                                                  	PleaseCheckTheAboveSqlInTheQueryGeneratorOrSqlManagementStudioToLocateTheError,
				                                                  700);

				// Both text areas are bound to user data sources so OpenForm fills them through
				// those sources, and they are disabled so the user can read but not edit them.
				var sqlThatFailed = 
                    form.EditTexts.AddTextArea(EditText.SqlThatFailed, string.Empty, UserDatasources.SqlThatFailed, 775, 350, true);
				sqlThatFailed.Enabled = false;

                var originalError = 
                    form.EditTexts.AddTextArea(EditText.OriginalError, string.Empty, UserDatasources.OriginalError, 775, 50, true);
                originalError.Enabled = false;

				// Layout is stacked top-down: header at 5,5, then the SQL, then the original
				// error, then the footer.
				errorWhileExecutingSql.Move(5, 5);
				sqlThatFailed.PlaceBelow(errorWhileExecutingSql);
			    originalError.PlaceBelow(sqlThatFailed);
				pleaseCheckTheAboveSql.PlaceBelow(originalError);

				form.Buttons.AddOk(Button.Close, SboTranslation.Close);
				form.AddSupportForHebrewLanguage();
				form.SaveToXML();
			}
			return form;
		}

		#region Form elements

		/// <summary>
		/// Item UIDs shared by DesignForm, OpenForm and EventItem; each must be unique within the
		/// form.
		/// </summary>
		private struct Button
		{
			public const string Close = "BOY_5";
		}

		private struct EditText
		{
			public const string SqlThatFailed = "BOY_3";
		    public const string OriginalError = "BOY_6";
		}

		private struct StaticText
		{
			public const string Header = "BOY_1";
			public const string Footer = "BOY_2";
		}

		private struct UserDatasources
		{
			public const string SqlThatFailed = "BOY_4";
            public const string OriginalError = "BOY_7";
		}

		#endregion
	}
}
