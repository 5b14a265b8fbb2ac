using System;
using System.Collections.Generic;
using SBO.UI.Collections;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections {

///<summary>
/// Collection class for holding B1EditText objects
///</summary>
public class EditTextCollection : ItemCollection {

				///<summary>
				/// Initializes an object of type EditTextCollection.
				///</summary>
				///<param name="innerB1Form">B1Form object.</param>
				public EditTextCollection (B1Form innerB1Form) : base (innerB1Form) {}

				///<summary>
				/// Adds a B1EditText object.
				///</summary>
				///<param name="itemUid">Unique id of the EditText.</param>
				///<param name="description">Label of the EditText.</param>
				///<returns>
				///  New B1EditText object.
				///</returns>
				public B1EditText Add (string itemUid, string description) {
					// This is the base creation step; the other EditText overloads without a pane
					// build on it.
					SAPbouiCOM.Item item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_EDIT);
					item.Description = description;
					return new B1EditText(item, InnerB1Form);
				}

				///<summary>
				/// Adds a B1EditText object.
				///</summary>
				///<param name="itemUid">Unique id of the EditText.</param>
				///<param name="description">Label of the EditText.</param>
				///<param name="width">Width of the EditText</param>
				///<returns>
				///  New B1EditText object.
				///</returns>
				public B1EditText Add (string itemUid, string description, int width) {
					// Width is set through the wrapper only after the item exists, so the item is
					// first created at whatever width CreateItem gives it.
					B1EditText et = Add (itemUid, description);
					et.Width = width;
					return et;
				}

				///<summary>
				/// Adds a B1EditText object.
				///</summary>
				///<param name="itemUid">Unique id of the EditText.</param>
				///<param name="description">Label of the EditText.</param>
				///<param name="udsUid">UDS uid of the field which will be bound to the EditText, without the preceding "U_" identifier. Can also be used to bind to the UID of a field in a data source.</param>
				///<returns>
				///  New B1EditText object.
				///</returns>
				public B1EditText Add (string itemUid, string description, string udsUid) {
					B1EditText et = Add (itemUid, description);
					try {
						et.InnerEditText.DataBind.SetBound(true, "", udsUid); //Must be called
					} catch (Exception e) {
						// The new Exception carries only the original message text. The original
						// exception is not attached as InnerException, so callers lose its type
						// and stack trace. The EditText already exists on the form at this point,
						// and nothing here removes it when binding fails.
						throw new Exception("Binding to UDS with UID: " + udsUid + " failed - " + e.Message);
					}

					return et;
				}

				///<summary>
				/// Adds a B1EditText object.
				///</summary>
				///<param name="itemUid">Unique id of the EditText.</param>
				///<param name="description">Label of the EditText.</param>
				///<param name="udsUid">UDS uid of the field which will be bound to the EditText, without the preceding "U_" identifier. Can also be used to bind to the UID of a field in a data source.</param>
				///<param name="width">Width of the EditText</param>
				///<returns>
				///  New B1EditText object.
				///</returns>
				public B1EditText Add (string itemUid, string description, string udsUid, int width) {
					B1EditText et = Add (itemUid, description);
					// Width is set before binding here. If binding fails, the item stays on the
					// form at this width.
					et.Width = width;
					try {
						et.InnerEditText.DataBind.SetBound(true, "", udsUid); //Must be called
					} catch (Exception e) {
						throw new Exception("Binding to UDS with UID: " + udsUid + " failed - " + e.Message);
					}
					return et;
				}

				///<summary>
				/// Adds a B1EditText object.
				///</summary>
				///<param name="itemUid">Unique id of the EditText.</param>
				///<param name="description">Label of the EditText.</param>
				///<param name="table">Name of table which holds the field which the EditText will be bound to. F.ex "CINF" or "PDI1"</param>
				///<param name="field">Name of the field in the table which the EditText will be bound to. F.ex "CardCode" or "ItemCode".</param>
				///<returns>
				///  New B1EditText object.
				///</returns>
				public B1EditText Add (string itemUid, string description, string table, string field) {
					B1EditText et = Add (itemUid, description);
					try {
						et.InnerEditText.DataBind.SetBound(true, table, field); //Must be called
					} catch (Exception e) {
						throw new Exception(string.Format("Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}",
												  table, field , e.Message));
					}

					return et;
				}


				///<summary>
				/// Adds a B1EditText object.
				///</summary>
				///<param name="itemUid">Unique id of the EditText.</param>
				///<param name="description">Label of the EditText.</param>
				///<param name="table">Name of table which holds the field which the EditText will be bound to. F.ex "CINF" or "PDI1"</param>
				///<param name="field">Name of the field in the table which the EditText will be bound to. F.ex "CardCode" or "ItemCode".</param>
				///<param name="width">Width of the EditText</param>
				///<returns>
				///  New B1EditText object.
				///</returns>
				public B1EditText Add (string itemUid, string description, string table, string field, int width) {
					// Binding errors are thrown by the delegated call before Width is applied.
					B1EditText et = Add (itemUid, description, table, field);
					// A binding failure never reaches this line, so no width is set on the item
					// left on the form.
					et.Width = width;
					return et;
				}
				///<summary>
				/// Adds a B1EditText object with TextArea style.
				///</summary>
				///<param name="itemUid">Unique id of the EditText.</param>
				///<param name="description">Label of the EditText.</param>
				///<param name="table">Name of table which holds the field which the EditText will be bound to. F.ex "CINF" or "PDI1"</param>
				///<param name="field">Name of the field in the table which the EditText will be bound to. F.ex "CardCode" or "ItemCode".</param>
				///<param name="width">Width of the EditText</param>
				///<param name="height">Height of the EditText</param>
				///<param name="scrollbar">True if the EditText should have a scrollbar</param>
				///<returns>
				///  New B1EditText object.
				///</returns>
				public B1EditText AddTextArea (string itemUid, string description, string table, string field, int width, int height, bool scrollbar) {
					// The text area is built directly on the SAP item rather than through the
					// wrapper, so size, binding and scrollbars are all set here before the wrapper
					// is created on return.
					SAPbouiCOM.Item sapItem = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_EXTEDIT);
					sapItem.Description = description;
					sapItem.Width = width;
					sapItem.Height = height;
					// This cast depends on the item type passed to CreateItem above. If that type
					// is changed, this cast must still match the interface Specific returns for
					// it.
					SAPbouiCOM.EditText et = (SAPbouiCOM.EditText)sapItem.Specific;
					try {
						et.DataBind.SetBound(true, table, field);
					} catch (Exception e) {
						throw new Exception(string.Format("Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@' and added as an dbdatasource to the form) - {2}",
												  table, field , e.Message));
					}
					// Only a vertical scrollbar is offered. False sets sb_None explicitly rather
					// than leaving whatever the item had.
					et.ScrollBars = scrollbar ? SAPbouiCOM.BoScrollBars.sb_Vertical : SAPbouiCOM.BoScrollBars.sb_None;

					return new B1EditText(sapItem, InnerB1Form);
				}

				///<summary>
				/// Adds a B1EditText object with TextArea style
				///</summary>
				///<param name="itemUid">Unique id of the EditText.</param>
				///<param name="description">Label of the EditText.</param>
				///<param name="udsUid">UDS uid of the field which will be bound to the EditText, without the preceding "U_" identifier. Can also be used to bind to the UID of a field in a data source.</param>
				///<param name="width">Width of the EditText</param>
				///<param name="height">Height of the EditText</param>
				///<param name="scrollbar">True if the EditText should have a scrollbar</param>
				///<returns>
				///  New B1EditText object.
				///</returns>
				public B1EditText AddTextArea (string itemUid, string description, string udsUid, int width, int height, bool scrollbar) {
					// This is the same sequence as the table overload, except the binding is by
					// udsUid and its failure is not wrapped.
					SAPbouiCOM.Item sapItem = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_EXTEDIT);
					sapItem.Description = description;
					sapItem.Width = width;
					sapItem.Height = height;
					SAPbouiCOM.EditText et = (SAPbouiCOM.EditText)sapItem.Specific;
					// This binding has no try block, so a failure reaches the caller as the
					// original exception, not as the "Binding to UDS" message the other overloads
					// build.
					et.DataBind.SetBound(true, "", udsUid); //Must be called
					et.ScrollBars = scrollbar ? SAPbouiCOM.BoScrollBars.sb_Vertical : SAPbouiCOM.BoScrollBars.sb_None;
					return new B1EditText(sapItem, InnerB1Form);
				}


				///<summary>
				/// Adds a B1EditText object.
				///</summary>
				///<param name="panelevel">Panelevel for all items added after.</param>
				///<param name="itemUid">Unique id of the EditText.</param>
				///<param name="description">Label of the EditText.</param>
				///<returns>
				///  New B1EditText object.
				///</returns>
				public B1EditText AddToPane (int panelevel, string itemUid, string description) {
					// panelevel is passed to CreateItem here, and every EditText pane overload
					// builds on this creation step.
					SAPbouiCOM.Item item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_EDIT, panelevel);
					item.Description = description;
					return new B1EditText(item, InnerB1Form);
				}

				///<summary>
				/// Adds a B1EditText object.
				///</summary>
				///<param name="itemUid">Unique id of the EditText.</param>
				///<param name="description">Label of the EditText.</param>
				///<param name="panelevel">Panelevel for all items added after.</param>
				///<param name="width">Width of the EditText</param>
				///<returns>
				///  New B1EditText object.
				///</returns>
				public B1EditText AddToPane (int panelevel, string itemUid, string description, int width) {
					// The item is created on the pane first, and the width is set afterwards
					// through the wrapper.
					B1EditText et = AddToPane (panelevel, itemUid, description);
					et.Width = width;
					return et;
				}

				///<summary>
				/// Adds a B1EditText object.
				///</summary>
				///<param name="panelevel">Panelevel for all items added after.</param>
				///<param name="itemUid">Unique id of the EditText.</param>
				///<param name="description">Label of the EditText.</param>
				///<param name="udsUid">UDS uid of the field which will be bound to the EditText, without the preceding "U_" identifier. Can also be used to bind to the UID of a field in a data source.</param>
				///<returns>
				///  New B1EditText object.
				///</returns>
				public B1EditText AddToPane (int panelevel, string itemUid, string description, string udsUid) {
					// The pane is set at creation, before binding. A failed binding leaves the
					// item on that pane.
					B1EditText et = AddToPane (panelevel, itemUid, description);
					try {
						et.InnerEditText.DataBind.SetBound(true, "", udsUid); //Must be called
					} catch (Exception e) {
						throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, e.Message));
					}

					return et;
				}

				///<summary>
				/// Adds a B1EditText object.
				///</summary>
				///<param name="panelevel">Panelevel for all items added after.</param>
				///<param name="itemUid">Unique id of the EditText.</param>
				///<param name="description">Label of the EditText.</param>
				///<param name="udsUid">UDS uid of the field which will be bound to the EditText, without the preceding "U_" identifier. Can also be used to bind to the UID of a field in a data source.</param>
				///<param name="width">Width of the EditText</param>
				///<returns>
				///  New B1EditText object.
				///</returns>
				public B1EditText AddToPane (int panelevel, string itemUid, string description, string udsUid, int width) {
					B1EditText et = AddToPane (panelevel, itemUid, description);
					// Width is set before binding, as in the non-pane overload with udsUid and
					// width.
					et.Width = width;
					try {
						et.InnerEditText.DataBind.SetBound(true, "", udsUid); //Must be called
					} catch (Exception e) {
						throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, e.Message));
					}

					return et;
				}


				///<summary>
				/// Adds a B1EditText object.
				///</summary>
				///<param name="panelevel">Panelevel for all items added after.</param>
				///<param name="itemUid">Unique id of the EditText.</param>
				///<param name="description">Label of the EditText.</param>
				///<param name="table">Name of table which holds the field which the EditText will be bound to. F.ex "CINF" or "PDI1"</param>
				///<param name="field">Name of the field in the table which the EditText will be bound to. F.ex "CardCode" or "ItemCode".</param>
				///<returns>
				///  New B1EditText object.
				///</returns>
				public B1EditText AddToPane (int panelevel, string itemUid, string description, string table, string field) {
					// The pane is set at creation. Binding errors are wrapped with the same '@'
					// reminder as the non-pane table overload.
					B1EditText et = AddToPane (panelevel, itemUid, description);
					try {
						et.InnerEditText.DataBind.SetBound(true, table, field); //Must be called
					} catch (Exception e) {
						throw new Exception(string.Format("Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}",
												  table, field , e.Message));
					}

					return et;
				}


				///<summary>
				/// Adds a B1EditText object.
				///</summary>
				///<param name="panelevel">Panelevel for all items added after.</param>
				///<param name="itemUid">Unique id of the EditText.</param>
				///<param name="description">Label of the EditText.</param>
				///<param name="table">Name of table which holds the field which the EditText will be bound to. F.ex "CINF" or "PDI1"</param>
				///<param name="field">Name of the field in the table which the EditText will be bound to. F.ex "CardCode" or "ItemCode".</param>
				///<param name="width">Width of the EditText</param>
				///<returns>
				///  New B1EditText object.
				///</returns>
				public B1EditText AddToPane (int panelevel, string itemUid, string description, string table, string field, int width) {
					// Width is applied only if the delegated creation and binding both succeed.
					B1EditText et = AddToPane (panelevel, itemUid, description, table, field);
					et.Width = width;
					return et;
				}				
				///<summary>
				/// Adds a B1EditText object of TextArea type.
				///</summary>
				///<param name="panelevel">Panelevel for all items added after.</param>
				///<param name="itemUid">Unique id of the EditText.</param>
				///<param name="description">Label of the EditText.</param>
				///<param name="table">Name of table which holds the field which the EditText will be bound to. F.ex "CINF" or "PDI1"</param>
				///<param name="field">Name of the field in the table which the EditText will be bound to. F.ex "CardCode" or "ItemCode".</param>
				///<param name="width">Width of the EditText</param>
				///<param name="height">Height of the EditText</param>
				///<param name="scrollbar">True if the EditText should have a scrollbar</param>
				///<returns>
				///  New B1EditText object.
				///</returns>
				public B1EditText AddTextAreaToPane (int panelevel, string itemUid, string description, string table, string field, int width, int height, bool scrollbar) {
					// The pane is given at creation. Size, binding and scrollbars then follow the
					// same order as in AddTextArea.
					SAPbouiCOM.Item sapItem = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_EXTEDIT, panelevel);
					sapItem.Description = description;
					sapItem.Width = width;
					sapItem.Height = height;
					SAPbouiCOM.EditText et = (SAPbouiCOM.EditText)sapItem.Specific;
					try {
						et.DataBind.SetBound(true, table, field);
					} catch (Exception e) {
						throw new Exception(string.Format("Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}",
												  table, field , e.Message));
					}
					et.ScrollBars = scrollbar ? SAPbouiCOM.BoScrollBars.sb_Vertical : SAPbouiCOM.BoScrollBars.sb_None;

					return new B1EditText(sapItem, InnerB1Form);
				}

				///<summary>
				/// Adds a B1EditText object of TextArea type.
				///</summary>
				///<param name="panelevel">Panelevel for all items added after.</param>
				///<param name="itemUid">Unique id of the EditText.</param>
				///<param name="description">Label of the EditText.</param>
				///<param name="udsUid">UDS uid of the field which will be bound to the EditText, without the preceding "U_" identifier. Can also be used to bind to the UID of a field in a data source.</param>
				///<param name="width">Width of the EditText</param>
				///<param name="height">Height of the EditText</param>
				///<param name="scrollbar">True if the EditText should have a scrollbar</param>
				///<returns>
				///  New B1EditText object.
				///</returns>
				public B1EditText AddTextAreaToPane (int panelevel, string itemUid, string description, string udsUid, int width, int height, bool scrollbar) {
					SAPbouiCOM.Item sapItem = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_EXTEDIT, panelevel);
					sapItem.Description = description;
					sapItem.Width = width;
					sapItem.Height = height;
					SAPbouiCOM.EditText et = (SAPbouiCOM.EditText)sapItem.Specific;
					// This binding has no try block, so a failure reaches the caller as the
					// original exception, not as the wrapped message used elsewhere in this class.
					et.DataBind.SetBound(true, "", udsUid); //Must be called
					et.ScrollBars = scrollbar ? SAPbouiCOM.BoScrollBars.sb_Vertical : SAPbouiCOM.BoScrollBars.sb_None;
					return new B1EditText(sapItem, InnerB1Form);
				}

				/// <summary>
				/// Returns an object of type B1EditText.
				/// </summary>
				/// <param name="itemUid">UID of the EditText specified when item was created, or UID assigned by SAP if not specified.</param>
				/// <returns>
				/// Object of type B1EditText.
				/// </returns>
				public new B1EditText this[string itemUid] {
					get {
						// A new B1EditText is built around the item on every read, so two reads of
						// one uid give two distinct wrapper objects over the same item. Because
						// the indexer is declared with new, code that holds the collection as
						// ItemCollection gets the base indexer instead of this typed one.
						return new B1EditText(base.GetItem(itemUid), InnerB1Form);
					}
				}
			}

/// <summary>
/// Collection class for holding B1ComboBox objects
/// </summary>
public class ComboBoxCollection : ItemCollection {

        /// <summary>
        /// Initializes an object of type ComboBoxCollection
        /// </summary>
        /// <param name="innerB1Form">B1Form object.</param>
        public ComboBoxCollection(B1Form innerB1Form) : base (innerB1Form) {}

        /// <summary>
        /// Creates a new B1ComboBox
        /// </summary>
        /// <param name="itemUid">Unique Id of the combobox</param>
        /// <param name="displayDescription">True if the description of the ValidValue should be displayed in the combobox</param>
        /// <param name="table">Name of table which holds the field which the ComboBox will be bound to. F.ex "CINF" or "PDI1"</param>
        /// <param name="field">Name of the field in the table which the ComboBox will be bound to. F.ex "CardCode" or "ItemCode".</param>
        /// <returns></returns>
        public B1ComboBox Add(string itemUid, bool displayDescription, string table, string field) {
						// DisplayDesc is set on the item before the ComboBox interface is taken
						// from Specific and bound.
						SAPbouiCOM.Item item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
						item.DisplayDesc = displayDescription;
						SAPbouiCOM.ComboBox comboBox = (SAPbouiCOM.ComboBox)item.Specific;
						try {
								comboBox.DataBind.SetBound(true, table, field);
						} catch (Exception e) {
								throw new Exception(string.Format("Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}",
																  table, field , e.Message));
						}
						return new B1ComboBox(item, InnerB1Form);
				}

        /// <summary>
        /// Creates a new B1ComboBox
        /// </summary>
        /// <param name="itemUid">Unique Id of the combobox</param>
        /// <param name="displayDescription">True if the description of the ValidValue should be displayed in the combobox</param>
        /// <param name="udsUid">UDS uid of the field which will be bound to the EditText, without the preceding "U_" identifier. Can also be used to bind to the UID of a field in a data source.</param>
        /// <returns></returns>
        public B1ComboBox Add(string itemUid, bool displayDescription, string udsUid) {
						SAPbouiCOM.Item item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
						item.DisplayDesc = displayDescription;
						SAPbouiCOM.ComboBox comboBox = (SAPbouiCOM.ComboBox)item.Specific;
						try {
								comboBox.DataBind.SetBound(true, "", udsUid); //Must be called
						} catch (Exception e) {
								throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, e.Message));
						}
						return new B1ComboBox(item, InnerB1Form);
				}

        /// <summary>
        /// Method for creating a ComboBox without being bound to either a table or UDS field. Remember to load the ValidValues in code.
        /// </summary>
        /// <param name="itemUid">Unique Id of the combobox</param>
        /// <param name="displayDescription">True if the description of the ValidValue should be displayed in the combobox</param>
        /// <param name="width"> Width of the ComboBox</param>
        /// <returns></returns>
        public B1ComboBox Add(string itemUid, bool displayDescription, int width) {
						// This combobox is unbound and holds no values until they are loaded on
						// it.
						SAPbouiCOM.Item item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
						item.DisplayDesc = displayDescription;
						item.Width = width;
						return new B1ComboBox(item, InnerB1Form);
				}

        /// <summary>
        /// Creates a new B1ComboBox
        /// </summary>
        /// <param name="itemUid">Unique Id of the combobox</param>
        /// <param name="displayDescription">True if the description of the ValidValue should be displayed in the combobox</param>
        /// <param name="udsUid">UDS uid of the field which will be bound to the EditText, without the preceding "U_" identifier. Can also be used to bind to the UID of a field in a data source.</param>
        /// <param name="width"> Width of the ComboBox</param>
        /// <returns></returns>
        public B1ComboBox Add(string itemUid, bool displayDescription, string udsUid, int width) {
						// Width is set before binding. A failed binding leaves the item on the
						// form at this width.
						SAPbouiCOM.Item item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
						item.DisplayDesc = displayDescription;
						item.Width = width;
						SAPbouiCOM.ComboBox comboBox = (SAPbouiCOM.ComboBox)item.Specific;
						try {
								comboBox.DataBind.SetBound(true, "", udsUid);
						} catch (Exception e) {
								throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, e.Message));
						}
						return new B1ComboBox(item, InnerB1Form);
				}

        /// <summary>
        /// Method for creating a ComboBox without being bound to either a table or UDS field. Remember to load the ValidValues in code.
        /// </summary>
        /// <param name="itemUid">Unique Id of the combobox</param>
        /// <param name="displayDescription">True if the description of the ValidValue should be displayed in the combobox</param>
        /// <returns></returns>
        public B1ComboBox Add(string itemUid, bool displayDescription) {
						SAPbouiCOM.Item item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
						item.DisplayDesc = displayDescription;
						return new B1ComboBox(item, InnerB1Form);
				}

        /// <summary>
        /// Creates a new B1ComboBox
        /// </summary>
        /// <param name="itemUid">Unique Id of the combobox</param>
        /// <param name="displayDescription">True if the description of the ValidValue should be displayed in the combobox</param>
        /// <param name="table">Name of table which holds the field which the ComboBox will be bound to. F.ex "CINF" or "PDI1"</param>
        /// <param name="field">Name of the field in the table which the ComboBox will be bound to. F.ex "CardCode" or "ItemCode".</param>
        /// <param name="width">Width of the ComboBox</param>
        /// <returns></returns>
        public B1ComboBox Add(string itemUid, bool displayDescription, string table, string field, int width) {
						// Width is set through the wrapper only after the delegated call has
						// created and bound the item.
						B1ComboBox cb = Add(itemUid, displayDescription, table, field);
						cb.Width = width;
						return cb;
				}

        /// <summary>
        /// This creates a combobox filled from validValues without binding it to any field.
        /// </summary>
        public B1ComboBox Add(string itemUid, ValidValues validValues, bool displayDescription) {
						SAPbouiCOM.Item item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
						item.DisplayDesc = displayDescription;
						SAPbouiCOM.ComboBox comboBox = (SAPbouiCOM.ComboBox)item.Specific;
						SAPbouiCOM.ValidValues validValuesCollection = comboBox.ValidValues;
						// Each key is looked up again through the indexer. Entries reach SAP in
						// the order Keys yields them.
						foreach (string key in validValues.Keys) {
								validValuesCollection.Add(key, validValues[key]);
						}
						return new B1ComboBox(item, InnerB1Form);
				}

        /// <summary>
        /// Creates a new B1ComboBox and adds specified ValidValues
        /// </summary>
        /// <param name="itemUid">Unique Id of the combobox</param>
        /// <param name="validValues">ValidValues which the B1ComboBox will be populated with</param>
        /// <param name="displayDescription">True if the description of the ValidValue should be displayed in the combobox</param>
        /// <param name="udsUid">UDS uid of the field which will be bound to the EditText, without the preceding "U_" identifier. Can also be used to bind to the UID of a field in a data source.</param>
        /// <returns></returns>
        public B1ComboBox Add(string itemUid, ValidValues validValues, bool displayDescription, string udsUid) {
						SAPbouiCOM.Item item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
						item.DisplayDesc = displayDescription;
						SAPbouiCOM.ComboBox comboBox = (SAPbouiCOM.ComboBox)item.Specific;
						SAPbouiCOM.ValidValues validValuesCollection = comboBox.ValidValues;
						// The values are added before binding is tried. If binding fails, the item
						// stays on the form already holding these values.
						foreach (string key in validValues.Keys) {
								validValuesCollection.Add(key, validValues[key]);
						}
						try {
								comboBox.DataBind.SetBound(true, "", udsUid);
						} catch (Exception e) {
								throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, e.Message));
						}
						return new B1ComboBox(item, InnerB1Form);
				}

        /// <summary>
        /// Creates a new B1ComboBox and adds specified ValidValues
        /// </summary>
        /// <param name="itemUid">Unique Id of the combobox</param>
        /// <param name="validValues">ValidValues which the B1ComboBox will be populated with</param>
        /// <param name="displayDescription">True if the description of the ValidValue should be displayed in the combobox</param>
        /// <param name="table">Name of table which holds the field which the ComboBox will be bound to. F.ex "CINF" or "PDI1"</param>
        /// <param name="field">Name of the field in the table which the ComboBox will be bound to. F.ex "CardCode" or "ItemCode".</param>
        /// <returns></returns>
        public B1ComboBox Add(string itemUid, ValidValues validValues, bool displayDescription, string table, string field) {
						SAPbouiCOM.Item item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
						item.DisplayDesc = displayDescription;
						SAPbouiCOM.ComboBox comboBox = (SAPbouiCOM.ComboBox)item.Specific;
						SAPbouiCOM.ValidValues validValuesCollection = comboBox.ValidValues;
						foreach (string key in validValues.Keys) {
								validValuesCollection.Add(key, validValues[key]);
						}
						// The values are loaded before binding, so a failed binding throws but
						// leaves a filled, unbound combobox on the form.
						try {
								comboBox.DataBind.SetBound(true, table, field);
						} catch (Exception e) {
								throw new Exception(string.Format("Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}",
																  table, field , e.Message));
						}
						return new B1ComboBox(item, InnerB1Form);
				}

        /// <summary>
        /// Creates a new B1ComboBox and adds specified ValidValues
        /// </summary>
        /// <param name="itemUid">Unique Id of the combobox</param>
        /// <param name="validValues">ValidValues which the B1ComboBox will be populated with</param>
        /// <param name="displayDescription">True if the description of the ValidValue should be displayed in the combobox</param>
        /// <param name="table">Name of table which holds the field which the ComboBox will be bound to. F.ex "CINF" or "PDI1"</param>
        /// <param name="field">Name of the field in the table which the ComboBox will be bound to. F.ex "CardCode" or "ItemCode".</param>
        /// <param name="width">Width of the ComboBox</param>
        /// <returns></returns>
        public B1ComboBox Add(string itemUid, ValidValues validValues, bool displayDescription, string table, string field, int width) {
						// Width is set only after values and binding have succeeded in the
						// delegated call.
						B1ComboBox cb = Add(itemUid, validValues, displayDescription, table, field);
						cb.Width = width;
						return cb;
				}

        /// <summary>
        /// Creates a new B1ComboBox placed on a pane
        /// </summary>
        /// <param name="panelevel">Panelevel for all items added after.</param>
        /// <param name="itemUid">Unique Id of the combobox</param>
        /// <param name="displayDescription">True if the description of the ValidValue should be displayed in the combobox</param>
        /// <param name="table">Name of table which holds the field which the ComboBox will be bound to. F.ex "CINF" or "PDI1"</param>
        /// <param name="field">Name of the field in the table which the ComboBox will be bound to. F.ex "CardCode" or "ItemCode".</param>
        /// <returns></returns>
        public B1ComboBox AddToPane (int panelevel, string itemUid, bool displayDescription, string table, string field) {
						SAPbouiCOM.Item item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX, panelevel);
						item.DisplayDesc = displayDescription;
						SAPbouiCOM.ComboBox comboBox = (SAPbouiCOM.ComboBox)item.Specific;
						try {
								comboBox.DataBind.SetBound(true, table, field);
						} catch (Exception e) {
								throw new Exception(string.Format("Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}",
																  table, field , e.Message));
						}
						return new B1ComboBox(item, InnerB1Form);
				}

        /// <summary>
        /// Creates a new B1ComboBox placed on a pane
        /// </summary>
        /// <param name="panelevel">Panelevel for all items added after.</param>
        /// <param name="itemUid">Unique Id of the combobox</param>
        /// <param name="displayDescription">True if the description of the ValidValue should be displayed in the combobox</param>
        /// <param name="udsUid">UDS uid of the field which will be bound to the EditText, without the preceding "U_" identifier. Can also be used to bind to the UID of a field in a data source.</param>
        /// <returns></returns>
        public B1ComboBox AddToPane (int panelevel, string itemUid, bool displayDescription, string udsUid) {
						// Unlike the other pane overloads, the item is created without a pane
						// argument, and its pane range is set on the item directly below. FromPane
						// and ToPane both take panelevel, so with panelevel 3 the item is shown
						// only while the form's pane level is 3.
						SAPbouiCOM.Item item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
						item.DisplayDesc = displayDescription;
						item.FromPane = panelevel;
						item.ToPane = panelevel;
						SAPbouiCOM.ComboBox comboBox = (SAPbouiCOM.ComboBox)item.Specific;
						try {
								comboBox.DataBind.SetBound(true, "", udsUid);
						} catch (Exception e) {
								throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, e.Message));
						}
						return new B1ComboBox(item, InnerB1Form);
				}

        /// <summary>
        /// Creates a new B1ComboBox placed on a pane
        /// </summary>
        /// <param name="panelevel">Panelevel for all items added after.</param>
        /// <param name="itemUid">Unique Id of the combobox</param>
        /// <param name="displayDescription">True if the description of the ValidValue should be displayed in the combobox</param>
        /// <param name="udsUid">UDS uid of the field which will be bound to the EditText, without the preceding "U_" identifier. Can also be used to bind to the UID of a field in a data source.</param>
        /// <param name="width"> Width of the ComboBox</param>
        /// <returns></returns>
        public B1ComboBox AddToPane (int panelevel, string itemUid, bool displayDescription, string udsUid, int width) {
						// This follows the same route as the overload above. The item is created
						// without a pane, then FromPane, ToPane and Width are set on it before
						// binding.
						SAPbouiCOM.Item item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX);
						item.DisplayDesc = displayDescription;
						item.FromPane = panelevel;
						item.ToPane = panelevel;
						item.Width = width;
						SAPbouiCOM.ComboBox comboBox = (SAPbouiCOM.ComboBox)item.Specific;
						try {
								comboBox.DataBind.SetBound(true, "", udsUid);
						} catch (Exception e) {
								throw new Exception(string.Format("Binding to UDS with UID: {0} failed - {1}", udsUid, e.Message));
						}
						return new B1ComboBox(item, InnerB1Form);
				}

        /// <summary>
        /// Method for creating a ComboBox without being bound to either a table or UDS field. Remember to load the ValidValues in code.
        /// </summary>
        /// <param name="panelevel">Panelevel for all items added after.</param>
        /// <param name="itemUid">Unique Id of the combobox</param>
        /// <param name="displayDescription">True if the description of the ValidValue should be displayed in the combobox</param>
        /// <param name="width"> Width of the ComboBox</param>
        /// <returns></returns>
        public B1ComboBox AddToPane (int panelevel, string itemUid, bool displayDescription, int width) {
						// This combobox is unbound, is given its pane at creation, and holds no
						// values until they are loaded.
						SAPbouiCOM.Item item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX, panelevel);
						item.DisplayDesc = displayDescription;
						item.Width = width;
						return new B1ComboBox(item, InnerB1Form);
				}

        /// <summary>
        /// Method for creating a ComboBox without being bound to either a table or UDS field. Remember to load the ValidValues in code.
        /// </summary>
        /// <param name="panelevel">Panelevel for all items added after.</param>
        /// <param name="itemUid">Unique Id of the combobox</param>
        /// <param name="displayDescription">True if the description of the ValidValue should be displayed in the combobox</param>
        /// <returns></returns>
        public B1ComboBox AddToPane (int panelevel, string itemUid, bool displayDescription) {
						SAPbouiCOM.Item item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX, panelevel);
						item.DisplayDesc = displayDescription;
						return new B1ComboBox(item, InnerB1Form);
				}

        /// <summary>
        /// Creates a new B1ComboBox placed on a pane
        /// </summary>
        /// <param name="panelevel">Panelevel for all items added after.</param>
        /// <param name="itemUid">Unique Id of the combobox</param>
        /// <param name="displayDescription">True if the description of the ValidValue should be displayed in the combobox</param>
        /// <param name="table">Name of table which holds the field which the ComboBox will be bound to. F.ex "CINF" or "PDI1"</param>
        /// <param name="field">Name of the field in the table which the ComboBox will be bound to. F.ex "CardCode" or "ItemCode".</param>
        /// <param name="width"> Width of the ComboBox</param>
        /// <returns></returns>
        public B1ComboBox AddToPane (int panelevel, string itemUid, bool displayDescription, string table, string field, int width) {
						B1ComboBox cb = AddToPane(panelevel, itemUid, displayDescription, table, field);
						cb.Width = width;
						// The pane is applied again through the wrapper after AddToPane has
						// already created the item with that panelevel.
						cb.Panelevel(panelevel);
						return cb;
				}

        /// <summary>
        /// Creates a new B1ComboBox and adds specified ValidValues
        /// </summary>
        /// <param name="panelevel">Panelevel for all items added after.</param>
        /// <param name="itemUid">Unique Id of the combobox</param>
        /// <param name="validValues">ValidValues which the B1ComboBox will be populated with</param>
        /// <param name="displayDescription">True if the description of the ValidValue should be displayed in the combobox</param>
        /// <returns></returns>
        public B1ComboBox AddToPane (int panelevel, string itemUid, ValidValues validValues, bool displayDescription) {
						// The pane is given at creation, and the values are added with no binding.
						SAPbouiCOM.Item item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX, panelevel);
						item.DisplayDesc = displayDescription;
						SAPbouiCOM.ComboBox comboBox = (SAPbouiCOM.ComboBox)item.Specific;
						SAPbouiCOM.ValidValues validValuesCollection = comboBox.ValidValues;
						// This overload enumerates validValues as KeyValuePair<string, string>.
						// The Add overloads instead walk validValues.Keys and read each value
						// through the indexer. Entries reach SAP in enumeration order.
						foreach (KeyValuePair<string, string> kvp in validValues) {
								validValuesCollection.Add(kvp.Key, kvp.Value);
						}
						return new B1ComboBox(item, InnerB1Form);
				}

        /// <summary>
        /// Creates a new B1ComboBox and adds specified ValidValues
        /// </summary>
        /// <param name="panelevel">Panelevel for all items added after.</param>
        /// <param name="itemUid">Unique Id of the combobox</param>
        /// <param name="validValues">ValidValues which the B1ComboBox will be populated with</param>
        /// <param name="displayDescription">True if the description of the ValidValue should be displayed in the combobox</param>
        /// <param name="table">Name of table which holds the field which the ComboBox will be bound to. F.ex "CINF" or "PDI1"</param>
        /// <param name="field">Name of the field in the table which the ComboBox will be bound to. F.ex "CardCode" or "ItemCode".</param>
        /// <returns></returns>
        public B1ComboBox AddToPane (int panelevel, string itemUid, ValidValues validValues, bool displayDescription, string table, string field) {
						// The pane is given at creation. The values go in before binding, so a
						// binding failure leaves a filled item on that pane.
						SAPbouiCOM.Item item = CreateItem(itemUid, SAPbouiCOM.BoFormItemTypes.it_COMBO_BOX, panelevel);
						item.DisplayDesc = displayDescription;
						SAPbouiCOM.ComboBox comboBox = (SAPbouiCOM.ComboBox)item.Specific;
						SAPbouiCOM.ValidValues validValuesCollection = comboBox.ValidValues;
						foreach (KeyValuePair<string, string> kvp in validValues) {
								validValuesCollection.Add(kvp.Key, kvp.Value);
						}
						try {
								comboBox.DataBind.SetBound(true, table, field);
						} catch (Exception e) {
								throw new Exception(string.Format("Binding to table: {0} with field: {1} failed (Remember that userdefined tables must be referenced with its '@') - {2}",
																  table, field , e.Message));
						}
						return new B1ComboBox(item, InnerB1Form);
				}

        /// <summary>
        /// Creates a new B1ComboBox and adds specified ValidValues
        /// </summary>
        /// <param name="panelevel">Panelevel for all items added after.</param>
        /// <param name="itemUid">Unique Id of the combobox</param>
        /// <param name="validValues">ValidValues which the B1ComboBox will be populated with</param>
        /// <param name="displayDescription">True if the description of the ValidValue should be displayed in the combobox</param>
        /// <param name="table">Name of table which holds the field which the ComboBox will be bound to. F.ex "CINF" or "PDI1"</param>
        /// <param name="field">Name of the field in the table which the ComboBox will be bound to. F.ex "CardCode" or "ItemCode".</param>
        /// <param name="width">Width of the ComboBox</param>
        /// <returns></returns>
        public B1ComboBox AddToPane (int panelevel, string itemUid, ValidValues validValues, bool displayDescription, string table, string field, int width) {
						// This goes through Add rather than AddToPane, so the item is created
						// without a pane. Its values are added and its binding is done while it
						// has no pane. The pane is applied afterwards on the wrapper through
						// Panelevel.
						B1ComboBox cb = Add(itemUid, validValues, displayDescription, table, field);
						cb.Width = width;
						cb.Panelevel(panelevel);
						return cb;
				}

        /// <summary>
        /// Adds specified values to multiple B1ComboBoxes.
        /// </summary>
        /// <param name="validValues">Dictionary with keys and descriptions</param>
        /// <param name="comboboxes">Array of B1ComboBox objects</param>
        public void MassSetValidValues(Dictionary<string, string> validValues, params B1ComboBox[] comboboxes) {
						// An empty array does nothing. A null element throws
						// NullReferenceException when reached, and comboboxes before it have
						// already been given the values.
						foreach (B1ComboBox cb in comboboxes)	{
								cb.SetValidValues(validValues);
						}
				}

        /// <summary>
        /// Adds specified values to multiple B1ComboBoxes.
        /// </summary>
        /// <param name="validValues">Dictionary with keys and descriptions</param>
        /// <param name="comboboxesUid">Array of uids of B1ComboBox objects</param>
        public void MassSetValidValues(Dictionary<string, string> validValues, params string[] comboboxesUid) {
						// The uids are resolved through the form's own ComboBoxes collection, not
						// through this instance.
						ComboBoxCollection cbCol = InnerB1Form.ComboBoxes;
						foreach (string uid in comboboxesUid)	{
								// Each uid goes through the form's ComboBoxes indexer, which
								// builds a new wrapper per call. The loop stops at the first
								// lookup or SetValidValues call that throws. Comboboxes earlier in
								// the list keep the values already set.
								cbCol[uid].SetValidValues(validValues);
						}
				}

        /// <summary>
        /// Returns an object of type B1ComboBox.
        /// </summary>
        /// <param name="itemUid">UID of the ComboBox specified when item was created, or UID assigned by SAP if not specified.
        ///	</param>
        /// <returns>
        /// Object of type B1ComboBox.
        /// </returns>
        public new B1ComboBox this[string itemUid] {
						get {
								// A new B1ComboBox wrapper is built on every read. The indexer is
								// declared with new, so it applies only when the collection is
								// typed as ComboBoxCollection.
								return new B1ComboBox(base.GetItem(itemUid), InnerB1Form);
						}
				}
}
}
