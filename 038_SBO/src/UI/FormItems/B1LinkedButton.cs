/*
 * Wraps a form item that is a linked button. It casts the item's Specific object to LinkedButton
 * on first use and caches it, then exposes the linked object, the linked object type string and
 * the linked form XML path as pass-through properties.
 */
using System;
using SAPbouiCOM;
using SBO.UI.FormItems;
namespace SBO.UI.FormItems
{
    #region B1LinkedButton
    public class B1LinkedButton : B1Item
    {
        public B1LinkedButton(global::SAPbouiCOM.Item innerItem, global::SBO.UI.B1Form innerB1Form)
            : base(innerItem, innerB1Form)
        { }

        private LinkedButton _cachedInnerSpecific;

        public LinkedButton InnerLinkedButton
        {
            get
            {
                // The cast runs only while the cache is null; an item whose Specific is not a
                // LinkedButton throws InvalidCastException here.
                return _cachedInnerSpecific == null ? (_cachedInnerSpecific = (LinkedButton)InnerItem.Specific) : _cachedInnerSpecific;
            }
        }

        public BoLinkedObject LinkedObject
        {
            get
            {
                return InnerLinkedButton.LinkedObject;
            }
            set
            {
                InnerLinkedButton.LinkedObject = value;
            }
        }

        public String LinkedObjectType
        {
            get
            {
                return InnerLinkedButton.LinkedObjectType;
            }
            set
            {
                InnerLinkedButton.LinkedObjectType = value;
            }
        }

        /// <summary>
        /// Write-only: the wrapper offers no getter for this path.
        /// </summary>
        public String LinkedFormXmlPath
        {
            set
            {
                InnerLinkedButton.LinkedFormXmlPath = value;
            }
        }
    }
    #endregion 
}
