/*
 * Wraps a UI API ChooseFromList, passing its id, system flag and object type straight through and
 * translating conditions to and from the B1Conditions wrapper. SetConditions hands over the
 * wrapped inner conditions, and GetConditions wraps whatever the list returns.
 */
using System.Diagnostics.CodeAnalysis;

namespace SBO.UI.FormItems
{
    public class B1ChooseFormList
    {
        private readonly SAPbouiCOM.ChooseFromList _innerChooseFormList;

        public B1ChooseFormList(SAPbouiCOM.ChooseFromList chooseFromList)
        {
            _innerChooseFormList = chooseFromList;
        }

        public SAPbouiCOM.ChooseFromList InnerChooseFromList
        {
            get { return _innerChooseFormList; }
        }

        public string UniqueID
        {
            get { return _innerChooseFormList.UniqueID; }
        }

        public void SetConditions(B1Conditions conditions)
        {
            _innerChooseFormList.SetConditions(conditions.InnerConditions);
        }

        public bool IsSystem
        {
            get { return _innerChooseFormList.IsSystem; }
        }

        [SuppressMessage("Microsoft.Security", "CA2122:DoNotIndirectlyExposeMethodsWithLinkDemands")]
        public B1Conditions GetConditions()
        {
            // Each call builds a fresh wrapper, so two calls never return the same B1Conditions
            // instance.
            return new B1Conditions(_innerChooseFormList.GetConditions());
        }

        public string ObjectType
        {
            get { return _innerChooseFormList.ObjectType; }
        }
    }
}
