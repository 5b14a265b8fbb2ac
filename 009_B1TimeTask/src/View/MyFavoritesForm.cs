/*
 * Shows and edits one employee's favorite tasks in a matrix bound to the @BOY_38_FAV table.
 * OpenForm builds or loads the form, stores the parent form UID and the employee ID in user
 * datasources, and loads that employee's rows. EventItem then sends button presses, task
 * choose-from-list picks, task link clicks, the update press and form closing to the private
 * handlers. Update saves through the favorites controller and reloads the rows. Closing the form
 * refreshes the favorites on a parent week form that is still open.
 */
using System;
using System.Collections.Generic;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SBO.QuariFen.LRF;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace B1TimeTask.View
{
    public class MyFavoritesForm : SBO.QuariFen.ModuleFormAdapter
    {
        /// <summary>
        /// Form type used to load or save the form's XML design and to match incoming events to
        /// this form in EventItem.
        /// </summary>
        public const string FormType = "BOY_38_MYFAV";
        public MyFavoritesForm(SBO.QuariFen.AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// The column-select call runs before the form-type check and is given FormType itself. The
        /// else-if chain acts on at most one case per event.
        /// </summary>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);
            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.MyFavorites.Uid,
                        Matrix.MyFavorites.Columns.Hash);
            if (pVal.FormTypeEx == FormType)
            {
                if(pVal.IsItemPressed(Button.Add))
                {
                    AddLine(pVal, eventForm);
                }
                else if(pVal.IsItemPressed(Button.Remove))
                {
                    RemoveLine(pVal, eventForm);
                }
                else if(pVal.IsChooseFromList(Matrix.MyFavorites.Uid, Matrix.MyFavorites.Columns.Task, ChooseFromList.Task))
                {
                    ChooseTask(eventForm, pVal);
                }
                else if(pVal.IsColumnLinkedButtonPressed(Matrix.MyFavorites.Uid, Matrix.MyFavorites.Columns.Task))
                {
                    GoToTask(eventForm, pVal);
                }
                else if(pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.Before))
                {
                    Update(eventForm, pVal);
                }
                else if(pVal.IsFormClosing())
                {
                    ReturnToParentForm(eventForm);
                }
            }
        }

        /// <summary>
        /// Reads the parent form UID and the employee from this form's user datasources. If the
        /// parent is still open, it is selected, and a week sheet parent first reloads its
        /// favorites so edits made here appear there. A parent that is already closed leaves
        /// nothing to do.
        /// </summary>
        private static void ReturnToParentForm(B1Form eventForm)
        {
            var parentForm = eventForm.UserDatasources[Userdatasource.ParentFormUid].ValueAsString;
            var employee = eventForm.UserDatasources[Userdatasource.EmployeeId].ValueAsInteger;

            if(B1Form.IsFormOpen(parentForm, false))
            {
                var openForm = B1Form.GetForm(parentForm);
                switch (openForm.TypeEx)
                {
                    case "BOY_38_WEEK":
                        WeekSheetForm.ReloadFavorites(employee, openForm);
                        break;
                }
                openForm.Select();
            }
        }

        /// <summary>
        /// Saves the matrix contents for the employee in this order: flush matrix edits, read the
        /// rows as Favorite records, stamp the employee on each, drop rows without a task, save,
        /// then query the table again so the matrix shows what was stored.
        /// </summary>
        private static void Update(B1Form eventForm, B1ItemEvent pVal)
        {
            try
            {
                //Get the information from the form
                var matrix = eventForm.Matrixes[Matrix.MyFavorites.Uid];
                // Without this flush, values typed into the matrix but not yet in the datasource
                // would be missing from the records read next.
                matrix.FlushToDataSource();
                var dbDs = eventForm.DBDatasources["@BOY_38_FAV"];
                var favorites = B1DBDatasource.ObjectGenerator<Favorite>.GetRecords(dbDs);

                // Apply employee to all iteams
                var employee = eventForm.UserDatasources[Userdatasource.EmployeeId].ValueAsInteger;
                foreach (var favorite in favorites)
                {
                    // The matrix has no employee column, so the owner comes from the form's user
                    // datasource.
                    favorite.Employee = employee;
                }
                // remove empty lines
                favorites.RemoveAll(x => x.TaskId == string.Empty);

                Control.FavoritesController.UpdateFavorites(employee, favorites);

                // Reload from data source
                dbDs.Query(new B1Conditions("U_BOY_EMP", employee.ToString()));
                matrix.LoadFromDataSource();

            }
            catch (Exception ex)
            {
                // Clearing BubbleEvent stops the standard action of button "1" from going ahead
                // after a failed save.
                pVal.BubbleEvent = false;
                Notification.StatusbarError(LRF.Translation.ErrorUpdatingFavorites + ": " + ex.Message);
            }
        }

        /// <summary>
        /// GetLineData copies the clicked row into the datasource, then the task number is read
        /// from U_BOY_TASK and that task is opened.
        /// </summary>
        private static void GoToTask(B1Form eventForm, B1ItemEvent pVal)
        {
            var matrix = eventForm.Matrixes[Matrix.MyFavorites.Uid];
            matrix.GetLineData(pVal.Row);

            var ds = eventForm.DBDatasources["@BOY_38_FAV"];
            var taskId = ds.GetValueAsInteger("U_BOY_TASK");

            TaskForm.OpenForm(taskId);
        }

        /// <summary>
        /// The selected line is removed only after the user confirms. The NoLineSelected text is
        /// handed to the helper for the case where no line is selected.
        /// </summary>
        private static void RemoveLine(B1ItemEvent pVal, B1Form eventForm)
        {
            if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
            {
                eventForm.Matrixes[Matrix.MyFavorites.Uid].Data.RemoveSelected(pVal,
                    eventForm.DBDatasources["@BOY_38_FAV"],
                    true, SboTranslation.NoLineSelected);
            }
        }

        /// <summary>
        /// Appends a line to both the matrix and the favorites datasource, passing the Task column
        /// UID to the helper.
        /// </summary>
        private static void AddLine(B1ItemEvent pVal, B1Form eventForm)
        {
            eventForm.Matrixes[Matrix.MyFavorites.Uid].Data.Add(pVal, eventForm.DBDatasources["@BOY_38_FAV"], 
                true, Matrix.MyFavorites.Columns.Task);
        }

        /// <summary>
        /// Fills the row the task was picked on from the first selected object. GetLineData loads
        /// the row's current values first, so columns not set here keep them. Then the task's
        /// DocEntry, name and both remarks are written, and SetLineData puts the row back into the
        /// matrix. Task fields U_BOY_INT_REM and U_BOY_EXT_REM go to U_BOY_INREM and U_BOY_EXREM
        /// here.
        /// </summary>
        private static void ChooseTask(B1Form eventForm, B1ItemEvent pVal)
        {
            var taskId = pVal.SelectedObjects.GetValueAsInteger("DocEntry", 0);
            var name = pVal.SelectedObjects.GetValueAsString("U_BOY_NAME", 0);

            var intRemarks = pVal.SelectedObjects.GetValueAsString("U_BOY_INT_REM", 0);
            var extRemarks = pVal.SelectedObjects.GetValueAsString("U_BOY_EXT_REM", 0);

            var matrix = eventForm.Matrixes[Matrix.MyFavorites.Uid];
            matrix.GetLineData(pVal.Row);
            
            var ds = eventForm.DBDatasources["@BOY_38_FAV"];
            ds.SetValue("U_BOY_TASK", taskId);
            ds.SetValue("U_BOY_NAME", name);
            ds.SetValue("U_BOY_EXREM", extRemarks);
            ds.SetValue("U_BOY_INREM", intRemarks);

            matrix.SetLineData(pVal.Row);
        } 

        /// <summary>
        /// parentFormUid is kept so ReturnToParentForm can find the caller on close. Unfreezing in
        /// finally keeps the form from staying frozen if loading throws.
        /// </summary>
        public static void OpenForm(string parentFormUid, int employeeId)
        {
            var form = DesignForm();
            try
            {
                form.Freeze();
                form.UserDatasources[Userdatasource.ParentFormUid].ValueAsString = parentFormUid;
                form.UserDatasources[Userdatasource.EmployeeId].ValueAsInteger = employeeId;
                // Limits the rows to this employee, using the same condition that Update uses when
                // it reloads.
                form.DBDatasources["@BOY_38_FAV"].Query(new B1Conditions("U_BOY_EMP", employeeId.ToString()));
                
                var matrix = form.Matrixes[Matrix.MyFavorites.Uid];
                matrix.LoadFromDataSource();
                matrix.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// Returns the form from its saved XML design when GetFromXml finds one. Only otherwise is
        /// the layout built here and saved as XML, so changes in this block take effect only when
        /// no saved design is found.
        /// </summary>
        private static B1Form DesignForm()
        {
            var form = B1Form.GetFromXml(FormType);
            if (form == null)
            {
                form = new B1Form(Translation.MyFavorites, FormType, BoFormBorderStyle.fbs_Fixed, 900, 400, true);

                form.UserDatasources.Add(Userdatasource.ParentFormUid, BoDataType.dt_SHORT_TEXT, 254);
                form.UserDatasources.Add(Userdatasource.EmployeeId, BoDataType.dt_LONG_NUMBER, 11);
                form.DBDatasources.Add("@BOY_38_FAV");

                // Add choose from list
                form.ChooseFromLists.Add(ChooseFromList.Task, "BOY_38_TASK");

                // Add matrix
                var matrixReport = form.Matrixes.Add(Matrix.MyFavorites.Uid, 770, 310, BoMatrixSelect.ms_Auto);
                matrixReport.Columns.AddEditText(Matrix.MyFavorites.Columns.Hash, string.Empty, 25, false, true);
                var tc = matrixReport.Columns.AddLinkedButton(Matrix.MyFavorites.Columns.Task, Translation.Task, 60, true, true,
                                             "@BOY_38_FAV", "U_BOY_TASK");
                // Choosing a task in this column returns the task's DocEntry, which ChooseTask
                // writes to U_BOY_TASK.
                tc.SetChooseFromList(ChooseFromList.Task, "DocEntry");
                matrixReport.Columns.AddEditText(Matrix.MyFavorites.Columns.Name, SboTranslation.Name, 100, true, true,
                                             "@BOY_38_FAV", "U_BOY_NAME");
                matrixReport.Columns.AddEditText(Matrix.MyFavorites.Columns.Hours, Translation.Hours, 50, true, true, "@BOY_38_FAV", "U_BOY_HOURS");
                matrixReport.Columns.AddEditText(Matrix.MyFavorites.Columns.TransportationUnit, 
                    Translation.TransportationUnit, 50, true, true, "@BOY_38_FAV", 
                    "U_BOY_TRANU");
                matrixReport.Columns.AddEditText(Matrix.MyFavorites.Columns.TransportationTime, 
                    Translation.TransportationTime, 50, true, true, "@BOY_38_FAV", 
                    "U_BOY_TRANT");
                matrixReport.Columns.AddEditText(Matrix.MyFavorites.Columns.InternalRemarks,
                    Translation.InternalRemark, 100, true, true, "@BOY_38_FAV",
                    "U_BOY_INREM");
                matrixReport.Columns.AddEditText(Matrix.MyFavorites.Columns.ExternalRemarks,
                    Translation.ExternalRemark, 100, true, true, "@BOY_38_FAV",
                    "U_BOY_EXREM");

                // Add buttons
                form.Buttons.Add(Button.Add, SboTranslation.Add);
                form.Buttons.Add(Button.Remove, SboTranslation.Remove);
                matrixReport.Move(5, 5);
                matrixReport.PlaceRelatedButtons(5, Button.Add, Button.Remove);

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }
            return form;
        }

        /// <summary>
        /// Item UIDs for buttons, the choose-from-list, matrix columns and user datasources.
        /// EventItem and DesignForm must refer to the same values.
        /// </summary>
        private struct Button
        {
            public const string Add = "BOY_B1";
            public const string Remove = "BOY_B2";
        }

        private struct ChooseFromList
        {
            public const string Task = "BOY_C1";
        }

        private struct Matrix
        {
            public struct MyFavorites
            {
                public const string Uid = "BOY_M1";
                public struct Columns
                {
                    public const string Hash = "BOY_M1a";
                    public const string Task = "BOY_M1b";
                    public const string Name = "BOY_M1c";
                    public const string Hours = "BOY_M1d";
                    public const string InternalRemarks = "BOY_M1e";
                    public const string ExternalRemarks = "BOY_M1f";
                    public const string TransportationUnit = "BOY_M1gf";
                    public const string TransportationTime = "BOY_M1h";
                }
            }
        }
        private struct Userdatasource
        {
            public const string ParentFormUid = "BOY_U1";
            public const string EmployeeId = "BOY_U2";
        }
    }
}
