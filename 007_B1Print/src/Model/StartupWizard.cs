/*
 * Immutable record of the startup wizard's choices, such as whether database information was
 * checked, the shared folder, and the default report actions and events. Every value is set once
 * through the constructor.
 */
using System.Collections.Generic;

namespace B1Print.Model
{
    public class StartupWizard
    {
        public bool HaveDatabaseInformationBeenChecked { get; private set; }
        public string SharedFolder { get; private set; }
        public ReportActionType DefaultAddAction { get; private set; }
        public ReportEvent DefaultAccountbalanceAction { get; private set; }
        public List<string> TypeUidsToUse { get; private set; }
        public ReportEvent DefaultMassDeliveryAction { get; private set; }
        public ReportEvent DefaultDunningWizardyAction { get; private set; }

        public StartupWizard(bool haveDatabaseInformationBeenChecked, string sharedFolder,
                             ReportActionType defaultAddAction, ReportEvent defaultAccountbalanceAction,
                             List<string> typeUidsToUse, ReportEvent defaultMassDeliveryAction, ReportEvent defaultDunningWizardyAction)
        {
            HaveDatabaseInformationBeenChecked = haveDatabaseInformationBeenChecked;
            SharedFolder = sharedFolder;
            DefaultAddAction = defaultAddAction;
            DefaultAccountbalanceAction = defaultAccountbalanceAction;
            // The list is stored as given, not copied, so later changes by the caller show up
            // through TypeUidsToUse.
            TypeUidsToUse = typeUidsToUse;
            DefaultMassDeliveryAction = defaultMassDeliveryAction;
            DefaultDunningWizardyAction = defaultDunningWizardyAction;
        }
    }
}
