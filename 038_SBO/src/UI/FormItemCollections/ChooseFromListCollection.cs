using SAPbouiCOM;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    public class ChooseFromListCollection
    {
        private readonly B1Form _b1Form;
        
        public ChooseFromListCollection(B1Form b1Form)
        {
            _b1Form = b1Form;
        }

        /// <summary>
        /// All public Add overloads go through this method, so creation parameters are set in one
        /// place only.
        /// </summary>
        private B1ChooseFormList CreateBasicChooseFromList(string uid, string objectType, bool multiSelection, B1Conditions conditions)
        {
            // The creation parameters come from the global application connection, so a connection
            // must exist before any list is added.
            ChooseFromListCreationParams cflCreationParams = (ChooseFromListCreationParams)Connection.SboApplication.
                CreateObject(BoCreatableObjectType.cot_ChooseFromListCreationParams);

            cflCreationParams.UniqueID = uid;
            cflCreationParams.MultiSelection = multiSelection;
            cflCreationParams.ObjectType = objectType;

            var cfls = _b1Form.InnerChooseFromLists;
            // The list is registered on the form before any conditions are applied, because
            // conditions are set on the created list, not on the parameters.
            var cfl = cfls.Add(cflCreationParams);

            // A null conditions value leaves the list unfiltered.
            if (conditions != null)
            {
                cfl.SetConditions(conditions.InnerConditions);
            }

            return new B1ChooseFormList(cfl);
        }

        /// <summary>
        /// Adds a new ChooseFromList to the Collection
        /// </summary>
        /// <param name="uid">Unique ID to use for referencing the ChooseFromList</param>
        /// <param name="objectType">Which BO will be available for selection</param>
        /// <param name="multiSelection">True=Enable multiselection (Note that this needs to be supported by the selection form)</param>
        /// <param name="conditions">Conditions to filter the selection form</param>
        /// <returns></returns>
        public B1ChooseFormList Add(string uid, string objectType, bool multiSelection, B1Conditions conditions)
        {
            return CreateBasicChooseFromList(uid, objectType, multiSelection, conditions);
        }

        /// <summary>
        /// Adds a new ChooseFromList to the Collection
        /// </summary>
        /// <param name="uid">Unique ID to use for referencing the ChooseFromList</param>
        /// <param name="objectType">Which BO will be available for selection</param>
        /// <param name="multiSelection">True=Enable multiselection (Note that this needs to be supported by the selection form)</param>
        /// <returns></returns>
        public B1ChooseFormList Add(string uid, string objectType, bool multiSelection)
        {
            return CreateBasicChooseFromList(uid, objectType, multiSelection, null);
        }

        /// <summary>
        /// Adds a new ChooseFromList to the Collection
        /// </summary>
        /// <param name="uid">Unique ID to use for referencing the ChooseFromList</param>
        /// <param name="objectType">Which BO will be available for selection</param>
        /// <returns></returns>
        public B1ChooseFormList Add(string uid, string objectType)
        {
            // This overload always creates a single-selection list with no filter.
            return CreateBasicChooseFromList(uid, objectType, false, null);
        }

        /// <summary>
        /// Gets a ChooseFromlist with the specified UID
        /// </summary>
        public B1ChooseFormList this[string uid]
        {
            // Unlike the data table indexers, lookup errors here are not wrapped and reach the
            // caller as raised.
            get { return new B1ChooseFormList(_b1Form.InnerChooseFromLists.Item(uid)); }
        }

        /// <summary>
        /// Gets a ChooseFromlist at the specified index
        /// </summary>
        public B1ChooseFormList this[int index]
        {
            get { return new B1ChooseFormList(_b1Form.InnerChooseFromLists.Item(index)); }
        }

        /// <summary>
        /// Gets a total of ChooseFromlists in this Form
        /// </summary>
        public int Count
        {
            get { return _b1Form.InnerChooseFromLists.Count; }
        }
    }
}
