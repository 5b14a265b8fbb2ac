/*
 * Keeps a plugin's extracted local folder in step with the copy stored in the database.
 * CheckPlugin extracts the plugin when its folder is missing and re-extracts it when the version
 * in its registration XML differs from the database record. A missing registration XML is treated
 * as corruption and handled by FixCorruptPlugin. Before an existing copy is replaced,
 * CheckForFileLockAndUnlock tries to free the plugin DLL from other running instances of the
 * add-on. Every extraction is followed by ResetXmlController.ResetXml.
 */
using SBO.QuariFen;
using SBO.UI;

namespace Config.Controller.Plugin
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.IO;
	using System.Linq;
	using System.Threading;
	using Model;
	using Config.LRF;

    public class ExtractionController
	{
		public static void CheckPlugin(DatabasePlugin dbPlugin)
		{
            if (!Directory.Exists(PluginHelperController.GetPluginFolder(dbPlugin)))
			{
				Notification.StatusbarWarning(Translation.ExtractingToUserFolder, dbPlugin.Name);
				PluginZipController.ExtractPluginToUserFolder(dbPlugin.Identifier, VelreVikDatabaseController.GetBinaryFromPluginIdentifier(dbPlugin.Identifier));
				ResetXmlController.ResetXml();
			}
			else
			{
				var plugin = PluginHelperController.GetRegistrationXml(dbPlugin);
				if (plugin != null)
				{
					// Any difference triggers a refresh, so a database version lower than the
					// local one also replaces the local copy. If the DLL cannot be freed, the
					// local copy stays as it is.
					if (dbPlugin.Version != new Version(plugin.PluginVersion))
					{
						if (CheckForFileLockAndUnlock(dbPlugin))
						{
							Notification.StatusbarWarning(Translation.ANewerVersionOfIsInTheDatabaseUpdatingLocalVersionToMatchDatabaseVersion, dbPlugin.Name);
							PluginZipController.ExtractPluginToUserFolder(dbPlugin.Identifier, VelreVikDatabaseController.GetBinaryFromPluginIdentifier(dbPlugin.Identifier));
							ResetXmlController.ResetXml();
						}
					}
				}
				else
				{
					FixCorruptPlugin(dbPlugin);
				}
			}
		}

	    public static void FixCorruptPlugin(DatabasePlugin dbPlugin)
	    {
	        Notification.StatusbarWarning(Translation.APluginIsCorruptExtractingANewVersion, dbPlugin.Name);
			PluginZipController.ExtractPluginToUserFolder(dbPlugin.Identifier, VelreVikDatabaseController.GetBinaryFromPluginIdentifier(dbPlugin.Identifier));
			ResetXmlController.ResetXml();
	    }

	    private static bool CheckForFileLockAndUnlock(DatabasePlugin dbPlugin)
		{
        	// Only the first DLL path is checked; with no DLL path the method returns true and
        	// extraction goes ahead.
        	var dllPath = PluginHelperController.GetDllsPath(dbPlugin).FirstOrDefault();
        	if (dllPath != null)
			{
				var errorMessage = string.Format(Translation.CannotUpgradeThisMayCauseCorruptedDataAsYouAreNotRunningTheNewestVersionOfThePlugin, dbPlugin.Name);
				if (GetProcessesLockingDll(dllPath).Count != 0)
				{
					// Polls once a second, at most ten times, for the DLL to be freed; each poll
					// tries to delete the file.
					for (var i = 0; GetProcessesLockingDll(dllPath).Count != 0 && i != 10; i++)
					{
						Thread.Sleep(1000);
					}
				}
				var processesLocking = GetProcessesLockingDll(dllPath);
				// Each remaining process needs the user's confirmation. Yes kills it, waits five
				// seconds and deletes the DLL, ignoring any failure; no shows the error and stops
				// the upgrade by returning false.
				foreach (var proc in processesLocking)
				{
					if (Notification.Prompt(string.Format(Translation.ExeIsLockingCannotUpgradeWhileFilesAreLockedCloseTheProcessAndContinueUpgrading, proc.ProcessName, dbPlugin.Dlls, dbPlugin.Name)))
					{
						try
						{
							proc.Kill();
							Thread.Sleep(5000);
							File.Delete(dllPath);
						}
						catch
						{
						}
					}
					else
					{
						Notification.MessageBox(errorMessage);
						return false;
					}
				}

				// A DLL that is still present only produces a message; the method still returns
				// true.
				if (File.Exists(dllPath))
				{
					Notification.MessageBox(Translation.CouldNotUnlockTheFiles, errorMessage);
				}
			}
			return true;
		}

		private static List<Process> GetProcessesLockingDll(string dllPath)
		{
			// A successful delete is taken to mean nothing holds the file, and an empty list is
			// returned; the file no longer exists afterwards. If the delete fails, every other
			// running process whose main module is the add-on's own executable is returned,
			// without checking its open handles. Processes whose main module cannot be read are
			// skipped.
			var list = new List<Process>();

			try
			{
				File.Delete(dllPath);
				return list;
			}
			catch
			{
				var processes = Process.GetProcesses();
				var currentProcessId = Process.GetCurrentProcess().Id;
				foreach (var process in processes)
				{
					try
					{
						if (process.MainModule.ModuleName == Addon.AddonData.ProductIdentifier + ".exe" && process.Id != currentProcessId)
						{
							list.Add(process);
						}
					}
					catch
					{
					}
				}
			}

			return list;
		}
	}
}
