using System;
using SAPbouiCOM;
using SBO.QuariFen;
using SBO.UI.FormItems;

namespace SBO.UI.FormItemCollections
{
    /// <summary>
    /// <para>Represents a collection of buttons for a Form</para>
    /// </summary>
    public class ButtonCollection : ItemCollection
    {
        /// <summary>
        /// Gives each help button a distinct UID; counts per collection, so two collections on one
        /// form can both produce BOY_HE_0.
        /// </summary>
        private int _helpItemCounter;

        /// <summary>
        /// Initializes a new instance of the <see cref="ButtonCollection"/> class.
        /// </summary>
        /// <param name="innerB1Form">The inner B1Form.</param>
        public ButtonCollection(B1Form innerB1Form)
            : base(innerB1Form)
        {
        }

        #region Adding

        /// <summary>
        /// Adds a new item to the collection
        /// </summary>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="caption">Caption of the item</param>
        /// <param name="width">The width of the item</param>
        /// <param name="height">The Height of the item</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        private B1Button CreateBasicButton(string itemUid, string caption, int width, int height, int? panelevel)
        {
            // Width and height of -1 keep the default size; an empty caption leaves the default
            // caption untouched.
            Item newItem = CreateItem(itemUid, BoFormItemTypes.it_BUTTON, panelevel);
            if (!string.IsNullOrEmpty(caption))
            {
                Button newButton = (Button)newItem.Specific;
                newButton.Caption = LanguageHandler.PrepareCaption(caption);
            }

            if (width != -1)
            {
                newItem.Width = width;
            }

            if (height != -1)
            {
                newItem.Height = height;
            }

            return new B1Button(newItem, InnerB1Form);
        }

        private B1Button CreateBasicButtonImageBtn(string itemUid, string image, int width, int height, int? panelevel)
        {
            // Image buttons always set width and height, with no -1 default, and pass null as the
            // pane level.
            Item newItem = CreateItem(itemUid, BoFormItemTypes.it_BUTTON, panelevel);

            newItem.Width = width;
            newItem.Height = height;

            var newButton = (Button)newItem.Specific;
            newButton.Type = BoButtonTypes.bt_Image;
            newButton.Image = image;

            return new B1Button(newItem, InnerB1Form);
        }

        /// <summary>
        /// Adds a new item to the collection
        /// </summary>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="caption">Caption of the item</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1Button Add(string itemUid, string caption)
        {
            // Ordinary adds pass -1 as pane level, whereas image buttons pass null; both go to
            // CreateItem.
            return CreateBasicButton(itemUid, caption, -1, -1, -1);
        }

        /// <summary>
        /// Adds a new item to the collection
        /// </summary>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="caption">Caption of the item</param>
        /// <param name="width">The width of the item</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1Button Add(string itemUid, string caption, int width)
        {
            return CreateBasicButton(itemUid, caption, width, -1, -1);
        }

        /// <summary>
        /// Adds a new item to the collection
        /// </summary>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="caption">Caption of the item</param>
        /// <param name="width">The width of the item</param>
        /// <param name="height">The Height of the item</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1Button Add(string itemUid, string caption, int width, int height)
        {
            return CreateBasicButton(itemUid, caption, width, height, -1);
        }

        /// <summary>
        /// Adds a new item to the collection
        /// </summary>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="image">Path of the image to display on the button</param>
        /// <param name="width">The width of the item</param>
        /// <param name="height">The Height of the item</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1Button AddImageBtn(string itemUid, string image, int width, int height)
        {
            return CreateBasicButtonImageBtn(itemUid, image, width, height, null);
        }

        /// <summary>
        /// Adds a new item to the collection
        /// </summary>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="image">Path of the image to display on the button</param>
        /// <param name="width">The width of the item</param>
        /// <param name="height">The Height of the item</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1Button AddImageBtnToPane(int panelevel, string itemUid, string image, int width, int height)
        {
            return CreateBasicButtonImageBtn(itemUid, image, width, height, panelevel);
        }

        /// <summary>
        /// Adds a new item to a pane of the form
        /// </summary>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="caption">Caption of the item</param>
        /// <param name="paneLevel">Level of the pane</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1Button AddToPane(int panelevel, string itemUid, string caption)
        {
            return CreateBasicButton(itemUid, caption, -1, -1, panelevel);
        }

        /// <summary>
        /// Adds a new item to a pane of the form
        /// </summary>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="caption">Caption of the item</param>
        /// <param name="width">The width of the item</param>
        /// <param name="paneLevel">Level of the pane</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1Button AddToPane(int panelevel, string itemUid, string caption, int width)
        {
            return CreateBasicButton(itemUid, caption, width, -1, panelevel);
        }

        /// <summary>
        /// Adds a new item to a pane of the form
        /// </summary>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="caption">Caption of the item</param>
        /// <param name="width">The width of the item</param>
        /// <param name="height">The Height of the item</param>
        /// <param name="paneLevel">Level of the pane</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1Button AddToPane(int panelevel, string itemUid, string caption, int width, int height)
        {
            return CreateBasicButton(itemUid, caption, width, height, panelevel);
        }

        /// <summary>
        /// Adds a new item to the collection (at the bottom left corner)
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1Button AddOk()
        {
            // UID "1" is used for the form's OK button; it is placed 5 px from the left and from
            // the bottom of the client area and becomes the default button.
            B1Button newOkButton = CreateBasicButton("1", "&OK", -1, -1, -1);
            newOkButton.Left = 5;
            // Top depends on the button height, so it is set after creation; with client height
            // 300 and height 19, Top is 276.
            newOkButton.Top = InnerB1Form.InnerForm.ClientHeight - 5 - newOkButton.Height;

            InnerB1Form.DefButton = "1";

            return newOkButton;
        }

        /// <summary>
        /// Adds a new item to the collection (at the bottom left corner)
        /// </summary>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="caption">Caption of the item</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1Button AddOk(string itemUid, string caption)
        {
            B1Button newButton = CreateBasicButton(itemUid, caption, -1, -1, -1);
            newButton.Left = 5;
            newButton.Top = InnerB1Form.InnerForm.ClientHeight - 5 - newButton.Height;

            InnerB1Form.DefButton = itemUid;

            return newButton;
        }

        /// <summary>
        /// Adds a new item to the collection (at the bottom left corner)
        /// </summary>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="caption">Caption of the item</param>
        /// <param name="width">The width of the item</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1Button AddOk(string itemUid, string caption, int width)
        {
            B1Button newButton = CreateBasicButton(itemUid, caption, width, -1, -1);
            newButton.Left = 5;
            newButton.Top = InnerB1Form.InnerForm.ClientHeight - 5 - newButton.Height;

            InnerB1Form.DefButton = itemUid;

            return newButton;
        }

        /// <summary>
        /// Adds a new item to the collection (next to OK at the bottom left corner)
        /// </summary>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1Button AddCancel()
        {
            // UID "2" serves as cancel; Left assumes an OK button of equal width at Left 5, so a
            // width of 65 gives Left 75.
            B1Button newButton = CreateBasicButton("2", "&Abbrechen", -1, -1, -1);
            newButton.Left = 5 + newButton.Width + 5;
            newButton.Top = InnerB1Form.InnerForm.ClientHeight - 5 - newButton.Height;

            return newButton;
        }

        /// <summary>
        /// Adds a new item to the collection (next to OK at the bottom left corner)
        /// </summary>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="caption">Caption of the item</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1Button AddCancel(string itemUid, string caption)
        {
            B1Button newButton = CreateBasicButton(itemUid, caption, -1, -1, -1);
            newButton.Left = 5 + newButton.Width + 5;
            newButton.Top = InnerB1Form.InnerForm.ClientHeight - 5 - newButton.Height;

            return newButton;
        }

        /// <summary>
        /// Adds a new item to the collection (next to OK at the bottom left corner)
        /// </summary>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="caption">Caption of the item</param>
        /// <param name="width">The width of the item</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1Button AddCancel(string itemUid, string caption, int width)
        {
            B1Button newButton = CreateBasicButton(itemUid, caption, width, -1, -1);
            newButton.Left = 5 + newButton.Width + 5;
            newButton.Top = InnerB1Form.InnerForm.ClientHeight - 5 - newButton.Height;

            return newButton;
        }
        
        /// <summary>
        /// Adds a new item to the collection (bottom right, 20px from the right)
        /// </summary>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="caption">Caption of the item</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1Button AddBottomRight(string itemUid, string caption)
        {
            B1Button newButton = CreateBasicButton(itemUid, caption, -1, -1, -1);
            newButton.Top = InnerB1Form.InnerForm.ClientHeight - 5 - newButton.Height;
            // Uses the outer form width, not the client width, minus 20 px; width 400 and button
            // width 65 give Left 315.
            newButton.Left = InnerB1Form.InnerForm.Width - newButton.Width - 20;

            return newButton;
        }

        /// <summary>
        /// Adds a new item to the collection (bottom right, 20px from the right)
        /// </summary>
        /// <param name="itemUid">Uid of the newly created item (must be unique)</param>
        /// <param name="caption">Caption of the item</param>
        /// <param name="width">The width of the item</param>
        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="UidToLongException"/>
        /// <returns>The newly created object</returns>
        public B1Button AddBottomRight(string itemUid, string caption, int width)
        {
            B1Button newButton = CreateBasicButton(itemUid, caption, width, -1, -1);
            newButton.Top = InnerB1Form.InnerForm.ClientHeight - 5 - newButton.Height;
            newButton.Left = InnerB1Form.InnerForm.Width - newButton.Width - 20;

            return newButton;
        }

        /// <summary>
        /// A pane level of -1 is passed on, as for other buttons without a pane.
        /// </summary>
        public B1Button AddHelpButton(string itemUidOfLinkItem, bool reduceSizeOfLinkitem = true)
        {
            return AddHelpButtonToPane(-1, itemUidOfLinkItem, reduceSizeOfLinkitem);
        }

        public B1Button AddHelpButtonToPane(int panelevel, string itemUidOfLinkItem, bool reduceSizeOfLinkitem = true)
        {
            // The linked item must exist on the form or this lookup fails before any button is
            // created.
            Item itemToLink = InnerB1Form.InnerForm.Items.Item(itemUidOfLinkItem);
            string helpButtonUid = string.Format("BOY_HE_{0}", _helpItemCounter);

            // The help button is a fixed 14x14 "?" next to the linked item.
            B1Button button = CreateBasicButton(helpButtonUid, "?", 14, 14, panelevel);
            button.Top = itemToLink.Top;
            button.LinkTo(itemUidOfLinkItem);
            // Shrinking by 15 frees room for the 14 px button plus 1 px gap; with
            // reduceSizeOfLinkitem false the button extends past the item's former right edge.
            if (reduceSizeOfLinkitem)
                itemToLink.Width = itemToLink.Width - 15;
            // Left is computed after any shrinking: item Left 100 and width 85 after shrinking
            // give button Left 186.
            button.Left = itemToLink.Left + itemToLink.Width + 1;

            // The counter only advances after success, so a failed creation reuses the same UID
            // next time.
            _helpItemCounter++;
            return button;
        }

        #endregion

        #region Indexer

        /// <summary>
        /// Get the specified button in the collection by UniqueId
        /// </summary>
        public B1Button this[string itemUid]
        {
            get { return new B1Button(GetItem(itemUid), InnerB1Form); }
        }

        #endregion
    }
}
