/*
 * Shows the task status user table in an editable matrix opened from the "BOY_38_TSM" menu, and
 * saves it when item "1" is pressed in update mode. Added rows go straight into the DB data
 * source. Removed rows leave the matrix and their codes are queued in a hidden data table. On
 * save, names are checked for duplicates without regard to case. Then the queued codes are removed
 * and every current row is added or updated in one batch call. A successful save refreshes the
 * task status cache, reloads the matrix and closes open "BOY_38_TASK" forms.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using B1TimeTask.Model;
using SBO;
using SBO.QuariFen;
using SBO.Businesslogic;
using SBO.DI;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;
using SboTranslation = SBO.QuariFen.LRF.SboTranslation;

namespace B1TimeTask.View
{
    public class TaskStatusForm : ModuleFormAdapter
    {
        public const string FormType = "BOY_38_TASKSTATUS";

        /// <summary>
        /// Used both as the DB data source id and as the table the matrix columns bind to.
        /// </summary>
        private const string TaskStatusTable = "@BOY_38_TASK_STAT";

        public TaskStatusForm(AddonData addonData)
            : base(addonData)
        {
        }

        /// <summary>
        /// Ids of the hidden table that queues codes of removed rows until the form is saved.
        /// </summary>
        private struct DataTable
        {
            public struct CodesToRemove
            {
                public const string Uid = "BOY_d1";
                public struct Columns
                {
                    public const string CodeToRemove = "BOY_d1a";
                }
            }
        }

        private struct Matrix
        {
            public struct TastStatuses
            {
                public const string Uid = "BOY_m1";
                public struct Columns
                {
                    public const string Hash = "BOY_m1f";
                    public const string Code = "BOY_m1a";
                    public const string Name = "BOY_m1b";
                    public const string CanRegisterTime = "BOY_m1c";
                    public const string CanBeBilled = "BOY_m1d";
                    public const string TaskIsEditable = "BOY_m1e";
                }
            }
        }

        private struct Button
        {
            public const string Add = "BOY_b1";
            public const string Remove = "BOY_b2";
        }

        /// <summary>
        /// Dipatch menu events.
        /// </summary>
        /// <param name="pVal">Event parameters.</param>
        /// <param name="eventForm">The affected form.</param>
        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // The base handler runs first, and the form opens only after the menu action has
            // happened.
            base.EventMenu(pVal, eventForm);
            switch (pVal.MenuUID)
            {
            case "BOY_38_TSM":
                if (pVal.BeforeAction == false)
                {
                    OpenForm();
                }

                break;
            }
        }

        /// <summary>
        /// Dispatch item events.
        /// </summary>
        /// <param name="pVal">Event parameters.</param>
        /// <param name="eventForm">The affected form.</param>
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            base.EventItem(pVal, eventForm);

            pVal.DisableMatrixColumnSelectEx(FormType, Matrix.TastStatuses.Uid, Matrix.TastStatuses.Columns.Hash);

            // Everything below applies only to this form type. The Hash column call above is made
            // before this filter.
            if (pVal.FormTypeEx != FormType)
            {
                return;
            }

            if (pVal.IsItemPressed(Button.Add))
            {
                AddLine(pVal, eventForm);
                return;
            }

            if (pVal.IsItemPressed(Button.Remove))
            {
                RemoveLine(pVal, eventForm);
                return;
            }

            // Saving is triggered only after item "1" is pressed while the form is in update mode.
            if (pVal.IsItemPressed("1", BoFormMode.fm_UPDATE_MODE, EventState.After))
            {
                UpdateConfiguration(pVal, eventForm);
            }
        }

        /// <summary>
        /// Update records in the data source.
        /// </summary>
        /// <param name="pVal">Event parameters.</param>
        /// <param name="eventForm">The affected form.</param>
        private static void UpdateConfiguration(B1ItemEvent pVal, B1Form eventForm)
        {
            // Saves the matrix by deleting the removed codes and adding or updating every current row in
            // one batch; on any failure the batch is rolled back and the form stays open.
            B1Matrix matrix = eventForm.Matrixes[Matrix.TastStatuses.Uid];
            B1DBDatasource dataSource = eventForm.DBDatasources[TaskStatusTable];
            B1DataTable dataTable = eventForm.DataTables[DataTable.CodesToRemove.Uid];

            // Copies pending matrix edits into the data source. Without it, GetRecords would read
            // the values from the last load.
            matrix.FlushToDataSource();

            List<TaskStatus> deleteCandidates = new List<TaskStatus>();
            foreach (B1DataRow row in dataTable.Rows)
            {
                var code = row.GetValueAsString(DataTable.CodesToRemove.Columns.CodeToRemove);
                // Removal entries carry only the code; name and flags are left empty or false.
                deleteCandidates.Add(new TaskStatus(code, string.Empty, false, false, false));
            }

            var taskStatuses = B1DBDatasource.ObjectGenerator<TaskStatus>.GetRecords(dataSource);

            List<string> namesToCheck = new List<string>();
            List<string> duplicateNames = new List<string>(); // so that the duplicate name is only reported once

            // A name counts as a duplicate if its upper-cased form was seen before. For example,
            // "Open" followed by "OPEN" marks "OPEN" as a duplicate and blocks the save.
            foreach (var taskStatus in taskStatuses)
            {
                if (namesToCheck.Contains(taskStatus.Name.ToUpperInvariant()) && duplicateNames.Contains(taskStatus.Name) == false)
                {
                    duplicateNames.Add(taskStatus.Name);
                }
                else
                {
                    namesToCheck.Add(taskStatus.Name.ToUpperInvariant());
                }
            }

            if (duplicateNames.Count > 0)
            {
                // When names clash, nothing is written and the matrix keeps the user's edits.
                pVal.BubbleEvent = false;
                Notification.StatusbarError(Translation.OneOrMoreNamesAreTheSamePleaseMakeEachNameUnique);
                return;
            }

            // Each status object is paired with its operation: queued codes are removed and all
            // current rows are added or updated.
            var dict = new Dictionary<IB1Object, B1UserTableBatchController.ExecutionDatabaseOperation>();

            foreach (var taskStatus in deleteCandidates)
            {
                dict.Add(taskStatus, B1UserTableBatchController.ExecutionDatabaseOperation.Remove);
            }

            foreach (var taskStatus in taskStatuses)
            {
                dict.Add(taskStatus, B1UserTableBatchController.ExecutionDatabaseOperation.AddOrUpdate); // Add gave every kept row a new auto code: a second copy
            }

            var ctrl = new B1UserTableBatchController();
            ctrl.NotifyProgress += BatchControllerNotifyProgress;
            var results = ctrl.ExecuteDatabaseOperation(dict, true, false, true, true);

            // Any result other than Success causes every result to be listed as "Name (Message)".
            // Removal entries have an empty name, so they show only the message in brackets.
            if (results.Any(x => x.ResultType != DatabaseOperationResultType.Success))
            {
                pVal.BubbleEvent = false;
                var compositeValidationResult = new SBO.Businesslogic.ValidationResult();
                foreach (var result in results)
                {
                    var source = (TaskStatus)result.Source;
                    compositeValidationResult.Add(new ValidationResultEntry(string.Format("{0} ({1})", source.Name, result.Message)));
                }
                ValidationResultHelper.DisplaySimpleForm(compositeValidationResult, Translation.ErrorUpdatingTsskStatus, string.Empty, Translation.AllChangesWasRolledBack);
                return;
            }

            // The cache is refreshed only after a fully successful batch, so it never reflects a
            // rolled-back save.
            TaskStatusController.RefreshCache();

            //Reset the to remove Codes datasource
            dataTable.Rows.Clear();
            // Clearing the queue first stops removed codes from being sent again on the next save.
            // The query reloads stored rows so the matrix shows the saved codes.
            dataSource.Query();
            matrix.LoadFromDataSource();

            // Every open form of this type is closed after a successful save.
            var forms = B1Form.GetFormsOfType("BOY_38_TASK");
            foreach (B1Form form in forms)
            {
                form.Close();
            }
        }

        private static void BatchControllerNotifyProgress(ProgressEventArgs obj)
        {
            // Shows progress such as "Updating (3/10)" in the status bar.
            Notification.StatusbarWarning(string.Format("Updating ({0}/{1})", obj.ProgressCurrentCount, obj.ProgressTotalCount));
        }

        /// <summary>
        /// Remove matrix line.
        /// </summary>
        /// <param name="pVal">Event parameters.</param>
        /// <param name="eventForm">The affected form.</param>
        private static void RemoveLine(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrix.TastStatuses.Uid];
            // Only the first selected row is removed, even when several rows are selected.
            B1MatrixRow row = matrix.Rows.SelectedRows.FirstOrDefault();
            if (row != null)
            {
                var code = row.GetValueAsString(Matrix.TastStatuses.Columns.Code);
                // These codes can never be removed from this form, whatever their name or options.
                switch (code)
                {
                    case "C":
                    case "ONRFB":
                    case "O":
                    case "P":
                        Notification.StatusbarError(Translation.YouAreNotAllowedToRemoveThisTaskStatusAsItIsOneOfTheDefaultDeliveredWithTheProductYouCanInsteadReUseItByGivingItAnotherNameAndOptions);
                        return;
                }

                // A status still referenced by a task stays, so tasks do not point to a missing
                // status.
                if (TaskController.IsTaskStatusUsedInTasks(code))
                {
                    Notification.StatusbarError(Translation.YouAreNotAllowedToRemoveThisTaskStatusAsItIsUsedInOneOrMoreTasks);
                    return;
                }

                if (Notification.Prompt(SboTranslation.AreYouSureYouWantToDeleteTheSelectedLine))
                {
                    // A row with an empty code has nothing stored to remove, so it is dropped from
                    // the matrix without being queued.
                    if (!String.IsNullOrEmpty(code))
                    {
                        B1DataTable dataTable = eventForm.DataTables[DataTable.CodesToRemove.Uid];
                        // The row just appended is the last one, at index Count - 1. With two
                        // codes already queued, the new code goes to index 2.
                        dataTable.Rows.Add(1);
                        dataTable.SetValue(DataTable.CodesToRemove.Columns.CodeToRemove, dataTable.Rows.Count - 1, code);
                    }

                    matrix.Data.RemoveSelected(pVal, eventForm.DBDatasources[TaskStatusTable], true, string.Empty, false);

                    return;
                }
            }
            else
            {
                Notification.StatusbarWarning(SboTranslation.NoLineSelected);
            }
        }

        /// <summary>
        /// Add matrix line.
        /// </summary>
        /// <param name="pVal">Event parameters.</param>
        /// <param name="eventForm">The affected form.</param>
        private static void AddLine(B1ItemEvent pVal, B1Form eventForm)
        {
            B1Matrix matrix = eventForm.Matrixes[Matrix.TastStatuses.Uid];
            // New rows go into the bound data source; the Name column id is passed along with the
            // row.
            matrix.Data.Add(pVal, eventForm.DBDatasources[TaskStatusTable], true, Matrix.TastStatuses.Columns.Name, false);
        }

        /// <summary>
        /// The open form.
        /// </summary>
        private static void OpenForm()
        {
            B1Form form = DesignForm();
            try
            {
                // Freezing keeps the form from redrawing while the data is loaded; the finally
                // block always unfreezes it.
                form.Freeze();

                form.DBDatasources[TaskStatusTable].Query();

                B1Matrix matrix = form.Matrixes[Matrix.TastStatuses.Uid];
                matrix.LoadFromDataSource();

                matrix.AutoResizeColumns();
            }
            finally
            {
                form.UnFreeze();
            }
        }

        /// <summary>
        /// The design form.
        /// </summary>
        /// <returns>
        /// The form.
        /// </returns>
        private static B1Form DesignForm()
        {
            // A form built once is saved as XML, so later opens load it from there. The layout
            // below is built only when no saved XML is found.
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                form = new B1Form(Translation.TaskStatusManagement, FormType, BoFormBorderStyle.fbs_Fixed, 800, 400, true);

                form.DBDatasources.Add(TaskStatusTable);

                var dtCodes = form.DataTables.Add(DataTable.CodesToRemove.Uid);
                // One alphanumeric column of size 8 holds the queued codes.
                dtCodes.Columns.Add(DataTable.CodesToRemove.Columns.CodeToRemove, BoFieldsType.ft_AlphaNumeric, 8);

                B1Matrix matrix = form.Matrixes.Add(Matrix.TastStatuses.Uid, 685, 300, BoMatrixSelect.ms_Auto);
                // The first column is unbound, and column selection on it is disabled in
                // EventItem.
                matrix.Columns.AddEditText(Matrix.TastStatuses.Columns.Hash, string.Empty, 25, false, true);
                matrix.Columns.AddEditText(Matrix.TastStatuses.Columns.Code, SboTranslation.Code, 50, true, false, TaskStatusTable, "Code");
                matrix.Columns.AddEditText(Matrix.TastStatuses.Columns.Name, SboTranslation.Name, 50, true, true, TaskStatusTable, "Name");
                matrix.Columns.AddCheckBox(Matrix.TastStatuses.Columns.CanRegisterTime, Translation.CanRegisterTime, 50, true, true, TaskStatusTable, "U_BOY_CAN_REG");
                matrix.Columns.AddCheckBox(Matrix.TastStatuses.Columns.CanBeBilled, Translation.CanBeBilled, 50, true, true, TaskStatusTable, "U_BOY_CAN_BILL");
                matrix.Columns.AddCheckBox(Matrix.TastStatuses.Columns.TaskIsEditable, Translation.TaskIsEditable, 50, true, true, TaskStatusTable, "U_BOY_TIE");

                B1Button bAdd = form.Buttons.Add(Button.Add, SboTranslation.Add);
                B1Button bRemove = form.Buttons.Add(Button.Remove, SboTranslation.Remove);

                matrix.Move(5, 5);

                // The Add and Remove buttons are placed relative to the matrix, which is moved to
                // the form's top left first.
                matrix.PlaceRelatedButtons(5, bAdd, bRemove);

                form.AddSupportForHebrewLanguage();

                form.SaveToXML();
            }

            return form;
        }
    }

}
