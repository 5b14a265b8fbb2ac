/*
 * Seeds default report setup for a list of configuration type codes. It first makes sure the
 * shared folder exists. It then uses reflection to build every concrete class in the executing
 * assembly that implements the wizard definition interfaces, and loads the stored report
 * definitions and the configuration categories and types. For each requested code it finds the
 * matching configuration, adds its Crystal report definition and its report actions where they are
 * absent, and then adds the configuration through the wizard. The static definition cache is
 * filled in AddDefaultData and reloaded after each insert, so the private helpers are only valid
 * when called from that path.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using SBO.DataAccess;

using B1Print.Model;
using B1Print.Model.Wizard.Interface;

namespace B1Print.Control
{
    public static class StartupWizardController
    {
        /// <summary>
        /// Keyed by definition code. AddDefaultData sets it before any helper reads it, and it is
        /// reloaded after each insert so a definition shared by several types is added only once.
        /// </summary>
        private static Dictionary<string, CrystalReportDefinition> _crystalReportDefinitionsInDatabase;

        /// <summary>
        ///     Add default data for the listed report definitions
        /// </summary>
        /// <param name="types">List of report configuration types</param>
        /// <param name="sharedFolder">Where to copy embedded reports</param>
        /// <param name="defaultAddAction">Select default report action</param>
        public static void AddDefaultData(IEnumerable<string> types, string sharedFolder, ReportActionType defaultAddAction)
        {
            // The folder must exist before embedded report files are copied into it.
            CreateSharedFolder(sharedFolder);

            List<ICrystalReportDefinition> crystalReportDefinitions = new List<ICrystalReportDefinition>();
            List<IReportActions> reportActions = new List<IReportActions>();
            List<IReportConfiguration> reportConfigurations = new List<IReportConfiguration>();

            // Reflection fills the three lists with new instances of the discovered classes.
            LoadWizardDefinitions(reportActions, crystalReportDefinitions, reportConfigurations);

            _crystalReportDefinitionsInDatabase = CrystalReportDefinitionController.GetCrystalReportDefinitions();
            
            var reportConfigurationCategories = CategoryAndTypeController.GetConfigurationCategories();
            // The resulting dictionary is keyed by type code and is used later to look up each
            // configuration's description.
            var reportConfigurationTypes      = CategoryAndTypeController.GetConfigurationTypes(reportConfigurationCategories);
            
            foreach (string type in types)
            {
                // One configuration can list several type codes, and the first configuration that
                // lists this code is the one used.
                IReportConfiguration reportConfiguration = reportConfigurations.FirstOrDefault(x => x.Type.Any(y => y == type));
                
                if (reportConfiguration != null)
                {
                    CreateDefaultConfiguration(type, reportConfiguration, crystalReportDefinitions, reportActions, sharedFolder, defaultAddAction, reportConfigurationTypes);   
                }
                else
                {
                    // The exception stops processing of the remaining codes, while anything
                    // already written for earlier codes in the loop stays in place.
                    throw new ArgumentException("Unknown type: " + type);
                }
            }
        }

        private static void CreateDefaultConfiguration(string type, IReportConfiguration reportConfiguration, IEnumerable<ICrystalReportDefinition> crystalReportDefinitions, List<IReportActions> reportActions, string sharedFolder, ReportActionType defaultAddAction, Dictionary<string, ReportConfigurationType> reportConfigurationTypes)
        {
            // The definition and the actions are written before the configuration that refers to
            // them by code.
            CreateReportDefinition(reportConfiguration, crystalReportDefinitions, sharedFolder);
            CreateReportActions(reportConfiguration, reportActions);

            // The dictionary indexer throws KeyNotFoundException if the code is not a known
            // configuration type.
            string description = reportConfigurationTypes[type].Description;

            switch (type)
            {
                // Only these listed codes get a default action chosen from defaultAddAction and
                // the email action code as the final argument. Every other code takes the default
                // branch, which passes null in both positions.
                case "00000009":
                case "00000002":
                case "00000004":
                case "00000005":
                case "00000006":
                case "00000007":
                case "00000001":
                case "00000000":
                case "00000008":
                case "00000003":
                case "00000017":
                case "00000013":
                case "00000014":
                case "00000012":
                case "00000011":
                case "00000015":
                case "00000010":
                case "00000027":
                case "00000016":
                    string reportAction;
                    // Maps the requested action kind to the configuration's matching action code;
                    // for example, PrintReport picks DependsOnReportActionPrint. Any other enum
                    // value leaves the default action null.
                    switch (defaultAddAction)
                    {
                        case ReportActionType.ShowReport:
                            reportAction = reportConfiguration.DependsOnReportActionShow;
                            break;
                        case ReportActionType.PrintReport:
                            reportAction = reportConfiguration.DependsOnReportActionPrint;
                            break;
                        case ReportActionType.SaveReport:
                            reportAction = reportConfiguration.DependsOnReportActionSave;
                            break;
                        case ReportActionType.EmailReport:
                            reportAction = reportConfiguration.DependsOnReportActionEmail;
                            break;
                        default:
                            reportAction = null;
                            break;
                    }
                    
                    // A single wizard line carries the configuration's dependency codes. The fifth
                    // argument is the default action chosen above.
                    List<ReportConfigurationWizardLine> wizardLines = new List<ReportConfigurationWizardLine>
                        {
                            new ReportConfigurationWizardLine(reportConfiguration.DependsOnCrystalReportDefinition,
                                                    reportConfiguration.DependsOnReportActionPrint,
                                                    reportConfiguration.DependsOnReportActionShow,
                                                    reportConfiguration.DependsOnReportActionEmail,
                                                    reportAction,
                                                    reportConfiguration.DependsOnReportActionSave, null, null, reportConfiguration.DependsOnReportActionEmail)  
                        };
                    ReportConfigurationController.AddReportConfigurationToUdoWizard(-1, true, true, true, description, reportConfiguration.Category, type, wizardLines);
                    break;
                default:

                    // The same line is built as in the listed branch, but with no default action
                    // and a null final argument.
                    List<ReportConfigurationWizardLine> wizardLines2 = new List<ReportConfigurationWizardLine>
                        {
                            new ReportConfigurationWizardLine(reportConfiguration.DependsOnCrystalReportDefinition,
                                                    reportConfiguration.DependsOnReportActionPrint,
                                                    reportConfiguration.DependsOnReportActionShow,
                                                    reportConfiguration.DependsOnReportActionEmail,
                                                    null,
                                                    reportConfiguration.DependsOnReportActionSave, null, null, null)  
                        };
                    ReportConfigurationController.AddReportConfigurationToUdoWizard(-1, true, true, true, description, reportConfiguration.Category, type, wizardLines2);
                    break;
            }
        }

        /// <summary>
        /// Does nothing when the definition code is already stored. Otherwise it takes the
        /// definition from the reflected set, and throws if the code is not found there either.
        /// </summary>
        private static void CreateReportDefinition(IReportConfiguration reportConfiguration, IEnumerable<ICrystalReportDefinition> crystalReportDefinitions, string sharedFolder)
        {
            if (!_crystalReportDefinitionsInDatabase.Any(x => x.Key == reportConfiguration.DependsOnCrystalReportDefinition))
            {
                ICrystalReportDefinition crd = crystalReportDefinitions.FirstOrDefault(x => x.Code == reportConfiguration.DependsOnCrystalReportDefinition);
                
                if (crd != null)
                {
                    // The embedded report file is copied first, so the stored path points to a
                    // file that exists.
                    MoveEmbeddedController.MoveEmbeddedReport(sharedFolder, crd.ReportFileName);

                    // The stored path is the folder joined to the file name with a backslash; for
                    // example, "C:\Reports" and "Invoice.rpt" give "C:\Reports\Invoice.rpt".
                    CrystalReportDefinition crystalReportDefinition = new CrystalReportDefinition(crd.Code, crd.Name, crd.Remarks, sharedFolder + @"\" + crd.ReportFileName, ReportDatasource.ThisDatabaseCompatibleConnection, crd.Parameters);
                    CrystalReportDefinitionController.AddReportDefinitionToUdo(crystalReportDefinition);
                    // The cache is reloaded so later configurations that use this definition code
                    // skip the insert.
                    _crystalReportDefinitionsInDatabase = CrystalReportDefinitionController.GetCrystalReportDefinitions();
                }
                else
                {
                    throw new ArgumentException("Unknown crystal report definition: " + reportConfiguration.DependsOnCrystalReportDefinition);
                }   
            }
        }

        /// <summary>
        /// Resolves the email, save, show and print actions in that order, each from the first
        /// reflected action set whose action of that kind has the required code. A missing code
        /// throws, and the actions already created for earlier kinds are left in place.
        /// </summary>
        private static void CreateReportActions(IReportConfiguration reportConfiguration, List<IReportActions> reportActions)
        {
            IReportActions ra = reportActions.FirstOrDefault(x => x.ReportActionEmail.Code == reportConfiguration.DependsOnReportActionEmail);
            if (ra == null)
            {
                throw new ArgumentException("Unknown report action email: " + reportConfiguration.DependsOnReportActionEmail);
            }
            CreateActionIfNotExist(ra.ReportActionEmail);
            
            ra = reportActions.FirstOrDefault(x => x.ReportActionSave.Code == reportConfiguration.DependsOnReportActionSave);
            if (ra == null)
            {
                throw new ArgumentException("Unknown report action save: " + reportConfiguration.DependsOnReportActionSave);
            }
            CreateActionIfNotExist(ra.ReportActionSave);

            ra = reportActions.FirstOrDefault(x => x.ReportActionShow.Code == reportConfiguration.DependsOnReportActionShow);
            if (ra == null)
            {
                throw new ArgumentException("Unknown report action show: " + reportConfiguration.DependsOnReportActionShow);
            }
            CreateActionIfNotExist(ra.ReportActionShow);

            ra = reportActions.FirstOrDefault(x => x.ReportActionPrint.Code == reportConfiguration.DependsOnReportActionPrint);
            if (ra == null)
            {
                throw new ArgumentException("Unknown report action print: " + reportConfiguration.DependsOnReportActionPrint);
            }
            CreateActionIfNotExist(ra.ReportActionPrint);  
        }

        private static void LoadWizardDefinitions(List<IReportActions> reportActions, List<ICrystalReportDefinition> crystalReportDefinitions, List<IReportConfiguration> reportConfigurations)
        {
            var myLocalAssembly = System.Reflection.Assembly.GetExecutingAssembly();

            Type crystalReportDefinitionType = typeof(ICrystalReportDefinition);
            Type reportActionType = typeof(IReportActions);
            Type reportConfigurationType = typeof(IReportConfiguration);
            
            // GetTypes returns interfaces too, and IsAbstract is true for them, so the check below
            // skips the interfaces themselves together with abstract classes.
            foreach (Type type in myLocalAssembly.GetTypes())
            {
                if (type.IsAbstract)
                {
                    continue;
                }

                // A type matches on its direct base type or on any interface it implements,
                // compared by full name. Because the branches are else-if, a type that fits
                // several categories is added only to the first one that matches.
                if ((type.BaseType != null && type.BaseType.FullName == crystalReportDefinitionType.FullName) || type.GetInterfaces().Any(x => x.FullName == crystalReportDefinitionType.FullName))
                {
                    // CreateInstance needs a public parameterless constructor on the discovered
                    // class, or it throws MissingMethodException.
                    crystalReportDefinitions.Add((ICrystalReportDefinition)myLocalAssembly.CreateInstance(type.FullName));
                }
                else if ((type.BaseType != null && type.BaseType.FullName == reportActionType.FullName) || type.GetInterfaces().Any(x => x.FullName == reportActionType.FullName))
                {
                    reportActions.Add((IReportActions)myLocalAssembly.CreateInstance(type.FullName));
                }
                else if ((type.BaseType != null && type.BaseType.FullName == reportConfigurationType.FullName) || type.GetInterfaces().Any(x => x.FullName == reportConfigurationType.FullName))
                {
                    reportConfigurations.Add((IReportConfiguration)myLocalAssembly.CreateInstance(type.FullName));
                }
            }
        }

        private static void CreateActionIfNotExist(ReportAction reportAction)
        {
            // The existence check by code means that actions shared between configurations, or
            // left from an earlier run, are not added twice.
            if (!ReportActionController.Exist(reportAction.Code))
            {
                ReportActionController.AddReportActionToUdo(reportAction);
            }
        }

        private static void CreateSharedFolder(string sharedFolder)
        {
            if (!Directory.Exists(sharedFolder))
            {
                // CreateDirectory also creates any missing parent directories in the path.
                Directory.CreateDirectory(sharedFolder);
            }
        }
    }
}
