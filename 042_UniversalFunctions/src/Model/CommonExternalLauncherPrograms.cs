/*
 * Fifteen launcher program choices, numbered 0 to 14, with CommonPrograms as the default.
 */
namespace UniversalFunctions.Model
{
	public enum CommonExternalLauncherPrograms
	{
		CommonPrograms,
		InternetExplorer,
		Word,
		Excel,
		TerminalServer,
		AcrobatReader,
		WebPage,
		GoogleChrome,
		FireFox,
		PowerPoint,
		Skype,
		Mail,
		WindowsExplorer,
		Paint,
		Notepad
	}
}
