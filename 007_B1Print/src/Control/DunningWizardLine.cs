using System;
using B1Print.Model;

namespace B1Print.Control
{
    /// <summary>
    /// One letter of a dunning wizard run for one business partner: the run context plus the
    /// partner's card code and language.
    /// </summary>
    public class DunningWizardLine : DunningWizardData
    {
        public DunningWizardLine(int wizardId, string wizardName, string cardCode, int letterNum, string letterLevel, int langCode,
            DateTime dueDate, DateTime toDueDate)
            : base(wizardId, wizardName, letterNum, letterLevel, dueDate, toDueDate)
        {
            CardCode = cardCode;
            LangCode = langCode;
        }

        public string CardCode { get; private set; }
        public int LangCode { get; private set; }
    }
}
