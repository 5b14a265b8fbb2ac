/*
 * Holds one dunning wizard letter: wizard id and name, letter number and level, and the due-date
 * range. ExternalFormPrintingData fills it with -1, empty strings and DateTime.MinValue when no
 * dunning data is supplied.
 */
using System;

namespace B1Print.Model
{
	public class DunningWizardData
	{
		public DunningWizardData(int wizardId, string wizardName, int letterNum, string letterLevel, DateTime dueDate,
			DateTime toDueDate)
		{
			WizardId = wizardId;
			WizardName = wizardName;
			LetterNum = letterNum;
			LetterLevel = letterLevel;
			DueDate = dueDate;
			ToDueDate = toDueDate;
		}

		public string LetterLevel { get; private set; }
		public int WizardId { get; private set; }
		public string WizardName { get; private set; }
		public int LetterNum { get; private set; }
		public DateTime DueDate { get; private set; }
		public DateTime ToDueDate { get; private set; }
	}
}
