/*
 * Base class for module forms that implements IModuleForm with empty event handlers, so a subclass
 * overrides only the events it reacts to. It also gives lookups by UID for items,
 * choose-from-lists, data tables, DB data sources and user data sources on the form held in
 * CurrentForm. Each of the five kinds is cached in its own dictionary after its first lookup.
 * Setting CurrentForm clears all five caches, so it must be set before any Get…OnCurrentForm call,
 * and each new form starts with empty caches.
 */
using System;
using System.Collections.Generic;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace SBO.QuariFen
{
	public class ModuleFormAdapter : IModuleForm
	{
		/// <summary>
		/// Written only through the CurrentForm setter, so the caches below are never left pointing
		/// at objects from another form.
		/// </summary>
		private B1Form _currentForm;

		public ModuleFormAdapter(AddonData addonData)
		{
			AddonData = addonData;
		}

		#region Virtual methods to be overriden in inherited classes... they represent all SBO event types

		/// <summary>
		/// Every handler in this region is an empty default, so calling the base version from an
		/// override has no effect.
		/// </summary>
		public virtual void EventItem(B1ItemEvent pVal, B1Form eventForm)
		{
		}

		public virtual void EventMenu(B1MenuEvent pVal, B1Form eventForm)
		{
		}

		public virtual void EventPrint(B1PrintEvent pVal, B1Form eventForm)
		{
		}

		/// <summary>
		/// The progress bar and status bar handlers are the only ones that get no form argument.
		/// </summary>
		public virtual void EventProgressBar(B1ProgressBarEvent pVal)
		{
		}

		public virtual void EventReportData(B1ReportDataEvent pVal, B1Form eventForm)
		{
		}

		public virtual void EventFormData(B1FormDataEvent pVal, B1Form eventForm)
		{
		}

		public virtual void EventRightClick(B1RightClickEvent pVal, B1Form eventForm)
		{
		}

		public virtual void EventStatusBar(string text, BoStatusBarMessageType messageType)
		{
		}

		public virtual void EventExternal(ExternalEvent pVal, B1Form eventForm)
		{
		}

		#endregion

		#region Convenient methods to get cached items

		/// <summary>
		/// Item cache keyed by item UID; its entries belong to the form in _currentForm and are
		/// dropped when CurrentForm is set.
		/// </summary>
		private readonly Dictionary<string, B1Item> _cachedItems = new Dictionary<string, B1Item>();

		/// <summary>
		/// Throws when no form is set; the first call for a UID reads CurrentForm.Items and stores
		/// whatever the indexer returns, and later calls with the same UID return that stored
		/// B1Item without asking the form again.
		/// </summary>
		public B1Item GetItemOnCurrentForm(string itemUid)
		{
			if (CurrentForm == null) throw new Exception("Current Form was null");

			if (_cachedItems.ContainsKey(itemUid))
			{
				return _cachedItems[itemUid];
			}
			else
			{
				B1Item item = CurrentForm.Items[itemUid];
				_cachedItems.Add(itemUid, item);
				return item;
			}
		}

		public B1StaticText GetStaticTextOnCurrentForm(string itemUid)
		{
			// Only the B1Item is cached; each call builds a new typed wrapper around its InnerItem
			// and CurrentForm, and the item's real type is not checked here.
			return new B1StaticText(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
		}

		public B1EditText GetEditTextOnCurrentForm(string itemUid)
		{
			return new B1EditText(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
		}

		public B1ComboBox GetComboBoxOnCurrentForm(string itemUid)
		{
			return new B1ComboBox(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
		}

		public B1Grid GetGridOnCurrentForm(string itemUid)
		{
			return new B1Grid(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
		}

		public B1Matrix GetMatrixOnCurrentForm(string itemUid)
		{
			return new B1Matrix(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
		}

		public B1CheckBox GetCheckboxOnCurrentForm(string itemUid)
		{
			return new B1CheckBox(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
		}

		public B1Button GetButtonOnCurrentForm(string itemUid)
		{
			return new B1Button(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
		}

        public B1ButtonCombobox GetButtonComboboxOnCurrentForm(string itemUid)
        {
            return new B1ButtonCombobox(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
        }

		/// <summary>
		/// Same lookup-then-store pattern as the item cache, keyed by choose-from-list UID.
		/// </summary>
		private readonly Dictionary<string, B1ChooseFormList> _cachedChooseFromLists =
			new Dictionary<string, B1ChooseFormList>();

		public B1ChooseFormList GetChooseFromListOnCurrentForm(string chooseFromListUid)
		{
			if (CurrentForm == null) throw new Exception("Current Form was null");

			if (_cachedChooseFromLists.ContainsKey(chooseFromListUid))
			{
				return _cachedChooseFromLists[chooseFromListUid];
			}
			else
			{
				B1ChooseFormList chooseFromList = CurrentForm.ChooseFromLists[chooseFromListUid];
				_cachedChooseFromLists.Add(chooseFromListUid, chooseFromList);
				return chooseFromList;
			}
		}

		private readonly Dictionary<string, B1DataTable> _cachedDataTables = new Dictionary<string, B1DataTable>();

		public B1DataTable GetDataTableOnCurrentForm(string dataTableUid)
		{
			if (CurrentForm == null) throw new Exception("Current Form was null");

			if (_cachedDataTables.ContainsKey(dataTableUid))
			{
				return _cachedDataTables[dataTableUid];
			}
			else
			{
				B1DataTable dataTable = CurrentForm.DataTables[dataTableUid];
				_cachedDataTables.Add(dataTableUid, dataTable);
				return dataTable;
			}
		}

		/// <summary>
		/// Keyed by the table name passed in, not by an item UID.
		/// </summary>
		private readonly Dictionary<string, B1DBDatasource> _cachedDbDatasources = new Dictionary<string, B1DBDatasource>();

		public B1DBDatasource GetDbDatasourceOnCurrentForm(string table)
		{
			if (CurrentForm == null) throw new Exception("Current Form was null");

			if (_cachedDbDatasources.ContainsKey(table))
			{
				return _cachedDbDatasources[table];
			}
			else
			{
				B1DBDatasource dbDatasource = CurrentForm.DBDatasources[table];
				_cachedDbDatasources.Add(table, dbDatasource);
				return dbDatasource;
			}
		}

		public B1Folder GetFolderOnCurrentForm(string itemUid)
		{
			return new B1Folder(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
		}

		public B1LinkedButton GetLinkedButtonOnCurrentForm(string itemUid)
		{
			return new B1LinkedButton(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
		}

		public B1OptionBtn GetOptionBtnOnCurrentForm(string itemUid)
		{
			return new B1OptionBtn(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
		}

		public B1PictureBox GetPictureBoxOnCurrentForm(string itemUid)
		{
			return new B1PictureBox(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
		}

		public B1Rectangle GetRectangleOnCurrentForm(string itemUid)
		{
			return new B1Rectangle(GetItemOnCurrentForm(itemUid).InnerItem, CurrentForm);
		}

		private readonly Dictionary<string, B1UserDatasource> _cachedUserDatasource =
			new Dictionary<string, B1UserDatasource>();

		public B1UserDatasource GetUserdatasourceOnCurrentForm(string udsUid)
		{
			if (CurrentForm == null) throw new Exception("Current Form was null");

			if (_cachedUserDatasource.ContainsKey(udsUid))
			{
				return _cachedUserDatasource[udsUid];
			}
			else
			{
				B1UserDatasource udsDatasource = CurrentForm.UserDatasources[udsUid];
				_cachedUserDatasource.Add(udsUid, udsDatasource);
				return udsDatasource;
			}
		}
        
		#endregion

		#region Properties

		/// <summary>
		/// The setter clears every cache even when the same form is assigned again, which forces
		/// fresh lookups on the next Get…OnCurrentForm call.
		/// </summary>
		public B1Form CurrentForm
		{
			get { return _currentForm; }
			set
			{
				_currentForm = value;
				_cachedItems.Clear();
				_cachedChooseFromLists.Clear();
				_cachedDataTables.Clear();
				_cachedDbDatasources.Clear();
				_cachedUserDatasource.Clear();
			}
		}

		/// <summary>
		/// Set once by the constructor and read-only from outside.
		/// </summary>
		public AddonData AddonData
		{
			get;
			private set;
		}

		#endregion
	}
}
