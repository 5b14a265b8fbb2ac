/*
 * Tests the add-on start-up with a module of its own. The assembly attribute registers TestModule
 * with the fixture, which loads it when the add-on starts. The module records the menu UIDs it
 * receives before the action in the static Menus list, and the previous version passed to
 * EventUpgrade in UpgradedFrom. Both are static and shared by every test, so the menu test clears
 * Menus after use. The licence test forces the status found after the failed licence check and
 * restores Ok in a finally block, so the other tests run licensed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using SAPbouiCOM;
using SBO.DI;
using SBO.DI.Metadata;
using SBO.QuariFen;
using SBO.QuariFen.Control;
using SBO.UI;
using SBO.UI.Events;
using SBOLicense;
using Xunit;

[assembly: Tests.AddonModule(typeof(Tests.SboQuariFen.TestModule), "SBO")]

namespace Tests.SboQuariFen
{
    /// <summary>A module of the tests: it records the menu events and the upgrade it gets.</summary>
    public class TestModule : ModuleAdapter
    {
        public static readonly List<string> Menus = new List<string>();
        public static Version UpgradedFrom;

        public TestModule(AddonData addonData) : base(addonData) { }

        // No filter: the client keeps sending every event, also to the other tests.
        public override AddonEventFilter SetupEventFilter() { return null; }

        public override void SetupMenuItems() { AddonData.AddonMenuItemHeader.AddMenuItem("BOY_QT_MENU", "Test"); }

        public override void EventMenu(B1MenuEvent pVal, B1Form eventForm)
        {
            // Only the before-action pass is recorded, so one menu click adds exactly one entry.
            if (pVal.BeforeAction) Menus.Add(pVal.MenuUID);
        }

        public override void EventUpgrade(Version previousVersion, Version runningVersion, ref bool metadataChanges)
        {
            UpgradedFrom = previousVersion;
        }
    }

    /// <summary>The add-on started as the program starts it, with the test module, against the client and DI stand-ins.</summary>
    [Collection("Addon")]
    public class AddonTests
    {
        [Fact]
        public void WithoutLicenceServerTheAddonIsUnlicensedAndModulesGetNoEvents()
        {
            // No licence server answers, so the check ended in Timeout, and the licence is not a
            // temporary one.
            Assert.Equal(SboLicenseStatus.Timeout, AddonFixture.StatusAfterCheck);
            Assert.False(Addon.License.IsLicenseTemporary);

            AddonFixture.SetLicenseStatus(AddonFixture.StatusAfterCheck);
            try
            {
                Assert.False(LicenseController.IsComponentValid("BOY_QT", Addon.License));
                var shown = Client.Execute("menu BOY_QT_MENU");
                // While unlicensed, the menu event never reaches the module, and the client shows
                // a message mentioning a valid license instead.
                Assert.Empty(TestModule.Menus);
                Assert.Contains("valid license", shown);
            }
            finally
            {
                AddonFixture.SetLicenseStatus(SboLicenseStatus.Ok);
            }
        }

        [Fact]
        public void ClientMenuEventReachesModuleThroughDispatcher()
        {
            Client.Execute("menu BOY_QT_MENU");
            Assert.Equal(new[] { "BOY_QT_MENU" }, TestModule.Menus);
            TestModule.Menus.Clear();
        }

        [Fact]
        public void FrameworkTablesCreatedAtStartupAreFoundAndUsed()
        {
            var changes = false;
            UserDefinedTables.Add("BOY_SBO_FEEDBACK", "Elderix: Feedback", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref changes);
            UserDefinedFields.AddAlphaRegular("BOY_SBO_FEEDBACK", "BOY_USE_FEEDBACK", "Use Feedback", 1, "Y", true, ref changes);
            // Start-up already created these with the same definition, so adding them again
            // reports no change.
            Assert.False(changes);
            Assert.True(UserDefinedTables.ExistTable("BOY_SBO_LICASSN"));

            var config = FeedbackController.GetConfiguration();
            config.UseFeedbackSystem = false;
            FeedbackController.UpdateConfiguration(config);
            Assert.False(FeedbackController.GetConfiguration().UseFeedbackSystem);
        }

        [Fact]
        public void UpgradeRanOnceFromTheStoredVersion()
        {
            Assert.Equal(new Version(0, 0, 0, 0), TestModule.UpgradedFrom);
            var command = new B1RecordsetCommand("SELECT U_BOY_MAJOR FROM [@BOY_SBO_AVERSIONS] WHERE U_BOY_IDENTI = @Product");
            command.AddParameter("@Product", Addon.AddonData.ProductIdentifier, 254);
            Assert.Equal(Addon.AddonData.AssemblyVersion.Major, command.ExecuteAndGetIntegerValue());

            // The step for 1.1 runs when moving from 1.0 to 1.2. It does not run when 1.1 was
            // already reached, nor when the running version 1.0.5 is still below 1.1.
            Assert.True(AddonVersionController.ShouldDoUpgradeLogic(new Version(1, 0), new Version(1, 2), new Version(1, 1)));
            Assert.False(AddonVersionController.ShouldDoUpgradeLogic(new Version(1, 1), new Version(1, 2), new Version(1, 1)));
            Assert.False(AddonVersionController.ShouldDoUpgradeLogic(new Version(1, 0), new Version(1, 0, 5), new Version(1, 1)));
        }
    }
}
