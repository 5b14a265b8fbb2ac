/*
 * Supplies the activity-specific default report actions for the wizard: an e-mail action and a
 * save action. Print and show are inherited unchanged from ReportActionImpl. Each getter builds a
 * new ReportAction on every access, so changing a returned object does not affect later reads.
 */
using System.Collections.Generic;
using B1Print.LRF;
using B1Print.Model.Wizard.Interface;

namespace B1Print.Model.Wizard.ReportActions
{
  public class Activity : ReportActionImpl
  {
    #region IReportActions Implementation
    public override ReportAction ReportActionEmail
    {
      get
      {
        // A single To recipient taken from the selected contact person, with empty strings for its
        // two text arguments.
        List<ReportActionEmailRecipient> to = new List<ReportActionEmailRecipient>();

        to.Add(new ReportActionEmailRecipient(RecipientType.To
                                              , RecipientEmailType.SelectedContactPerson
                                              , string.Empty
                                              , string.Empty));

        // The code RA-D012 is repeated as the first argument of ReportActionEmail, so the action
        // and its e-mail settings carry the same code. The e-mail settings go in the fifth
        // constructor slot, and the subject, body and attachment-name templates are passed through
        // as written.
        return new ReportAction("RA-D012"
                                , "Email Activity Report"
                                , ReportActionType.EmailReport
                                , "Default Report Action to Email an Activity"
                                , new ReportActionEmail("RA-D012"
                                                        , "$[OBJECTNAME_BP] - $[$5.0.0]"
                                                        , "Dear $[$10.0.0]\r\rAttached are your $[OBJECTNAME_BP]\r\rKind Regards\r$[COMPANYNAME]"
                                                        , EmailBodyFormat.PlainText
                                                        , ReportExportType.Pdf
                                                        , "$[OBJECTNAME_BP] - $[$5.0.0]"
                                                        , string.Empty
                                                        , false
                                                        , GroupType.DocLevel
                                                        , EmailDeliveryMethod.Outlook
                                                        , true
                                                        , to
                                                        , null
                                                        , EmailDeliveryMethod.Outlook
                                                        , true
                                                        , null
                                                        , null
                                                        , null
                                                        , true
                                                        , true
                                                        )
                                , null
                                , null
                                , null
                                , null
                                , null
                                , false
                                );
      }
    }

    public override ReportAction ReportActionSave
    {
      get
      {
        // The code RA-D011 likewise appears on the ReportActionSave, which sits in the eighth
        // constructor slot; its path template starts with $[ATTACHMENT_FOLDER] and reuses the
        // e-mail subject's name pattern.
        return new ReportAction("RA-D011"
                                , "Save Activity Report"
                                , ReportActionType.SaveReport
                                , "Default Report Action to save an activity to PDF"
                                , null
                                , null
                                , null
                                , new ReportActionSave("RA-D011"
                                                       , ReportExportType.Pdf
                                                       , @"$[ATTACHMENT_FOLDER]\$[OBJECTNAME_BP] - $[$5.0.0]"
                                                       , false)
                                , null
                                , null
                                , true);
      }
    }
    #endregion
  }
}
