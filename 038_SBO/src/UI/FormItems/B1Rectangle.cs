/*
 * Form item wrapper that adds no members of its own; construction passes straight to B1Item.
 */
using SAPbouiCOM;

namespace SBO.UI.FormItems
{
    public class B1Rectangle : B1Item
    {
        public B1Rectangle(Item innerItem, B1Form innerB1Form) : base(innerItem, innerB1Form)
        {
        }
    }
}
