/*
 * Loads the plug-in assembly by reflection and hands it the test client's UI application plus a
 * company object logged in through the UI's connection context. It then makes the calls a host
 * makes: license check, menu setup, event filter and menu events. The static constructor runs once
 * for the class. It picks a fresh company database file when COMPANY_DB is unset, stops the client
 * from reading standard input and asserts that Connect returns 0. Each test removes the menu item
 * it added, because App is shared by every test.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Elderix.Plugin;
using SAPbouiCOM;
using Xunit;

namespace Tests.MyFirstPlugin
{
    /// <summary>The plug-in loaded and fed the client's menu events as 017_Config does it.</summary>
    public class MyPluginTests
    {
        private static readonly Application App;
        private static readonly SAPbobsCOM.Company Company;

        static MyPluginTests()
        {
            // An existing COMPANY_DB is kept; otherwise a unique file in the temp folder is used.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("COMPANY_DB")))
                Environment.SetEnvironmentVariable("COMPANY_DB", Path.Combine(Path.GetTempPath(), "myfirstplugin-" + Guid.NewGuid().ToString("N") + ".db"));
            Client.ReadStandardInput = false;
            App = Client.Application;
            Company = new SAPbobsCOM.Company();
            // The single sign-on pattern: the company's cookie is exchanged for a connection
            // context from the UI, which Connect then uses.
            Company.SetSboLoginContext(App.Company.GetConnectionContext(Company.GetContextCookie()));
            Assert.Equal(0, Company.Connect());
        }

        private static IPlugin Load()
        {
            var assembly = Assembly.LoadFrom(typeof(global::MyFirstPlugin.MyPlugin).Assembly.Location);
            // Matches the direct base type by full name instead of by Type, so the match does not
            // depend on the context the base type was loaded in.
            var type = assembly.GetTypes().First(t => t.BaseType != null && t.BaseType.FullName == "Elderix.Plugin.PluginAdapter");
            var plugin = (IPlugin)assembly.CreateInstance(type.FullName);
            plugin.SboApplication = App;
            plugin.SboCompany = Company;
            return plugin;
        }

        [Fact]
        public void MenuItemUnderHelpShowsItsMessageOnceAfterTheClick()
        {
            var plugin = Load();
            Assert.False(plugin.LicenseCheck);
            plugin.SetupMenuItems();
            // Called twice on purpose; the second call must not fail while the item already
            // exists.
            plugin.SetupMenuItems();
            // The filter is expected to hold exactly one entry, for menu clicks.
            Assert.Equal(new[] { BoEventTypes.et_MENU_CLICK }, Enumerable.Range(0, plugin.SetupEventFilter().Count).Select(i => plugin.EventFilter[i].EventType).ToArray());
            // The delegate is kept in a variable so that the same instance can be unsubscribed in
            // the finally block.
            _IApplicationEvents_MenuEventEventHandler relay = (ref MenuEvent e, out bool bubble) => plugin.MenuEvent(ref e, out bubble);
            App.MenuEvent += relay;
            try
            {
                var menu = App.Menus.Item("43564").SubMenus.Item("BOY_MI1");
                Assert.Equal("My Menuitem for DB - " + Company.CompanyDB, menu.String);
                var shown = Client.Execute("menu BOY_MI1");
                // Exactly one match, so the message must not be shown twice for one click.
                Assert.Single(Regex.Matches(shown, @"\[message\] Hello My first Plugin"));
            }
            finally
            {
                App.MenuEvent -= relay;
                plugin.RemoveMenuItems();
            }
        }

        [Fact]
        public void UnloadRemovesTheMenuItemAndToleratesItsAbsence()
        {
            var plugin = Load();
            plugin.SetupMenuItems();
            plugin.RemoveMenuItems();
            Assert.False(App.Menus.Exists("BOY_MI1"));
            // A second removal with no item present must not throw.
            plugin.RemoveMenuItems();
        }
    }
}
