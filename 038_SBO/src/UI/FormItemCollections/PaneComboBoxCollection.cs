using System;
using SBO.UI.Collections;
using SBO.UI.FormItems;
using SAPbouiCOM;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// This implementation of <see cref="ItemCollection"/> is for <see cref="B1PaneComboBox"/>'s only.
    /// </summary>
    [Obsolete("Candidate for deletion - Use Combobox instead")]
    public class PaneComboBoxCollection : ItemCollection
    {
        public PaneComboBoxCollection(B1Form innerB1Form) : base(innerB1Form)
        { }

        /// <summary>
        /// Gets a <see cref="B1PaneComboBox"/> representing the 
        /// <see cref="B1Form.InnerForm"/>.Items.<see cref="ItemCollection.IUidId"/> 
        /// that matches <see cref="ItemCollection.IUIDCompare"/> and the
        /// <see cref="BoFormItemTypes"/> of it matches <see cref="ItemCollection.InnerusedFormItemType"/>
        /// <para>If the above test fails it trys to get the Item matching the containerItemUid and attempts to cast 
        /// to a <see cref="B1PaneComboBox"/></para>
        /// <para>A <see cref="ItemNotFoundException"/> or <see cref="ItemTypeMismatchException"/> is thrown 
        /// depending on your query</para>
        /// Indexer Usage: myGridItems['itemUid'].Item;
        /// </summary>
        public B1PaneComboBox this[string itemUid]
        {
            get { return new B1PaneComboBox(GetItem(itemUid), InnerB1Form); }
        }
        #region Methods
        /// <summary>
        /// Creates a new <see cref="B1PaneComboBox"/> and returns a <see cref="B1PaneComboBox"/> referencing 
        /// that's newly created <see cref="B1PaneComboBox"/>
        /// </summary>
        /// <param name="itemUid">The itemId of the <see cref="B1PaneComboBox"/></param>
        /// <param name="validValues">The validValues of the <see cref="B1PaneComboBox"/>
        /// If this is null, you need to do this afterwards</param>
        /// <param name="displayDescription">Whether to display the description of this <see cref="B1PaneComboBox"/></param>
        /// <returns>A new <see cref="B1PaneComboBox"/> and returns a 
        /// <see cref="B1PaneComboBox"/> referencing that's newly created <see cref="B1PaneComboBox"/></returns>
        public B1PaneComboBox Add(string itemUid, SBO.UI.Collections.ValidValues validValues, bool displayDescription)
        {
            var item = CreateItem(itemUid, BoFormItemTypes.it_PANE_COMBO_BOX);
            // DisplayDesc is set on the generic item before its specific object is reached.
            item.DisplayDesc = displayDescription;

            var paneComboBox = (PaneComboBox)item.Specific;
            // With null, the combo box is created with an empty value list.
            if (validValues != null)
            {
                foreach (var valid in validValues)
                {
                  // Values are added in the order the collection enumerates them, with the key as
                  // value and the value as description.
                  paneComboBox.ValidValues.Add(valid.Key, valid.Value);  
                }
            }

            return new B1PaneComboBox(item,InnerB1Form);
        }

        /// <summary>
        /// Creates a new <see cref="B1PaneComboBox"/> and returns a <see cref="B1PaneComboBox"/> referencing that's newly created <see cref="B1PaneComboBox"/>
        /// </summary>
        /// <param name="fromPane">The fromPane to draw the <see cref="B1PaneComboBox"/></param>
        /// <param name="toPane">The toPane of the <see cref="B1PaneComboBox"/></param>
        /// <param name="itemUid">The itemId of the <see cref="B1PaneComboBox"/></param>
        /// <param name="validValues">The validValues of the <see cref="B1PaneComboBox"/>.
        /// If this is null, you need to add ValidValues afterwards</param>
        /// <param name="displayDescription">Whether to display the description of this <see cref="B1PaneComboBox"/></param>
        /// <returns></returns>
        public B1PaneComboBox AddToPane(int fromPane, int toPane, string itemUid, SBO.UI.Collections.ValidValues validValues, bool displayDescription)
        {
            // No pane is passed to CreateItem here; the range is set on the item afterwards
            // through FromPane and ToPane.
            var item = CreateItem(itemUid,BoFormItemTypes.it_PANE_COMBO_BOX);
            item.FromPane = fromPane;
            item.ToPane = toPane;
            item.DisplayDesc = displayDescription;

            var paneComboBox = (PaneComboBox)item.Specific;
            if (validValues != null)
            {
                foreach (var valid in validValues)
                {
                  paneComboBox.ValidValues.Add(valid.Key, valid.Value);  
                }
            }

            return new B1PaneComboBox(item, InnerB1Form); ;
        }

        #endregion
    }
}
