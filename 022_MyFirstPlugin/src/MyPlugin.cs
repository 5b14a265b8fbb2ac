/*
 * Adds a string menu entry under the host application's menu "43564", labelled with the current
 * company database, and shows a message box when it is clicked. The shared ID "BOY_MI1" ties
 * together menu creation, click handling and removal in RemoveMenuItems. Registering menu clicks
 * in the event filter is what lets MenuEvent see the click.
 */
using System;

using SAPbouiCOM;
using Elderix.Plugin;

namespace MyFirstPlugin
{
    public class MyPlugin : PluginAdapter
    {
        public MyPlugin()
        {
            ProductIdentifier = "BOY_TESTPLUGIN";
        }


        public override void SetupMenuItems()
        {
            base.SetupMenuItems();

            //Insert the new menu item into the sub menu of menu 43564
            Menus subMenus = SboApplication.Menus.Item("43564").SubMenus;


            // The existence check keeps repeated setup calls from adding a second entry with the
            // same ID.
            if (!subMenus.Exists("BOY_MI1"))
            {


                MenuCreationParams createaction = (MenuCreationParams)SboApplication.CreateObject(BoCreatableObjectType.cot_MenuCreationParams);

                createaction.String = "My Menuitem for DB - " + SboCompany.CompanyDB;
                createaction.UniqueID = "BOY_MI1";

                createaction.Position = 999;
                createaction.Type = BoMenuType.mt_STRING;

                subMenus.AddEx(createaction);

            }

        }
        public override AddonEventFilter SetupEventFilter()
        {
            // Menu clicks are the only event type added here, so MenuEvent depends on this
            // registration to be called.
            EventFilter.Add(BoEventTypes.et_MENU_CLICK);

            return EventFilter;
        }
        //Handle the event
        public override void MenuEvent(ref MenuEvent pVal, out bool bubbleEvent)
        {
            base.MenuEvent(ref pVal, out bubbleEvent);

            switch (pVal.MenuUID)
            {
                case "BOY_MI1":
                    // Menu events arrive both before and after the action, so acting only on the
                    // after pass shows the message once per click.
                    if (!pVal.BeforeAction)
                    {
                        SboApplication.MessageBox("Hello My first Plugin");
                    }
                    break;
            }

        }

        public override void RemoveMenuItems()
        {

            base.RemoveMenuItems();


            Menus subMenus = SboApplication.Menus.Item("43564").SubMenus;

            // Removal is guarded so it does nothing when the entry was never created.
            if (subMenus.Exists("BOY_MI1"))
            {
                //unload the items
                SboApplication.Menus.RemoveEx("BOY_MI1");

            }
        }
    }
}
