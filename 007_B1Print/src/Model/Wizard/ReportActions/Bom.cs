/*
 * Supplies the default BOM report actions: an email action, RA-D016, and a save action, RA-D015,
 * both exporting to PDF. Each getter builds a new ReportAction on every read, so callers never
 * share an instance.
 */
using System.Collections.Generic;

namespace B1Print.Model.Wizard.ReportActions
{
	public class Bom : ReportActionImpl
	{
		public override ReportAction ReportActionEmail
		{
			get
			{
				// The single recipient is a direct To recipient built with empty strings for both
				// remaining arguments.
				var emailRecipients = new List<ReportActionEmailRecipient> { new ReportActionEmailRecipient(RecipientType.To, RecipientEmailType.Direct, string.Empty, string.Empty) };

				return new ReportAction(
					"RA-D016", "Email BOM Report ", ReportActionType.EmailReport,
					"Default Report Action to Email an BOM", new ReportActionEmail(
						"RA-D016",
						"$[OBJECTNAME] - $[$4.0.0]",
						"Attached are $[OBJECTNAME] for Item $[$4.0.0]",
						EmailBodyFormat.PlainText,
						ReportExportType.Pdf,
						"$[OBJECTNAME] - $[$4.0.0]",
						string.Empty,
						false,
						GroupType.DocLevel,
						EmailDeliveryMethod.Outlook,
						true,
						emailRecipients,
						null,
						EmailDeliveryMethod.Outlook,
						true,
						null,
						null,
						null,
						true,
						true),
					null,
					null,
					null,
					null,
					null,
					false
					);
			}
		}

		/// <summary>
		/// The save target path is made of $[...] placeholders joined by a backslash; they are kept
		/// as literal text here.
		/// </summary>
		public override ReportAction ReportActionSave
		{
			get
			{
				return new ReportAction(
					"RA-D015",
					"Save BOM Report",
					ReportActionType.SaveReport,
					"Default Report Action to save an BOM to PDF",
					null,
					null,
					null,
					new ReportActionSave(
						"RA-D015",
						ReportExportType.Pdf,
						"$[ATTACHMENT_FOLDER]\\$[OBJECTNAME] - $[$4.0.0]",
						false),
					null, null,
					true
					);
			}
		}
	}
}
