/*
 * Extends form type 110 with two small buttons that trade height between text box 3 and item 7,
 * and refits both items whenever the form is resized. All behaviour depends on the
 * UseQueryGeneratorEnhancer flag, which both SetupEventFilter and HandleItemEvent check. The
 * buttons are created on form load with the uids held in the Button struct, and later presses are
 * recognised by those same uids. IncreaseDecreaseSize makes the actual change, moving the boundary
 * between the two items by 50 units inside a freeze.
 */
using System;
using System.Windows.Forms;
using SBO.QuariFen;
using SBO.UI;
using SBO.UI.Events;
using Toolbox.Model;
using SAPbouiCOM;
using DialogResult = System.Windows.Forms.DialogResult;

namespace Toolbox.Functions
{
    public class QueryGeneratorEnhancement : IFunction, IFunctionItemEvent
    {
        #region IFunctionItemEvent

        public void HandleItemEvent(B1ItemEvent pVal, B1Form eventForm, AddonData addonData, Config config)
        {
            if (config.Usability.UseQueryGeneratorEnhancer)
            {
                switch (pVal.FormTypeEx)
                {
                    case "110":
                        #region Form Load
                        if (pVal.IsFormLoading())
                        {
                            // The uid BOY_UP_MB carries the "+" caption and BOY_UP_MS the "-"
                            // caption; both buttons appear on pane 1 only.
                            var buttonDown = eventForm.Buttons.AddToPane(1, "BOY_UP_MB", "+", 14, 14);
                            var buttonUp = eventForm.Buttons.AddToPane(1, "BOY_UP_MS", "-", 14, 14);
                            // The "-" button is anchored below item 16 first and the "+" button
                            // below it, so the order of these two calls sets the stacking.
                            buttonUp.PlaceBelow("16");
                            buttonDown.PlaceBelow(buttonUp);
                        }
                        #endregion
                        #region Button Pressed
                        else if (pVal.IsItemPressed(Button.MakeBigger))
                        {
                            // Growing the text box takes 50 from item 7, so it is allowed only
                            // while item 7 is taller than 100. For example, a height of 120
                            // becomes 70, after which further presses do nothing.
                            var popupItem = eventForm.Items["7"];
                            if (popupItem.Height > 100)
                            {
                                IncreaseDecreaseSize(eventForm, 50);
                            }
                        }
                        else if (pVal.IsItemPressed(Button.MakeSmaller))
                        {
                            // The variable holds the MakeBigger button. Shrinking is allowed only
                            // while item 7's top lies more than 50 below that button's bottom
                            // edge. For example, button top 100 and height 14 give a bottom edge
                            // of 114. Item 7 at top 200 then moves to 150, and at 150 the check
                            // 114 < 100 fails.
                            var buttonUp = eventForm.Items[Button.MakeBigger];
                            var popupItem = eventForm.Items["7"];
                            if (buttonUp.Top + buttonUp.Height < popupItem.Top - 50)
                            {
                                IncreaseDecreaseSize(eventForm, -50);
                            }
                        }
                        #endregion
                        #region Paging - Resize the SQL box
                        else if (pVal.EventType == BoEventTypes.et_FORM_RESIZE && pVal.ActionSuccess)
                        {
                            try
                            {
                                eventForm.Freeze();

                                #region Reset size of the SQL
                                var textBox = eventForm.EditTexts["3"];
                                // The SQL text is captured before any geometry changes so that it
                                // can be written back afterwards.
                                var currentValue = textBox.ValueAsString;

                                var popupItem = eventForm.Items["7"];
                                // On pane 1, item 7 is also moved to 10 units below the text box;
                                // on other panes its top is kept. In both cases its height
                                // stretches down to 20 above item 1, and both widths follow the
                                // form: a 600-wide form gives the text box 555 and item 7 570.
                                if (eventForm.PaneLevel == 1)
                                {
                                    popupItem.Top = textBox.Top + textBox.Height + 10;
                                    popupItem.Height = eventForm.Items["1"].Top - popupItem.Top - 20;
                                    textBox.Width = eventForm.Width - 45;
                                    popupItem.Width = eventForm.Width - 30;
                                }
                                else
                                {
                                    popupItem.Height = eventForm.Items["1"].Top - popupItem.Top - 20;
                                    textBox.Width = eventForm.Width - 45;
                                    popupItem.Width = eventForm.Width - 30;
                                }

                                // Writing back is skipped when the box is disabled or hidden.
                                // Otherwise the saved text is assigned up to three times, with 10
                                // ms pauses between attempts. Only if the third attempt also fails
                                // is the user offered to copy the SQL to the Windows clipboard
                                // instead.
                                if (textBox.Enabled && textBox.Visible)
                                {
                                    try
                                    {
                                        textBox.ValueAsString = currentValue;
                                    }
                                    catch
                                    {
                                        try
                                        {
                                            System.Threading.Thread.Sleep(10);
                                            textBox.ValueAsString = currentValue;
                                        }
                                        catch (Exception)
                                        {
                                            System.Threading.Thread.Sleep(10);
                                            try
                                            {
                                                textBox.ValueAsString = currentValue;
                                            }
                                            catch
                                            {
                                                DialogResult dialogResult = MessageBox.Show("Error setting SQL in field back after resize. Send data to the Windows clipboard instead to save the SQL? (Get it afterward by pressing CTRL + V)", "Error", MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                                                    MessageBoxDefaultButton.Button1);
                                                if (dialogResult == DialogResult.Yes)
                                                {
                                                    Clipboard.SetText(currentValue);
                                                }
                                            }
                                        }
                                    }
                                }
                                #endregion
                            }
                            finally
                            {
                                eventForm.UnFreeze();
                            }
                        }
                        #endregion
                        break;
                }
            }
        }

        /// <summary>
        /// A positive value grows text box 3 and shrinks item 7 by the same amount while pushing
        /// its top down, so item 7's bottom edge stays put. For example, top 200 and height 150
        /// become top 250 and height 100, with the bottom still at 350. A negative value does the
        /// reverse. The callers enforce the limits; this method checks none.
        /// </summary>
        private static void IncreaseDecreaseSize(B1Form eventForm, Int32 increaseInHeight)
        {
            try
            {
                eventForm.Freeze();
                var textBox = eventForm.Items["3"];
                var popupItem = eventForm.Items["7"];
                textBox.Height += increaseInHeight;
                popupItem.Height -= increaseInHeight;
                popupItem.Top += increaseInHeight;
            }
            finally
            {
                eventForm.UnFreeze();
            }
        }

        #endregion

        #region IFunction

        /// <summary>
        /// Subscribes form 110 to exactly the three event types HandleItemEvent reacts to, and only
        /// while the flag is on.
        /// </summary>
        public void SetupEventFilter(AddonEventFilter eventFilter, Config config)
        {
            if (config.Usability.UseQueryGeneratorEnhancer)
            {
                eventFilter.Add(BoEventTypes.et_ITEM_PRESSED, "110");
                eventFilter.Add(BoEventTypes.et_FORM_LOAD, "110");
                eventFilter.Add(BoEventTypes.et_FORM_RESIZE, "110");
            }
        }

        #endregion

        #region Structures

        /// <summary>
        /// These values must match the uids passed to AddToPane, since presses are identified by
        /// them and MakeBigger is also looked up as a form item.
        /// </summary>
        private struct Button
        {
            public const String MakeBigger = "BOY_UP_MB";
            public const String MakeSmaller = "BOY_UP_MS";
        }

        #endregion
    }
}
