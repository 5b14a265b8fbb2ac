using System;
using SAPbouiCOM;
using SBO.QuariFen;
using ValidationSystem.Model;
using RuleController = ValidationSystem.Control.ConfigurationController;

namespace Tests.ValidationSystem
{
    internal static class Validation
    {
        /// <summary>
        /// Stores a rule through the module's UDO code and reloads the rules and the event filter,
        /// as the editor does after saving; returns its DocEntry.
        /// </summary>
        public static int Rule(string name, string formType, BoEventTypes eventType, string item, string uf, Action<ValidationConfig> fill = null)
        {
            var rule = ValidationConfig.CreateEmptyConfiguration();
            rule.Name = name;
            rule.Trigger.FormType = formType;
            rule.Trigger.EventType = eventType;
            rule.Trigger.ItemUid = item;
            rule.NoCondition.UniversalFunction = uf;
            fill?.Invoke(rule);
            global::ValidationSystem.Control.UdoController.AddUdoObject(rule);
            RuleController.Refresh();
            Addon.SetupEventFilter();
            return int.Parse(AddonFixture.Value($"SELECT MAX(DocEntry) FROM [@BOY_40_CONFIG] WHERE U_BOY_NAME = '{name}'"));
        }
    }
}
