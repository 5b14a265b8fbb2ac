/*
 * Builds and runs a settings form whose controls are bound to fields of the @BOY_38_CONFIG table
 * and spread over four folder panes: task defaults, billing, registration and permissions. A menu
 * click whose id equals the form type calls OpenForm, which gets the form from DesignForm (loaded
 * by type, or built and saved), fills every combo box with values fetched at that moment, hides
 * profit center rows of inactive dimensions, queries the table and opens the task pane. EventItem
 * then switches panes, copies choose-from-list picks into their edits, and on OK in update mode
 * hands the current record to ConfigurationController.
 */
using System;
using System.Collections.Generic;
using B1TimeTask.Control;
using B1TimeTask.LRF;
using SBO.QuariFen;
using SBO.QuariFen.LRF;
using SBO.Businesslogic;
using SBO.Enviroment;
using SBO.UI;
using SBO.UI.Collections;
using SBO.UI.Events;
using SBO.UI.FormItems;

namespace B1TimeTask.View
{
    /// <summary>
    /// Both overridden handlers call the base handler first and then act only on this form's own
    /// menu id or form type; the class keeps no state, only constants.
    /// </summary>
    public class ConfigurationForm : ModuleFormAdapter
    {
        /// <summary>
        /// Serves both as the form type when loading or creating the form and as the menu UID that
        /// EventMenu reacts to, so the menu entry must use this same string.
        /// </summary>
        public const string FormType = "BOY_38_CONFIG";

        /// <summary>
        /// The one data source behind every bound control; DesignForm registers it, OpenForm
        /// queries it and EventItem reads its current record on save.
        /// </summary>
        private const string ConfigurationTable = "@BOY_38_CONFIG";

        /// <summary>
        /// Object type codes passed to ChooseFromLists.Add to choose which kind of record each list
        /// offers.
        /// </summary>
        private struct B1ObjectType
        {
            public const string ProfitCenter = "62";
            public const string Project = "63";
            public const string Item = "4";
        }

        /// <summary>
        /// Pane numbers. Each folder uid is Folder.Prefix, an underscore and one of these numbers,
        /// and EventItem sets PaneLevel to the same number, so the folder uid and the pane of its
        /// controls stay matched only while both use these values.
        /// </summary>
        private struct Panelevel
        {
            public const int Task = 1;
            public const int Billing = 2;
            public const int Registration = 3;
            public const int Permissions = 4;
        }

        /// <summary>
        /// Shared start of every folder uid; the task folder's uid is "BOY_21" + "_" + 1, giving
        /// "BOY_21_1".
        /// </summary>
        private struct Folder
        {
            public const string Prefix = "BOY_21";
        }

        /// <summary>
        /// Edit text uids grouped by pane. Each one is used three times: when the edit is created
        /// in DesignForm, in the matching EventItem branch and, for the profit centers, when
        /// OpenForm hides an inactive dimension.
        /// </summary>
        private struct Edittext
        {
            public struct Task
            {
                public const string DefaultTransportationUnitRegItem = "BOY_16";
                public const string DefaultTransportationTimeRegItem = "BOY_17";
                public const string DefaultProfitCenter1 = "BOY_18";
                public const string DefaultProfitCenter2 = "BOY_46";
                public const string DefaultProfitCenter3 = "BOY_47";
                public const string DefaultProfitCenter4 = "BOY_48";
                public const string DefaultProfitCenter5 = "BOY_49";
                public const string DefaultProject = "BOY_19";
                public const string DefaultTimeItem = "BOY_20";
            }
            public struct Permissions
            {
                public const string Managers = "BOY_51";
            }
        }

        /// <summary>
        /// Choose-from-list uids; each is registered in DesignForm, attached to its edit with
        /// SetChooseFromList and tested together with that edit's uid in EventItem, so all three
        /// places must name the same constant.
        /// </summary>
        private struct ChooseFromList
        {
            public struct Task
            {
                public const string DefaultTransportationUnitRegItem = "BOY_30";
                public const string DefaultTransportationTimeRegItem = "BOY_31";
                public const string DefaultProfitCenter1 = "BOY_32";
                public const string DefaultProfitCenter2 = "BOY_42";
                public const string DefaultProfitCenter3 = "BOY_43";
                public const string DefaultProfitCenter4 = "BOY_44";
                public const string DefaultProfitCenter5 = "BOY_45";
                public const string DefaultProject = "BOY_33";
                public const string DefaultTimeItem = "BOY_34";
            }
        }

        /// <summary>
        /// Linked button uids, one per item-code edit, created in DesignForm with lf_Items as the
        /// linked object.
        /// </summary>
        private struct LinkedButton
        {
            public struct Task
            {
                public const string DefaultTransportationUnitRegItem = "BOY_35";
                public const string DefaultTransportationTimeRegItem = "BOY_36";
                public const string DefaultTimeItem = "BOY_37";
            }
        }

        /// <summary>
        /// Combo box uids. Their valid values are not stored in the design but set on every
        /// OpenForm call.
        /// </summary>
        private struct Combobox
        {
            public struct Task
            {
                public const string DefaultTransportationUnitReg = "BOY_22";
                public const string DefaultTransportationTimeReg = "BOY_23";
                public const string DefaultBillingFormat = "BOY_24";
                public const string DefaultConnectionType = "BOY_25";
                public const string DefaultTaskStatusForHourlyRate = "BOY_26";
                public const string DefaultTaskStatusFixedPrice = "BOY_27";
                public const string DefaultTaskStatusNotBillable = "BOY_28";
                public const string DefaultTaskType = "BOY_29";
            }
            public struct Billing
            {
                public const string DefaultBillingTargetType = "BOY_4";
            }
        }

        /// <summary>
        /// Check box uids; each is bound to a table field, so their values reach the Configuration
        /// model only through the data source when the form is saved.
        /// </summary>
        private struct CheckBox
        {
            public struct Registration
            {
                public const string AutomaticApproval = "BOY_3";
            }

            public struct Billing
            {
                public const string DefaultBillingCreateAsDraft = "BOY_2";
            }
            public struct Permissions
            {
                public const string OwnerCanSeeAllRegistrationsForTask = "BOY_53";
            }
        }

        /// <summary>
        /// Label uids. The five profit center labels are moved off the form together with their
        /// edits in OpenForm when that dimension is inactive.
        /// </summary>
        private struct StaticText
        {
            public struct Task
            {
                public const string DefaultTransportationUnitReg = "BOY_5";
                public const string DefaultTransportationTimeReg = "BOY_6";
                public const string DefaultBillingFormat = "BOY_7";
                public const string DefaultConnectionType = "BOY_8";
                public const string DefaultTaskStatusForHourlyRate = "BOY_9";
                public const string DefaultTaskStatusFixedPrice = "BOY_10";
                public const string DefaultTaskStatusNotBillable = "BOY_11";
                public const string DefaultProfitCenter1 = "BOY_12";
                public const string DefaultProfitCenter2 = "BOY_38";
                public const string DefaultProfitCenter3 = "BOY_39";
                public const string DefaultProfitCenter4 = "BOY_40";
                public const string DefaultProfitCenter5 = "BOY_41";
                public const string DefaultProject = "BOY_13";
                public const string DefaultTimeItem = "BOY_14";
                public const string DefaultTaskType = "BOY_15";
            }
            public struct Billing
            {
                public const string DefaultBillingTargetType = "BOY_1";
            }

            public struct Permissions
            {
                public const string Managers = "BOY_50";
            }
        }

        /// <summary>
        /// The "..": button beside the managers edit; EventItem opens the shared user selection
        /// when it is pressed.
        /// </summary>
        private struct Button
        {
            public struct Permissions
            {
                public const string Managers = "BOY_52";
            }
        }

        /// <summary>
        /// Only passes the add-on data to the adapter; every method below works on the form it is
        /// given or creates.
        /// </summary>
        public ConfigurationForm(AddonData addonData)
            : base(addonData)
        {
        }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // The base handler runs first for every menu event, whether or not it belongs to this
            // form.
            base.EventMenu(pVal, eventForm);

            // Handle the menu event (click on menu item)
            switch (pVal.MenuUID)
            {
                case FormType:
                    // Menu events arrive once before and once after the action; opening only when
                    // BeforeAction is false makes one click open the form once.
                    if (!pVal.BeforeAction)
                    {
                        OpenForm();
                    }
                    break;
            }
        }
        public override void EventItem(B1ItemEvent pVal, B1Form eventForm)
        {
            // The base handler runs first; everything below reacts only to events of this form
            // type.
            base.EventItem(pVal, eventForm);

            // Check which form the event belongs to
            if (pVal.FormTypeEx == FormType)
            {
                // OK (save) button
                if (pVal.IsItemPressed("1", SAPbouiCOM.BoFormMode.fm_UPDATE_MODE))
                {
                    // Saving runs only when item "1" is pressed while the form is in update mode;
                    // the choose-from-list branches call SwitchToUpdate, so picking a value puts
                    // the form into that mode. The bound data source's current record is turned
                    // into a Configuration model here.
                    Model.Configuration configuration = B1DBDatasource.ObjectGenerator<Model.Configuration>.GetCurrentRecord(eventForm);
                    // The model is handed on as read; no check is made on this form before the
                    // controller gets it.
                    ConfigurationController.UpdateConfiguration(configuration);
                }
                else if (pVal.IsItemPressed(Folder.Prefix + "_" + Panelevel.Task))
                {
                    // The folder uid is built the same way as in OpenForm, e.g. "BOY_21_1" here,
                    // and the pane number set matches that uid's suffix. The chain is else-if, so
                    // the first true test wins and later branches are skipped for that event.
                    eventForm.PaneLevel = Panelevel.Task;
                }
                else if (pVal.IsItemPressed(Folder.Prefix + "_" + Panelevel.Permissions))
                {
                    eventForm.PaneLevel = Panelevel.Permissions;
                }
                else if (pVal.IsItemPressed(Folder.Prefix + "_" + Panelevel.Billing))
                {
                    eventForm.PaneLevel = Panelevel.Billing;
                }
                else if (pVal.IsItemPressed(Folder.Prefix + "_" + Panelevel.Registration))
                {
                    eventForm.PaneLevel = Panelevel.Registration;
                }

                    // Choose From List values
                else if (pVal.IsChooseFromList(Edittext.Task.DefaultProfitCenter1, ChooseFromList.Task.DefaultProfitCenter1))
                {
                    // IsChooseFromList tests both the edit uid and the list uid, so a pick is
                    // copied only into the edit that list is attached to. All five profit center
                    // branches share ChooseProfitCenter and differ only in those two ids.
                    ChooseProfitCenter(pVal, eventForm, Edittext.Task.DefaultProfitCenter1);
                }
                else if (pVal.IsChooseFromList(Edittext.Task.DefaultProfitCenter2, ChooseFromList.Task.DefaultProfitCenter2))
                {
                    ChooseProfitCenter(pVal, eventForm, Edittext.Task.DefaultProfitCenter2);
                }
                else if (pVal.IsChooseFromList(Edittext.Task.DefaultProfitCenter3, ChooseFromList.Task.DefaultProfitCenter3))
                {
                    ChooseProfitCenter(pVal, eventForm, Edittext.Task.DefaultProfitCenter3);
                }
                else if (pVal.IsChooseFromList(Edittext.Task.DefaultProfitCenter4, ChooseFromList.Task.DefaultProfitCenter4))
                {
                    ChooseProfitCenter(pVal, eventForm, Edittext.Task.DefaultProfitCenter4);
                }
                else if (pVal.IsChooseFromList(Edittext.Task.DefaultProfitCenter5, ChooseFromList.Task.DefaultProfitCenter5))
                {
                    ChooseProfitCenter(pVal, eventForm, Edittext.Task.DefaultProfitCenter5);
                }
                else if (pVal.IsChooseFromList(Edittext.Task.DefaultProject, ChooseFromList.Task.DefaultProject))
                {
                    // PrjCode is the same alias given to this edit's SetChooseFromList in
                    // DesignForm; if the two differ, the value read back here would not be the
                    // chosen project.
                    eventForm.EditTexts[Edittext.Task.DefaultProject].SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("PrjCode"));
                    // Switching to update mode after the copy is what lets the OK branch above
                    // save the new value.
                    eventForm.SwitchToUpdate();
                }

                else if (pVal.IsChooseFromList(Edittext.Task.DefaultTimeItem, ChooseFromList.Task.DefaultTimeItem))
                {
                    // The time item and both transport item lists all return ItemCode, matching
                    // the alias set on each edit in DesignForm.
                    eventForm.EditTexts[Edittext.Task.DefaultTimeItem].SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("ItemCode"));
                    eventForm.SwitchToUpdate();
                }
                else if (pVal.IsChooseFromList(Edittext.Task.DefaultTransportationTimeRegItem, ChooseFromList.Task.DefaultTransportationTimeRegItem))
                {
                    // Same pattern for the transport time item: copy the picked ItemCode into the
                    // bound value, then switch to update mode.
                    eventForm.EditTexts[Edittext.Task.DefaultTransportationTimeRegItem].SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("ItemCode"));
                    eventForm.SwitchToUpdate();
                }
                else if (pVal.IsChooseFromList(Edittext.Task.DefaultTransportationUnitRegItem, ChooseFromList.Task.DefaultTransportationUnitRegItem))
                {
                    // Same pattern for the transport unit item edit.
                    eventForm.EditTexts[Edittext.Task.DefaultTransportationUnitRegItem].SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("ItemCode"));
                    eventForm.SwitchToUpdate();
                }
                else if (pVal.IsItemPressed(Button.Permissions.Managers))
                {
                    // Passes this form, the item type of the target control and the managers edit
                    // uid as the target of the selection.
                    Shared.SelectUsers.OpenForm(eventForm, SAPbouiCOM.BoFormItemTypes.it_EDIT, Edittext.Permissions.Managers);
                }

            }
        }

        /// <summary>
        /// Copies the picked OcrCode into the given edit's data source value and switches the form
        /// to update mode, the same two steps the other list branches do inline.
        /// </summary>
        private static void ChooseProfitCenter(B1ItemEvent pVal, B1Form eventForm, string defaultProfitCenterEditUid)
        {
            eventForm.EditTexts[defaultProfitCenterEditUid].SetDatasourceValue(pVal.SelectedObjects.GetValueAsString("OcrCode"));
            eventForm.SwitchToUpdate();
        }

        /// <summary>
        /// Builds the filter for a profit center list: DimCode equal to the given code and Active
        /// equal to "Y". For "2" the list offers only active centers of dimension 2. Used only when
        /// SboVersion reports support for multiple costing codes.
        /// </summary>
        private static B1Conditions ActiveDimensionConditions(string dimensionCode)
        {
            ConditionPairs conditionPairs = new ConditionPairs();
            conditionPairs.Add("DimCode", dimensionCode);
            conditionPairs.Add("Active", "Y");
            return new B1Conditions(conditionPairs, true);
        }

        /// <summary>
        /// Runs on every menu click. The design may come from GetFromXml or be built fresh, but the
        /// valid values below are set after DesignForm each time, so statuses, task types and
        /// connected objects are read anew on every open.
        /// </summary>
        static void OpenForm()
        {
            ConfigurationController.GetConfiguration();

            B1Form form = DesignForm();
            try
            {
                // Freezing before the many item changes, with UnFreeze in finally, keeps the form
                // from being left frozen if a lookup or assignment below throws.
                form.Freeze();
                form.AddEnviromentInformationToTitle();


                B1ComboBox billingTargetType = form.ComboBoxes[Combobox.Billing.DefaultBillingTargetType];
                // The keys "15" and "13" are the values stored in U_BOY_DEFBILTYPE; the translated
                // texts are only their descriptions.
                Dictionary<string, string> billingTargetTypeValidValues = new Dictionary<string, string>
                    {
                        { "15", SboTranslation.Delivery },
                        { "13", SboTranslation.Invoice }
                    };
                billingTargetType.SetValidValues(billingTargetTypeValidValues);
                billingTargetType.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;


                // Keys are the enum members' integer values as strings, so the table field stores
                // the number; Undefined has an empty description and shows as a blank choice.
                // Renumbering the enum changes what values already stored mean.
                Dictionary<string, string> billingFormatValidValues = new Dictionary<string, string>
                    {
                        { Convert.ToInt32(Model.BillingFormatType.Undefined).ToString(), string.Empty },
                        { Convert.ToInt32(Model.BillingFormatType.Summarized).ToString(), Translation.Summarized },
                        { Convert.ToInt32(Model.BillingFormatType.Specification).ToString(), Translation.Specification }
                    };
                B1ComboBox billingFormat = form.ComboBoxes[Combobox.Task.DefaultBillingFormat];
                billingFormat.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                billingFormat.SetValidValues(billingFormatValidValues);


                Dictionary<string, string> connectedObjectValidValues = ConnectedObjectController.GetConnectedObjectsAsValidValues();
                // An empty key with an empty description is put first, so the connection type can
                // be left blank.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref connectedObjectValidValues);
                B1ComboBox connectedToObject = form.ComboBoxes[Combobox.Task.DefaultConnectionType];
                connectedToObject.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                connectedToObject.SetValidValues(connectedObjectValidValues);


                // One dictionary feeds all three status combos, so they always offer the same
                // statuses; unlike connection type and task type, no blank entry is added, so
                // these combos offer no empty choice.
                Dictionary<string, string> taskStatusValidValues = TaskStatusController.GetTaskStatusesAsValidValues();
                B1ComboBox defaultTaskStatusForHourlyRate = form.ComboBoxes[Combobox.Task.DefaultTaskStatusForHourlyRate];
                defaultTaskStatusForHourlyRate.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                defaultTaskStatusForHourlyRate.SetValidValues(taskStatusValidValues);
                B1ComboBox defaultTaskStatusFixedPrice = form.ComboBoxes[Combobox.Task.DefaultTaskStatusFixedPrice];
                defaultTaskStatusFixedPrice.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                defaultTaskStatusFixedPrice.SetValidValues(taskStatusValidValues);
                B1ComboBox defaultTaskStatusNotBillable = form.ComboBoxes[Combobox.Task.DefaultTaskStatusNotBillable];
                defaultTaskStatusNotBillable.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                defaultTaskStatusNotBillable.SetValidValues(taskStatusValidValues);


                Dictionary<string, string> taskTypeValidValues = TaskTypeController.GetTaskTypesAsValidValues();
                // Task types get the same leading blank entry as connected objects.
                ValidValuesHelper.AddFixedValidValueInFront(new KeyValuePair<string, string>(string.Empty, string.Empty), ref taskTypeValidValues);
                B1ComboBox defaultTaskType = form.ComboBoxes[Combobox.Task.DefaultTaskType];
                defaultTaskType.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                defaultTaskType.SetValidValues(taskTypeValidValues);


                // Transport options are used as returned, with no blank entry added.
                Dictionary<string, string> transportationRegistrationOptionsAsValidValues = TransportRegistrationController.GetTransportRegistrationOptionsAsValidValues();
                B1ComboBox transportationUnitReg = form.ComboBoxes[Combobox.Task.DefaultTransportationUnitReg];
                transportationUnitReg.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                transportationUnitReg.SetValidValues(transportationRegistrationOptionsAsValidValues);


                Dictionary<string, string> transportTimeRegistrationOptionsAsValidValues = TransportTimeRegistrationController.GetTransportTimeRegistrationOptionsAsValidValues();
                B1ComboBox transportationTimeReg = form.ComboBoxes[Combobox.Task.DefaultTransportationTimeReg];
                transportationTimeReg.ExpandType = SAPbouiCOM.BoExpandType.et_ValueDescription;
                transportationTimeReg.SetValidValues(transportTimeRegistrationOptionsAsValidValues);


                // Rows are hidden only when multi-dimension cost accounting is on; otherwise all
                // five profit center rows stay in place. Each inactive dimension moves its label
                // and edit to Top = -200, above the visible area, so both items still exist and
                // their uids stay valid for EventItem and the tab order.
                if (CostAccountingHelper.IsMultiDimensionCostAccountingEnabled())
                {
                    if (!CostAccountingHelper.Dimension1().Active)
                    {
                        form.StaticTexts[StaticText.Task.DefaultProfitCenter1].Top = -200;
                        form.EditTexts[Edittext.Task.DefaultProfitCenter1].Top = -200;
                    }
                    if (!CostAccountingHelper.Dimension2().Active)
                    {
                        form.StaticTexts[StaticText.Task.DefaultProfitCenter2].Top = -200;
                        form.EditTexts[Edittext.Task.DefaultProfitCenter2].Top = -200;
                    }
                    if (!CostAccountingHelper.Dimension3().Active)
                    {
                        form.StaticTexts[StaticText.Task.DefaultProfitCenter3].Top = -200;
                        form.EditTexts[Edittext.Task.DefaultProfitCenter3].Top = -200;
                    }
                    if (!CostAccountingHelper.Dimension4().Active)
                    {
                        form.StaticTexts[StaticText.Task.DefaultProfitCenter4].Top = -200;
                        form.EditTexts[Edittext.Task.DefaultProfitCenter4].Top = -200;
                    }
                    if (!CostAccountingHelper.Dimension5().Active)
                    {
                        form.StaticTexts[StaticText.Task.DefaultProfitCenter5].Top = -200;
                        form.EditTexts[Edittext.Task.DefaultProfitCenter5].Top = -200;
                    }

                }


                // Query fills the data source that every bound control shows; clicking the task
                // folder afterwards makes the form open on the task pane.
                form.DBDatasources[ConfigurationTable].Query();
                ((B1Item)form.Folders[Folder.Prefix + "_" + Panelevel.Task]).Click();
            }
            finally
            {
                // Runs even when filling the form throws, so the form is never left frozen.
                form.UnFreeze();
            }
        }
        /// <summary>
        /// Returns the form for FormType. All the design below runs only when GetFromXml returns
        /// null; otherwise the loaded form is returned as it is, so layout changes made here show
        /// only on a form built from scratch.
        /// </summary>
        static B1Form DesignForm()
        {
            B1Form form = B1Form.GetFromXml(FormType);

            if (form == null)
            {
                // A floating form 520 wide and 400 high.
                form = new B1Form(SboTranslation.Configuration, FormType, SAPbouiCOM.BoFormBorderStyle.fbs_Floating, 520, 400, true);
                // The data source is added before any item below binds to ConfigurationTable
                // fields.
                form.DBDatasources.Add(ConfigurationTable);

                if (SboVersion.IsMultipleCostingCodesSupported())
                {
                    // With multiple costing code support, each list is narrowed to its own
                    // dimension, "1" to "5" in the same order as the edits, and to active centers
                    // only.
                    form.ChooseFromLists.Add(ChooseFromList.Task.DefaultProfitCenter1, B1ObjectType.ProfitCenter, false, ActiveDimensionConditions("1"));
                    form.ChooseFromLists.Add(ChooseFromList.Task.DefaultProfitCenter2, B1ObjectType.ProfitCenter, false, ActiveDimensionConditions("2"));
                    form.ChooseFromLists.Add(ChooseFromList.Task.DefaultProfitCenter3, B1ObjectType.ProfitCenter, false, ActiveDimensionConditions("3"));
                    form.ChooseFromLists.Add(ChooseFromList.Task.DefaultProfitCenter4, B1ObjectType.ProfitCenter, false, ActiveDimensionConditions("4"));
                    form.ChooseFromLists.Add(ChooseFromList.Task.DefaultProfitCenter5, B1ObjectType.ProfitCenter, false, ActiveDimensionConditions("5"));
                }
                else
                {
                    // Without that support, the five lists get no condition and all offer the same
                    // profit centers.
                    form.ChooseFromLists.Add(ChooseFromList.Task.DefaultProfitCenter1, B1ObjectType.ProfitCenter, false);
                    form.ChooseFromLists.Add(ChooseFromList.Task.DefaultProfitCenter2, B1ObjectType.ProfitCenter, false);
                    form.ChooseFromLists.Add(ChooseFromList.Task.DefaultProfitCenter3, B1ObjectType.ProfitCenter, false);
                    form.ChooseFromLists.Add(ChooseFromList.Task.DefaultProfitCenter4, B1ObjectType.ProfitCenter, false);
                    form.ChooseFromLists.Add(ChooseFromList.Task.DefaultProfitCenter5, B1ObjectType.ProfitCenter, false);
                }

                // The project list gets no extra arguments; the three item lists share the
                // ItemsSales condition.
                form.ChooseFromLists.Add(ChooseFromList.Task.DefaultProject, B1ObjectType.Project);
                form.ChooseFromLists.Add(ChooseFromList.Task.DefaultTimeItem, B1ObjectType.Item, false, B1Conditions.CommonConditions.ItemsSales);
                form.ChooseFromLists.Add(ChooseFromList.Task.DefaultTransportationTimeRegItem, B1ObjectType.Item, false, B1Conditions.CommonConditions.ItemsSales);
                form.ChooseFromLists.Add(ChooseFromList.Task.DefaultTransportationUnitRegItem, B1ObjectType.Item, false, B1Conditions.CommonConditions.ItemsSales);

                // Keyed by the same pane numbers that OpenForm and EventItem append to
                // Folder.Prefix to find each folder.
                Dictionary<int, string> folders = new Dictionary<int, string>
                                                      {
                                                          {Panelevel.Task, Translation.Task},
                                                          {Panelevel.Registration, Translation.TimeRegistration},
                                                          {Panelevel.Billing, Translation.Billing},
                                                          {Panelevel.Permissions, Translation.Permissions}
                                                      };
                form.Folders.AddRangeEx(Folder.Prefix, folders, 480, 310, 5, 5);


                // BILLING
                B1StaticText defaultBillingTargetType = form.StaticTexts.AddToPane(Panelevel.Billing, StaticText.Billing.DefaultBillingTargetType, Translation.DefaultBillingTargetType, 200);
                // Each bound control names ConfigurationTable and a U_ field, which is what
                // reaches the Configuration model on save.
                B1CheckBox defaultBillingCreateAsDraft = form.CheckBoxes.AddToPane(Panelevel.Billing, CheckBox.Billing.DefaultBillingCreateAsDraft, Translation.DefaultBillingCreateAsDraft, ConfigurationTable, "U_BOY_DEFBILASD", 250);
                B1ComboBox defaultBillingType = form.ComboBoxes.AddToPane(Panelevel.Billing, Combobox.Billing.DefaultBillingTargetType, true, ConfigurationTable, "U_BOY_DEFBILTYPE");
                // The label is placed at 10,30 first, and the combo and check box are placed
                // relative to it, so the label's position decides the group's.
                defaultBillingTargetType.Move(10, 30);
                defaultBillingType.PlaceRightTo(defaultBillingTargetType);
                defaultBillingCreateAsDraft.PlaceBelow(defaultBillingType);


                // REGISTRATION
                B1CheckBox automaticApproval = form.CheckBoxes.AddToPane(Panelevel.Registration, CheckBox.Registration.AutomaticApproval, Translation.AutomaticApproval, ConfigurationTable, "U_BOY_AAPPROVE", 250);
                // The registration pane holds only this check box, bound to U_BOY_AAPPROVE.
                automaticApproval.Move(10, 30);


                // TASK
                B1StaticText defaultBillingFormat = form.StaticTexts.AddToPane(Panelevel.Task, StaticText.Task.DefaultBillingFormat, Translation.DefaultBillingFormat, 200);
                // Labels are created 200 wide and their edits and combos 150; the two transport
                // item edits get no width and are placed beside their combos later.
                B1StaticText defaultConnectionType = form.StaticTexts.AddToPane(Panelevel.Task, StaticText.Task.DefaultConnectionType, Translation.DefaultConnectionType, 200);
                B1StaticText defaultProfitCenter1 = form.StaticTexts.AddToPane(Panelevel.Task, StaticText.Task.DefaultProfitCenter1, Translation.DefaultProfitCenter + " 1", 200);
                B1StaticText defaultProfitCenter2 = form.StaticTexts.AddToPane(Panelevel.Task, StaticText.Task.DefaultProfitCenter2, Translation.DefaultProfitCenter + " 2", 200);
                B1StaticText defaultProfitCenter3 = form.StaticTexts.AddToPane(Panelevel.Task, StaticText.Task.DefaultProfitCenter3, Translation.DefaultProfitCenter + " 3", 200);
                B1StaticText defaultProfitCenter4 = form.StaticTexts.AddToPane(Panelevel.Task, StaticText.Task.DefaultProfitCenter4, Translation.DefaultProfitCenter + " 4", 200);
                B1StaticText defaultProfitCenter5 = form.StaticTexts.AddToPane(Panelevel.Task, StaticText.Task.DefaultProfitCenter5, Translation.DefaultProfitCenter + " 5", 200);
                B1StaticText defaultProject = form.StaticTexts.AddToPane(Panelevel.Task, StaticText.Task.DefaultProject, Translation.DefaultProject, 200);
                B1StaticText defaultTaskStatusForHourlyRate = form.StaticTexts.AddToPane(Panelevel.Task, StaticText.Task.DefaultTaskStatusForHourlyRate, Translation.DefaultTaskStatusForHourlyRate, 200);
                B1StaticText defaultTaskStatusFixedPrice = form.StaticTexts.AddToPane(Panelevel.Task, StaticText.Task.DefaultTaskStatusFixedPrice, Translation.DefaultTaskStatusForFixedPrice, 200);
                B1StaticText defaultTaskStatusNotBillable = form.StaticTexts.AddToPane(Panelevel.Task, StaticText.Task.DefaultTaskStatusNotBillable, Translation.DefaultTaskStatusForNotBillable, 200);
                B1StaticText defaultTaskType = form.StaticTexts.AddToPane(Panelevel.Task, StaticText.Task.DefaultTaskType, Translation.DefaultTaskType, 200);
                B1StaticText defaultTimeItem = form.StaticTexts.AddToPane(Panelevel.Task, StaticText.Task.DefaultTimeItem, Translation.DefaultTimeItem, 200);
                B1StaticText defaultTransportationTimeReg = form.StaticTexts.AddToPane(Panelevel.Task, StaticText.Task.DefaultTransportationTimeReg, Translation.DefaultTransportationTimeReg, 200);
                B1StaticText defaultTransportationUnitReg = form.StaticTexts.AddToPane(Panelevel.Task, StaticText.Task.DefaultTransportationUnitReg, Translation.DefaultTransportationUnitReg, 200);

                // Profit center 1 is bound to U_BOY_PC and the others to U_BOY_PC2 to U_BOY_PC5;
                // each edit gets the list of the same number with alias OcrCode, the column
                // ChooseProfitCenter reads back.
                B1EditText defaultProfitCenter1Setting = form.EditTexts.AddToPane(Panelevel.Task, Edittext.Task.DefaultProfitCenter1, Translation.DefaultProfitCenter + " 1", ConfigurationTable, "U_BOY_PC", 150);
                defaultProfitCenter1Setting.SetChooseFromList(ChooseFromList.Task.DefaultProfitCenter1, "OcrCode");
                B1EditText defaultProfitCenter2Setting = form.EditTexts.AddToPane(Panelevel.Task, Edittext.Task.DefaultProfitCenter2, Translation.DefaultProfitCenter + " 2", ConfigurationTable, "U_BOY_PC2", 150);
                defaultProfitCenter2Setting.SetChooseFromList(ChooseFromList.Task.DefaultProfitCenter2, "OcrCode");
                B1EditText defaultProfitCenter3Setting = form.EditTexts.AddToPane(Panelevel.Task, Edittext.Task.DefaultProfitCenter3, Translation.DefaultProfitCenter + " 3", ConfigurationTable, "U_BOY_PC3", 150);
                defaultProfitCenter3Setting.SetChooseFromList(ChooseFromList.Task.DefaultProfitCenter3, "OcrCode");
                B1EditText defaultProfitCenter4Setting = form.EditTexts.AddToPane(Panelevel.Task, Edittext.Task.DefaultProfitCenter4, Translation.DefaultProfitCenter + " 4", ConfigurationTable, "U_BOY_PC4", 150);
                defaultProfitCenter4Setting.SetChooseFromList(ChooseFromList.Task.DefaultProfitCenter4, "OcrCode");
                B1EditText defaultProfitCenter5Setting = form.EditTexts.AddToPane(Panelevel.Task, Edittext.Task.DefaultProfitCenter5, Translation.DefaultProfitCenter + " 5", ConfigurationTable, "U_BOY_PC5", 150);
                defaultProfitCenter5Setting.SetChooseFromList(ChooseFromList.Task.DefaultProfitCenter5, "OcrCode");

                // Alias PrjCode must match the column read in the project branch of EventItem.
                B1EditText defaultProjectSetting = form.EditTexts.AddToPane(Panelevel.Task, Edittext.Task.DefaultProject, Translation.DefaultProject, ConfigurationTable, "U_BOY_PROJ", 150);
                defaultProjectSetting.SetChooseFromList(ChooseFromList.Task.DefaultProject, "PrjCode");

                // The three item edits use alias ItemCode, which their EventItem branches read
                // back.
                B1EditText defaultTimeItemSetting = form.EditTexts.AddToPane(Panelevel.Task, Edittext.Task.DefaultTimeItem, Translation.DefaultTimeItem, ConfigurationTable, "U_BOY_TITEM", 150);
                defaultTimeItemSetting.SetChooseFromList(ChooseFromList.Task.DefaultTimeItem, "ItemCode");

                B1EditText defaultTransportationTimeRegItemSetting = form.EditTexts.AddToPane(Panelevel.Task, Edittext.Task.DefaultTransportationTimeRegItem, Translation.DefaultTransportationTimeReg, ConfigurationTable, "U_BOY_TTRI");
                defaultTransportationTimeRegItemSetting.SetChooseFromList(ChooseFromList.Task.DefaultTransportationTimeRegItem, "ItemCode");

                B1EditText defaultTransportationUnitRegItemSetting = form.EditTexts.AddToPane(Panelevel.Task, Edittext.Task.DefaultTransportationUnitRegItem, Translation.DefaultTransportationUnitReg, ConfigurationTable, "U_BOY_TURI");
                defaultTransportationUnitRegItemSetting.SetChooseFromList(ChooseFromList.Task.DefaultTransportationUnitRegItem, "ItemCode");

                // The combos are bound here, but their valid values come from OpenForm on each
                // open.
                B1ComboBox defaultBillingFormatSetting = form.ComboBoxes.AddToPane(Panelevel.Task, Combobox.Task.DefaultBillingFormat, true, ConfigurationTable, "U_BOY_BF", 150);
                B1ComboBox defaultConnectionTypeSetting = form.ComboBoxes.AddToPane(Panelevel.Task, Combobox.Task.DefaultConnectionType, true, ConfigurationTable, "U_BOY_CT", 150);
                B1ComboBox defaultTaskStatusFixedPriceSetting = form.ComboBoxes.AddToPane(Panelevel.Task, Combobox.Task.DefaultTaskStatusFixedPrice, true, ConfigurationTable, "U_BOY_TSFP", 150);
                B1ComboBox defaultTaskStatusForHourlyRateSetting = form.ComboBoxes.AddToPane(Panelevel.Task, Combobox.Task.DefaultTaskStatusForHourlyRate, true, ConfigurationTable, "U_BOY_TSHR", 150);
                B1ComboBox defaultTaskStatusNotBillableSetting = form.ComboBoxes.AddToPane(Panelevel.Task, Combobox.Task.DefaultTaskStatusNotBillable, true, ConfigurationTable, "U_BOY_TSNB", 150);
                B1ComboBox defaultTaskTypeSetting = form.ComboBoxes.AddToPane(Panelevel.Task, Combobox.Task.DefaultTaskType, true, ConfigurationTable, "U_BOY_TASKTYPE", 150);
                B1ComboBox defaultTransportationTimeRegSetting = form.ComboBoxes.AddToPane(Panelevel.Task, Combobox.Task.DefaultTransportationTimeReg, true, ConfigurationTable, "U_BOY_TTR", 150);
                B1ComboBox defaultTransportationUnitRegSetting = form.ComboBoxes.AddToPane(Panelevel.Task, Combobox.Task.DefaultTransportationUnitReg, true, ConfigurationTable, "U_BOY_TUR", 150);

                // Only the first label gets an absolute position. The list passed to PlaceItems
                // alternates each label with its control in display order, so a new setting needs
                // both its label and its control added side by side in the list.
                defaultBillingFormat.Move(10, 30);
                form.PlaceItems(2, true,
                                defaultBillingFormat,
                                defaultBillingFormatSetting,
                                defaultConnectionType,
                                defaultConnectionTypeSetting,

                                defaultProfitCenter1,
                                defaultProfitCenter1Setting,
                                defaultProfitCenter2,
                                defaultProfitCenter2Setting,
                                defaultProfitCenter3,
                                defaultProfitCenter3Setting,
                                defaultProfitCenter4,
                                defaultProfitCenter4Setting,
                                defaultProfitCenter5,
                                defaultProfitCenter5Setting,

                                defaultProject,
                                defaultProjectSetting,
                                defaultTaskStatusFixedPrice,
                                defaultTaskStatusFixedPriceSetting,
                                defaultTaskStatusForHourlyRate,
                                defaultTaskStatusForHourlyRateSetting,
                                defaultTaskStatusNotBillable,
                                defaultTaskStatusNotBillableSetting,
                                defaultTaskType,
                                defaultTaskTypeSetting,
                                defaultTimeItem,
                                defaultTimeItemSetting,
                                defaultTransportationUnitReg,
                                defaultTransportationUnitRegSetting,
                                defaultTransportationTimeReg,
                                defaultTransportationTimeRegSetting);
                // The transport item edits are left out of PlaceItems and placed 20 to the right
                // of their option combos, so each option and its item share a row.
                defaultTransportationUnitRegItemSetting.PlaceRightTo(defaultTransportationUnitRegSetting, 20);
                defaultTransportationTimeRegItemSetting.PlaceRightTo(defaultTransportationTimeRegSetting, 20);


                // Link buttons for the three item-code edits, each targeting item master records.
                B1LinkedButton defaultTimeItemSettingLinkButton = form.LinkedButtons.AddToPane(Panelevel.Task, LinkedButton.Task.DefaultTimeItem, Edittext.Task.DefaultTimeItem, SAPbouiCOM.BoLinkedObject.lf_Items);
                B1LinkedButton defaultTransportationTimeRegLinkButton = form.LinkedButtons.AddToPane(Panelevel.Task, LinkedButton.Task.DefaultTransportationTimeRegItem, Edittext.Task.DefaultTransportationTimeRegItem, SAPbouiCOM.BoLinkedObject.lf_Items);
                B1LinkedButton defaultTransportationTimeRegLinkButtonRight = form.LinkedButtons.AddToPane(Panelevel.Task, LinkedButton.Task.DefaultTransportationUnitRegItem, Edittext.Task.DefaultTransportationUnitRegItem, SAPbouiCOM.BoLinkedObject.lf_Items);
                defaultTimeItemSetting.LinkToLinkButton(defaultTimeItemSettingLinkButton);
                // The unit item edit is linked to defaultTransportationTimeRegLinkButtonRight, the
                // button created with LinkedButton.Task.DefaultTransportationUnitRegItem, and the
                // time item edit to defaultTransportationTimeRegLinkButton.
                defaultTransportationUnitRegItemSetting.LinkToLinkButton(defaultTransportationTimeRegLinkButtonRight);
                defaultTransportationTimeRegItemSetting.LinkToLinkButton(defaultTransportationTimeRegLinkButton);





                // PERMISSIONS
                B1StaticText managers = form.StaticTexts.AddToPane(Panelevel.Permissions, StaticText.Permissions.Managers, Translation.TimeTaskManagers, 120);
                // The managers value, bound to U_BOY_TTAMINS, is filled through the button next to
                // it.
                B1EditText managersValue = form.EditTexts.AddToPane(Panelevel.Permissions, Edittext.Permissions.Managers, Translation.TimeTaskManagers, ConfigurationTable, "U_BOY_TTAMINS", 300);
                // A small "..": button, 20 by 14, whose press EventItem answers by opening the
                // shared user selection.
                B1Button managersButton = form.Buttons.AddToPane(Panelevel.Permissions, Button.Permissions.Managers, "..", 20, 14);
                B1CheckBox ownerCanSeeAllRegistrationsForTask = form.CheckBoxes.AddToPane(Panelevel.Permissions, CheckBox.Permissions.OwnerCanSeeAllRegistrationsForTask, Translation.OwnerOfTaskCanSeeModifyAllRegistrationsMadeOnTheTask, ConfigurationTable, "U_BOY_OCSARFT", 320);
                // The label sits at 10,30, the edit right of it, the button 1 to the right of the
                // edit, and the check box 5 below the edit.
                managers.Move(10, 30);
                managersValue.PlaceRightTo(managers);
                managersButton.PlaceRightTo(managersValue, 1);
                ownerCanSeeAllRegistrationsForTask.PlaceBelow(managersValue, 5);
                

                // Tab order follows the task settings as laid out, with each transport item edit
                // right after its option combo, then the billing type and the managers edit; the
                // check boxes are not in it.
                form.SetTabOrder(defaultBillingFormatSetting,
                                 defaultConnectionTypeSetting,
                                 defaultProfitCenter1Setting,
                                 defaultProfitCenter2Setting,
                                 defaultProfitCenter3Setting,
                                 defaultProfitCenter4Setting,
                                 defaultProfitCenter5Setting,
                                 defaultProjectSetting,
                                 defaultTaskStatusFixedPriceSetting,
                                 defaultTaskStatusForHourlyRateSetting,
                                 defaultTaskStatusNotBillableSetting,
                                 defaultTaskTypeSetting,
                                 defaultTimeItemSetting,
                                 defaultTransportationUnitRegSetting,
                                 defaultTransportationUnitRegItemSetting,
                                 defaultTransportationTimeRegSetting,
                                 defaultTransportationTimeRegItemSetting,
                                 defaultBillingType,
                                 managersValue
                    );


                // Configuration setup
                form.AddSupportForHebrewLanguage();
                // Saving comes last on the fresh path, so every item, the tab order and the Hebrew
                // support above are in place before it.
                form.SaveToXML();
            }

            // Either the loaded or the new form; OpenForm still fills valid values and queries
            // data on it every time.
            return form;
        }

       
    }
}
