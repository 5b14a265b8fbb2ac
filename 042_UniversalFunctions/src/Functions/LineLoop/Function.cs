/*
 * Runs a configured loop over the rows of a matrix or grid on the current form. The configuration
 * is looked up by the activation code and its line loop settings are cloned. The item named by
 * LineItemUid is then dispatched by item type and direction to one of four loop methods. Each loop
 * reports progress, optionally freezes forms, asks the condition which action applies to the row,
 * runs that action's universal functions and collects a line result, stopping early when the
 * action asks to. Frozen forms are unfrozen in finally blocks, and after a matrix or grid loop
 * returns the status bar is cleared and the collected final results are executed.
 */
using System;
using System.Collections.Generic;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.FormItems;
using SBO.ID;
using SBO.QuariFen.View;
using SBO.Businesslogic;
using SBO.QuariFen.Model;
using UniversalFunctions.Functions.LineLoop.Control;
using UniversalFunctions.LRF;
using UniversalFunctions.Model;

namespace UniversalFunctions.Functions.LineLoop
{
    public class Function : IFunction
    {
        /// <summary>
        /// Shows a status bar error and returns when the code has no configuration or the
        /// configuration has no line loop. An item that is neither a matrix nor a grid only gets a
        /// message box, without running final results.
        /// </summary>
        public void ActivateFunction(IFunctionActivationArguments activationsArguments)
        {
            Configuration configuration = UniversalFunctions.Control.ConfigurationController.GetConfiguration(activationsArguments.Code);
            if (configuration == null || configuration.LineLoop == null)
            {
                Notification.StatusbarError(Translation.WantedFunctionNotFoundInConfiguration);
                return;
            }

            ConfigurationLineLoop uf = configuration.LineLoop.Clone();

            // The item type chooses between the matrix and grid paths; within each path, the
            // direction chooses the loop method.
            B1Item itemCurrentForm = activationsArguments.CurrentForm.Items[uf.LineItemUid];
            switch (itemCurrentForm.Type)
            {
                case SAPbouiCOM.BoFormItemTypes.it_MATRIX:
                    {
                        B1Item item = activationsArguments.CurrentForm.Items[uf.LineItemUid];
                        B1Matrix matrix = new B1Matrix(item.InnerItem, item.InnerForm);

                        switch (uf.Direction)
                        {
                            case ConfigurationLineLoopDirection.FirstToLast:
                                FirstToLastMatrix(activationsArguments, uf, matrix);
                                break;
                            case ConfigurationLineLoopDirection.LastToFirst:
                                LastToFirstMatrix(activationsArguments, uf, matrix);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    // Reached only when the loop method returns normally. FirstToLastMatrix
                    // handles SqlErrorException itself, so final results still run after it. The
                    // other three loop methods let exceptions pass, which skips these two calls.
                    Notification.StatusbarClear();
                    FinalResultHandler.ExecuteFinalResult(uf.FinalResults, activationsArguments);
                    break;
                case SAPbouiCOM.BoFormItemTypes.it_GRID:
                    {
                        B1Item item = activationsArguments.CurrentForm.Items[uf.LineItemUid];
                        B1Grid grid = new B1Grid(item.InnerItem, item.InnerForm);

                        switch (uf.Direction)
                        {
                            case ConfigurationLineLoopDirection.FirstToLast:
                                FirstToLastGrid(activationsArguments, uf, grid);
                                break;
                            case ConfigurationLineLoopDirection.LastToFirst:
                                LastToFirstGrid(activationsArguments, uf, grid);
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }
                    }
                    Notification.StatusbarClear();
                    FinalResultHandler.ExecuteFinalResult(uf.FinalResults, activationsArguments);
                    break;
                default:
                    Notification.MessageBox(Translation.LoopOnlySupportItemsOfTypeMatrix + " " + itemCurrentForm.Type);
                    break;
            }
        }

        /// <summary>
        /// Visits matrix rows 1 to VisualRowCount, or one fewer when IgnoreLastLine is set. The row
        /// count is re-read on every pass, so the bound follows rows added or removed by the
        /// actions. sourceRowCounter is the row number handed to the actions and always equals i.
        /// loopUfRowCounter counts only rows that received an action, starting at 1.
        /// </summary>
        private void FirstToLastMatrix(IFunctionActivationArguments activationsArguments, ConfigurationLineLoop uf, B1Matrix matrix)
        {
            List<string> formUidsToUnfreeze = new List<string>();
            int sourceRowCounter = 0;
            int loopUfRowCounter = 0;
            try
            {
                // Example: with 5 visible rows and IgnoreLastLine set, rows 1 to 4 are visited.
                for (int i = 1; i <= GetMatrixRowCount(matrix) + (uf.IgnoreLastLine ? -1 : 0); i++)
                {
                    RemoveWindowsProcesses(i);

                    sourceRowCounter++;
                    int total = GetMatrixRowCount(matrix);
                    NotifyProgress(total, i);
                    B1Form formToUse = GetFormToUse(activationsArguments);
                    if (uf.FreezeDuringLineLoop)
                    {
                        // Runs on every pass, but LineLoopFreeze only freezes forms not yet in the
                        // list, so each form is frozen once.
                        LineLoopFreeze(activationsArguments, formUidsToUnfreeze);
                    }

                    // A skipped row still advances sourceRowCounter but not loopUfRowCounter.
                    if (ShouldSkipDueToTextLineOrSubTotal(uf, matrix, formToUse, sourceRowCounter))
                    {
                        continue;
                    }

                    ConfigurationLineLoopAction lineLoopConfiguration = GetCurrentLineLoopAction(uf, sourceRowCounter, formToUse, activationsArguments);
                    if (lineLoopConfiguration != null)
                    {
                        loopUfRowCounter++;
                        ActionUniversalFunctionHandler.ExecuteUniversalFunctions(activationsArguments, sourceRowCounter, loopUfRowCounter, lineLoopConfiguration, uf);
                        FinalResultHandler.CollectLineResult(lineLoopConfiguration.FinalResult, sourceRowCounter, formToUse, activationsArguments);

                        // Stops after the current row's action and result have been handled.
                        if (lineLoopConfiguration.BreakLoop)
                        {
                            break;
                        }
                    }
                }
            }
            catch (SqlErrorException errorException)
            {
                // An SQL error ends the loop and opens the error form instead of propagating; the
                // finally block still unfreezes the forms.
                SqlErrorForm.OpenForm(errorException);
            }
            finally
            {
                if (uf.FreezeDuringLineLoop)
                {
                    LineLoopUnfreeze(formUidsToUnfreeze);
                }
            }
        }

        /// <summary>
        /// Posts the progress message at a rate that depends on the total. Row 1 always posts, then
        /// every 50th row above 500 rows, every 25th above 200, every 10th above 50, and every row
        /// otherwise. Example: with a total of 300, rows 1, 25, 50 and so on post. With 50 or fewer
        /// rows, row 1 posts twice.
        /// </summary>
        private static void NotifyProgress(int total, int i)
        {
            if (i == 1)
            {
                Notification.StatusbarWarning(string.Format(Translation.ExecutingLineLoopPleaseWait, i, total));
            }

            if (total > 500)
            {
                if (i % 50 == 0)
                {
                    Notification.StatusbarWarning(string.Format(Translation.ExecutingLineLoopPleaseWait, i, total));
                }
            }
            else if (total > 200)
            {
                if (i % 25 == 0)
                {
                    Notification.StatusbarWarning(string.Format(Translation.ExecutingLineLoopPleaseWait, i, total));
                }
            }
            else if (total > 50)
            {
                if (i % 10 == 0)
                {
                    Notification.StatusbarWarning(string.Format(Translation.ExecutingLineLoopPleaseWait, i, total));
                }
            }
            else
            {
                Notification.StatusbarWarning(string.Format(Translation.ExecutingLineLoopPleaseWait, i, total));
            }
        }

        /// <summary>
        /// On every 50th index, and only when the SBO version supports it, asks the application to
        /// remove pending timer window messages. The grid loops pass 0-based rows, so their row 0
        /// also triggers it.
        /// </summary>
        private static void RemoveWindowsProcesses(int i)
        {
            if (i % 50 == 0)
            {
                if (SboVersion.IsApplicationRemoveWindowsMessageSupported())
                {
                    Connection.SboApplication.RemoveWindowsMessage(SAPbouiCOM.BoWindowsMessageType.bo_WM_TIMER, false);
                }
            }
        }

        private static int GetMatrixRowCount(B1Matrix matrix)
        {
            return matrix.VisualRowCount;
        }

        /// <summary>
        /// sourceRowCounter starts one above the first row to visit and is decremented at the top
        /// of each pass, so it always equals i. Example: with 5 rows, it starts at 6 and i runs 5
        /// to 1; with IgnoreLastLine, it starts at 5 and i runs 4 to 1. The start is fixed before
        /// the loop, unlike the re-read bound in FirstToLastMatrix. There is no SqlErrorException
        /// handler here, so SQL errors propagate after unfreezing.
        /// </summary>
        private void LastToFirstMatrix(IFunctionActivationArguments activationsArguments, ConfigurationLineLoop uf, B1Matrix matrix)
        {
            List<string> formUidsToUnfreeze = new List<string>();
            int sourceRowCounter = GetMatrixRowCount(matrix) + (uf.IgnoreLastLine ? 0 : 1);
            int loopUfRowCounter = 0;
            try
            {
                for (int i = sourceRowCounter - 1; i >= 1; i--)
                {
                    RemoveWindowsProcesses(i);

                    sourceRowCounter--;
                    int total = GetMatrixRowCount(matrix);
                    NotifyProgress(total, i);
                    B1Form formToUse = GetFormToUse(activationsArguments);
                    if (uf.FreezeDuringLineLoop)
                    {
                        LineLoopFreeze(activationsArguments, formUidsToUnfreeze);
                    }

                    if (ShouldSkipDueToTextLineOrSubTotal(uf, matrix, formToUse, sourceRowCounter))
                    {
                        continue;
                    }

                    ConfigurationLineLoopAction lineLoopConfiguration = GetCurrentLineLoopAction(uf, sourceRowCounter, formToUse, activationsArguments);
                    if (lineLoopConfiguration != null)
                    {
                        loopUfRowCounter++;
                        ActionUniversalFunctionHandler.ExecuteUniversalFunctions(activationsArguments, sourceRowCounter, loopUfRowCounter, lineLoopConfiguration, uf);
                        FinalResultHandler.CollectLineResult(lineLoopConfiguration.FinalResult, sourceRowCounter, formToUse, activationsArguments);

                        if (lineLoopConfiguration.BreakLoop)
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (uf.FreezeDuringLineLoop)
                {
                    LineLoopUnfreeze(formUidsToUnfreeze);
                }
            }
        }

        /// <summary>
        /// Grid rows are 0-indexed, so both counters start at -1. The first row passed is 0, and
        /// the first action gets loopUfRowCounter 0, unlike the matrix loops which start at 1.
        /// Grids have no text line or subtotal skip, and progress is reported 1-based.
        /// </summary>
        private void FirstToLastGrid(IFunctionActivationArguments activationsArguments, ConfigurationLineLoop uf, B1Grid grid)
        {
            List<string> formUidsToUnfreeze = new List<string>();
            int sourceRowCounter = -1;
            int loopUfRowCounter = -1;
            try
            {
                // lastRow is computed once; with 5 rows the loop visits 0 to 4, or 0 to 3 when
                // IgnoreLastLine is set.
                for (int lastRow = grid.Rows.Count + (uf.IgnoreLastLine ? -2 : -1), row = 0; row <= lastRow; row++)  //0 indexed
                {
                    RemoveWindowsProcesses(row);

                    sourceRowCounter++;
                    int total = grid.Rows.Count;
                    NotifyProgress(total, row + 1);
                    B1Form formToUse = GetFormToUse(activationsArguments);
                    if (uf.FreezeDuringLineLoop)
                    {
                        LineLoopFreeze(activationsArguments, formUidsToUnfreeze);
                    }

                    ConfigurationLineLoopAction lineLoopConfiguration = GetCurrentLineLoopAction(uf, sourceRowCounter, formToUse, activationsArguments);
                    if (lineLoopConfiguration != null)
                    {
                        loopUfRowCounter++;
                        ActionUniversalFunctionHandler.ExecuteUniversalFunctions(activationsArguments, sourceRowCounter, loopUfRowCounter, lineLoopConfiguration, uf);
                        FinalResultHandler.CollectLineResult(lineLoopConfiguration.FinalResult, sourceRowCounter, formToUse, activationsArguments);

                        if (lineLoopConfiguration.BreakLoop)
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (uf.FreezeDuringLineLoop)
                {
                    LineLoopUnfreeze(formUidsToUnfreeze);
                }
            }
        }

        /// <summary>
        /// sourceRowCounter starts at the number of rows to visit and is decremented first, so it
        /// always equals row. Example: with 5 rows, row runs 4 to 0, or 3 to 0 with IgnoreLastLine,
        /// which drops the highest row.
        /// </summary>
        private void LastToFirstGrid(IFunctionActivationArguments activationsArguments, ConfigurationLineLoop uf, B1Grid grid)
        {
            List<string> formUidsToUnfreeze = new List<string>();
            int sourceRowCounter = grid.Rows.Count + (uf.IgnoreLastLine ? -1 : 0);
            int loopUfRowCounter = -1;
            try
            {
                for (int row = sourceRowCounter - 1; row >= 0; row--)  //0 indexed
                {
                    RemoveWindowsProcesses(row);

                    sourceRowCounter--;
                    int total = grid.Rows.Count;
                    NotifyProgress(total, row + 1);
                    B1Form formToUse = GetFormToUse(activationsArguments);
                    if (uf.FreezeDuringLineLoop)
                    {
                        LineLoopFreeze(activationsArguments, formUidsToUnfreeze);
                    }

                    ConfigurationLineLoopAction lineLoopConfiguration = GetCurrentLineLoopAction(uf, sourceRowCounter, formToUse, activationsArguments);
                    if (lineLoopConfiguration != null)
                    {
                        loopUfRowCounter++;
                        ActionUniversalFunctionHandler.ExecuteUniversalFunctions(activationsArguments, sourceRowCounter, loopUfRowCounter, lineLoopConfiguration, uf);
                        FinalResultHandler.CollectLineResult(lineLoopConfiguration.FinalResult, sourceRowCounter, formToUse, activationsArguments);

                        if (lineLoopConfiguration.BreakLoop)
                        {
                            break;
                        }
                    }
                }
            }
            finally
            {
                if (uf.FreezeDuringLineLoop)
                {
                    LineLoopUnfreeze(formUidsToUnfreeze);
                }
            }
        }

        /// <summary>
        /// Unfreezes each recorded form that is still open. An error on one form is swallowed, so
        /// the remaining forms are still unfrozen.
        /// </summary>
        private static void LineLoopUnfreeze(IEnumerable<string> formUidsToUnfreeze)
        {
            foreach (string formUid in formUidsToUnfreeze)
            {
                try
                {
                    if (B1Form.IsFormOpen(formUid, false))
                    {
                        B1Form.GetForm(formUid).UnFreeze();
                    }
                }
                catch
                {
                    //do nothing
                }
            }
        }

        /// <summary>
        /// Freezes the current form and the previous form at most once each. The uid is recorded
        /// before Freeze is called, so the form is unfrozen later even if Freeze throws. Errors are
        /// swallowed, so a failed freeze never stops the loop.
        /// </summary>
        private static void LineLoopFreeze(IFunctionActivationArguments activationsArguments, ICollection<string> formUidsToUnfreeze)
        {
            try
            {
                if (activationsArguments.CurrentForm != null && !formUidsToUnfreeze.Contains(activationsArguments.CurrentForm.UniqueID))
                {
                    formUidsToUnfreeze.Add(activationsArguments.CurrentForm.UniqueID);
                    activationsArguments.CurrentForm.Freeze();
                }
            }
            catch
            {
            }
            
            try
            {
                if (activationsArguments.PreviousForm != null && !formUidsToUnfreeze.Contains(activationsArguments.PreviousForm.UniqueID))
                {
                    formUidsToUnfreeze.Add(activationsArguments.PreviousForm.UniqueID);
                    activationsArguments.PreviousForm.Freeze();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// NoCondition returns the same configured action for every row. SqlCondition evaluates per
        /// row, and a null result makes the caller skip the row without counting it.
        /// </summary>
        private ConfigurationLineLoopAction GetCurrentLineLoopAction(ConfigurationLineLoop uf, int sourceRowCounter, B1Form formToUse, IFunctionActivationArguments activationArguments)
        {
            ConfigurationLineLoopAction loopToUse;

            switch (uf.ConditionType)
            {
                case ConfigurationLineLoopConditionType.NoCondition:
                    loopToUse = uf.NoCondition.LineLoopAction;
                    break;
                case ConfigurationLineLoopConditionType.SqlCondition:
                    loopToUse = GetEntryForSqlCondition(uf.SqlCondition, sourceRowCounter, formToUse, activationArguments);
                    break;
                default:
                    throw new ArgumentException("Unknown LoopCondition Type");
            }
            return loopToUse;
        }

        /// <summary>
        /// A row is skipped only when the option is on, the matrix is item 38 on a sales or
        /// purchase document form, and column 1 is empty for the row.
        /// </summary>
        private static bool ShouldSkipDueToTextLineOrSubTotal(ConfigurationLineLoop uf, B1Matrix matrix, B1Form formToUse, int sourceRowCounter)
        {
            if (uf.IgnoreTextLinesAndSubTotals
                && matrix.UniqueID == "38" //Contents of document
                && (FormType.IsSalesOrPurchaseDocument(formToUse.TypeEx)) //Is Marketing Document
                && matrix.Columns["1"].GetValueAsString(sourceRowCounter) == string.Empty)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Prefers PreviousForm when set, otherwise CurrentForm. The loops use this form for the
        /// skip check, the SQL keyword replacement and the line result collection.
        /// </summary>
        private static B1Form GetFormToUse(IFunctionActivationArguments activationsArguments)
        {
            B1Form formToUse = activationsArguments.CurrentForm;
            if (activationsArguments.PreviousForm != null)
            {
                formToUse = activationsArguments.PreviousForm;
            }
            return formToUse;
        }

        /// <summary>
        /// Fills the SQL's dynamic keywords with data for the given row of the event form and the
        /// form data object key. It then reads a single string value and maps it to an action.
        /// </summary>
        public ConfigurationLineLoopAction GetEntryForSqlCondition(ConfigurationLineLoopSqlCondition sqlCondition, int row, B1Form eventForm, IFunctionActivationArguments activationArguments)
        {
            // This replacement runs outside the try, so its exceptions are not wrapped as
            // SqlErrorException.
            string sql = DynamicItemData.ReplaceDynamicKeywordsWithData(row, eventForm, sqlCondition.Sql, activationArguments.CommonEvent.FormDataObjectKey);

            try
            {
                return sqlCondition.GetActionFromResult(SBO.DataAccess.DataLayer.GetValueAsString(sql));
            }
            catch (Exception e)
            {
                // The wrapped exception carries the function code, the final SQL text and the
                // original cause for the error form.
                throw new SqlErrorException(string.Format("Error during execution of Line Loop SQL in Universal Fucntion: {0}", activationArguments.Code), sql, e);
            }
        }
    }
}
