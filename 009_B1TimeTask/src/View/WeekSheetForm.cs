/*
 * Runs a week sheet that shows one employee's hours per task from Monday to Sunday, takes new time
 * registrations, and approves or reverts whole days. DesignForm either loads a saved layout or
 * builds one and saves it. OpenForm and Refresh then fill a data table with hidden per-day
 * columns, format the grid bound to it, compute the summary totals and set the approval buttons.
 * All shared state lives in the form's user datasources, mainly the current date and the current
 * employee, and every handler reads them back from the form it is given. EventItem, EventMenu and
 * EventRightClick each send an event to at most one handler and then return.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItemCollections;
using SBO.UI.FormItems;
using BoDataType = SAPbouiCOM.BoDataType;
using BoEventTypes = SAPbouiCOM.BoEventTypes;
using BoExpandType = SAPbouiCOM.BoExpandType;
using BoFieldsType = SAPbouiCOM.BoFieldsType;
using BoFormBorderStyle = SAPbouiCOM.BoFormBorderStyle;
using BoLinkedObject = SAPbouiCOM.BoLinkedObject;
using BoMatrixSelect = SAPbouiCOM.BoMatrixSelect;
using BoTextStyle = SAPbouiCOM.BoTextStyle;
using DateTime = System.DateTime;
using Task = B1TimeTask.Model.Task;

namespace B1TimeTask.View
{
    /// <summary>
    /// Every handler here is static and works only on the B1Form passed to it, so two open week
    /// sheets keep separate state in their own datasources. The instance exists only to carry the
    /// event overrides.
    /// </summary>
    public class WeekSheetForm : ModuleFormAdapter
    {
        #region Constants

        /// <summary>
        /// Serves as the key for loading and saving the XML layout and as the filter for events.
        /// EventItem drops any event whose FormTypeEx differs, and the week-navigation menu cases
        /// check TypeEx against it.
        /// </summary>
        public const string FormType = "BOY_38_WEEK";

        #endregion Constants

        #region Structs

        /// <summary>
        /// Item UIDs of the buttons. The seven day approval buttons are placed above the grid's
        /// weekday columns. IsApproveDayButtonPressed and HandleDayApproveButtonClick recognise
        /// them as a group.
        /// </summary>
        private struct Button
        {

            public const string Refresh = "BOY_36";
            public const string SelectDate = "BOY_44c";
            public const string WeekBack = "BOY_44a";
            public const string WeekForward = "BOY_44b";

            public struct Approval
            {
                public const string ApproveWeek = "BOY_34";
                public const string RevertApproval = "BOY_35";
                public const string ApproveMonday = "BOY_38";
                public const string ApproveTuesday = "BOY_39";
                public const string ApproveWednesday = "BOY_40";
                public const string ApproveThursday = "BOY_41";
                public const string ApproveFriday = "BOY_42";
                public const string ApproveSaturday = "BOY_43";
                public const string ApproveSunday = "BOY_44";
            }

            public struct TimeRegistration
            {
                public const string Add = "BOY_93b1";
                public const string Clear = "BOY_93b2";
                public const string NextDay = "BOY_94";
                public const string PreviousDay = "BOY_95";
                public const string Today = "BOY_96";
                public const string StartStopStopwatch = "BOY_97";
                public const string ManageFavorites = "BOY_93b3";
            }
        }

        /// <summary>
        /// The two outer lists are attached to grid columns in FormatGrid. The TimeRegistration
        /// lists back the entry panel, and their conditions are rebuilt whenever one of those
        /// fields gains focus and on every Refresh.
        /// </summary>
        private struct ChooseFromList
        {
            public const string BusinessPartner = "BOY_47";
            public const string TaskId = "BOY_47a";

            public struct TimeRegistration
            {
                public const string CustomerCode = "BOY_93c1";
                public const string CustomerName = "BOY_93c2";
                public const string TaskId = "BOY_93c3";
                public const string TaskName = "BOY_93c4";
            }
        }

        private struct ComboBox
        {
            public const string Employee = "BOY_90";

            public struct TimeRegistration
            {
                public const string Favorites = "BOY_93c1";
            }
        }

        /// <summary>
        /// SetDayApprovalStatus uses these as column background colors. Weekend and holiday share
        /// one color, which is why the legend has a single swatch captioned weekend or holiday.
        /// </summary>
        private struct ColorLegend
        {
            public static readonly Color WeekendColor = Color.Khaki;

            public static readonly Color ApprovedColor = Color.GreenYellow;

            public static readonly Color NormalColor = Color.LightGray;

            public static readonly Color HolidayColor = Color.Khaki;
        }

        /// <summary>
        /// Layout of the week's data table. For each weekday it has an hours column, a Code column
        /// holding that cell's registration doc entries (read back split on ';'), and an internal
        /// and an external comment column. FormatGrid hides every one of these except the hours
        /// columns.
        /// </summary>
        private struct DataTable
        {
            public struct TimeRegistration
            {
                public const string Uid = "BOY_9";

                public struct Columns
                {
                    public const string Approved = "BOY_9a";
                    public const string BusinessPartner = "BOY_9b";
                    public const string BusinessPartnerName = "BOY_9b1";
                    public const string TaskId = "BOY_9c";
                    public const string TaskName = "BOY_9c1";
                    public const string AllocatedHours = "BOY_9d";
                    public const string Monday = "BOY_9e";
                    public const string MondayCode = "BOY_9e1";
                    public const string Tuesday = "BOY_9f";
                    public const string TuesdayCode = "BOY_9f1";
                    public const string Wednesday = "BOY_9g";
                    public const string WednesdayCode = "BOY_9g1";
                    public const string Thursday = "BOY_9h";
                    public const string ThursdayCode = "BOY_9h1";
                    public const string Friday = "BOY_9i";
                    public const string FridayCode = "BOY_9i1";
                    public const string Saturday = "BOY_9j";
                    public const string SaturdayCode = "BOY_9j1";
                    public const string Sunday = "BOY_9k";
                    public const string SundayCode = "BOY_9k1";
                    public const string InternalCommentMonday = "BOY_9l";
                    public const string ExternalCommentMonday = "BOY_9m";
                    public const string InternalCommentTuesday = "BOY_9n";
                    public const string ExternalCommentTuesday = "BOY_9o";
                    public const string InternalCommentWednesday = "BOY_9p";
                    public const string ExternalCommentWednesday = "BOY_9q";
                    public const string InternalCommentThursday = "BOY_9r";
                    public const string ExternalCommentThursday = "BOY_9s";
                    public const string InternalCommentFriday = "BOY_9t";
                    public const string ExternalCommentFriday = "BOY_9u";
                    public const string InternalCommentSaturday = "BOY_9v";
                    public const string ExternalCommentSaturday = "BOY_9x";
                    public const string InternalCommentSunday = "BOY_9y";
                    public const string ExternalCommentSunday = "BOY_9z";
                }
            }
        }

        /// <summary>
        /// The Summary edit texts are disabled display fields bound to the Summary user
        /// datasources. The TimeRegistration edit texts make up the entry panel bound to the
        /// TimeRegistration datasources.
        /// </summary>
        private struct EditText
        {
            public const string CurrentDate = "BOY_33a";
            public const string CurrentWeek = "BOY_33b";

            public struct Summary
            {
                public const string SubtotalMonday = "BOY_10";
                public const string SubtotalTuesday = "BOY_11";
                public const string SubtotalWednesday = "BOY_12";
                public const string SubtotalThursday = "BOY_13";
                public const string SubtotalFriday = "BOY_14";
                public const string SubtotalSaturday = "BOY_15";
                public const string SubtotalSunday = "BOY_16";
                public const string StandardTimeMonday = "BOY_17";
                public const string StandardTimeTuesday = "BOY_18";
                public const string StandardTimeWednesday = "BOY_19";
                public const string StandardTimeThursday = "BOY_20";
                public const string StandardTimeFriday = "BOY_21";
                public const string StandardTimeSaturday = "BOY_22";
                public const string StandardTimeSunday = "BOY_23";
                public const string DifferenceMonday = "BOY_24";
                public const string DifferenceTuesday = "BOY_25";
                public const string DifferenceWednesday = "BOY_26";
                public const string DifferenceThursday = "BOY_27";
                public const string DifferenceFriday = "BOY_28";
                public const string DifferenceSaturday = "BOY_29";
                public const string DifferenceSunday = "BOY_30";
                public const string TotalWeek = "BOY_31";
                public const string TotalWeekStandard = "BOY_32";
                public const string TotalWeekDifference = "BOY_33";
                public const string InternalCommentForDisplay = "BOY_45";
                public const string ExternalCommentForDisplay = "BOY_46";
            }

            public struct TimeRegistration
            {
                public const string CustomerCode = "BOY_93e1";
                public const string CustomerName = "BOY_93e2";
                public const string TaskDocEntry = "BOY_93e3";
                public const string TaskName = "BOY_93e4";
                public const string Date = "BOY_93e5";
                public const string Hours = "BOY_93e6";
                public const string BillableHours = "BOY_93e7";
                public const string ExternalRemark = "BOY_93e8";
                public const string InternalRemark = "BOY_93e9";
                public const string TransportUnit = "BOY_93e10";
                public const string TransportTime = "BOY_93e11";
                public const string BillableTransportUnit = "BOY_93e12";
                public const string BillableTransportTime = "BOY_93e13";
            }
        }

        private struct Grid
        {
            public const string TimeRegistrationLines = "BOY_8";
        }

        private struct LinkedButton
        {
            public struct TimeRegistration
            {
                public const string Customer = "BOY_93l1";
                public const string Task = "BOY_93l2";
            }
        }

        private struct Rectangle
        {
            public const string ColorLegend = "BOY_91";
            public const string DatePicking = "BOY_92";
            public const string TimeRegistration = "BOY_93";
        }

        private struct StaticText
        {
            public const string SelectEmployee = "BOY_6";
            public const string ApprovalInformation = "BOY_7";

            public struct ColorLegend
            {
                public const string WeekendColor = "BOY_91a";
                public const string NormalColor = "BOY_91b";
                public const string ApprovedColor = "BOY_91c";
                public const string WeekendColorCaption = "BOY_91d";
                public const string NormalColorCaption = "BOY_91e";
                public const string ApprovedColorCaption = "BOY_91f";
                public const string Title = "BOY_91g";
            }

            public struct DatePicking
            {
                public const string Title = "BOY_92a";
            }

            public struct Summary
            {
                public const string Subtotal = "BOY_1";
                public const string StandardTime = "BOY_2";
                public const string Difference = "BOY_3";
                public const string InternalCommentForDisplay = "BOY_4";
                public const string ExternalCommentForDisplay = "BOY_5";
            }

            public struct TimeRegistration
            {
                public const string Customer = "BOY_93s1";
                public const string Task = "BOY_93s2";
                public const string Date = "BOY_93s3";
                public const string Hours = "BOY_93s4";
                public const string ExternalRemark = "BOY_93s6";
                public const string InternalRemark = "BOY_93s7";
                public const string Title = "BOY_93s8";
                public const string TransportUnit = "BOY_93s9";
                public const string TransportTime = "BOY_93s10";
                public const string Used = "BOY_93s13";
                public const string Billable = "BOY_93s14";
            }
        }

        /// <summary>
        /// Form-level values that all handlers share. CurrentDate and CurrentEmployee choose the
        /// week and the person shown. SetWeekDates fills the seven day dates. TimeRegToBeDeleted
        /// carries a right-clicked cell's doc entries to DeleteTimeRegistration.
        /// </summary>
        private struct UserDataSource
        {
            public const string CurrentEmployee = "BOY_50";
            public const string MondayDate = "BOY_58";
            public const string TuesdayDate = "BOY_59";
            public const string WednesdayDate = "BOY_60";
            public const string ThursdayDate = "BOY_61";
            public const string FridayDate = "BOY_62";
            public const string SaturdayDate = "BOY_63";
            public const string SundayDate = "BOY_64";
            public const string TimeRegToBeDeleted = "BOY_89";
            public const string CurrentDate = "BOY_89a";
            public const string CurrentWeek = "BOY_89b";

            /// <summary>
            /// One-character flags that are read and written through ValueAsBoolean.
            /// SetDayApprovalStatus rewrites them after each load, and HandleDayApproveButtonClick
            /// reads them to choose between approving and reverting.
            /// </summary>
            public struct Approval
            {
                public const string ApproveMonday = "BOY_51";
                public const string ApproveTuesday = "BOY_52";
                public const string ApproveWednesday = "BOY_53";
                public const string ApproveThursday = "BOY_54";
                public const string ApproveFriday = "BOY_55";
                public const string ApproveSaturday = "BOY_56";
                public const string ApproveSunday = "BOY_57";
            }

            /// <summary>
            /// Per-day subtotal, standard time and difference values, plus the three week totals.
            /// SetEditTextValues recomputes them in that order. The approval calls pass each day's
            /// difference value.
            /// </summary>
            public struct Summary
            {
                public const string InternalCommentForDisplay = "BOY_48";
                public const string ExternalCommentForDisplay = "BOY_49";
                public const string SubtotalMonday = "BOY_65";
                public const string SubtotalTuesday = "BOY_66";
                public const string SubtotalWednesday = "BOY_67";
                public const string SubtotalThursday = "BOY_68";
                public const string SubtotalFriday = "BOY_69";
                public const string SubtotalSaturday = "BOY_70";
                public const string SubtotalSunday = "BOY_71";
                public const string StandardTimeMonday = "BOY_72";
                public const string StandardTimeTuesday = "BOY_73";
                public const string StandardTimeWednesday = "BOY_74";
                public const string StandardTimeThursday = "BOY_75";
                public const string StandardTimeFriday = "BOY_76";
                public const string StandardTimeSaturday = "BOY_77";
                public const string StandardTimeSunday = "BOY_78";
                public const string DifferenceMonday = "BOY_79";
                public const string DifferenceTuesday = "BOY_80";
                public const string DifferenceWednesday = "BOY_81";
                public const string DifferenceThursday = "BOY_82";
                public const string DifferenceFriday = "BOY_83";
                public const string DifferenceSaturday = "BOY_84";
                public const string DifferenceSunday = "BOY_85";
                public const string TotalWeek = "BOY_86";
                public const string TotalWeekStandard = "BOY_87";
                public const string TotalWeekDifference = "BOY_88";
            }

            /// <summary>
            /// Backing values of the entry panel. StopWatchDateTimeString holds the stopwatch start
            /// as yyyyMMddHHmm text and is empty while the stopwatch is stopped.
            /// </summary>
            public struct TimeRegistration
            {
                public const string CustomerCode = "BOY_93u1";
                public const string CustomerName = "BOY_93u2";
                public const string TaskDocEntry = "BOY_93u3";
                public const string TaskName = "BOY_93u4";
                public const string Date = "BOY_93u5";
                public const string Hours = "BOY_93u6";
                public const string HoursToBebilled = "BOY_93u7";
                public const string ExternalRemark = "BOY_93u8";
                public const string InternalRemark = "BOY_93u9";
                public const string StopWatchDateTimeString = "BOY_93u10";
                public const string TransportUnit = "BOY_93u11";
                public const string TransportTime = "BOY_93u12";
                public const string BillableTransportUnit = "BOY_93u13";
                public const string BillableTransportTime = "BOY_93u14";
                public const string Favorites = "BOY_93u15";
            }
        }

        #endregion Structs

        #region designform

        /// <summary>
        /// Loads the form from file, if it exists
        /// </summary>
        /// <returns></returns>
        private static B1Form DesignForm()
        {
            // When GetFromXml returns a form, none of the building code below runs. A layout
            // change made in this method therefore only shows once no saved definition for
            // FormType is found and the null branch is taken.
            var form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.WorkSheetWeek, FormType, BoFormBorderStyle.fbs_Sizable, 910, 600, false);

                form.ChooseFromLists.Add(ChooseFromList.BusinessPartner, "2");
                form.ChooseFromLists.Add(ChooseFromList.TaskId, "BOY_38_TASK");

                // DataSources
                form.UserDatasources.Add(UserDataSource.Summary.InternalCommentForDisplay, BoDataType.dt_LONG_TEXT);
                // The comment areas under the grid are bound to these long-text datasources.
                // SetCommentFields writes to them when a day cell is clicked.
                form.UserDatasources.Add(UserDataSource.Summary.ExternalCommentForDisplay, BoDataType.dt_LONG_TEXT);
                // Holds the id of the employee whose week is shown. The employee combo box is
                // bound to it, and FillDataTable, SetStandardTimes and the approval handlers read
                // it instead of the logged-in employee.
                form.UserDatasources.Add(UserDataSource.CurrentEmployee, BoDataType.dt_LONG_NUMBER);
                // Each approval flag is one character long, which is enough for the boolean value
                // SetDayApprovalStatus stores through ValueAsBoolean.
                form.UserDatasources.Add(UserDataSource.Approval.ApproveMonday, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDataSource.Approval.ApproveTuesday, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDataSource.Approval.ApproveWednesday, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDataSource.Approval.ApproveThursday, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDataSource.Approval.ApproveFriday, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDataSource.Approval.ApproveSaturday, BoDataType.dt_SHORT_TEXT, 1);
                form.UserDatasources.Add(UserDataSource.Approval.ApproveSunday, BoDataType.dt_SHORT_TEXT, 1);
                // The seven day dates are written by SetWeekDates on every fill. GetDayForColumn,
                // HandleDayApproveButtonClick, GetDaysInWeek and RevertAllApprovals read them to
                // turn a weekday into a date.
                form.UserDatasources.Add(UserDataSource.MondayDate, BoDataType.dt_DATE);
                form.UserDatasources.Add(UserDataSource.TuesdayDate, BoDataType.dt_DATE);
                form.UserDatasources.Add(UserDataSource.WednesdayDate, BoDataType.dt_DATE);
                form.UserDatasources.Add(UserDataSource.ThursdayDate, BoDataType.dt_DATE);
                form.UserDatasources.Add(UserDataSource.FridayDate, BoDataType.dt_DATE);
                form.UserDatasources.Add(UserDataSource.SaturdayDate, BoDataType.dt_DATE);
                form.UserDatasources.Add(UserDataSource.SundayDate, BoDataType.dt_DATE);
                // Holds the Code text of the right-clicked cell, limited to 8 characters. It is
                // set only while the context menu entry exists.
                form.UserDatasources.Add(UserDataSource.TimeRegToBeDeleted, BoDataType.dt_SHORT_TEXT, 8);
                form.UserDatasources.Add(UserDataSource.CurrentDate, BoDataType.dt_DATE);
                // Receives the week caption from SetWeekNumber, for example the translated word
                // for week followed by the ISO week number.
                form.UserDatasources.Add(UserDataSource.CurrentWeek, BoDataType.dt_SHORT_TEXT, 100);

                // table
                var dt = AddTimeRegDataTable(form);

                // The grid stays hidden until FormatGrid has set its captions, widths and hidden
                // columns. FormatGrid makes it visible as its last step.
                var grid = form.Grids.Add(Grid.TimeRegistrationLines, dt, 840, 240, BoMatrixSelect.ms_None);
                grid.Visible = false;

                var subtotalHeader = form.StaticTexts.Add(StaticText.Summary.Subtotal, Translation.Total, 400);
                form.StaticTexts.Add(StaticText.Summary.StandardTime, Translation.StandardTime, 400);
                form.StaticTexts.Add(StaticText.Summary.Difference, Translation.Difference, 400);

                var sel = form.StaticTexts.Add(StaticText.SelectEmployee, Translation.SelectEmployee, 100);
                // The employee label and its combo box stay hidden unless SetValidEmployees finds
                // employees managed by the current user.
                sel.Visible = false;

                var txt = string.Empty;
                var approvalInformation = form.StaticTexts.Add(StaticText.ApprovalInformation, txt, 100);

                //InternalComments
                var intComSta = form.StaticTexts.Add(StaticText.Summary.InternalCommentForDisplay, Translation.InternalRemark, 202);
                form.StaticTexts.Add(StaticText.Summary.ExternalCommentForDisplay, Translation.ExternalRemark, 202);
                // Both comment areas are disabled, so users can only read the comments copied from
                // the clicked cell and cannot edit them here.
                var intComDs = form.EditTexts.AddTextArea(EditText.Summary.InternalCommentForDisplay, Translation.InternalRemark, UserDataSource.Summary.InternalCommentForDisplay, 202, 50, true);
                intComDs.Enabled = false;
                var extComDs = form.EditTexts.AddTextArea(EditText.Summary.ExternalCommentForDisplay, Translation.ExternalRemark, UserDataSource.Summary.ExternalCommentForDisplay, 202, 50, true);
                extComDs.Enabled = false;

                var selEmp = form.ComboBoxes.Add(ComboBox.Employee, true, UserDataSource.CurrentEmployee, 130);
                // With AffectsFormMode off, picking another employee does not change the form
                // mode. EventItem reacts to the selection by calling Refresh.
                selEmp.AffectsFormMode = false;
                selEmp.Visible = false;

                AddSubtotalEditTexts(form); // editText

                var clStatic = form.StaticTexts.Add(StaticText.ColorLegend.Title, Translation.ColorLegend, 110);
                var clRec = form.Rectangles.Add(Rectangle.ColorLegend, 150, 60);
                var clNormalColor = form.StaticTexts.Add(StaticText.ColorLegend.NormalColor, string.Empty, 20);
                var clApprovedColor = form.StaticTexts.Add(StaticText.ColorLegend.ApprovedColor, string.Empty, 20);
                var clWeekendColor = form.StaticTexts.Add(StaticText.ColorLegend.WeekendColor, string.Empty, 20);

                // The three legend swatches are empty static texts whose only content is their
                // background color. These colors match the ones SetDayApprovalStatus gives the
                // grid columns.
                clApprovedColor.BackColorEx = ColorLegend.ApprovedColor;
                clWeekendColor.BackColorEx = ColorLegend.WeekendColor;
                clNormalColor.BackColorEx = ColorLegend.NormalColor;

                var clNormalCaption = form.StaticTexts.Add(StaticText.ColorLegend.NormalColorCaption, Translation.Normal, 110);
                var clApprovedCaption = form.StaticTexts.Add(StaticText.ColorLegend.ApprovedColorCaption, Translation.Approved, 110);
                var clWeekendCaption = form.StaticTexts.Add(StaticText.ColorLegend.WeekendColorCaption, Translation.WeekendOrHoliday, 110);

                //DatePicking
                var datePickingStatic = form.StaticTexts.Add(StaticText.DatePicking.Title, Translation.DateSelection, 100);
                var datePickingRect = form.Rectangles.Add(Rectangle.DatePicking, 150, 25);
                // The current-date field starts disabled. The SelectDate button enables it only
                // long enough to open the picker, and the field's pressed event disables it again.
                var curDatEt = form.EditTexts.Add(EditText.CurrentDate, Translation.CurrentDate, UserDataSource.CurrentDate, 1);
                curDatEt.Enabled = false;
                var curWeekEt = form.EditTexts.Add(EditText.CurrentWeek, Translation.CurrentWeek, UserDataSource.CurrentWeek, 55);
                curWeekEt.TextStyle = BoTextStyle.ts_BOLD;
                curWeekEt.Enabled = false;

                //DateButtons
                var weekBack = "<";
                // For Hebrew the two arrow captions are swapped, so the back arrow still points
                // toward the start of the right-to-left reading direction.
                var weekForward = ">";

                if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
                {
                    weekBack = ">";
                    weekForward = "<";
                }

                var calBut = form.Buttons.Add(Button.WeekBack, weekBack, 20, 15);
                form.Buttons.Add(Button.WeekForward, weekForward, 20, 15);
                form.Buttons.Add(Button.SelectDate, "...", 20, 15);

                // TimeRegistration Stuff
                DesignFormTimeRegistration(form);

                // Approve week sits at the bottom right. The revert button starts hidden, and
                // SetValidEmployees and then SetDayApprovalStatus decide whether it is visible.
                form.Buttons.AddBottomRight(Button.Approval.ApproveWeek, Translation.ApproveWeek, 90);
                var revertWeekButton = form.Buttons.Add(Button.Approval.RevertApproval, Translation.RevertAllApprovals, 135);
                revertWeekButton.Visible = false;

                var refresh = form.Buttons.Add(Button.Refresh, SboTranslation.Refresh, 55);

                // The day buttons start without captions. ControlApprovalButtons later captions
                // each one Approve or Revert and hides it for days whose status is empty.
                var monday = form.Buttons.Add(Button.Approval.ApproveMonday, string.Empty, 59);
                form.Buttons.Add(Button.Approval.ApproveTuesday, string.Empty, 59);
                form.Buttons.Add(Button.Approval.ApproveWednesday, string.Empty, 59);
                form.Buttons.Add(Button.Approval.ApproveThursday, string.Empty, 59);
                form.Buttons.Add(Button.Approval.ApproveFriday, string.Empty, 59);
                form.Buttons.Add(Button.Approval.ApproveSaturday, string.Empty, 59);
                form.Buttons.Add(Button.Approval.ApproveSunday, string.Empty, 59);

                form.Buttons.AddOk("2", SboTranslation.Cancel);

                datePickingStatic.Move(5, 5);

                datePickingRect.PlaceBelow(datePickingStatic);
                // The back arrow is placed 5 below the date picking title and then moved 5 to the
                // right, so it sits inside the date rectangle drawn under that title.
                calBut.PlaceBelow(datePickingStatic, 5);
                calBut.Left = calBut.Left + 5;

                // The navigation row is laid out in the listed order: back arrow, week text,
                // current date field, picker button, forward arrow.
                form.PlaceItems(5, true, 2, 0, Button.WeekBack, EditText.CurrentWeek, EditText.CurrentDate, Button.SelectDate, Button.WeekForward);

                sel.PlaceBelow(datePickingRect);
                selEmp.PlaceBelow(sel);

                approvalInformation.PlaceBelow(selEmp, 30);

                clStatic.PlaceBelow(selEmp);

                clRec.PlaceBelow(clStatic);

                clNormalColor.PlaceBelow(clStatic, 5);
                clNormalColor.Left = clNormalColor.Left + 5;

                form.PlaceItems(2, false, 5, 3, clNormalColor, clNormalCaption, clApprovedColor, clApprovedCaption, clWeekendColor, clWeekendCaption);

                // The gap of one approval button's height plus 5 under the legend leaves room for
                // the day buttons, which are later placed directly above the grid.
                grid.PlaceBelow(clRec, monday.Height + 5);

                subtotalHeader.PlaceBelow(grid);

                // The 27 summary items are listed as three rows of nine: a caption, the seven day
                // fields and the week total, in the same left-to-right order as the grid's weekday
                // columns.
                form.PlaceItems(9, false, 1, 1,
                                StaticText.Summary.Subtotal, EditText.Summary.SubtotalMonday, EditText.Summary.SubtotalTuesday, EditText.Summary.SubtotalWednesday, EditText.Summary.SubtotalThursday, EditText.Summary.SubtotalFriday, EditText.Summary.SubtotalSaturday, EditText.Summary.SubtotalSunday, EditText.Summary.TotalWeek,
                                StaticText.Summary.StandardTime, EditText.Summary.StandardTimeMonday, EditText.Summary.StandardTimeTuesday, EditText.Summary.StandardTimeWednesday, EditText.Summary.StandardTimeThursday, EditText.Summary.StandardTimeFriday, EditText.Summary.StandardTimeSaturday, EditText.Summary.StandardTimeSunday, EditText.Summary.TotalWeekStandard,
                                StaticText.Summary.Difference, EditText.Summary.DifferenceMonday, EditText.Summary.DifferenceTuesday, EditText.Summary.DifferenceWednesday, EditText.Summary.DifferenceThursday, EditText.Summary.DifferenceFriday, EditText.Summary.DifferenceSaturday, EditText.Summary.DifferenceSunday, EditText.Summary.TotalWeekDifference);

                intComSta.PlaceBelow(EditText.Summary.DifferenceMonday, 5);

                form.PlaceItems(2, false, StaticText.Summary.InternalCommentForDisplay, StaticText.Summary.ExternalCommentForDisplay, EditText.Summary.InternalCommentForDisplay, EditText.Summary.ExternalCommentForDisplay);

                refresh.PlaceLeftTo(Button.Approval.ApproveWeek);
                revertWeekButton.PlaceLeftTo(Button.Refresh);

                monday.PlaceAboveEx(grid);
                // The seven day buttons take 7 × 60 = 420 in width, so shifting the first one
                // right by the grid width minus 440 puts the row over the weekday columns. With a
                // grid 840 wide the shift is 400.
                monday.Left = monday.Left + grid.Width - 420 - 20;

                form.PlaceItems(7, false, 1, 0, Button.Approval.ApproveMonday, Button.Approval.ApproveTuesday, Button.Approval.ApproveWednesday, Button.Approval.ApproveThursday, Button.Approval.ApproveFriday, Button.Approval.ApproveSaturday, Button.Approval.ApproveSunday);

                // The tab order runs from favorites, through customer and task, to date, hours and
                // transport values, and ends with the two remarks. This follows the order the
                // fields are filled when adding a registration.
                form.SetTabOrder(new[] {
                    ComboBox.TimeRegistration.Favorites, EditText.TimeRegistration.CustomerCode, EditText.TimeRegistration.CustomerName, EditText.TimeRegistration.TaskDocEntry, EditText.TimeRegistration.TaskName,
                    EditText.TimeRegistration.Date, EditText.TimeRegistration.Hours, EditText.TimeRegistration.BillableHours, EditText.TimeRegistration.TransportUnit, EditText.TimeRegistration.BillableTransportUnit,
                    EditText.TimeRegistration.TransportTime, EditText.TimeRegistration.BillableTransportTime, EditText.TimeRegistration.ExternalRemark, EditText.TimeRegistration.InternalRemark
                });

                clApprovedCaption.LinkTo(datePickingStatic);
                clStatic.LinkTo(datePickingStatic);

                // With Add as the default button, Enter adds the registration. OpenForm and
                // ClearFields put focus in the customer name field so that this works right away.
                form.DefButton = Button.TimeRegistration.Add;
                form.AddSupportForHebrewLanguage();

                // Saving the built form means the next DesignForm call takes the GetFromXml path
                // and skips all of the construction above.
                form.SaveToXML();
            }

            return form;
        }

        /// <summary>
        /// Adds the registration entry panel to the right of the date picking block: its
        /// datasources, choose-from-lists, labels, fields and buttons, then positions everything
        /// relative to the title. The billable and transport fields start hidden, and
        /// HandleTaskSelected shows them according to the selected task's settings.
        /// </summary>
        private static void DesignFormTimeRegistration(B1Form f)
        {
            var titleTimeReg = f.StaticTexts.Add(StaticText.TimeRegistration.Title, Translation.TimeRegistration, 105);
            var timeRegRect = f.Rectangles.Add(Rectangle.TimeRegistration, 560, 130);

            f.UserDatasources.Add(UserDataSource.TimeRegistration.CustomerCode, BoDataType.dt_SHORT_TEXT, 20);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.CustomerName, BoDataType.dt_SHORT_TEXT, 100);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.Date, BoDataType.dt_DATE);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.ExternalRemark, BoDataType.dt_LONG_TEXT);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.Hours, BoDataType.dt_SUM);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.HoursToBebilled, BoDataType.dt_SUM);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.InternalRemark, BoDataType.dt_LONG_TEXT);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.TaskDocEntry, BoDataType.dt_SHORT_TEXT, 20);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.TaskName, BoDataType.dt_SHORT_TEXT, 100);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.StopWatchDateTimeString, BoDataType.dt_SHORT_TEXT, 100);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.TransportUnit, BoDataType.dt_SUM);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.TransportTime, BoDataType.dt_SUM);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.BillableTransportUnit, BoDataType.dt_SUM);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.BillableTransportTime, BoDataType.dt_SUM);
            f.UserDatasources.Add(UserDataSource.TimeRegistration.Favorites, BoDataType.dt_SHORT_TEXT, 30);

            // These four lists are the ones whose conditions SetValidBusinessPartners and
            // SetValidTasks replace. The customer lists are limited to customers in the employee's
            // tasks, and the task lists to the chosen customer's tasks.
            f.ChooseFromLists.Add(ChooseFromList.TimeRegistration.CustomerCode, "2", false);
            f.ChooseFromLists.Add(ChooseFromList.TimeRegistration.CustomerName, "2", false);
            f.ChooseFromLists.Add(ChooseFromList.TimeRegistration.TaskId, "BOY_38_TASK", false);
            f.ChooseFromLists.Add(ChooseFromList.TimeRegistration.TaskName, "BOY_38_TASK", false);

            var cusLins = f.StaticTexts.Add(StaticText.TimeRegistration.Customer, SboTranslation.Customer, 100);
            var dateLins = f.StaticTexts.Add(StaticText.TimeRegistration.Date, SboTranslation.Date, 100);
            var extLins = f.StaticTexts.Add(StaticText.TimeRegistration.ExternalRemark, Translation.ExternalRemark, 100);
            var hourLins = f.StaticTexts.Add(StaticText.TimeRegistration.Hours, Translation.Hours, 100);
            f.StaticTexts.Add(StaticText.TimeRegistration.InternalRemark, Translation.InternalRemark, 100);
            f.StaticTexts.Add(StaticText.TimeRegistration.Task, Translation.Task, 100);
            var transLins = f.StaticTexts.Add(StaticText.TimeRegistration.TransportUnit, Translation.TransportationUnit, 100);
            transLins.Visible = false;
            var timeLins = f.StaticTexts.Add(StaticText.TimeRegistration.TransportTime, Translation.TransportationTime, 100);
            timeLins.Visible = false;
            var useLins = f.StaticTexts.Add(StaticText.TimeRegistration.Used, Translation.Used, 50);
            var billLins = f.StaticTexts.Add(StaticText.TimeRegistration.Billable, Translation.Billable, 50);
            billLins.Visible = false;

            var manageFavorites = f.Buttons.Add(Button.TimeRegistration.ManageFavorites, Translation.ManageFavorites, 100, 14);

            var cusHead = f.EditTexts.Add(EditText.TimeRegistration.CustomerCode, SboTranslation.Customer, UserDataSource.TimeRegistration.CustomerCode, 49);
            // The code field's list returns CardCode and the name field's list returns CardName.
            // Selections from both go through ChooseBusinessPartner, which fills both fields at
            // once.
            cusHead.SetChooseFromList(ChooseFromList.TimeRegistration.CustomerCode, "CardCode");

            var cusNameHead = f.EditTexts.Add(EditText.TimeRegistration.CustomerName, SboTranslation.Customer, UserDataSource.TimeRegistration.CustomerName, 100);
            cusNameHead.SetChooseFromList(ChooseFromList.TimeRegistration.CustomerName, "CardName");

            var date = f.EditTexts.Add(EditText.TimeRegistration.Date, SboTranslation.Date, UserDataSource.TimeRegistration.Date, 105);

            f.EditTexts.AddTextArea(EditText.TimeRegistration.ExternalRemark, Translation.ExternalRemark, UserDataSource.TimeRegistration.ExternalRemark, 150, 30, true);

            var hours = f.EditTexts.Add(EditText.TimeRegistration.Hours, Translation.Hours, UserDataSource.TimeRegistration.Hours, 50);
            hours.RightJustified = true;
            var billHours = f.EditTexts.Add(EditText.TimeRegistration.BillableHours, Translation.HoursToBeBilled, UserDataSource.TimeRegistration.HoursToBebilled, 50);
            billHours.RightJustified = true;
            billHours.Visible = false;
            var transU = f.EditTexts.Add(EditText.TimeRegistration.TransportUnit, Translation.TransportationUnit, UserDataSource.TimeRegistration.TransportUnit, 50);
            transU.RightJustified = true;
            transU.Visible = false;
            var transT = f.EditTexts.Add(EditText.TimeRegistration.TransportTime, Translation.TransportationTime, UserDataSource.TimeRegistration.TransportTime, 50);
            transT.RightJustified = true;
            transT.Visible = false;
            var billTransU = f.EditTexts.Add(EditText.TimeRegistration.BillableTransportUnit, Translation.BillableTransportationUnit, UserDataSource.TimeRegistration.BillableTransportUnit, 50);
            billTransU.RightJustified = true;
            billTransU.Visible = false;
            var billTransT = f.EditTexts.Add(EditText.TimeRegistration.BillableTransportTime, Translation.BillableTransportationTime, UserDataSource.TimeRegistration.BillableTransportTime, 50);
            billTransT.RightJustified = true;
            billTransT.Visible = false;
            f.EditTexts.AddTextArea(EditText.TimeRegistration.InternalRemark, Translation.InternalRemark, UserDataSource.TimeRegistration.InternalRemark, 150, 30, true);

            var taskDocEntry = f.EditTexts.Add(EditText.TimeRegistration.TaskDocEntry, Translation.TaskId, UserDataSource.TimeRegistration.TaskDocEntry, 49);
            // Selections from the task id and task name lists both end in HandleTaskSelected with
            // the DocEntry of the first selected row. That method also fills the name and the
            // customer.
            taskDocEntry.SetChooseFromList(ChooseFromList.TimeRegistration.TaskId, "DocEntry");

            var taskName = f.EditTexts.Add(EditText.TimeRegistration.TaskName, SboTranslation.Name, UserDataSource.TimeRegistration.TaskName, 100);
            taskName.SetChooseFromList(ChooseFromList.TimeRegistration.TaskName, "U_BOY_NAME");

            var favorites = f.ComboBoxes.Add(ComboBox.TimeRegistration.Favorites, true, UserDataSource.TimeRegistration.Favorites, 150);

            // The task linked button is handled in EventItem, which opens TaskForm with the
            // entered doc entry. The customer linked button opens a business partner.
            f.LinkedButtons.Add(LinkedButton.TimeRegistration.Task, EditText.TimeRegistration.TaskDocEntry, BoLinkedObject.lf_UserDefinedObject);
            f.LinkedButtons.Add(LinkedButton.TimeRegistration.Customer, EditText.TimeRegistration.CustomerCode, BoLinkedObject.lf_BusinessPartner);

            var addOk = f.Buttons.Add(Button.TimeRegistration.Add, SboTranslation.Add);
            var clearOk = f.Buttons.Add(Button.TimeRegistration.Clear, Translation.Clear);

            var addButBack = "<";
            var addButForward = ">";

            // For Hebrew the previous-day and next-day captions are swapped, matching the
            // right-to-left direction in the same way as the week arrows.
            if (Addon.CurrentRunningLanguage == BoLanguages.ln_Hebrew)
            {
                addButBack = ">";
                addButForward = "<";
            }

            var nextD = f.Buttons.Add(Button.TimeRegistration.NextDay, addButForward, 14, 14);
            var previousD = f.Buttons.Add(Button.TimeRegistration.PreviousDay, addButBack, 14, 14);
            var todayD = f.Buttons.Add(Button.TimeRegistration.Today, Translation.Today, 14, 14);

            // The stopwatch button starts captioned Start. StartStopStopWatch and ClearFields
            // switch its caption between Start and Stop to match the state in
            // StopWatchDateTimeString.
            var startStop = f.Buttons.Add(Button.TimeRegistration.StartStopStopwatch, SboTranslation.Start, 44, 14);

            titleTimeReg.PlaceRightTo(StaticText.DatePicking.Title, 60);
            titleTimeReg.Move(0, 5);

            timeRegRect.PlaceBelow(titleTimeReg);

            cusLins.PlaceBelow(titleTimeReg, 10);
            cusLins.Left = cusLins.Left + 5;

            // Lays out the customer, task and date labels and their fields as pairs in the listed
            // order, starting under the customer label.
            f.PlaceItems(2, true,
                    StaticText.TimeRegistration.Customer, EditText.TimeRegistration.CustomerCode, StaticText.TimeRegistration.Task, EditText.TimeRegistration.TaskDocEntry, StaticText.TimeRegistration.Date, EditText.TimeRegistration.Date);

            favorites.PlaceRightTo(titleTimeReg);
            manageFavorites.PlaceRightTo(favorites, 1);

            // The previous, today and next day buttons line up right of the date field. They shift
            // only the registration date, not the week shown.
            previousD.PlaceRightTo(EditText.TimeRegistration.Date, 1);
            todayD.PlaceRightTo(previousD, 1);
            nextD.PlaceRightTo(todayD, 1);

            useLins.PlaceBelow(date);

            billLins.PlaceRightTo(useLins, 5);

            hourLins.PlaceBelow(dateLins, 15);

            hours.PlaceRightTo(hourLins);
            billHours.PlaceRightTo(hours, 5);

            transLins.PlaceBelow(hourLins);

            transU.PlaceRightTo(transLins);
            billTransU.PlaceRightTo(transU, 5);

            timeLins.PlaceBelow(transLins);

            transT.PlaceRightTo(timeLins);
            billTransT.PlaceRightTo(transT, 5);

            taskName.PlaceRightTo(EditText.TimeRegistration.TaskDocEntry, 1);
            cusNameHead.PlaceRightTo(EditText.TimeRegistration.CustomerCode, 1);

            extLins.PlaceRightTo(EditText.TimeRegistration.CustomerName, 10);

            // The external and internal remark labels and text areas are placed right of the
            // customer name field, in the listed order.
            f.PlaceItems(2, false, 15, 25,
                    StaticText.TimeRegistration.ExternalRemark, EditText.TimeRegistration.ExternalRemark, StaticText.TimeRegistration.InternalRemark, EditText.TimeRegistration.InternalRemark);

            addOk.PlaceBelow(EditText.TimeRegistration.InternalRemark, 5);
            clearOk.PlaceRightTo(Button.TimeRegistration.Add, 5);

            startStop.PlaceLeftTo(hours, 1);
            // The stopwatch button sits just left of the hours field. The hours label is shortened
            // by the button's width so the label and the button don't overlap.
            hourLins.Width = hourLins.Width - startStop.Width;

            cusHead.LinkToLinkButton(LinkedButton.TimeRegistration.Customer);
            taskDocEntry.LinkToLinkButton(LinkedButton.TimeRegistration.Task);

            billLins.LinkTo(dateLins);
            useLins.LinkTo(dateLins);
            hours.LinkTo(hourLins);
        }

        /// <summary>
        /// Creates the data table behind the grid. The grid takes its columns in the order added
        /// here, and each weekday adds four columns in a fixed pattern of hours, Code, internal
        /// comment and external comment. FillDataTable and FormatGrid address these columns by UID,
        /// so the two methods must match this list.
        /// </summary>
        private static B1DataTable AddTimeRegDataTable(B1Form form)
        {
            var dt = form.DataTables.Add(DataTable.TimeRegistration.Uid);

            // Every row gets "Y" here from FillDataTable, but FormatGrid hides this checkbox
            // column.
            dt.Columns.Add(DataTable.TimeRegistration.Columns.Approved, BoFieldsType.ft_AlphaNumeric, 1);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.BusinessPartner, BoFieldsType.ft_AlphaNumeric, 100);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.BusinessPartnerName, BoFieldsType.ft_AlphaNumeric, 100);
            // The task doc entry is kept as a hidden integer column. The double-click and
            // linked-button handlers read it to find the row's task.
            dt.Columns.Add(DataTable.TimeRegistration.Columns.TaskId, BoFieldsType.ft_Integer, -1);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.TaskName, BoFieldsType.ft_AlphaNumeric, 110);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.AllocatedHours, BoFieldsType.ft_Float, -1);

            dt.Columns.Add(DataTable.TimeRegistration.Columns.Monday, BoFieldsType.ft_Float, -1);
            // Each Code column holds the doc entries behind that cell as text of up to 254
            // characters. GetTimeRegCode reads it and callers split it on ';'.
            dt.Columns.Add(DataTable.TimeRegistration.Columns.MondayCode, BoFieldsType.ft_AlphaNumeric, 254);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.InternalCommentMonday, BoFieldsType.ft_Text, -1);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.ExternalCommentMonday, BoFieldsType.ft_Text, -1);

            dt.Columns.Add(DataTable.TimeRegistration.Columns.Tuesday, BoFieldsType.ft_Float, -1);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.TuesdayCode, BoFieldsType.ft_AlphaNumeric, 254);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.InternalCommentTuesday, BoFieldsType.ft_Text, -1);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.ExternalCommentTuesday, BoFieldsType.ft_Text, -1);

            dt.Columns.Add(DataTable.TimeRegistration.Columns.Wednesday, BoFieldsType.ft_Float, -1);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.WednesdayCode, BoFieldsType.ft_AlphaNumeric, 254);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.InternalCommentWednesday, BoFieldsType.ft_Text, -1);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.ExternalCommentWednesday, BoFieldsType.ft_Text, -1);

            dt.Columns.Add(DataTable.TimeRegistration.Columns.Thursday, BoFieldsType.ft_Float, -1);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.ThursdayCode, BoFieldsType.ft_AlphaNumeric, 254);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.InternalCommentThursday, BoFieldsType.ft_Text, -1);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.ExternalCommentThursday, BoFieldsType.ft_Text, -1);

            dt.Columns.Add(DataTable.TimeRegistration.Columns.Friday, BoFieldsType.ft_Float, -1);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.FridayCode, BoFieldsType.ft_AlphaNumeric, 254);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.InternalCommentFriday, BoFieldsType.ft_Text, -1);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.ExternalCommentFriday, BoFieldsType.ft_Text, -1);

            dt.Columns.Add(DataTable.TimeRegistration.Columns.Saturday, BoFieldsType.ft_Float, -1);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.SaturdayCode, BoFieldsType.ft_AlphaNumeric, 254);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.InternalCommentSaturday, BoFieldsType.ft_Text, -1);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.ExternalCommentSaturday, BoFieldsType.ft_Text, -1);

            dt.Columns.Add(DataTable.TimeRegistration.Columns.Sunday, BoFieldsType.ft_Float, -1);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.SundayCode, BoFieldsType.ft_AlphaNumeric, 254);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.InternalCommentSunday, BoFieldsType.ft_Text, -1);
            dt.Columns.Add(DataTable.TimeRegistration.Columns.ExternalCommentSunday, BoFieldsType.ft_Text, -1);

            return dt;
        }

        /// <summary>
        /// Adds editTexts that may contain information about time registration hours and standard hours when the form is loaded
        /// </summary>
        /// <param name="form"></param>
        private static void AddSubtotalEditTexts(B1Form form)
        {
            // The 24 summary values use price-typed datasources. Their edit texts below are
            // disabled and right-justified, so they only display what SetEditTextValues computes.
            form.UserDatasources.Add(UserDataSource.Summary.StandardTimeMonday, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.StandardTimeTuesday, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.StandardTimeWednesday, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.StandardTimeThursday, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.StandardTimeFriday, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.StandardTimeSaturday, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.StandardTimeSunday, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.SubtotalMonday, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.SubtotalTuesday, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.SubtotalWednesday, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.SubtotalThursday, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.SubtotalFriday, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.SubtotalSaturday, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.SubtotalSunday, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.DifferenceMonday, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.DifferenceTuesday, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.DifferenceWednesday, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.DifferenceThursday, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.DifferenceFriday, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.DifferenceSaturday, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.DifferenceSunday, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.TotalWeek, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.TotalWeekDifference, BoDataType.dt_PRICE);
            form.UserDatasources.Add(UserDataSource.Summary.TotalWeekStandard, BoDataType.dt_PRICE);

            var sumMonStatic = form.EditTexts.Add(EditText.Summary.SubtotalMonday, string.Empty, UserDataSource.Summary.SubtotalMonday, 59);
            sumMonStatic.Enabled = false;
            sumMonStatic.RightJustified = true;
            var sumTueStatic = form.EditTexts.Add(EditText.Summary.SubtotalTuesday, string.Empty, UserDataSource.Summary.SubtotalTuesday, 59);
            sumTueStatic.Enabled = false;
            sumTueStatic.RightJustified = true;
            var sumWedStatic = form.EditTexts.Add(EditText.Summary.SubtotalWednesday, string.Empty, UserDataSource.Summary.SubtotalWednesday, 59);
            sumWedStatic.Enabled = false;
            sumWedStatic.RightJustified = true;
            var sumThuStatic = form.EditTexts.Add(EditText.Summary.SubtotalThursday, string.Empty, UserDataSource.Summary.SubtotalThursday, 59);
            sumThuStatic.Enabled = false;
            sumThuStatic.RightJustified = true;
            var sumFriStatic = form.EditTexts.Add(EditText.Summary.SubtotalFriday, string.Empty, UserDataSource.Summary.SubtotalFriday, 59);
            sumFriStatic.Enabled = false;
            sumFriStatic.RightJustified = true;
            var sumSatStatic = form.EditTexts.Add(EditText.Summary.SubtotalSaturday, string.Empty, UserDataSource.Summary.SubtotalSaturday, 59);
            sumSatStatic.Enabled = false;
            sumSatStatic.RightJustified = true;
            var sumSunStatic = form.EditTexts.Add(EditText.Summary.SubtotalSunday, string.Empty, UserDataSource.Summary.SubtotalSunday, 59);
            sumSunStatic.Enabled = false;
            sumSunStatic.RightJustified = true;

            var staTimMonStatic = form.EditTexts.Add(EditText.Summary.StandardTimeMonday, string.Empty, UserDataSource.Summary.StandardTimeMonday, 59);
            staTimMonStatic.Enabled = false;
            staTimMonStatic.RightJustified = true;
            var staTimTueStatic = form.EditTexts.Add(EditText.Summary.StandardTimeTuesday, string.Empty, UserDataSource.Summary.StandardTimeTuesday, 59);
            staTimTueStatic.Enabled = false;
            staTimTueStatic.RightJustified = true;
            var staTimWedStatic = form.EditTexts.Add(EditText.Summary.StandardTimeWednesday, string.Empty, UserDataSource.Summary.StandardTimeWednesday, 59);
            staTimWedStatic.Enabled = false;
            staTimWedStatic.RightJustified = true;
            var staTimThuStatic = form.EditTexts.Add(EditText.Summary.StandardTimeThursday, string.Empty, UserDataSource.Summary.StandardTimeThursday, 59);
            staTimThuStatic.Enabled = false;
            staTimThuStatic.RightJustified = true;
            var staTimFriStatic = form.EditTexts.Add(EditText.Summary.StandardTimeFriday, string.Empty, UserDataSource.Summary.StandardTimeFriday, 59);
            staTimFriStatic.Enabled = false;
            staTimFriStatic.RightJustified = true;
            var staTimSatStatic = form.EditTexts.Add(EditText.Summary.StandardTimeSaturday, string.Empty, UserDataSource.Summary.StandardTimeSaturday, 59);
            staTimSatStatic.Enabled = false;
            staTimSatStatic.RightJustified = true;
            var staTimSunStatic = form.EditTexts.Add(EditText.Summary.StandardTimeSunday, string.Empty, UserDataSource.Summary.StandardTimeSunday, 59);
            staTimSunStatic.Enabled = false;
            staTimSunStatic.RightJustified = true;

            var diffMonStatic = form.EditTexts.Add(EditText.Summary.DifferenceMonday, string.Empty, UserDataSource.Summary.DifferenceMonday, 59);
            diffMonStatic.Enabled = false;
            diffMonStatic.RightJustified = true;
            var diffTueStatic = form.EditTexts.Add(EditText.Summary.DifferenceTuesday, string.Empty, UserDataSource.Summary.DifferenceTuesday, 59);
            diffTueStatic.Enabled = false;
            diffTueStatic.RightJustified = true;
            var diffWedStatic = form.EditTexts.Add(EditText.Summary.DifferenceWednesday, string.Empty, UserDataSource.Summary.DifferenceWednesday, 59);
            diffWedStatic.Enabled = false;
            diffWedStatic.RightJustified = true;
            var diffThuStatic = form.EditTexts.Add(EditText.Summary.DifferenceThursday, string.Empty, UserDataSource.Summary.DifferenceThursday, 59);
            diffThuStatic.Enabled = false;
            diffThuStatic.RightJustified = true;
            var diffFriStatic = form.EditTexts.Add(EditText.Summary.DifferenceFriday, string.Empty, UserDataSource.Summary.DifferenceFriday, 59);
            diffFriStatic.Enabled = false;
            diffFriStatic.RightJustified = true;
            var diffSatStatic = form.EditTexts.Add(EditText.Summary.DifferenceSaturday, string.Empty, UserDataSource.Summary.DifferenceSaturday, 59);
            diffSatStatic.Enabled = false;
            diffSatStatic.RightJustified = true;
            var diffSunStatic = form.EditTexts.Add(EditText.Summary.DifferenceSunday, string.Empty, UserDataSource.Summary.DifferenceSunday, 59);
            diffSunStatic.Enabled = false;
            diffSunStatic.RightJustified = true;

            // The three week totals sit in the last column of the summary rows and are shown in
            // bold.
            var totTimStatic = form.EditTexts.Add(EditText.Summary.TotalWeek, string.Empty, UserDataSource.Summary.TotalWeek, 59);
            totTimStatic.Enabled = false;
            totTimStatic.RightJustified = true;
            totTimStatic.TextStyle = BoTextStyle.ts_BOLD;
            var totTimStaStatic = form.EditTexts.Add(EditText.Summary.TotalWeekStandard, string.Empty, UserDataSource.Summary.TotalWeekStandard, 59);
            totTimStaStatic.Enabled = false;
            totTimStaStatic.RightJustified = true;
            totTimStaStatic.TextStyle = BoTextStyle.ts_BOLD;
            var totTimDifStatic = form.EditTexts.Add(EditText.Summary.TotalWeekDifference, string.Empty, UserDataSource.Summary.TotalWeekDifference, 59);
            totTimDifStatic.Enabled = false;
            totTimDifStatic.RightJustified = true;
            totTimDifStatic.TextStyle = BoTextStyle.ts_BOLD;
        }

        #endregion designform

        /// <summary>Initializes a new instance of the <see cref="WeekSheetForm"/> class.</summary>
        public WeekSheetForm(SBO.QuariFen.AddonData addonData) : base(addonData)
        {
        }

        /// <summary>
        /// Open or initialize this class' form.
        /// </summary>
        private static void OpenForm()
        {
            // If reading CurrentEmployee throws, no form is built at all. The catch shows the
            // translated message filled with the user name and the exception text, then returns.
            try
            {
                // ReSharper disable once UnusedVariable
                var emp = EmployeeController.CurrentEmployee;
            }
            catch (Exception e)
            {
                var eString = string.Format(Translation.CurrentUser0IsNotSetUpToLogHoursPleaseAssociateAnEemployeeWithCurrentUsernameAndAssignAWorkWeekTemplate, UserInformation.CurrentUser.Username, e.Message);
                Notification.MessageBox(eString);

                return;
            }

            // Builds the form, or loads it from the saved XML, before any values are filled.
            var form = DesignForm();

            try
            {
                // Freezing stops the form from redrawing during the many updates below. The
                // finally block unfreezes it even if a step throws.
                form.Freeze();

                var today = DateTime.Today;

                // defaults in the fields
                form.EditTexts[EditText.CurrentDate].SetDatasourceValue(today);
                // Both the week shown and the registration date start at today, so a registration
                // can be added for the current day without touching the date.
                form.EditTexts[EditText.TimeRegistration.Date].SetDatasourceValue(today);

                // load the combobox values for the favorites
                var favorites = form.ComboBoxes[ComboBox.TimeRegistration.Favorites];

                // The favorites combo shows values together with descriptions. Its entries come
                // from FavoritesController for the current employee's id, and SelectFavorite looks
                // the chosen key up again.
                favorites.ExpandType = BoExpandType.et_ValueDescription;
                favorites.SetValidValues(FavoritesController.GetFavoritesForCurrentUser(EmployeeController.CurrentEmployee.Id));

                // This must run before FillDataTable, because it writes the current employee's id
                // into the CurrentEmployee datasource. FillDataTable, SetStandardTimes and
                // SetDayApprovalStatus all read that datasource.
                SetValidEmployees(form);

                // The order matters. The table is filled first, the totals are summed from it, the
                // grid is formatted, and SetDayApprovalStatus colors the formatted columns and
                // sets the revert button's final visibility.
                FillDataTable(form, today);
                SetEditTextValues(form, today);
                FormatGrid(form);
                SetDayApprovalStatus(form);

                form.EditTexts[EditText.TimeRegistration.CustomerName].Focus(); // to be able to just press enter
                // EventMenu handles these two enabled menus as moving to the next and previous
                // week while this form is active.
                form.EnableMenu("1288", true);
                form.EnableMenu("1289", true);
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Sets valid business partners based on config and current employee
        /// </summary>
        /// <param name="form"></param>
        private static void SetValidBusinessPartners(B1Form form)
        {
            var bpCodeChoose = form.ChooseFromLists[ChooseFromList.TimeRegistration.CustomerCode];
            var bpNameChoose = form.ChooseFromLists[ChooseFromList.TimeRegistration.CustomerName];

            var emp = EmployeeController.CurrentEmployee;

            #region dates

            // As a side effect, an empty registration date (read as DateTime.MinValue) is reset to
            // today whenever the customer or task lists are prepared.
            var date = form.EditTexts[EditText.TimeRegistration.Date].ValueAsDateTime;

            if (date == DateTime.MinValue)
            {
                form.EditTexts[EditText.TimeRegistration.Date].SetDatasourceValue(DateTime.Today);
            }

            #endregion dates

            // Only customers that appear in the employee's tasks are offered. The same CardCode
            // condition is applied to both the code list and the name list so they always offer
            // the same customers.
            var cardCodesUsedInTask = TaskController.GetCardCodesUsedInTasks(emp.Id);

            if (cardCodesUsedInTask.Count > 0)
            {
                var condition = new B1Conditions("CardCode", cardCodesUsedInTask);
                bpCodeChoose.SetConditions(condition);
                bpNameChoose.SetConditions(condition);
            }
            else
            {
                // When the employee has no tasks, both lists get a CardCode condition on an empty
                // string, and a status bar error says that no tasks have been created.
                var condition = new B1Conditions("CardCode", string.Empty);
                bpCodeChoose.SetConditions(condition);
                bpNameChoose.SetConditions(condition);
                Notification.StatusbarError(Translation.NoTasksHaveBeenCreated);
            }
        }

        /// <summary>
        /// Sets valid Tasks based on BP.
        /// </summary>
        /// <param name="eventForm"></param>
        private static void SetValidTasks(B1Form eventForm)
        {
            var bpTaskUidChoose = eventForm.ChooseFromLists[ChooseFromList.TimeRegistration.TaskId];
            var bpTaskNameChoose = eventForm.ChooseFromLists[ChooseFromList.TimeRegistration.TaskName];

            var emp = EmployeeController.CurrentEmployee;
            // The task lists depend on the customer in the entry panel. Choosing another customer
            // clears the task fields in ChooseBusinessPartner, and the next focus event rebuilds
            // this condition.
            var selectedBusinessParnter = eventForm.UserDatasources[UserDataSource.TimeRegistration.CustomerCode].ValueAsString;

            // Task ids are limited to the current employee and the selected customer. Both task
            // lists get the same DocEntry condition.
            var taskIds = TaskController.GetTaskIds(emp.Id, selectedBusinessParnter);
            if (taskIds.Count > 0)
            {
                var condition = new B1Conditions("DocEntry", taskIds);
                bpTaskUidChoose.SetConditions(condition);
                bpTaskNameChoose.SetConditions(condition);
            }
            else
            {
                // When the customer has no tasks for the employee, the lists are restricted to
                // DocEntry 0 and the task fields are emptied, so a task of another customer is not
                // kept in the panel.
                var condition = new B1Conditions("DocEntry", "0");
                bpTaskUidChoose.SetConditions(condition);
                bpTaskNameChoose.SetConditions(condition);

                var taskIdTextBox = eventForm.EditTexts[EditText.TimeRegistration.TaskDocEntry];
                var taskNameTextBox = eventForm.EditTexts[EditText.TimeRegistration.TaskName];
                taskIdTextBox.SetDatasourceValue(string.Empty);
                taskNameTextBox.SetDatasourceValue(string.Empty);

                Notification.StatusbarError(Translation.NoTasksFoundForCustomer);
            }
        }

        /// <summary>
        /// Sets values to the editTexts containing totals.
        /// </summary>
        /// <param name="f"></param>
        /// <param name="selectedDate"></param>
        private static void SetEditTextValues(B1Form f, DateTime selectedDate)
        {
            // The order is required. SetDifferences subtracts the standard times from the
            // subtotals written just before it, and SetTotals adds up all three rows of results.
            SetSubTotals(f);
            SetStandardTimes(f, selectedDate);
            SetDifferences(f);
            SetTotals(f);
        }

        /// <summary>
        /// Fills the seven subtotal datasources. Each one is the sum of that weekday's hours column
        /// over every row of the data table.
        /// </summary>
        private static void SetSubTotals(B1Form form)
        {
            var dt = form.DataTables[DataTable.TimeRegistration.Uid];
            var uds = form.UserDatasources;

            SetSubTotal(uds[UserDataSource.Summary.SubtotalMonday], DataTable.TimeRegistration.Columns.Monday, dt);
            SetSubTotal(uds[UserDataSource.Summary.SubtotalTuesday], DataTable.TimeRegistration.Columns.Tuesday, dt);
            SetSubTotal(uds[UserDataSource.Summary.SubtotalWednesday], DataTable.TimeRegistration.Columns.Wednesday, dt);
            SetSubTotal(uds[UserDataSource.Summary.SubtotalThursday], DataTable.TimeRegistration.Columns.Thursday, dt);
            SetSubTotal(uds[UserDataSource.Summary.SubtotalFriday], DataTable.TimeRegistration.Columns.Friday, dt);
            SetSubTotal(uds[UserDataSource.Summary.SubtotalSaturday], DataTable.TimeRegistration.Columns.Saturday, dt);
            SetSubTotal(uds[UserDataSource.Summary.SubtotalSunday], DataTable.TimeRegistration.Columns.Sunday, dt);
        }

        /// <summary>
        /// Writes the three week totals. Each is the sum of seven day values that must already be
        /// computed, for example subtotals of 8, 8, 8, 8, 6, 0 and 0 give 38.
        /// </summary>
        private static void SetTotals(B1Form form)
        {
            var uds = form.UserDatasources;
            uds[UserDataSource.Summary.TotalWeek].ValueAsDouble = GetTotalHours(form);
            uds[UserDataSource.Summary.TotalWeekStandard].ValueAsDouble = GetTotalStandard(form);
            uds[UserDataSource.Summary.TotalWeekDifference].ValueAsDouble = GetTotalDifference(form);
        }

        /// <summary>
        /// Each difference is subtotal minus standard time. For example, Monday with 6.5 hours
        /// against a standard of 7.5 gives −1 and is shown in red, while 8 against 7.5 gives 0.5 in
        /// black; exactly 0 also stays black.
        /// </summary>
        private static void SetDifferences(B1Form form)
        {
            var uds = form.UserDatasources;
            var difMon = uds[UserDataSource.Summary.SubtotalMonday].ValueAsDouble - uds[UserDataSource.Summary.StandardTimeMonday].ValueAsDouble;
            var difTue = uds[UserDataSource.Summary.SubtotalTuesday].ValueAsDouble - uds[UserDataSource.Summary.StandardTimeTuesday].ValueAsDouble;
            var difWed = uds[UserDataSource.Summary.SubtotalWednesday].ValueAsDouble - uds[UserDataSource.Summary.StandardTimeWednesday].ValueAsDouble;
            var difThu = uds[UserDataSource.Summary.SubtotalThursday].ValueAsDouble - uds[UserDataSource.Summary.StandardTimeThursday].ValueAsDouble;
            var difFri = uds[UserDataSource.Summary.SubtotalFriday].ValueAsDouble - uds[UserDataSource.Summary.StandardTimeFriday].ValueAsDouble;
            var difSat = uds[UserDataSource.Summary.SubtotalSaturday].ValueAsDouble - uds[UserDataSource.Summary.StandardTimeSaturday].ValueAsDouble;
            var difSun = uds[UserDataSource.Summary.SubtotalSunday].ValueAsDouble - uds[UserDataSource.Summary.StandardTimeSunday].ValueAsDouble;

            uds[UserDataSource.Summary.DifferenceMonday].ValueAsDouble = difMon;
            uds[UserDataSource.Summary.DifferenceTuesday].ValueAsDouble = difTue;
            uds[UserDataSource.Summary.DifferenceWednesday].ValueAsDouble = difWed;
            uds[UserDataSource.Summary.DifferenceThursday].ValueAsDouble = difThu;
            uds[UserDataSource.Summary.DifferenceFriday].ValueAsDouble = difFri;
            uds[UserDataSource.Summary.DifferenceSaturday].ValueAsDouble = difSat;
            uds[UserDataSource.Summary.DifferenceSunday].ValueAsDouble = difSun;

            var ets = form.EditTexts;
            var minus = Color.Red;
            var normal = Color.Black;

            ets[EditText.Summary.DifferenceMonday].ForeColorEx = difMon < 0 ? minus : normal;
            ets[EditText.Summary.DifferenceTuesday].ForeColorEx = difTue < 0 ? minus : normal;
            ets[EditText.Summary.DifferenceWednesday].ForeColorEx = difWed < 0 ? minus : normal;
            ets[EditText.Summary.DifferenceThursday].ForeColorEx = difThu < 0 ? minus : normal;
            ets[EditText.Summary.DifferenceFriday].ForeColorEx = difFri < 0 ? minus : normal;
            ets[EditText.Summary.DifferenceSaturday].ForeColorEx = difSat < 0 ? minus : normal;
            ets[EditText.Summary.DifferenceSunday].ForeColorEx = difSun < 0 ? minus : normal;
        }

        /// <summary>
        /// Standard hours come from the employee in the CurrentEmployee datasource, so a manager
        /// viewing someone else's week sees that person's configuration. Any day that Holidays
        /// reports as a holiday uses the Holiday value instead of its weekday value.
        /// </summary>
        private static void SetStandardTimes(B1Form form, DateTime selectedDate)
        {
            var mondayDateOfSelDate = DateTimeController.GetFirstDayOfWeek(selectedDate);
            var uds = form.UserDatasources;

            var emp = EmployeeController.GetEmployeeById(uds[UserDataSource.CurrentEmployee].ValueAsInteger);
            var c = emp.StandardTimeConfiguration;

            // For example, if the configuration has Monday at 7.5 and Holiday at 0, a holiday
            // Monday shows a standard time of 0 and its whole subtotal becomes a positive
            // difference.
            uds[UserDataSource.Summary.StandardTimeMonday].ValueAsDouble = !Holidays.IsHoliday(mondayDateOfSelDate) ? c.Monday : c.Holiday;
            uds[UserDataSource.Summary.StandardTimeTuesday].ValueAsDouble = !Holidays.IsHoliday(mondayDateOfSelDate.AddDays(1)) ? c.Tuesday : c.Holiday;
            uds[UserDataSource.Summary.StandardTimeWednesday].ValueAsDouble = !Holidays.IsHoliday(mondayDateOfSelDate.AddDays(2)) ? c.Wednesday : c.Holiday;
            uds[UserDataSource.Summary.StandardTimeThursday].ValueAsDouble = !Holidays.IsHoliday(mondayDateOfSelDate.AddDays(3)) ? c.Thursday : c.Holiday;
            uds[UserDataSource.Summary.StandardTimeFriday].ValueAsDouble = !Holidays.IsHoliday(mondayDateOfSelDate.AddDays(4)) ? c.Friday : c.Holiday;
            uds[UserDataSource.Summary.StandardTimeSaturday].ValueAsDouble = !Holidays.IsHoliday(mondayDateOfSelDate.AddDays(5)) ? c.Saturday : c.Holiday;
            uds[UserDataSource.Summary.StandardTimeSunday].ValueAsDouble = !Holidays.IsHoliday(mondayDateOfSelDate.AddDays(6)) ? c.Sunday : c.Holiday;
        }

        /// <summary>
        /// Adds up the seven daily differences, which equals total hours minus total standard. For
        /// example, 38 registered against 37.5 standard gives 0.5.
        /// </summary>
        private static double GetTotalDifference(B1Form form)
        {
            return form.UserDatasources[UserDataSource.Summary.DifferenceMonday].ValueAsDouble +
                   form.UserDatasources[UserDataSource.Summary.DifferenceTuesday].ValueAsDouble +
                   form.UserDatasources[UserDataSource.Summary.DifferenceWednesday].ValueAsDouble +
                   form.UserDatasources[UserDataSource.Summary.DifferenceThursday].ValueAsDouble +
                   form.UserDatasources[UserDataSource.Summary.DifferenceFriday].ValueAsDouble +
                   form.UserDatasources[UserDataSource.Summary.DifferenceSaturday].ValueAsDouble +
                   form.UserDatasources[UserDataSource.Summary.DifferenceSunday].ValueAsDouble;
        }

        /// <summary>
        /// Adds up the seven daily subtotals. The result is the week total shown in bold under the
        /// grid.
        /// </summary>
        private static double GetTotalHours(B1Form form)
        {
            return form.UserDatasources[UserDataSource.Summary.SubtotalMonday].ValueAsDouble +
                    form.UserDatasources[UserDataSource.Summary.SubtotalTuesday].ValueAsDouble +
                    form.UserDatasources[UserDataSource.Summary.SubtotalWednesday].ValueAsDouble +
                    form.UserDatasources[UserDataSource.Summary.SubtotalThursday].ValueAsDouble +
                    form.UserDatasources[UserDataSource.Summary.SubtotalFriday].ValueAsDouble +
                    form.UserDatasources[UserDataSource.Summary.SubtotalSaturday].ValueAsDouble +
                    form.UserDatasources[UserDataSource.Summary.SubtotalSunday].ValueAsDouble;
        }

        /// <summary>
        /// Adds up the seven daily standard times, where holidays have already been swapped to the
        /// Holiday value by SetStandardTimes.
        /// </summary>
        private static double GetTotalStandard(B1Form form)
        {
            return form.UserDatasources[UserDataSource.Summary.StandardTimeMonday].ValueAsDouble +
                    form.UserDatasources[UserDataSource.Summary.StandardTimeTuesday].ValueAsDouble +
                    form.UserDatasources[UserDataSource.Summary.StandardTimeWednesday].ValueAsDouble +
                    form.UserDatasources[UserDataSource.Summary.StandardTimeThursday].ValueAsDouble +
                    form.UserDatasources[UserDataSource.Summary.StandardTimeFriday].ValueAsDouble +
                    form.UserDatasources[UserDataSource.Summary.StandardTimeSaturday].ValueAsDouble +
                    form.UserDatasources[UserDataSource.Summary.StandardTimeSunday].ValueAsDouble;
        }

        /// <summary>
        /// Sets the users total hours for the specified date, based on the registered hours in the datatable
        /// </summary>
        /// <param name="ds">User datasource to set total hours</param>
        /// <param name="columnUid">ColumnUid in the datatable to get total hours for</param>
        /// <param name="dt">DataTable to get the totals from</param>
        private static void SetSubTotal(B1UserDatasource ds, string columnUid, B1DataTable dt)
        {
            // The row object t is ignored, and each row's value is read by its index i. An empty
            // table sums to 0.
            ds.ValueAsDouble = dt.Rows
                .Select((t, i) => dt.GetValueAsDouble(columnUid, i))
                .Sum();
        }

        /// <summary>Handles the menu events</summary>
        /// <param name="pVal">Menuevent.</param>
        /// <param name="eventForm"> </param>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // The base handler runs first. Each case below returns only when it has handled its
            // menu, so unmatched menus fall through with no effect here.
            base.EventMenu(pVal, eventForm);

            switch (pVal.MenuUID)
            {
                // The form opens before the menu's own action, and the return skips the other
                // cases.
                case "BOY_38_WK_SH":

                    if (pVal.BeforeAction)
                    {
                        OpenForm();
                        return;
                    }
                    break;

                case "BOY_38_DEL_TR":

                    if (pVal.BeforeAction)
                    {
                        // The context menu entry added by AddRightClickMenuEntries ends here.
                        // DeleteTimeRegistration reads the doc entries that the right-click stored
                        // on the same form.
                        DeleteTimeRegistration(eventForm);
                        return;
                    }

                    break;

                case "1288":

                    if (pVal.BeforeAction == false)
                    {
                        // These menus are not limited to this form, so the TypeEx check keeps week
                        // navigation to week sheets. It acts only after the menu's own action.
                        if (eventForm.TypeEx == FormType)
                        {
                            GoToNextWeek(eventForm);
                            return;
                        }
                    }
                    break;

                case "1289":

                    if (pVal.BeforeAction == false)
                    {
                        if (eventForm.TypeEx == FormType)
                        {
                            GoToPreviousWeek(eventForm);
                            return;
                        }
                    }
                    break;
            }
        }

        private static void DeleteTimeRegistration(B1Form eventForm)
        {
            // Splitting on ';' with empty entries removed turns for example "15;22" into two
            // entries. Only a cell with exactly one entry is deleted; any other count shows the
            // message for multiple registrations.
            var docEntries = eventForm.UserDatasources[UserDataSource.TimeRegToBeDeleted].ValueAsString.Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
            //If the time registration is on the list of free text messages, we cannot identify it here (as we have no way of knowing which registration is relevant).

            if (docEntries.Length == 1)
            {
                var docEntry = docEntries[0];
                // Convert.ToInt32 expects the stored entry to be digit text. The registration is
                // loaded first so its billed flag can be checked before the user is asked
                // anything.
                var registration = RegistrationController.GetEntry(Convert.ToInt32(docEntry));

                if (registration.Billed == false)
                {
                    if (Notification.Prompt(Translation.AreYouSureYouWantToDeleteThisEntry))
                    {
                        //Done in two steps because the field is not emptied on the form, but should only trigger once.
                        if (string.IsNullOrEmpty(docEntry) == false)
                        {
                            RegistrationController.DeleteEntry(Convert.ToInt32(docEntry));
                            // After a deletion the whole week is reloaded, so the grid, totals and
                            // approval state show the removal.
                            Refresh(eventForm);
                        }
                    }
                }
                else
                {
                    // A billed registration is never deleted from here. The user gets a status bar
                    // error instead.
                    Notification.StatusbarError(Translation.YouCannotRemoveATimeRegistrationThatHaveBeenClosed);
                }
            }
            else
            {
                Notification.MessageBox(Translation.MoreThanOneRegistrationExistsOnThisDate);
            }
        }

        /// <summary>Handles the Item Event</summary>
        /// <param name="pVal">Itemevent.</param>
        /// <param name="eventForm"> </param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // Base handling runs first, and events of other form types are then ignored. Each
            // branch below returns after its handler, so at most one handler runs per event.
            base.EventItem(pVal, eventForm);

            if (pVal.FormTypeEx != FormType)
                return;

            // Both customer lists share ChooseBusinessPartner, which fills code and name together
            // and clears the task.
            if (pVal.IsChooseFromList(EditText.TimeRegistration.CustomerCode, ChooseFromList.TimeRegistration.CustomerCode) ||
                pVal.IsChooseFromList(EditText.TimeRegistration.CustomerName, ChooseFromList.TimeRegistration.CustomerName))
            {
                ChooseBusinessPartner(pVal, eventForm);
                return;
            }

            if (pVal.IsChooseFromList(EditText.TimeRegistration.TaskDocEntry, ChooseFromList.TimeRegistration.TaskId) ||
                pVal.IsChooseFromList(EditText.TimeRegistration.TaskName, ChooseFromList.TimeRegistration.TaskName))
            {
                // Only the first selected row's DocEntry is used, even if the list allowed several
                // selections.
                var docEntry = pVal.SelectedObjects.GetValueAsInteger("DocEntry", 0);
                HandleTaskSelected(eventForm, docEntry);

                return;
            }

            // Validate events are acted on only when the value changed, so tabbing through an
            // untouched task field does not reload the task.
            if (pVal.IsValidate(EditText.TimeRegistration.TaskDocEntry) && pVal.ItemChanged == true)
            {
                ValidateTaskDocEntry(eventForm);
                return;
            }

            if (pVal.IsValidate(EditText.TimeRegistration.TaskName) && pVal.ItemChanged == true)
            {
                ValidateTaskName(eventForm);
                return;
            }

            // After a successful click on the grid, a data row shows that cell's comments. Row −1,
            // the column header, instead sets the registration date to the clicked weekday.
            if (pVal.ItemUID == Grid.TimeRegistrationLines && pVal.EventType == BoEventTypes.et_CLICK && pVal.ActionSuccess)
            {
                if (pVal.Row > -1)
                {
                    // GetDataTableRowIndex maps the grid row to its data table row. The two can
                    // differ once the grid is sorted.
                    var dtRow = eventForm.Grids[Grid.TimeRegistrationLines].GetDataTableRowIndex(pVal.Row);
                    SetCommentFields(eventForm, pVal.ColUID, dtRow);
                }
                else
                {
                    MarkDateForRegistration(pVal, eventForm);
                }

                return;
            }

            if (pVal.ItemUID == Grid.TimeRegistrationLines && pVal.EventType == BoEventTypes.et_DOUBLE_CLICK && pVal.ActionSuccess)
            {
                // Double-clicks open a registration only for weekday hour cells in data rows.
                // Clicks on headers and on other columns are ignored.
                if (pVal.Row > -1 && IsWeekdayDoubleClicked(pVal.ColUID))
                {
                    OpenTimeRegistrationForm(pVal, eventForm);
                }
                return;
            }

            if (pVal.IsItemPressed(Button.Refresh))
            {
                Refresh(eventForm);
                return;
            }

            if (pVal.IsItemPressed(Button.Approval.ApproveWeek))
            {
                ApproveWeek(eventForm);
                // After approving the week only the approval state is reloaded, not the full data.
                // This updates button captions, column colors and the revert button.
                SetDayApprovalStatus(eventForm);
                return;
            }

            if (pVal.IsItemPressed(Button.Approval.RevertApproval))
            {
                RevertAllApprovals(eventForm);
                SetDayApprovalStatus(eventForm);
                return;
            }

            if (pVal.IsColumnLinkedButtonPressed(Grid.TimeRegistrationLines, DataTable.TimeRegistration.Columns.TaskName))
            {
                // The linked button in the task name column opens the task whose id is in the
                // hidden TaskId column of the same row. Setting BubbleEvent to false stops the
                // default linked-object handling.
                var grid = eventForm.Grids[Grid.TimeRegistrationLines];
                var taskDocEntry = grid.Rows[pVal.Row].GetValueAsInteger(DataTable.TimeRegistration.Columns.TaskId);

                TaskForm.OpenForm(taskDocEntry);
                pVal.BubbleEvent = false;
                return;
            }

            // Picking another employee reloads the whole week for that employee through the
            // CurrentEmployee datasource.
            if (pVal.IsComboSelect(ComboBox.Employee) && pVal.ItemChanged)
            {
                Refresh(eventForm);
                return;
            }

            if (IsApproveDayButtonPressed(pVal))
            {
                HandleDayApproveButtonClick(pVal, eventForm);
                return;
            }

            if (pVal.IsItemPressed(Button.SelectDate))
            {
                // The current-date field is enabled only so its picker can open. Choosing a date
                // then raises the field's pressed event handled just below.
                var currentDateEt = eventForm.EditTexts[EditText.CurrentDate];
                currentDateEt.Enabled = true;
                currentDateEt.ClickPicker();
                return;
            }

            if (pVal.IsItemPressed(EditText.CurrentDate))
            {
                var currentDateEt = eventForm.EditTexts[EditText.CurrentDate];
                // The picked date becomes the week to show. Focus moves to the customer field
                // before the date field is disabled again, so the disabled field is not the
                // focused one.
                eventForm.UserDatasources[UserDataSource.CurrentDate].ValueAsDateTime = currentDateEt.ValueAsDateTime;
                eventForm.EditTexts[EditText.TimeRegistration.CustomerCode].Focus();
                currentDateEt.Enabled = false;
                Refresh(eventForm);
                // The registration date follows the picked date after the refresh, so a new entry
                // lands in the week being viewed.
                eventForm.UserDatasources[UserDataSource.TimeRegistration.Date].ValueAsDateTime = currentDateEt.ValueAsDateTime;
                return;
            }

            if (pVal.IsItemPressed(Button.WeekBack))
            {
                GoToPreviousWeek(eventForm);
                return;
            }

            if (pVal.IsItemPressed(Button.WeekForward))
            {
                GoToNextWeek(eventForm);
                return;
            }

            if (pVal.IsValidate(EditText.TimeRegistration.Hours) && pVal.ItemChanged)
            {
                // The three changed-value handlers below copy the entered amount into the matching
                // billable field when that field is visible and still 0.
                HandleHoursChanged(eventForm);
                return;
            }

            if (pVal.IsValidate(EditText.TimeRegistration.TransportUnit) && pVal.ItemChanged)
            {
                HandleTransportUnitChanged(eventForm);
                return;
            }

            if (pVal.IsValidate(EditText.TimeRegistration.TransportTime) && pVal.ItemChanged)
            {
                HandleTransportTimeChanged(eventForm);
                return;
            }

            if (pVal.IsItemPressed(Button.TimeRegistration.Clear))
            {
                ClearFields(eventForm);
                return;
            }

            if (pVal.IsItemPressed(Button.TimeRegistration.Add))
            {
                // AddRegistration saves the panel's values and, on success, reloads the week and
                // clears the panel.
                AddRegistration(eventForm);
                return;
            }

            if (pVal.IsItemPressed(LinkedButton.TimeRegistration.Task))
            {
                var taskDocEntry = eventForm.EditTexts[EditText.TimeRegistration.TaskDocEntry].ValueAsInteger;
                TaskForm.OpenForm(taskDocEntry);
                return;
            }

            if (pVal.IsItemPressed(Button.TimeRegistration.NextDay))
            {
                // The day buttons shift only the registration date, by one day or to today. The
                // week shown does not change.
                var date = eventForm.UserDatasources[WeekSheetForm.UserDataSource.TimeRegistration.Date];
                date.ValueAsDateTime = date.ValueAsDateTime.AddDays(1);
                return;
            }

            if (pVal.IsItemPressed(Button.TimeRegistration.PreviousDay))
            {
                var date = eventForm.UserDatasources[UserDataSource.TimeRegistration.Date];
                date.ValueAsDateTime = date.ValueAsDateTime.AddDays(-1);
                return;
            }

            if (pVal.IsItemPressed(Button.TimeRegistration.Today))
            {
                var date = eventForm.UserDatasources[UserDataSource.TimeRegistration.Date];
                date.ValueAsDateTime = DateTime.Today;
                return;
            }

            if (pVal.EventType == BoEventTypes.et_GOT_FOCUS && pVal.ActionSuccess)
            {
                // Focus on any customer or task field rebuilds the choose-from-list conditions, so
                // the lists reflect the current employee and the customer just entered.
                if (pVal.ItemUID == EditText.TimeRegistration.CustomerCode || pVal.ItemUID == EditText.TimeRegistration.CustomerName || pVal.ItemUID == EditText.TimeRegistration.TaskDocEntry || pVal.ItemUID == EditText.TimeRegistration.TaskName)
                {
                    SetValidBusinessPartners(eventForm);
                    SetValidTasks(eventForm);
                    return;
                }
            }

            if (pVal.IsItemPressed(Button.TimeRegistration.StartStopStopwatch))
            {
                StartStopStopWatch(eventForm);
                return;
            }

            if (pVal.IsComboSelect(ComboBox.TimeRegistration.Favorites))
            {
                // SelectFavorite fills the panel from the chosen favorite, or offers to remove a
                // favorite whose task can no longer be used.
                SelectFavorite(eventForm);
                return;
            }

            if (pVal.IsItemPressed(Button.TimeRegistration.ManageFavorites))
            {
                // The favorites dialog gets this form's UniqueID and the shown employee's id.
                MyFavoritesForm.OpenForm(eventForm.UniqueID, eventForm.UserDatasources[UserDataSource.CurrentEmployee].ValueAsInteger);
            }
        }

        /// <summary>
        /// Fills the entry panel from a favorite. The task must exist, be open for hours and be
        /// valid for the shown employee; otherwise the user is asked whether to remove the
        /// favorite.
        /// </summary>
        private static void SelectFavorite(B1Form eventForm)
        {
            var selectedFavorite = eventForm.UserDatasources[UserDataSource.TimeRegistration.Favorites].ValueAsString;
            var favorite = FavoritesController.GetFavorite(selectedFavorite);
            var employeeId = eventForm.UserDatasources[UserDataSource.CurrentEmployee].ValueAsInteger;

            // The favorite's task id is converted with Convert.ToInt32, so it must be digit text.
            // Its value is the DocEntry used for every check below.
            var taskDocEntry = Convert.ToInt32(favorite.TaskId);

            if (TaskController.ExistTask(taskDocEntry))
            {
                var task = TaskController.GetTaskByDocEntry(taskDocEntry);

                //Two checks - one only checks if the task is OK, the other also checks if the employee is a valid employee (this check is quite expensive).

                if (task.Status.CanRegisterHours && AllocatedEmployeeController.IsValidForEmployee(task, employeeId))
                {
                    try
                    {
                        eventForm.Freeze();

                        eventForm.UserDatasources[UserDataSource.TimeRegistration.TaskDocEntry].ValueAsInteger = taskDocEntry;
                        // Setting the doc entry and then validating it runs HandleTaskSelected,
                        // which fills the name and customer and sets which billable and transport
                        // fields are visible. The visibility checks below depend on this having
                        // happened first.
                        ValidateTaskDocEntry(eventForm);

                        eventForm.UserDatasources[UserDataSource.TimeRegistration.InternalRemark].ValueAsString = favorite.InternalRemark;
                        eventForm.UserDatasources[UserDataSource.TimeRegistration.ExternalRemark].ValueAsString = favorite.ExternalRemark;
                        // Hours are written through the edit text, not the datasource. The
                        // billable and transport fields are only filled when the selected task
                        // made them visible.
                        eventForm.EditTexts[EditText.TimeRegistration.Hours].ValueAsDouble = favorite.Hours;

                        var hoursToBeBilled = eventForm.EditTexts[EditText.TimeRegistration.BillableHours];

                        if (hoursToBeBilled.Visible)
                        {
                            // A visible billable hours field starts equal to the favorite's hours,
                            // and the billable transport fields start equal to their registered
                            // values.
                            hoursToBeBilled.ValueAsDouble = favorite.Hours;
                        }

                        var transportUnit = eventForm.EditTexts[EditText.TimeRegistration.TransportUnit];

                        if (transportUnit.Visible)
                        {
                            transportUnit.ValueAsDouble = favorite.TransportUnit;
                        }

                        var billableTransportUnit = eventForm.EditTexts[EditText.TimeRegistration.BillableTransportUnit];

                        if (billableTransportUnit.Visible)
                        {
                            billableTransportUnit.ValueAsDouble = favorite.TransportUnit;
                        }

                        var transportTime = eventForm.EditTexts[EditText.TimeRegistration.TransportTime];

                        if (transportTime.Visible)
                        {
                            transportTime.ValueAsDouble = favorite.TransportTime;
                        }

                        var billableTransportTime = eventForm.EditTexts[EditText.TimeRegistration.BillableTransportTime];

                        if (billableTransportTime.Visible)
                        {
                            billableTransportTime.ValueAsDouble = favorite.TransportTime;
                        }

                        // Focus moves to the date, since a favorite fills in everything except the
                        // day.
                        eventForm.EditTexts[EditText.TimeRegistration.Date].Focus();
                    }
                    finally
                    {
                        eventForm.UnFreeze();
                    }
                }
                else
                {
                    // A favorite whose task is closed for hours, or not valid for this employee,
                    // can be removed. The list is then reloaded.
                    if (Notification.Prompt(Translation.ThisFavoriteIsNotOpenForRegistrationDoYouWishToRemoveIt))
                    {
                        FavoritesController.RemoveFavorite(taskDocEntry, employeeId);

                        ReloadFavorites(employeeId, eventForm);
                    }
                }
            }
            else
            {
                // The same removal is offered when the favorite's task no longer exists.
                if (Notification.Prompt(Translation.ThisTaskDoesNotExistDoYouWishToRemoveYourFavorite))
                {
                    FavoritesController.RemoveFavorite(taskDocEntry, employeeId);

                    ReloadFavorites(employeeId, eventForm);
                }
            }
        }

        /// <summary>
        /// Rebuilds the favorites combo for an employee. The selected value is cleared first, so a
        /// removed favorite's key does not stay selected after the list is replaced. The method is
        /// internal, so code outside this class can trigger the reload.
        /// </summary>
        internal static void ReloadFavorites(int employeeId, B1Form eventForm)
        {
            eventForm.UserDatasources[UserDataSource.TimeRegistration.Favorites].ValueAsString = string.Empty;

            var favoritesComboBox = eventForm.ComboBoxes[ComboBox.TimeRegistration.Favorites];

            favoritesComboBox.Clear();
            favoritesComboBox.SetValidValues(FavoritesController.GetFavoritesForCurrentUser(employeeId));
        }

        /// <summary>
        /// Moves the shown week back by seven days and reloads it. For example, a current date on a
        /// Wednesday becomes the Wednesday before, and the registration date follows it.
        /// </summary>
        private static void GoToPreviousWeek(B1Form eventForm)
        {
            var currentDateDs = eventForm.UserDatasources[UserDataSource.CurrentDate];
            currentDateDs.ValueAsDateTime = currentDateDs.ValueAsDateTime.AddDays(-7);

            Refresh(eventForm);

            //update the registration date on the fly, in case the user clicks on the week data and not the registration data.
            eventForm.UserDatasources[UserDataSource.TimeRegistration.Date].ValueAsDateTime = currentDateDs.ValueAsDateTime;
        }

        /// <summary>
        /// Moves the shown week forward by seven days, reloads it, and sets the registration date
        /// to the new current date.
        /// </summary>
        private static void GoToNextWeek(B1Form eventForm)
        {
            var currentDateDs = eventForm.UserDatasources[UserDataSource.CurrentDate];
            currentDateDs.ValueAsDateTime = currentDateDs.ValueAsDateTime.AddDays(7);

            Refresh(eventForm);

            //update the registration date on the fly, in case the user clicks on the week data and not the registration data.
            eventForm.UserDatasources[UserDataSource.TimeRegistration.Date].ValueAsDateTime = currentDateDs.ValueAsDateTime;
        }

        /// <summary>
        /// If the taskname is eg. removed, empty the task id.
        /// </summary>
        /// <param name="eventForm"></param>
        private static void ValidateTaskName(B1Form eventForm)
        {
            // Reads the task name text. Only an empty name clears the doc entry; a typed name is
            // left alone.
            var docEntry = eventForm.EditTexts[EditText.TimeRegistration.TaskName].ValueAsString;

            if (string.IsNullOrEmpty(docEntry))
            {
                eventForm.EditTexts[EditText.TimeRegistration.TaskDocEntry].SetDatasourceValue(string.Empty);
            }
        }

        /// <summary>
        /// If a valid taskid was entered manually. Validate it.
        /// </summary>
        /// <param name="eventForm"></param>
        private static void ValidateTaskDocEntry(B1Form eventForm)
        {
            // A nonzero doc entry loads the task as if it had been chosen from the list. A value
            // of 0 clears the task name.
            var docEntry = eventForm.EditTexts[EditText.TimeRegistration.TaskDocEntry].ValueAsInteger;
            if (docEntry != 0)
            {
                HandleTaskSelected(eventForm, docEntry);
            }
            else
            {
                eventForm.EditTexts[EditText.TimeRegistration.TaskName].SetDatasourceValue(string.Empty);
            }
        }

        /// <summary>
        /// Toggles the stopwatch. A non-empty start stamp means it is running, so stopping adds the
        /// elapsed time, rounded up to quarter hours, to the hours already entered. Otherwise the
        /// current time is stored as the start stamp.
        /// </summary>
        private static void StartStopStopWatch(B1Form eventForm)
        {
            var us = eventForm.UserDatasources[UserDataSource.TimeRegistration.StopWatchDateTimeString];
            var startString = us.ValueAsString;
            var bu = eventForm.Buttons[Button.TimeRegistration.StartStopStopwatch];

            if (!string.IsNullOrEmpty(startString)) //stopwatch is running
            {
                us.ValueAsString = string.Empty;
                bu.Caption = "Start";

                // The stamp is parsed with the invariant culture, in the same yyyyMMddHHmm format
                // it was written in, so the user's culture doesn't affect it.
                var startDateTime = DateTime.ParseExact(startString, "yyyyMMddHHmm", CultureInfo.InvariantCulture);
                var timeSpan = DateTime.Now - startDateTime;

                // The elapsed time is rounded up to the next quarter hour. For example, 37 minutes
                // gives 37/15 ≈ 2.47, rounded up to 3, then 3/4 × 60 = 45 minutes; 30 minutes
                // stays 30, 1 minute becomes 15 and 0 stays 0.
                var minutes = Math.Ceiling(timeSpan.TotalMinutes / 15d) / 4d * 60d;
                var roundedTimeSpan = new TimeSpan(0, (int)minutes, 0);

                var regHoursUds = eventForm.UserDatasources[UserDataSource.TimeRegistration.Hours];
                // The rounded time is added to the hours already in the field, so several start
                // and stop runs add up in the same entry.
                regHoursUds.ValueAsDouble = regHoursUds.ValueAsDouble + roundedTimeSpan.TotalHours;

                var billableHoursUds = eventForm.UserDatasources[UserDataSource.TimeRegistration.HoursToBebilled];
                // Billable hours grow by the same amount even when the billable field is hidden.
                billableHoursUds.ValueAsDouble = billableHoursUds.ValueAsDouble + roundedTimeSpan.TotalHours;

                Notification.StatusbarWarning("Stopwatch stopped: {0} minutes logged ({1} hours)", Math.Round(timeSpan.TotalMinutes, 0), roundedTimeSpan.TotalHours);
            }
            else //stopwatch isn't running
            {
                Notification.StatusbarWarning("Started stopwatch: " + DateTime.Now.ToLongDateString() + " - " + DateTime.Now.ToLongTimeString());
                // The stamp has minute precision, so the seconds of the start time are dropped. A
                // measured span can therefore run up to 59 seconds longer than the real one.
                us.ValueAsString = DateTime.Now.ToString("yyyyMMddHHmm");
                bu.Caption = "Stop";
            }
        }

        /// <summary>
        /// Handles the event where the user clicks a row outside the data cells in the grid, marking the chosen date for time registration.
        /// </summary>
        /// <param name="pVal"></param>
        /// <param name="eventForm"></param>
        private static void MarkDateForRegistration(B1ItemEvent pVal, B1Form eventForm)
        {
            DateTime? date;
            date = null;

            // The date comes from the Monday of the shown week plus the clicked column's offset.
            // For example, the Thursday column gives Monday plus 3.
            var firstDay = DateTimeController.GetFirstDayOfWeek(eventForm.UserDatasources[UserDataSource.CurrentDate].ValueAsDateTime);

            // Header clicks on columns other than the seven weekdays leave the registration date
            // unchanged.
            switch (pVal.ColUID)
            {
                case DataTable.TimeRegistration.Columns.Monday:
                    date = firstDay;
                    break;

                case DataTable.TimeRegistration.Columns.Tuesday:
                    date = firstDay.AddDays(1);
                    break;

                case DataTable.TimeRegistration.Columns.Wednesday:
                    date = firstDay.AddDays(2);
                    break;

                case DataTable.TimeRegistration.Columns.Thursday:
                    date = firstDay.AddDays(3);
                    break;

                case DataTable.TimeRegistration.Columns.Friday:
                    date = firstDay.AddDays(4);
                    break;

                case DataTable.TimeRegistration.Columns.Saturday:
                    date = firstDay.AddDays(5);
                    break;

                case DataTable.TimeRegistration.Columns.Sunday:
                    date = firstDay.AddDays(6);
                    break;
            }

            if (date.HasValue)
            {
                eventForm.UserDatasources[UserDataSource.TimeRegistration.Date].ValueAsDateTime = date.Value;
            }
        }

        /// <summary>
        /// Saves the entry panel as a new registration for the current employee. It needs a task,
        /// may ask about approval for an already approved day, and on success reloads the week and
        /// clears the panel.
        /// </summary>
        private static void AddRegistration(B1Form eventForm)
        {
            var dte = eventForm.EditTexts[EditText.TimeRegistration.TaskDocEntry];
            // A doc entry of 0 means no task was chosen. In that case nothing is saved and a
            // status bar error is shown.
            var taskDocEntry = dte.GetDataSourceValueAsInteger();

            if (taskDocEntry != 0)
            {
                var task = TaskController.GetTaskByDocEntry(taskDocEntry);
                var employee = EmployeeController.CurrentEmployee;

                // Every amount is read from its datasource, hidden fields included. Those stay 0
                // unless something set them, because ClearHoursUnitsAndTimes resets all six after
                // each save.
                var hours = eventForm.EditTexts[EditText.TimeRegistration.Hours].GetDataSourceValueAsDouble();
                var billable = eventForm.EditTexts[EditText.TimeRegistration.BillableHours].GetDataSourceValueAsDouble();

                var transportUnit = eventForm.EditTexts[EditText.TimeRegistration.TransportUnit].GetDataSourceValueAsDouble();
                var transportTime = eventForm.EditTexts[EditText.TimeRegistration.TransportTime].GetDataSourceValueAsDouble();

                var billableTransportUnit = eventForm.EditTexts[EditText.TimeRegistration.BillableTransportUnit].GetDataSourceValueAsDouble();
                var billableTransportTime = eventForm.EditTexts[EditText.TimeRegistration.BillableTransportTime].GetDataSourceValueAsDouble();

                var internalComment = eventForm.EditTexts[EditText.TimeRegistration.InternalRemark].GetDataSourceValueAsString();
                var externalComment = eventForm.EditTexts[EditText.TimeRegistration.ExternalRemark].GetDataSourceValueAsString();
                var date = eventForm.EditTexts[EditText.TimeRegistration.Date].GetDataSourceValueAsDateTime();

                var approve = false;

                // With automatic approval configured, every new registration is saved approved and
                // the user is not asked.
                if (ConfigurationController.GetConfiguration().AutomaticalApproval)
                {
                    approve = true;
                }
                else
                {
                    var status = ApprovalController.IsDayApproved(employee.Id, date);

                    if (status.Approved)
                    {
                        // For an already approved day the user chooses. Yes saves the entry
                        // approved, No saves it unapproved with a reminder, and Cancel returns
                        // before anything is saved.
                        var promptResult = Notification.Prompt(Translation.TheDayYouAreAddingAnEntryForHaveAlreadyBeenApprovedShouldThisRegistrationAutomaticallyBeMarkedAsApproved, SboTranslation.Yes, SboTranslation.No, SboTranslation.Cancel, MessageBoxButton.First);

                        switch (promptResult)
                        {
                            case MessageBoxButton.First:
                                approve = true;
                                Notification.StatusbarWarning(Translation.EntryAutomaticallyApproved);
                                break;

                            case MessageBoxButton.Second:
                                Notification.StatusbarWarning(Translation.EntryNotAutomaticallyApprovedPleaseRememberToApproveItLater);
                                break;

                            case MessageBoxButton.Third:
                                return;
                        }
                    }
                }

                // The registration is built from the current employee, not the one chosen in the
                // combo box, so entries are always made under the logged-in employee.
                var registration = new Registration(0,
                                    task,
                                    employee,
                                    hours,
                                    billable,
                                    transportUnit,
                                    billableTransportUnit,
                                    transportTime,
                                    billableTransportTime,
                                    internalComment,
                                    externalComment,
                                    date,
                                    false,
                                    approve);

                // The controller returns a validation result. On failure only its error text is
                // shown and the panel keeps its values, so the user can correct and press Add
                // again.
                var validationResult = RegistrationController.AddTimeRegistration(registration);

                if (!validationResult.Success)
                {
                    Notification.MessageBox(validationResult.ErrorString, new object[] { });
                }
                else
                {
                    // The week is reloaded before the panel is cleared, so the grid and totals
                    // include the new entry. The registration date is kept for the next entry.
                    Refresh(eventForm);
                    ClearFields(eventForm);
                }
            }
            else
            {
                Notification.StatusbarError(Translation.NoTaskHasBeenSelected);
            }
        }

        /// <summary>
        /// Empties customer, task, remarks and all amounts, and stops the stopwatch. The
        /// registration date and the favorites selection are kept.
        /// </summary>
        private static void ClearFields(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();

                eventForm.EditTexts[EditText.TimeRegistration.CustomerCode].SetDatasourceValue(string.Empty);
                eventForm.EditTexts[EditText.TimeRegistration.CustomerName].SetDatasourceValue(string.Empty);

                eventForm.EditTexts[EditText.TimeRegistration.TaskDocEntry].SetDatasourceValue(string.Empty);
                eventForm.EditTexts[EditText.TimeRegistration.TaskName].SetDatasourceValue(string.Empty);
                eventForm.EditTexts[EditText.TimeRegistration.ExternalRemark].SetDatasourceValue(string.Empty);
                eventForm.EditTexts[EditText.TimeRegistration.InternalRemark].SetDatasourceValue(string.Empty);

                // All six amounts are reset, including hidden billable and transport fields, so
                // nothing from the previous task is carried over into a later save.
                ClearHoursUnitsAndTimes(eventForm);

                eventForm.EditTexts[EditText.TimeRegistration.CustomerName].Focus(); // to be able to just press enter

                // Resetting the stamp and the caption stops a running stopwatch without adding its
                // time.
                eventForm.UserDatasources[UserDataSource.TimeRegistration.StopWatchDateTimeString].ValueAsString = string.Empty;
                eventForm.Buttons[Button.TimeRegistration.StartStopStopwatch].Caption = "Start";
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Writes 0 into every hours, transport and billable amount field. ClearFields relies on
        /// this so that AddRegistration never reads values left over from the previous task.
        /// </summary>
        private static void ClearHoursUnitsAndTimes(B1Form eventForm)
        {
            eventForm.EditTexts[EditText.TimeRegistration.Hours].SetDatasourceValue(0);
            eventForm.EditTexts[EditText.TimeRegistration.BillableHours].SetDatasourceValue(0);
            eventForm.EditTexts[EditText.TimeRegistration.TransportUnit].SetDatasourceValue(0);
            eventForm.EditTexts[EditText.TimeRegistration.BillableTransportUnit].SetDatasourceValue(0);
            eventForm.EditTexts[EditText.TimeRegistration.TransportTime].SetDatasourceValue(0);
            eventForm.EditTexts[EditText.TimeRegistration.BillableTransportTime].SetDatasourceValue(0);
        }

        /// <summary>
        /// Copies hours into billable hours only when the billable field is visible and still 0.
        /// For example, entering 3 with billable at 0 gives billable 3, while billable 2 stays 2.
        /// </summary>
        private static void HandleHoursChanged(B1Form eventForm)
        {
            var billableHoursET = eventForm.EditTexts[EditText.TimeRegistration.BillableHours];

            if (billableHoursET.Visible)
            {
                var billableHours = billableHoursET.GetDataSourceValueAsDouble();

                //If the user set billableHours to 0, we auto set it (only if it's visible)
                if (billableHours == 0)
                {
                    var hours = eventForm.EditTexts[EditText.TimeRegistration.Hours].GetDataSourceValueAsDouble();
                    billableHoursET.SetDatasourceValue(hours);
                }
            }
        }

        /// <summary>
        /// Copies transport units into the billable transport units when that field is visible and
        /// still 0, under the same rule as hours.
        /// </summary>
        private static void HandleTransportUnitChanged(B1Form eventForm)
        {
            var billTransUnitET = eventForm.EditTexts[EditText.TimeRegistration.BillableTransportUnit];

            if (billTransUnitET.Visible)
            {
                var billTransUnit = billTransUnitET.GetDataSourceValueAsDouble();

                //If the user set billableTransUnits to 0, we auto set it (only if it's visible)
                if (billTransUnit == 0)
                {
                    var transUnit = eventForm.EditTexts[EditText.TimeRegistration.TransportUnit].GetDataSourceValueAsDouble();
                    billTransUnitET.SetDatasourceValue(transUnit);
                }
            }
        }

        /// <summary>
        /// Copies transport time into the billable transport time when that field is visible and
        /// still 0, under the same rule as hours.
        /// </summary>
        private static void HandleTransportTimeChanged(B1Form eventForm)
        {
            var billTransTimeET = eventForm.EditTexts[EditText.TimeRegistration.BillableTransportTime];

            if (billTransTimeET.Visible)
            {
                var billTransTime = billTransTimeET.GetDataSourceValueAsDouble();

                //If the user set billableTransTimes to 0, we auto set it (only if it's visible)
                if (billTransTime == 0)
                {
                    var transTime = eventForm.EditTexts[EditText.TimeRegistration.TransportTime].GetDataSourceValueAsDouble();
                    billTransTimeET.SetDatasourceValue(transTime);
                }
            }
        }

        /// <summary>
        /// Sets the datasourcevalues from the choosefrom list form
        /// </summary>
        /// <param name="pVal">The result of the choose from form</param>
        /// <param name="eventForm"></param>
        private static void ChooseBusinessPartner(B1ItemEvent pVal, B1Form eventForm)
        {
            // Only the first selected row is used. Its code and name go to both customer fields
            // regardless of which of the two lists was opened.
            var cardCode = pVal.SelectedObjects.GetValueAsString("CardCode", 0);
            var cardName = pVal.SelectedObjects.GetValueAsString("CardName", 0);
            var uds = eventForm.UserDatasources;
            uds[UserDataSource.TimeRegistration.CustomerCode].ValueAsString = cardCode;
            uds[UserDataSource.TimeRegistration.CustomerName].ValueAsString = cardName;
            // The task fields are cleared because the task chosen before may belong to a different
            // customer.
            uds[UserDataSource.TimeRegistration.TaskDocEntry].ValueAsString = string.Empty;
            uds[UserDataSource.TimeRegistration.TaskName].ValueAsString = string.Empty;
        }

        /// <summary>
        /// Loads the task, fills its id and name, and shows or hides the billable and transport
        /// fields according to the task's billing and transport settings. It then copies the task's
        /// customer into the panel.
        /// </summary>
        private static void HandleTaskSelected(B1Form eventForm, int taskDocEntry)
        {
            var task = TaskController.GetTaskByDocEntry(taskDocEntry);
            eventForm.EditTexts[EditText.TimeRegistration.TaskDocEntry].SetDatasourceValue(taskDocEntry);
            eventForm.UserDatasources[UserDataSource.TimeRegistration.TaskName].ValueAsString = task.Name;

            var hoursToBeBilled = true;

            // Only a NotBillable task hides billable hours. Every other billing type shows the
            // field.
            if (task.BillingType == BillingType.NotBillable)
            {
                hoursToBeBilled = false;
            }

            eventForm.EditTexts[EditText.TimeRegistration.BillableHours].Visible = hoursToBeBilled;

            var transportUnitsIsRegistered = true;

            // Transport units are shown, with their label, unless the task's transport
            // registration is No. The billable transport unit field appears only for
            // YesAndIncludeInBilling.
            if (task.TransportRegistration == TransportRegistration.No)
            {
                transportUnitsIsRegistered = false;
            }

            eventForm.EditTexts[EditText.TimeRegistration.TransportUnit].Visible = transportUnitsIsRegistered;
            eventForm.StaticTexts[StaticText.TimeRegistration.TransportUnit].Visible = transportUnitsIsRegistered;

            var billableTransportUnitsIsVisible = true;

            if (task.TransportRegistration != TransportRegistration.YesAndIncludeInBilling)
            {
                billableTransportUnitsIsVisible = false;
            }

            eventForm.EditTexts[EditText.TimeRegistration.BillableTransportUnit].Visible = billableTransportUnitsIsVisible;

            var transportTimeIsRegistered = true;

            // Transport time follows the same rule as transport units: hidden for No, and billable
            // transport time shown only for YesAndIncludeInBilling.
            if (task.TransportTimeRegistration == TransportTimeRegistration.No)
            {
                transportTimeIsRegistered = false;
            }

            eventForm.EditTexts[EditText.TimeRegistration.TransportTime].Visible = transportTimeIsRegistered;
            eventForm.StaticTexts[StaticText.TimeRegistration.TransportTime].Visible = transportTimeIsRegistered;

            var billableTransportTimeIsVisible = true;

            if (task.TransportTimeRegistration != TransportTimeRegistration.YesAndIncludeInBilling)
            {
                billableTransportTimeIsVisible = false;
            }

            eventForm.EditTexts[EditText.TimeRegistration.BillableTransportTime].Visible = billableTransportTimeIsVisible;

            // The Billable caption appears when any billable field is visible. For example, a
            // NotBillable task whose transport is billed still shows it.
            eventForm.StaticTexts[StaticText.TimeRegistration.Billable].Visible =
                (billableTransportUnitsIsVisible || billableTransportTimeIsVisible) ? true : hoursToBeBilled;

            // This runs last, because SetBusinessPartner reads back the doc entry written at the
            // start of this method.
            SetBusinessPartner(eventForm);
        }

        /// <summary>
        /// Replaces the customer fields with the customer of the task in the doc entry field. A
        /// task choice therefore always overrides a customer typed earlier.
        /// </summary>
        private static void SetBusinessPartner(B1Form eventForm)
        {
            var docEntry = eventForm.EditTexts[EditText.TimeRegistration.TaskDocEntry].ValueAsInteger;
            var task = TaskController.GetTaskByDocEntry(docEntry);
            eventForm.EditTexts[EditText.TimeRegistration.CustomerName].SetDatasourceValue(task.ConnectedObject.CardName);
            eventForm.EditTexts[EditText.TimeRegistration.CustomerCode].SetDatasourceValue(task.ConnectedObject.CardCode);
        }

        public override void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
        {
            base.EventRightClick(pVal, eventForm);

            // A delete entry is offered only for weekday hour cells in data rows of this form's
            // grid.
            if (eventForm.TypeEx == FormType && pVal.ItemUid == Grid.TimeRegistrationLines)
            {
                if (IsWeekdayDoubleClicked(pVal.ColUid) && pVal.Row != -1)
                {
                    AddRightClickMenuEntries(pVal, eventForm);
                }
            }
        }

        /// <summary>
        /// Before the context menu opens, the cell's doc entries are stored and the delete entry is
        /// added, but only when the cell's code is not "0". After the menu closes, the entry is
        /// removed and the stored value cleared, so the value stays only while the menu exists.
        /// </summary>
        private static void AddRightClickMenuEntries(B1RightClickEvent pVal, B1Form eventForm)
        {
            if (pVal.BeforeAction)
            {
                var dtRow = eventForm.Grids[Grid.TimeRegistrationLines].GetDataTableRowIndex(pVal.Row);
                var timeRegCode = GetTimeRegCode(pVal.ColUid, dtRow, eventForm);

                if (timeRegCode != "0")
                {
                    eventForm.UserDatasources[UserDataSource.TimeRegToBeDeleted].ValueAsString = timeRegCode;
                    B1MenuItem.TopmenuSections.Edit.AddMenuItem("BOY_38_DEL_TR", Translation.DeleteTimeRegistration);
                }
            }
            else
            {
                B1MenuItem.RemoveMenuItem("BOY_38_DEL_TR");
                eventForm.UserDatasources[UserDataSource.TimeRegToBeDeleted].ValueAsString = string.Empty;
            }
        }

        /// <summary>
        /// Toggles one day's approval. An approved day is reverted; otherwise the day is approved
        /// with that day's difference value. The week is then reloaded so captions and colors
        /// follow.
        /// </summary>
        private static void HandleDayApproveButtonClick(B1ItemEvent pVal, B1Form eventForm)
        {
            var uid = pVal.ItemUID;
            var employeeId = eventForm.UserDatasources[UserDataSource.CurrentEmployee].ValueAsInteger;

            bool currentState;
            DateTime correspondingDate;
            double hoursRegistered;

            switch (uid)
            {
                case Button.Approval.ApproveMonday:
                    currentState = eventForm.UserDatasources[UserDataSource.Approval.ApproveMonday].ValueAsBoolean;
                    correspondingDate = eventForm.UserDatasources[UserDataSource.MondayDate].ValueAsDateTime;
                    hoursRegistered = eventForm.UserDatasources[UserDataSource.Summary.DifferenceMonday].ValueAsDouble;
                    break;

                case Button.Approval.ApproveTuesday:
                    currentState = eventForm.UserDatasources[UserDataSource.Approval.ApproveTuesday].ValueAsBoolean;
                    correspondingDate = eventForm.UserDatasources[UserDataSource.TuesdayDate].ValueAsDateTime;
                    hoursRegistered = eventForm.UserDatasources[UserDataSource.Summary.DifferenceTuesday].ValueAsDouble;
                    break;

                case Button.Approval.ApproveWednesday:
                    currentState = eventForm.UserDatasources[UserDataSource.Approval.ApproveWednesday].ValueAsBoolean;
                    correspondingDate = eventForm.UserDatasources[UserDataSource.WednesdayDate].ValueAsDateTime;
                    hoursRegistered = eventForm.UserDatasources[UserDataSource.Summary.DifferenceWednesday].ValueAsDouble;
                    break;

                case Button.Approval.ApproveThursday:
                    currentState = eventForm.UserDatasources[UserDataSource.Approval.ApproveThursday].ValueAsBoolean;
                    correspondingDate = eventForm.UserDatasources[UserDataSource.ThursdayDate].ValueAsDateTime;
                    hoursRegistered = eventForm.UserDatasources[UserDataSource.Summary.DifferenceThursday].ValueAsDouble;
                    break;

                case Button.Approval.ApproveFriday:
                    currentState = eventForm.UserDatasources[UserDataSource.Approval.ApproveFriday].ValueAsBoolean;
                    correspondingDate = eventForm.UserDatasources[UserDataSource.FridayDate].ValueAsDateTime;
                    hoursRegistered = eventForm.UserDatasources[UserDataSource.Summary.DifferenceFriday].ValueAsDouble;
                    break;

                case Button.Approval.ApproveSaturday:
                    currentState = eventForm.UserDatasources[UserDataSource.Approval.ApproveSaturday].ValueAsBoolean;
                    correspondingDate = eventForm.UserDatasources[UserDataSource.SaturdayDate].ValueAsDateTime;
                    hoursRegistered = eventForm.UserDatasources[UserDataSource.Summary.DifferenceSaturday].ValueAsDouble;
                    break;

                case Button.Approval.ApproveSunday:
                    currentState = eventForm.UserDatasources[UserDataSource.Approval.ApproveSunday].ValueAsBoolean;
                    correspondingDate = eventForm.UserDatasources[UserDataSource.SundayDate].ValueAsDateTime;
                    hoursRegistered = eventForm.UserDatasources[UserDataSource.Summary.DifferenceSunday].ValueAsDouble;
                    break;

                default:
                    // Any button that is not one of the seven day buttons is ignored.
                    return;
            }

            try
            {
                if (currentState)
                {
                    ApprovalController.RevertApproval(employeeId, correspondingDate);
                }
                else
                {
                    ApprovalController.ApproveDay(employeeId, correspondingDate, hoursRegistered);
                }
            }
            catch (ApprovalException approvalException)
            {
                HandleApprovalException(approvalException);
            }

            Refresh(eventForm);
        }

        /// <summary>
        /// Opens the clicked day cell. This is allowed when the week belongs to the logged-in
        /// employee, when the user is listed among the configured managers, or when the user owns
        /// the row's task and owners may see all registrations.
        /// </summary>
        private static void OpenTimeRegistrationForm(B1ItemEvent pVal, B1Form eventForm)
        {
            var empId = eventForm.UserDatasources[UserDataSource.CurrentEmployee].ValueAsInteger;

            var canOnTheFlyEditOthersRegistrations = false;

            //First, query if this user is a manager of the employee the data you are querying is for.
            var config = ConfigurationController.GetConfiguration();

            // The managers setting is checked only when it is not empty. If it is empty, only the
            // other two rules can grant access.
            var managers = config.Managers;

            if (!string.IsNullOrEmpty(managers))
            {
                var currentUser = UserInformation.CurrentUser;

                if (Shared.Control.UserController.IsRelevantForUser(currentUser.Username, managers, Shared.Model.UserSetting.ViewLockedInformation))
                {
                    canOnTheFlyEditOthersRegistrations = true;
                }
            }

            var grid = eventForm.Grids[Grid.TimeRegistrationLines];
            var dtRow = grid.GetDataTableRowIndex(pVal.Row);

            var timeRegCode = GetTimeRegEntryFromCode(pVal, eventForm);

            var dt = eventForm.DataTables[DataTable.TimeRegistration.Uid];
            // The task is read from the hidden TaskId column of the mapped data table row, not
            // from the grid row number.
            var taskDocEntry = dt.GetValueAsInteger(DataTable.TimeRegistration.Columns.TaskId, dtRow);

            var currentEmployeeId = EmployeeController.CurrentEmployee.Id;

            var canSeeAll = false;

            var task = TaskController.GetTaskByDocEntry(taskDocEntry);
            var currentEmployeeIsTaskOwner = task.Owner.Id == currentEmployeeId;

            // Owning the task gives access only when the configuration lets owners see every
            // registration for their tasks.
            if (currentEmployeeIsTaskOwner && config.OwnerCanSeeAllRegistrationsForTask)
            {
                canSeeAll = true;
            }

            var belongsToCurrentEmployee = empId == currentEmployeeId;

            if (belongsToCurrentEmployee || canOnTheFlyEditOthersRegistrations || canSeeAll)
            {
                var chosenDate = GetDayForColumn(pVal.ColUID, eventForm);

                // The cell's Code text is split on ';'. One entry opens that registration, or a
                // new one for the task and day when it is "0"; several entries open a chooser
                // listing them all.
                var entries = timeRegCode.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);

                if (entries.Length == 1)
                {
                    var timeRegCodeInt = Convert.ToInt32(entries[0]);

                    if (timeRegCodeInt != 0)
                    {
                        RegistrationForm.OpenForm(timeRegCodeInt, eventForm.UniqueID);
                    }
                    else
                    {
                        RegistrationForm.OpenForm(taskDocEntry, chosenDate, eventForm.UniqueID);
                    }
                }
                else
                {
                    //If user hit the free text messages field, we want to choose which one to open.
                    RegistrationChooserForm.OpenForm(entries, taskDocEntry, chosenDate, eventForm.UniqueID, eventForm.TypeEx);
                }
            }
            else
            {
                Notification.MessageBox(Translation.ThisRegistrationWasNotMadeByYou);
            }
        }

        /// <summary>
        /// Maps a weekday column to its date from the day-date datasources. Other columns fall back
        /// to DateTime.Now, but callers only pass weekday columns.
        /// </summary>
        private static DateTime GetDayForColumn(string colUid, B1Form eventForm)
        {
            var chosenDate = DateTime.Now;

            switch (colUid)
            {
                case DataTable.TimeRegistration.Columns.Monday:
                    chosenDate = eventForm.UserDatasources[UserDataSource.MondayDate].ValueAsDateTime;
                    break;

                case DataTable.TimeRegistration.Columns.Tuesday:
                    chosenDate = eventForm.UserDatasources[UserDataSource.TuesdayDate].ValueAsDateTime;
                    break;

                case DataTable.TimeRegistration.Columns.Wednesday:
                    chosenDate = eventForm.UserDatasources[UserDataSource.WednesdayDate].ValueAsDateTime;
                    break;

                case DataTable.TimeRegistration.Columns.Thursday:
                    chosenDate = eventForm.UserDatasources[UserDataSource.ThursdayDate].ValueAsDateTime;
                    break;

                case DataTable.TimeRegistration.Columns.Friday:
                    chosenDate = eventForm.UserDatasources[UserDataSource.FridayDate].ValueAsDateTime;
                    break;

                case DataTable.TimeRegistration.Columns.Saturday:
                    chosenDate = eventForm.UserDatasources[UserDataSource.SaturdayDate].ValueAsDateTime;
                    break;

                case DataTable.TimeRegistration.Columns.Sunday:
                    chosenDate = eventForm.UserDatasources[UserDataSource.SundayDate].ValueAsDateTime;
                    break;
            }

            return chosenDate;
        }

        /// <summary>
        /// True only for the seven weekday hour columns. Both double-click and right-click handling
        /// use it to ignore customer, task and hours columns.
        /// </summary>
        private static bool IsWeekdayDoubleClicked(string colUid)
        {
            return colUid == DataTable.TimeRegistration.Columns.Monday ||
                   colUid == DataTable.TimeRegistration.Columns.Tuesday ||
                   colUid == DataTable.TimeRegistration.Columns.Wednesday ||
                   colUid == DataTable.TimeRegistration.Columns.Thursday ||
                   colUid == DataTable.TimeRegistration.Columns.Friday ||
                   colUid == DataTable.TimeRegistration.Columns.Saturday ||
                   colUid == DataTable.TimeRegistration.Columns.Sunday;
        }

        /// <summary>
        /// Reads the approval status of the shown week's seven days and applies it in three places:
        /// the flag datasources, the day buttons, and the column colors. Index 0 of the returned
        /// array is Monday and index 6 is Sunday.
        /// </summary>
        private static void SetDayApprovalStatus(B1Form form)
        {
            var selectedDate = form.UserDatasources[UserDataSource.CurrentDate].ValueAsDateTime;
            var employeeId = form.UserDatasources[UserDataSource.CurrentEmployee].ValueAsInteger;

            var firstDay = DateTimeController.GetFirstDayOfWeek(selectedDate);
            var lastDay = firstDay.AddDays(6);

            var approved = ApprovalController.AreDaysApproved(employeeId, firstDay, lastDay);

            form.UserDatasources[UserDataSource.Approval.ApproveMonday].ValueAsBoolean = approved[0].Approved;
            form.UserDatasources[UserDataSource.Approval.ApproveTuesday].ValueAsBoolean = approved[1].Approved;
            form.UserDatasources[UserDataSource.Approval.ApproveWednesday].ValueAsBoolean = approved[2].Approved;
            form.UserDatasources[UserDataSource.Approval.ApproveThursday].ValueAsBoolean = approved[3].Approved;
            form.UserDatasources[UserDataSource.Approval.ApproveFriday].ValueAsBoolean = approved[4].Approved;
            form.UserDatasources[UserDataSource.Approval.ApproveSaturday].ValueAsBoolean = approved[5].Approved;
            form.UserDatasources[UserDataSource.Approval.ApproveSunday].ValueAsBoolean = approved[6].Approved;

            ControlApprovalButtons(form, approved[0], Button.Approval.ApproveMonday);
            ControlApprovalButtons(form, approved[1], Button.Approval.ApproveTuesday);
            ControlApprovalButtons(form, approved[2], Button.Approval.ApproveWednesday);
            ControlApprovalButtons(form, approved[3], Button.Approval.ApproveThursday);
            ControlApprovalButtons(form, approved[4], Button.Approval.ApproveFriday);
            ControlApprovalButtons(form, approved[5], Button.Approval.ApproveSaturday);
            ControlApprovalButtons(form, approved[6], Button.Approval.ApproveSunday);

            var grid = form.Grids[Grid.TimeRegistrationLines];

            // Approved days turn green-yellow. Otherwise Monday to Friday get the holiday or
            // normal color, and Saturday and Sunday always take the weekend color.
            grid.Columns[DataTable.TimeRegistration.Columns.Monday].BackColorEx = approved[0].Approved ? ColorLegend.ApprovedColor : GetColorForDay(firstDay);
            grid.Columns[DataTable.TimeRegistration.Columns.Tuesday].BackColorEx = approved[1].Approved ? ColorLegend.ApprovedColor : GetColorForDay(firstDay.AddDays(1));
            grid.Columns[DataTable.TimeRegistration.Columns.Wednesday].BackColorEx = approved[2].Approved ? ColorLegend.ApprovedColor : GetColorForDay(firstDay.AddDays(2));
            grid.Columns[DataTable.TimeRegistration.Columns.Thursday].BackColorEx = approved[3].Approved ? ColorLegend.ApprovedColor : GetColorForDay(firstDay.AddDays(3));
            grid.Columns[DataTable.TimeRegistration.Columns.Friday].BackColorEx = approved[4].Approved ? ColorLegend.ApprovedColor : GetColorForDay(firstDay.AddDays(4));
            grid.Columns[DataTable.TimeRegistration.Columns.Saturday].BackColorEx = approved[5].Approved ? ColorLegend.ApprovedColor : ColorLegend.WeekendColor;
            grid.Columns[DataTable.TimeRegistration.Columns.Sunday].BackColorEx = approved[6].Approved ? ColorLegend.ApprovedColor : ColorLegend.WeekendColor;

            // The revert-all button is visible exactly when at least one day of the week is
            // approved. This overrides the visibility set in SetValidEmployees.
            form.Buttons[Button.Approval.RevertApproval].Visible = WeekHasApprovals(approved);
        }

        /// <summary>
        /// A day's button reads Revert when the day is approved and Approve otherwise. It is hidden
        /// when the day's status is Empty.
        /// </summary>
        private static void ControlApprovalButtons(B1Form form, DayStatus dayStatus, string buttonuid)
        {
            var bt = form.Buttons[buttonuid];
            bt.Caption = dayStatus.Approved ? Translation.Revert : Translation.Approve;
            bt.Visible = !dayStatus.Empty;
        }

        /// <summary>
        /// Writes the seven dates of the week containing the selected date. GetFirstDayOfWeek
        /// supplies the Monday, and each following day adds 1.
        /// </summary>
        private static void SetWeekDates(B1Form form, DateTime selectedDate)
        {
            var mondayDate = DateTimeController.GetFirstDayOfWeek(selectedDate);

            var uds = form.UserDatasources;

            uds[UserDataSource.MondayDate].ValueAsDateTime = mondayDate;
            uds[UserDataSource.TuesdayDate].ValueAsDateTime = mondayDate.AddDays(1);
            uds[UserDataSource.WednesdayDate].ValueAsDateTime = mondayDate.AddDays(2);
            uds[UserDataSource.ThursdayDate].ValueAsDateTime = mondayDate.AddDays(3);
            uds[UserDataSource.FridayDate].ValueAsDateTime = mondayDate.AddDays(4);
            uds[UserDataSource.SaturdayDate].ValueAsDateTime = mondayDate.AddDays(5);
            uds[UserDataSource.SundayDate].ValueAsDateTime = mondayDate.AddDays(6);
        }

        /// <summary>
        /// Holiday and normal weekdays get different colors. Since the holiday color equals the
        /// weekend color, a holiday weekday looks like a weekend day.
        /// </summary>
        private static Color GetColorForDay(DateTime date)
        {
            var colorToSet = Holidays.IsHoliday(date) ? ColorLegend.HolidayColor : ColorLegend.NormalColor;
            return colorToSet;
        }

        /// <summary>
        /// True if any of the given day statuses is approved. An empty sequence gives false.
        /// </summary>
        private static bool WeekHasApprovals(IEnumerable<DayStatus> statuses)
        {
            return statuses.Any(x => x.Approved);
        }

        /// <summary>
        /// Fills the employee combo with the current employee plus the employees managed by the
        /// current user, and shows it only when there are managed employees. The selection always
        /// starts on the current employee.
        /// </summary>
        private static void SetValidEmployees(B1Form form)
        {
            var employeeCbx = form.ComboBoxes[ComboBox.Employee];
            var employeeLabel = form.StaticTexts[StaticText.SelectEmployee];
            var revertButton = form.Buttons[Button.Approval.RevertApproval];

            var managedEmployees = EmployeeController.GetManagedEmployeesForCurrentUser();

            if (managedEmployees.Count > 0)
            {
                var valid = new Dictionary<string, string>();

                var meAsEmployee = EmployeeController.CurrentEmployee;
                // Dictionary.Add throws on a repeated key, so the current employee's id must not
                // also appear among the managed employees.
                valid.Add(meAsEmployee.Id.ToString(), meAsEmployee.FullName);

                foreach (var managedEmployee in managedEmployees)
                {
                    valid.Add(managedEmployee.Id.ToString(), managedEmployee.FullName);
                }

                employeeCbx.SetValidValues(valid);

                employeeCbx.Visible = true;
                employeeLabel.Visible = true;
                revertButton.Visible = true;
            }
            else
            {
                employeeCbx.Visible = false;
                employeeLabel.Visible = false;
                revertButton.Visible = false;
            }

            // The selected employee is always reset to the current user's employee. Every load
            // therefore starts on the user's own sheet.
            employeeCbx.SetDatasourceValue(EmployeeController.CurrentEmployee.Id);
        }

        /// <summary>
        /// Rebuilds the data table for the week containing the selected date. It sets the week
        /// caption and day dates, then writes one row per task of the shown employee, with seven
        /// days of hours, doc entries and comments.
        /// </summary>
        private static void FillDataTable(B1Form f, DateTime selectedDate)
        {
            SetWeekNumber(f, selectedDate);
            SetWeekDates(f, selectedDate);

            Notification.StatusbarWarning(Translation.RetrievingDataPleaseWait);

            //Here comes the heavy stuff
            var employeeId = f.UserDatasources[UserDataSource.CurrentEmployee].ValueAsInteger;
            // The employee comes from the CurrentEmployee datasource, so a manager's combo
            // selection decides whose tasks and hours are loaded.
            var employee = EmployeeController.GetEmployeeById(employeeId);
            var taskView = TaskViewController.GetTasksForWeek(selectedDate, employee);
            taskView.Sort();

            var dt = f.DataTables[DataTable.TimeRegistration.Uid];
            // Clearing first and then adding exactly taskView.Count rows keeps row indexes aligned
            // with the list positions used in the loop. With no tasks the table simply stays
            // empty.
            dt.Rows.Clear();

            dt.Rows.Add(taskView.Count);

            for (var i = 0; i < taskView.Count; i++)
            {
                dt.SetValue(DataTable.TimeRegistration.Columns.Approved, i, "Y");

                var task = taskView[i];

                dt.SetValue(DataTable.TimeRegistration.Columns.BusinessPartner, i, task.Task.ConnectedObject.CardCode);
                dt.SetValue(DataTable.TimeRegistration.Columns.BusinessPartnerName, i, task.Task.ConnectedObject.CardName);

                dt.SetValue(DataTable.TimeRegistration.Columns.AllocatedHours, i, task.Task.BudgetHours);
                // The visible task column combines doc entry and name, for example "42 -
                // Installation". The bare doc entry goes into the hidden TaskId column for
                // lookups.
                dt.SetValue(DataTable.TimeRegistration.Columns.TaskName, i, task.Task.DocEntry + " - " + task.Task.Name);
                dt.SetValue(DataTable.TimeRegistration.Columns.TaskId, i, task.Task.DocEntry);

                // Registrations is read by index from 0 (Monday) to 6 (Sunday), matching the order
                // of the day columns and of SetWeekDates.
                dt.SetValue(DataTable.TimeRegistration.Columns.Monday, i, task.Registrations[0].Hours);
                dt.SetValue(DataTable.TimeRegistration.Columns.MondayCode, i, task.Registrations[0].DocEntries);
                dt.SetValue(DataTable.TimeRegistration.Columns.InternalCommentMonday, i, task.Registrations[0].InternalComment);
                dt.SetValue(DataTable.TimeRegistration.Columns.ExternalCommentMonday, i, task.Registrations[0].ExternalComment);

                dt.SetValue(DataTable.TimeRegistration.Columns.Tuesday, i, task.Registrations[1].Hours);
                dt.SetValue(DataTable.TimeRegistration.Columns.TuesdayCode, i, task.Registrations[1].DocEntries);
                dt.SetValue(DataTable.TimeRegistration.Columns.InternalCommentTuesday, i, task.Registrations[1].InternalComment);
                dt.SetValue(DataTable.TimeRegistration.Columns.ExternalCommentTuesday, i, task.Registrations[1].ExternalComment);

                dt.SetValue(DataTable.TimeRegistration.Columns.Wednesday, i, task.Registrations[2].Hours);
                dt.SetValue(DataTable.TimeRegistration.Columns.WednesdayCode, i, task.Registrations[2].DocEntries);
                dt.SetValue(DataTable.TimeRegistration.Columns.InternalCommentWednesday, i, task.Registrations[2].InternalComment);
                dt.SetValue(DataTable.TimeRegistration.Columns.ExternalCommentWednesday, i, task.Registrations[2].ExternalComment);

                dt.SetValue(DataTable.TimeRegistration.Columns.Thursday, i, task.Registrations[3].Hours);
                dt.SetValue(DataTable.TimeRegistration.Columns.ThursdayCode, i, task.Registrations[3].DocEntries);
                dt.SetValue(DataTable.TimeRegistration.Columns.InternalCommentThursday, i, task.Registrations[3].InternalComment);
                dt.SetValue(DataTable.TimeRegistration.Columns.ExternalCommentThursday, i, task.Registrations[3].ExternalComment);

                dt.SetValue(DataTable.TimeRegistration.Columns.Friday, i, task.Registrations[4].Hours);
                dt.SetValue(DataTable.TimeRegistration.Columns.FridayCode, i, task.Registrations[4].DocEntries);
                dt.SetValue(DataTable.TimeRegistration.Columns.InternalCommentFriday, i, task.Registrations[4].InternalComment);
                dt.SetValue(DataTable.TimeRegistration.Columns.ExternalCommentFriday, i, task.Registrations[4].ExternalComment);

                dt.SetValue(DataTable.TimeRegistration.Columns.Saturday, i, task.Registrations[5].Hours);
                dt.SetValue(DataTable.TimeRegistration.Columns.SaturdayCode, i, task.Registrations[5].DocEntries);
                dt.SetValue(DataTable.TimeRegistration.Columns.InternalCommentSaturday, i, task.Registrations[5].InternalComment);
                dt.SetValue(DataTable.TimeRegistration.Columns.ExternalCommentSaturday, i, task.Registrations[5].ExternalComment);

                dt.SetValue(DataTable.TimeRegistration.Columns.Sunday, i, task.Registrations[6].Hours);
                dt.SetValue(DataTable.TimeRegistration.Columns.SundayCode, i, task.Registrations[6].DocEntries);
                dt.SetValue(DataTable.TimeRegistration.Columns.InternalCommentSunday, i, task.Registrations[6].InternalComment);
                dt.SetValue(DataTable.TimeRegistration.Columns.ExternalCommentSunday, i, task.Registrations[6].ExternalComment);
            }

            // An empty column UID takes the default branch of SetCommentFields, which empties both
            // comment areas after each reload.
            SetCommentFields(f, string.Empty, 0); //Clear the comment fields.
            Notification.StatusbarClear();
        }

        /// <summary>
        /// Shows the ISO 8601 week number of the selected date after the translated word for week,
        /// joined with a space.
        /// </summary>
        private static void SetWeekNumber(B1Form b1Form, DateTime selectedDate)
        {
            var weekNumber = DateFunctions.GetIso8601WeekFromDateTime(selectedDate);

            b1Form.UserDatasources[UserDataSource.CurrentWeek].ValueAsString = string.Format("{0} {1}", Translation.Week, weekNumber);
        }

        /// <summary>
        /// Sets captions, widths and read-only flags on the grid columns and hides the helper
        /// columns. Day captions come from the Monday of the shown week, so the method is rerun
        /// after every week change. The grid becomes visible at the end.
        /// </summary>
        private static void FormatGrid(B1Form form)
        {
            var grid = form.Grids[Grid.TimeRegistrationLines];

            var mon = DateTimeController.GetFirstDayOfWeek(form.UserDatasources[UserDataSource.CurrentDate].ValueAsDateTime);

            // Vertical table header/name column
            var rowHeader = grid.Columns["RowsHeader"];
            // RowsHeader is the grid's own row header column, narrowed to 20.
            rowHeader.Width = 20;

            // Now, set attributes of the columns itself

            var editTextColumns = grid.EditTextColumns;
            // The Approved column is typed as a checkbox column, which is why it is taken from
            // CheckBoxColumns rather than EditTextColumns.
            var checkboxColumns = grid.CheckBoxColumns;

            var approved = checkboxColumns[DataTable.TimeRegistration.Columns.Approved];
            approved.TitleObject.Caption = Translation.Approved;
            approved.Width = 60;
            approved.Visible = false;

            var customer = editTextColumns[DataTable.TimeRegistration.Columns.BusinessPartner];
            customer.TitleObject.Caption = SboTranslation.BpCode;
            customer.Width = 60;
            // The customer column gets a choose-from-list and a linked object type, but stays
            // read-only, like every other data column.
            customer.SetChooseFromList(ChooseFromList.BusinessPartner, "CardCode");
            customer.LinkedObjectType = "2";
            customer.Editable = false;

            var customerName = editTextColumns[DataTable.TimeRegistration.Columns.BusinessPartnerName];
            customerName.TitleObject.Caption = SboTranslation.Customer;
            customerName.Width = 130;
            customerName.Editable = false;

            var allocated = editTextColumns[DataTable.TimeRegistration.Columns.AllocatedHours];
            allocated.TitleObject.Caption = Translation.Hours;
            allocated.RightJustified = true;
            allocated.Width = 60;
            allocated.Editable = false;

            var taskId = editTextColumns[DataTable.TimeRegistration.Columns.TaskName];
            taskId.TitleObject.Caption = Translation.Task;
            taskId.Width = 130;
            // The task name column is linked so that its arrow raises the column linked-button
            // event. EventItem handles that event by opening TaskForm with the row's TaskId.
            taskId.SetChooseFromList(ChooseFromList.TaskId, "DocEntry");
            taskId.LinkedObjectType = "1";
            taskId.Editable = false;

            var mondayStatus = editTextColumns[DataTable.TimeRegistration.Columns.Monday];
            // Day captions use the current culture's abbreviated weekday, the two-digit day of
            // month and the abbreviated month name, each followed by a period where the format
            // shows one.
            mondayStatus.TitleObject.Caption = mon.ToString("ddd. dd. MMM");
            mondayStatus.RightJustified = true;
            mondayStatus.Width = 60;
            mondayStatus.Editable = false;

            var tuesday = editTextColumns[DataTable.TimeRegistration.Columns.Tuesday];
            tuesday.TitleObject.Caption = mon.AddDays(1).ToString("ddd. dd. MMM");
            tuesday.Width = 60;
            tuesday.RightJustified = true;
            tuesday.Editable = false;

            var wednesday = editTextColumns[DataTable.TimeRegistration.Columns.Wednesday];
            wednesday.TitleObject.Caption = mon.AddDays(2).ToString("ddd. dd. MMM");
            wednesday.RightJustified = true;
            wednesday.Width = 60;
            wednesday.Editable = false;

            var thursday = editTextColumns[DataTable.TimeRegistration.Columns.Thursday];
            thursday.TitleObject.Caption = mon.AddDays(3).ToString("ddd. dd. MMM");
            thursday.RightJustified = true;
            thursday.Width = 60;
            thursday.Editable = false;

            var friday = editTextColumns[DataTable.TimeRegistration.Columns.Friday];
            friday.TitleObject.Caption = mon.AddDays(4).ToString("ddd. dd. MMM");
            friday.RightJustified = true;
            friday.Width = 60;
            friday.Editable = false;
            friday.TitleObject.Sortable = true;

            var saturday = editTextColumns[DataTable.TimeRegistration.Columns.Saturday];
            saturday.TitleObject.Caption = mon.AddDays(5).ToString("ddd. dd. MMM");
            saturday.RightJustified = true;
            saturday.Width = 60;
            saturday.Editable = false;

            var sunday = editTextColumns[DataTable.TimeRegistration.Columns.Sunday];
            sunday.TitleObject.Caption = mon.AddDays(6).ToString("ddd. dd. MMM");
            sunday.RightJustified = true;
            sunday.Width = 60;
            sunday.Editable = false;

            // The task id, Code and comment columns stay in the table for lookups but are hidden,
            // leaving only names, allocated hours and seven hour columns visible.
            editTextColumns[DataTable.TimeRegistration.Columns.TaskId].Visible = false;
            editTextColumns[DataTable.TimeRegistration.Columns.InternalCommentMonday].Visible = false;
            editTextColumns[DataTable.TimeRegistration.Columns.InternalCommentTuesday].Visible = false;
            editTextColumns[DataTable.TimeRegistration.Columns.InternalCommentWednesday].Visible = false;
            editTextColumns[DataTable.TimeRegistration.Columns.InternalCommentThursday].Visible = false;
            editTextColumns[DataTable.TimeRegistration.Columns.InternalCommentFriday].Visible = false;
            editTextColumns[DataTable.TimeRegistration.Columns.InternalCommentSaturday].Visible = false;
            editTextColumns[DataTable.TimeRegistration.Columns.InternalCommentSunday].Visible = false;

            editTextColumns[DataTable.TimeRegistration.Columns.ExternalCommentMonday].Visible = false;
            editTextColumns[DataTable.TimeRegistration.Columns.ExternalCommentTuesday].Visible = false;
            editTextColumns[DataTable.TimeRegistration.Columns.ExternalCommentWednesday].Visible = false;
            editTextColumns[DataTable.TimeRegistration.Columns.ExternalCommentThursday].Visible = false;
            editTextColumns[DataTable.TimeRegistration.Columns.ExternalCommentFriday].Visible = false;
            editTextColumns[DataTable.TimeRegistration.Columns.ExternalCommentSaturday].Visible = false;
            editTextColumns[DataTable.TimeRegistration.Columns.ExternalCommentSunday].Visible = false;

            editTextColumns[DataTable.TimeRegistration.Columns.MondayCode].Visible = false;
            editTextColumns[DataTable.TimeRegistration.Columns.TuesdayCode].Visible = false;
            editTextColumns[DataTable.TimeRegistration.Columns.WednesdayCode].Visible = false;
            editTextColumns[DataTable.TimeRegistration.Columns.ThursdayCode].Visible = false;
            editTextColumns[DataTable.TimeRegistration.Columns.FridayCode].Visible = false;
            editTextColumns[DataTable.TimeRegistration.Columns.SaturdayCode].Visible = false;
            editTextColumns[DataTable.TimeRegistration.Columns.SundayCode].Visible = false;

            // 7.1 and up sorting
            if (SboVersion.IsGridAndMatrixSortSupported())
            {
                // Header sorting is switched on only where SboVersion reports that grid sorting is
                // supported. Because of sorting, handlers map grid rows through
                // GetDataTableRowIndex.
                customer.TitleObject.Sortable = true;
                customerName.TitleObject.Sortable = true;
                allocated.TitleObject.Sortable = true;
                taskId.TitleObject.Sortable = true;
                mondayStatus.TitleObject.Sortable = true;
                tuesday.TitleObject.Sortable = true;
                wednesday.TitleObject.Sortable = true;
                thursday.TitleObject.Sortable = true;
                saturday.TitleObject.Sortable = true;
                sunday.TitleObject.Sortable = true;
            }

            // Showing the grid last means the user never sees it with default captions or helper
            // columns.
            grid.Visible = true;
        }

        /// <summary>
        /// After confirmation, approves each of the seven days with its difference value. An
        /// ApprovalException ends the loop, so days approved before the failing one stay approved.
        /// </summary>
        private static void ApproveWeek(B1Form eventForm)
        {
            if (Notification.Prompt(Translation.AreYouSureYouWantToApproveDaysFor))
            {

                var employeeId = eventForm.UserDatasources[UserDataSource.CurrentEmployee].ValueAsInteger;
                var days = GetDaysInWeek(eventForm);

                try
                {
                    foreach (var day in days)
                    {
                        ApprovalController.ApproveDay(employeeId, day.Key, day.Value);
                    }
                }
                catch (ApprovalException approvalException)
                {
                    HandleApprovalException(approvalException);
                }
            }
        }

        /// <summary>
        /// The log entry records the approval status, employee id, date and full exception text.
        /// The user only sees a general translated message.
        /// </summary>
        private static void HandleApprovalException(ApprovalException approvalException)
        {
            var sb = new StringBuilder();
            sb.AppendFormat("Unable to save approval status {0} for employeeId {1} on date {2}", approvalException.ApprovalStatus, approvalException.EmployeeId, approvalException.Date);
            sb.AppendLine();
            sb.Append(approvalException);

            Log.WriteDefaultLogEntry(sb.ToString());
            Notification.MessageBox(Translation.UnableToSaveApproval);
        }

        /// <summary>
        /// After confirmation, reverts every approved day of the shown week. Array index i maps to
        /// the Monday date plus i days, so index 4 reverts Friday.
        /// </summary>
        private static void RevertAllApprovals(B1Form eventForm)
        {
            if (Notification.Prompt(Translation.AreYouSureYouWantToRevertAllApprovals))
            {
                var employeeId = eventForm.UserDatasources[UserDataSource.CurrentEmployee].ValueAsInteger;

                var firstDayToApprove = eventForm.UserDatasources[UserDataSource.MondayDate].ValueAsDateTime;

                var approvals = ApprovalController.AreDaysApproved(employeeId, firstDayToApprove, firstDayToApprove.AddDays(6));

                for (var i = 0; i < approvals.Length; i++)
                {
                    if (approvals[i].Approved)
                    {
                        ApprovalController.RevertApproval(employeeId, firstDayToApprove.AddDays(i));
                    }
                }
            }
        }

        /// <summary>
        /// Pairs each day's date with its difference value, Monday to Sunday. The seven dates are
        /// distinct, so the dictionary initializer cannot hit a duplicate key.
        /// </summary>
        private static Dictionary<DateTime, double> GetDaysInWeek(B1Form eventForm)
        {
            var daysInWeek = new Dictionary<DateTime, double>()
            {
                { eventForm.UserDatasources[UserDataSource.MondayDate].ValueAsDateTime, eventForm.UserDatasources[UserDataSource.Summary.DifferenceMonday].ValueAsDouble },
                { eventForm.UserDatasources[UserDataSource.TuesdayDate].ValueAsDateTime, eventForm.UserDatasources[UserDataSource.Summary.DifferenceTuesday].ValueAsDouble },
                { eventForm.UserDatasources[UserDataSource.WednesdayDate].ValueAsDateTime, eventForm.UserDatasources[UserDataSource.Summary.DifferenceWednesday].ValueAsDouble },
                { eventForm.UserDatasources[UserDataSource.ThursdayDate].ValueAsDateTime, eventForm.UserDatasources[UserDataSource.Summary.DifferenceThursday].ValueAsDouble },
                { eventForm.UserDatasources[UserDataSource.FridayDate].ValueAsDateTime, eventForm.UserDatasources[UserDataSource.Summary.DifferenceFriday].ValueAsDouble },
                { eventForm.UserDatasources[UserDataSource.SaturdayDate].ValueAsDateTime, eventForm.UserDatasources[UserDataSource.Summary.DifferenceSaturday].ValueAsDouble },
                { eventForm.UserDatasources[UserDataSource.SundayDate].ValueAsDateTime, eventForm.UserDatasources[UserDataSource.Summary.DifferenceSunday].ValueAsDouble }
            };

            return daysInWeek;
        }

        /// <summary>
        /// True when any of the seven day approval buttons was pressed.
        /// </summary>
        private static bool IsApproveDayButtonPressed(B1ItemEvent pVal)
        {
            return pVal.IsItemPressed(Button.Approval.ApproveMonday) ||
                    pVal.IsItemPressed(Button.Approval.ApproveTuesday) ||
                    pVal.IsItemPressed(Button.Approval.ApproveWednesday) ||
                    pVal.IsItemPressed(Button.Approval.ApproveThursday) ||
                    pVal.IsItemPressed(Button.Approval.ApproveFriday) ||
                    pVal.IsItemPressed(Button.Approval.ApproveSaturday) ||
                    pVal.IsItemPressed(Button.Approval.ApproveSunday);
        }

        /// <summary>
        /// Reloads the whole week from the current date and employee. It is public so code outside
        /// this class can trigger a reload, and it runs frozen with an unfreeze in finally.
        /// </summary>
        public static void Refresh(B1Form eventForm)
        {
            try
            {
                eventForm.Freeze();
                // The caches are refreshed first, so the controller calls below return current
                // data rather than data cached before the last change.
                CacheController.RefreshAllCache();
                var currentDate = eventForm.UserDatasources[UserDataSource.CurrentDate].ValueAsDateTime;
                // The table is filled before formatting, the totals are summed from it, and
                // approvals come after formatting. The choose-from-list conditions are rebuilt
                // last for the current employee and customer.
                FillDataTable(eventForm, currentDate);
                FormatGrid(eventForm);
                SetEditTextValues(eventForm, currentDate);
                SetDayApprovalStatus(eventForm);
                SetValidBusinessPartners(eventForm);
                SetValidTasks(eventForm);
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        /// <summary>
        /// Maps the event's grid row to its data table row and returns that cell's Code text.
        /// </summary>
        private static string GetTimeRegEntryFromCode(B1ItemEvent pVal, B1Form eventForm)
        {
            var dtRow = eventForm.Grids[Grid.TimeRegistrationLines].GetDataTableRowIndex(pVal.Row);

            var timeRegCode = GetTimeRegCode(pVal.ColUID, dtRow, eventForm);

            return timeRegCode;
        }

        /// <summary>
        /// Returns the doc entry text from the Code column that matches the given weekday column.
        /// Every other column returns "0", which the right-click handler treats as nothing to
        /// delete.
        /// </summary>
        private static string GetTimeRegCode(string colUid, int dataTableRowIndex, B1Form eventForm)
        {
            string timeRegCode;
            var dt = eventForm.DataTables[DataTable.TimeRegistration.Uid];

            switch (colUid)
            {
                case DataTable.TimeRegistration.Columns.Monday:
                    timeRegCode = dt.GetValueAsString(DataTable.TimeRegistration.Columns.MondayCode, dataTableRowIndex);
                    break;

                case DataTable.TimeRegistration.Columns.Tuesday:
                    timeRegCode = dt.GetValueAsString(DataTable.TimeRegistration.Columns.TuesdayCode, dataTableRowIndex);
                    break;

                case DataTable.TimeRegistration.Columns.Wednesday:
                    timeRegCode = dt.GetValueAsString(DataTable.TimeRegistration.Columns.WednesdayCode, dataTableRowIndex);
                    break;

                case DataTable.TimeRegistration.Columns.Thursday:
                    timeRegCode = dt.GetValueAsString(DataTable.TimeRegistration.Columns.ThursdayCode, dataTableRowIndex);
                    break;

                case DataTable.TimeRegistration.Columns.Friday:
                    timeRegCode = dt.GetValueAsString(DataTable.TimeRegistration.Columns.FridayCode, dataTableRowIndex);
                    break;

                case DataTable.TimeRegistration.Columns.Saturday:
                    timeRegCode = dt.GetValueAsString(DataTable.TimeRegistration.Columns.SaturdayCode, dataTableRowIndex);
                    break;

                case DataTable.TimeRegistration.Columns.Sunday:
                    timeRegCode = dt.GetValueAsString(DataTable.TimeRegistration.Columns.SundayCode, dataTableRowIndex);
                    break;

                default:
                    timeRegCode = "0";
                    break;
            }

            return timeRegCode;
        }

        /// <summary>
        /// Copies the internal and external comments of a weekday cell into the two display areas.
        /// Any other column UID, including an empty one, clears both.
        /// </summary>
        private static void SetCommentFields(B1Form eventForm, string colUid, int dataTableRowIndex)
        {
            var us1 = eventForm.UserDatasources[UserDataSource.Summary.InternalCommentForDisplay];
            var us2 = eventForm.UserDatasources[UserDataSource.Summary.ExternalCommentForDisplay];
            var dt = eventForm.DataTables[DataTable.TimeRegistration.Uid];

            switch (colUid)
            {
                case DataTable.TimeRegistration.Columns.Monday:
                    us1.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.InternalCommentMonday, dataTableRowIndex);
                    us2.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.ExternalCommentMonday, dataTableRowIndex);
                    break;

                case DataTable.TimeRegistration.Columns.Tuesday:
                    us1.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.InternalCommentTuesday, dataTableRowIndex);
                    us2.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.ExternalCommentTuesday, dataTableRowIndex);
                    break;

                case DataTable.TimeRegistration.Columns.Wednesday:
                    us1.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.InternalCommentWednesday, dataTableRowIndex);
                    us2.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.ExternalCommentWednesday, dataTableRowIndex);
                    break;

                case DataTable.TimeRegistration.Columns.Thursday:
                    us1.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.InternalCommentThursday, dataTableRowIndex);
                    us2.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.ExternalCommentThursday, dataTableRowIndex);
                    break;

                case DataTable.TimeRegistration.Columns.Friday:
                    us1.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.InternalCommentFriday, dataTableRowIndex);
                    us2.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.ExternalCommentFriday, dataTableRowIndex);
                    break;

                case DataTable.TimeRegistration.Columns.Saturday:
                    us1.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.InternalCommentSaturday, dataTableRowIndex);
                    us2.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.ExternalCommentSaturday, dataTableRowIndex);
                    break;

                case DataTable.TimeRegistration.Columns.Sunday:
                    us1.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.InternalCommentSunday, dataTableRowIndex);
                    us2.ValueAsString = dt.GetValueAsString(DataTable.TimeRegistration.Columns.ExternalCommentSunday, dataTableRowIndex);
                    break;

                default:
                    us1.ValueAsString = us2.ValueAsString = string.Empty;
                    break;
            }
        }
    }
}
