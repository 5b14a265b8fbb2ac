/*
 * Starts and runs a Business One UI add-on host. Start connects to the UI and DI APIs and creates
 * the add-on's user-defined tables, fields, keys and objects. It lets each module add its own
 * menus, data, language and event filter, then starts a background license check, timers for
 * memory trimming and parent-process watching, and the WinForms message loop. Client events then
 * reach the Event* handlers, which pass them to each module in list order, skip modules whose
 * license is not valid and stop once a handler clears BubbleEvent. The static License, AddonData
 * and _addonModules are shared by all these paths, and Start sets them before attaching any
 * handler. Shutdown and company change remove menus, notify modules and end the process; errors go
 * through ShowError.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using SAPbouiCOM;
using SBO.QuariFen.Control;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.QuariFen.View;
using SBO.Businesslogic;
using SBO.DataAccess;
using SBO.DataAccess.DI;
using SBO.DI;
using SBO.DI.Metadata;
using SBO.Enviroment;
using SBO.Feedback.Control;
using SBO.Logging;
using SBO.UI;
using SBO.UI.Events;
using SBO.UI.FormItems;
using SBOLicense;
using Application = System.Windows.Forms.Application;
using Connection = SBO.UI.Connection;
using License = SBOLicense.License;

namespace SBO.QuariFen
{
	public abstract partial class Addon
	{
		/// <summary>
		/// Module list passed to Start. Every setup step and every dispatcher walks it by index
		/// from first to last, so a module's position decides when it is called and whether an
		/// earlier module can stop an event before it arrives.
		/// </summary>
		private static AddonModules _addonModules;
		public static AddonData AddonData { get; private set; }
		public static bool RequiresRestart { get; set; }
		public static bool CacheWasPurgedDuringStartup { get; private set; }
		public static string LanguageIdentifier { get; private set; }
		public static License License { get; private set; }
		/// <summary>
		/// Seconds between memory-cleaner runs. Start sets 10, but the value is read later in
		/// StartMemoryCleaner, after module PostStartup, so a module can still change it; 0 or less
		/// leaves the cleaner off.
		/// </summary>
		public static int MemoryRefreshInterval { get; set; }
		/// <summary>
		/// Set by SetupEventFilter when any module's filter asks for progress-bar events; once true
		/// it stays true there. SetupEventHandlers reads it only once, when it subscribes, so
		/// SetupEventFilter has to run first.
		/// </summary>
		public static bool CatchProgressbarEvent { get; set; }
		public static bool CatchStatusbarEvent { get; set; }
		public static CachedStartupInformation CachedStartupInformation { get; private set; }
		/// <summary>
		/// Id of the process that started the add-on, or -1 when it could not be found; -1 turns
		/// the process monitor off.
		/// </summary>
		private static int ParentProcessId { get; set; }
		public static List<HelpButtonEntry> HelpButtonEntries { get; private set; }
		/// <summary>
		/// Help-button presses counted per key "&lt;form type&gt;-&lt;item uid&gt;"; created at the
		/// top of Start, so TriggerHelpButton can add to it without a null test.
		/// </summary>
		public static Dictionary<string, int> MiniHelpCount;
		public static BoLanguages CurrentRunningLanguage { get; set; }
		/// <summary>
		/// When true at the end of Start, the feedback form opens once startup has finished.
		/// </summary>
		public static bool ShowPaticipateFeedbackForm;

		/// <summary>
		/// Recorded by menu and item handlers just before the client acts (company change, stop in
		/// the add-on manager, client shutdown). ReactToShutdown reads it to decide whether to
		/// remove menus, what to tell modules and how to exit. It stays None when nothing was
		/// recorded.
		/// </summary>
		private static ShutdownType _shutdownType = ShutdownType.None;
		/// <summary>
		/// Built-in add-on forms; item and menu events reach them before any module and whatever
		/// the license state is.
		/// </summary>
		private static ModuleFormCollection _moduleForms;
		private static Thread _shutdownThread;

		/// <summary>
		/// Signature of LicenseCheckCompleted; callers receive null instead of an EventArgs
		/// instance.
		/// </summary>
		public delegate void LicenseCheckCompleteDelegate(System.EventArgs e);

		public static event LicenseCheckCompleteDelegate LicenseCheckCompleted;

		/// <summary>
		/// Raises LicenseCheckCompleted from the worker's completion callback after a check that
		/// threw no exception.
		/// </summary>
		internal static void InvokeLicenseCheckCompleted()
		{
			// Copying the delegate to a local first keeps a subscriber that leaves between the
			// null test and the call from causing a NullReferenceException.
			var handler = LicenseCheckCompleted;
			if (handler != null) handler(null);
		}

		private static System.Timers.Timer _memoryCleanerTimer;
		private static System.Timers.Timer _processMonitorTimer;
		/// <summary>
		/// Startup duration in seconds, formatted "N" with invariant culture (12.3456 becomes
		/// "12.35"); sent with usage data on shutdown and company change.
		/// </summary>
		private static string _startupTime;

		/// <summary>
		/// One worker shared by the first check and DoASecondLicenseCheck. Its DoWork and
		/// RunWorkerCompleted handlers are attached only in Start, so a second check relies on
		/// Start having run with DoValidSystemCheck set.
		/// </summary>
		private static readonly BackgroundWorker LicenseBackgroundWorker = new BackgroundWorker();
		/// <summary>
		/// Set by the fourth attempt in ConnectToUi; after the DI connection it triggers the check
		/// that can end the process when the add-on is mandatory.
		/// </summary>
		private static bool _uiConnectionWasMadeViaDeveloperConnectionString;

		#region External DLL Imports

		/// <summary>
		/// Win32 call used by the memory cleaner; passing -1 for both sizes asks Windows to trim
		/// the process working set.
		/// </summary>
		[DllImport("kernel32.dll", EntryPoint = "SetProcessWorkingSetSize")]
		private static extern int SetProcessWorkingSetSize(IntPtr process,
			int minimumWorkingSetSize, int maximumWorkingSetSize);

		#endregion

 
		/// <summary>
		/// Blocks in Application.Run for the add-on's whole life; the shutdown paths end the
		/// process with Environment.Exit. Order matters: logging comes before the UI connection so
		/// retries can be logged, the UI connection comes before the language lookup, and the DI
		/// connection comes before any metadata or data work. Any exception that escapes goes to
		/// ShowError as a startup error, and the process is then left without the message loop.
		/// </summary>
		public static void Start(AddonData addonData, AddonModules addonModules)
		{
			try
			{
				// The help counter is created first. Until SetupLanguage reads the client
				// language, the running language is English.
				MiniHelpCount = new Dictionary<string, int>();
				CurrentRunningLanguage = BoLanguages.ln_English;
				//Establish static variables
				Application.ThreadException += ApplicationThreadException;
				Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException);
				AppDomain.CurrentDomain.UnhandledException += CurrentDomainUnhandledException;

				MemoryRefreshInterval = 10;
				RequiresRestart = false;
				AddonData = addonData;
				_addonModules = addonModules;

				// Measures everything up to the message loop; the result is logged and kept in
				// _startupTime.
				var startupTimer = Stopwatch.StartNew();

				var folderController = new FolderController(addonData);
				// The result of the cache validation is exposed as CacheWasPurgedDuringStartup for
				// other code to read.
				CacheWasPurgedDuringStartup = folderController.ValidateCachedData();

				// The default log exists before ConnectToUi so that its retry warnings can be
				// written; ConnectToUi later adds the database and user to it.
				InitializeDefaultEventlog(addonData);

				// Throws when every connection attempt fails, which sends control straight to the
				// outer catch.
				ConnectToUi();

                // Runs after the UI connection because its failure path shows a client message
                // box.
                CheckForDotNet3Point5OrHigher();

				try
				{
					// When the parent cannot be found, -1 is stored; StartProcessMonitor tests for
					// that value.
					ParentProcessId = ParentProcessController.ParentProcessUtilities.GetParentProcess();
				}
				catch
				{
					ParentProcessId = -1;
				}

				try
				{
					// A failure here leaves CachedStartupInformation unset;
					// CacheDiStartupInformation writes to it inside its own try blocks, so that
					// case is absorbed later.
					CachedStartupInformation = CachedStartupInformationController.CacheStartupInformation();
				}
				catch
				{

				}

				try
				{
					// A failed download does not stop startup; the known-error lookup in ShowError
					// then works with whatever KnownErrorController already holds.
					KnownErrorOnlineController.DownloadKnownErrors(addonData);
				}
				catch
				{

				}

				RegisterModuleForms();

				// Set before any status text is built, so the SboTranslation strings below use the
				// client's language.
				SetupLanguage();

				var startupStatus = new StringBuilder();
				// Status text grows step by step and is shown with a step counter, for example
				// "1/4: <name> - <testing text><menu ok text>".
				startupStatus.AppendFormat("{0} - {1} ", AddonData.AddonHumanName, SboTranslation.TestOfComponentsPleaseWait);

				// Passed by ref through every Setup* call and the upgrade check; if any of them
				// sets it, it becomes RequiresRestart, brings up the restart message and
				// suppresses the ready message.
				var metadataChanges = false;
				try
				{

					// The menu stays frozen while items are added; the finally block below
					// unfreezes it even if a step throws.
					FreezeMainMenu();

					SetupMenuItems();
					SetDevelopmentMode();

					startupStatus.Append(SboTranslation.MenuItemsOk);

					Notification.StatusbarWarning(string.Format("1/{0}: {1}", 4, startupStatus), BoMessageTime.bmt_Long);

					// All DI work (connection, metadata, data, permissions, upgrade) happens only
					// with SingleSignOn; without it the add-on runs with UI menus, forms and
					// events but none of this setup.
					if (AddonData.SingleSignOn)
					{
						ConncetToDi();

						// The data layer is initialized right after the DI connection because the
						// mandatory check below runs its query through B1RecordsetCommand.
						DataLayer.Initialize(new B1RecordsetDataLayerProvider());

						if(_uiConnectionWasMadeViaDeveloperConnectionString)
						{
							CheckIfUiDeveloperConnectionStringConnectAndKillProcessIfAddonIsMandatory();
						}

						//Disable metadata autorefresh in order to speed up startup
						Connection.SboApplication.MetadataAutoRefresh = false;

						// Must follow ConncetToDi, which sets the ConnectedToDi flag this method
						// tests.
						CacheDiStartupInformation(addonData);

						// Subscribed before the Setup* calls so that each table, field, object or
						// key creation shows a status-bar message.
						UserDefinedTables.TableAdded += UserDefinedTablesTableAdded;
						UserDefinedFields.FieldAdded += UserDefinedFieldsFieldAdded;
						UserDefinedObjects.UdoAdded += UserDefinedObjectsUdoAdded;
						UserDefinedKeys.KeyAdded += UserDefinedKeysKeyAdded;

						// Tables come first because the fields added next name those tables; keys
						// and UDOs are then set up over existing tables and fields.
						SetupTables(ref metadataChanges);
						SetupFields(ref metadataChanges);
						SetupKeys(ref metadataChanges);
						SetupUdo(ref metadataChanges);

						startupStatus.AppendFormat(" - {0}", metadataChanges ? SboTranslation.MetadataNew : SboTranslation.MetadataOk);

						Notification.StatusbarWarning(string.Format("2/{0}: {1}", 4, startupStatus), BoMessageTime.bmt_Long);						

						// Runs after all metadata exists, so the data setup can use the new tables
						// and fields.
						SetupData();

						if (UserInformation.CurrentUser.IsSuperUser)
						{
							// Only superusers build the permission tree.
							SetupUserPermissionTree();
						}

						// Runs after data setup and may set metadataChanges as well, so upgrade
						// steps can also request a restart.
						CheckForUpgradeVersion(ref metadataChanges); 

						RequiresRestart = metadataChanges;

						startupStatus.AppendFormat(" - {0}", SboTranslation.DataOk);

						Notification.StatusbarWarning(string.Format("3/{0}: {1}", 4, startupStatus), BoMessageTime.bmt_Long);

						startupStatus.AppendFormat(" - {0}", SboTranslation.ValidSystemOk);
						Notification.StatusbarWarning(string.Format("4/{0}: {1}", 4, startupStatus), BoMessageTime.bmt_Long);

						// After new metadata a message box asks for a restart, and the status bar
						// keeps the restart text instead of the ready message.
						if (metadataChanges)
						{
							Notification.MessageBox(string.Format(SboTranslation.AddOnHaveCreatedNewDataAndNeedsARestartOfSapBusinessOne, AddonData.AddonHumanName));
							startupStatus.AppendFormat(" - {0}", SboTranslation.RestartRequiredForUseOfAddOn);
							Notification.StatusbarWarning(startupStatus.ToString(), BoMessageTime.bmt_Long);
						}

						// Re-enabled only on the success path; the outer catch re-enables it when
						// startup fails between the two points.
						Connection.SboApplication.MetadataAutoRefresh = true;
					}
				}
				finally
				{
					// Unfreeze errors are swallowed so they cannot replace an exception already
					// leaving the try block.
					try
					{
						UnfreezeMainMenuAndUpdate();
					}
					catch { }
				}


				// Must run before SetupEventHandlers, because it sets the progress-bar and
				// status-bar flags that decide those subscriptions.
				SetupEventFilter();

				SetupHelpButtons();

				// Module post-startup runs before the license check and timers start.
				PostStartup();

				//License System Check
				if (AddonData.DoValidSystemCheck)
				{
					// A temporary valid license lets events reach modules while the real check
					// runs in the background. The 5-minute timer marks the license as timed out if
					// the check is still busy or the license is still temporary when it fires.
					License = LicenseController.CreateTemporaryValidLicense(AddonData.ProductIdentifier, AddonData.AddonHumanName);

					var timer = new System.Timers.Timer(TimeSpan.FromMinutes(5).TotalMilliseconds);
					timer.Elapsed += SecondaryCheckOfLicense;
					timer.Start();

					LicenseBackgroundWorker.DoWork += LicenseCheckDoWork;
					LicenseBackgroundWorker.RunWorkerCompleted += LicenseCheckWorkerComplete;
					LicenseBackgroundWorker.RunWorkerAsync();
				}
				else
				{
					// Without a system check the license is marked not valid with a reason text.
					// The dispatchers only test License.Status when DoValidSystemCheck is true, so
					// modules still get events.
					License = LicenseController.CreateNotValidLicense(AddonData.ProductIdentifier, AddonData.AddonHumanName, "No License check");
				}

				StartMemoryCleaner();
				StartProcessMonitor();
				SetupEventHandlers();
				// The pipe listener starts last and only for one product identifier.
				SetupNamedPipesEventHandlers();

				// Formatted with two decimals and a "." separator whatever the machine culture,
				// for example 7.019 seconds gives "7.02".
				var startupSeconds = startupTimer.Elapsed.TotalSeconds.ToString("N", CultureInfo.InvariantCulture);
				_startupTime = startupSeconds;

				Log.WriteDefaultLogEntry(string.Format("Add-on started (Startup time: {0} seconds | Metadata during startup: {1})", startupSeconds, metadataChanges));

				if (!metadataChanges)
				{
					Notification.StatusbarSuccess(string.Format("{0} - {1}", AddonData.AddonHumanName, SboTranslation.ReadyToUse));
				}

				if (ShowPaticipateFeedbackForm)
				{
					FeedbackForm.OpenForm();
				}

				// Application.Run without a form keeps this thread in a message loop; Start does
				// not return while the add-on runs.
				Controller.CreateOrRemoveErrorFeedbackOption(addonData);
				Application.Run();
			}
			catch (Exception exception)
			{
				// The Startup source makes ShowError skip the suppression-file test, so startup
				// failures are always handled.
				ShowError(exception, ErrorSource.Startup);

				try
				{
					// Restores automatic metadata refresh in case the failure happened after it
					// was turned off.
					Connection.SboApplication.MetadataAutoRefresh = true;
				}
				catch { }
			}
		}


		/// <summary>
		/// Appends each module's help entries to one shared list. The list is created only when
		/// null, so a second call would add the entries again; Start calls it once.
		/// </summary>
		private static void SetupHelpButtons()
		{
			if (HelpButtonEntries == null)
			{
				HelpButtonEntries = new List<HelpButtonEntry>();
			}

			foreach (IModule module in _addonModules)
			{
				var moduleHelpButtonEntries = module.SetupHelpButtons();

				HelpButtonEntries.AddRange(moduleHelpButtonEntries);
			}
		}

		/// <summary>
		/// Ends the process with code -1 when the UI connection used the developer connection
		/// string and the add-on cannot be shown to be non-mandatory. It exits when the add-on id
		/// is -1, when the EGroup value is "C" in any case, or when the query throws. The main menu
		/// is unfrozen first because Start froze it before this runs.
		/// </summary>
		private static void CheckIfUiDeveloperConnectionStringConnectAndKillProcessIfAddonIsMandatory()
		{

			//EGroup in AOID indicate if add-on is clocking or not

			try
			{
				var addOnId = AddonData.AddOnIdInSboCommon;

				// -1 means the add-on id in the common database is unknown; that case also exits
				// below.
				if (addOnId != -1)
				{
					var queryString = new StringBuilder();
					queryString.AppendFormat("SELECT EGroup FROM OARI WHERE AddOnID = @AddOnID");
					// The add-on id is passed as a parameter, not joined into the SQL text.
					var command = new B1RecordsetCommand(queryString);
					command.AddParameter("@AddOnID", addOnId);
					var stringValue = command.ExecuteAndGetStringValue();

					if (stringValue.ToUpperInvariant() == "C") //C stands for mandatory, some of the other values may be A or B
					{
						Log.WriteDefaultLogEntry("Add-on connection was made via UI Developer Connection String but it was determined that Add-on was set to mandatory so this will not do and connection was terminated");
						UnfreezeMainMenuAndUpdate();
						Environment.Exit(-1);
					}
				}
				else
				{
					Log.WriteDefaultLogEntry("Add-on connection was made via UI Developer Connection String and Startup group could not be found so this will not do and connection was terminated");
					UnfreezeMainMenuAndUpdate();
					Environment.Exit(-1);
				}
			}
			catch (Exception ex)
			{
				Log.WriteDefaultLogEntry(string.Format("Add-on connection was made via UI Developer Connection String but an unexpected error occured so this will not do and connection was terminated ({0})", ex));
				UnfreezeMainMenuAndUpdate();
				Environment.Exit(-1);
			}
		}

		/// <summary>
		/// Unknown source, so the suppression file can still hide the dialog; the process ends with
		/// code 0 either way.
		/// </summary>
		private static void CurrentDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			ShowError(e.ExceptionObject as Exception, ErrorSource.Unknown);
			Environment.Exit(0);
		}

		private static void ApplicationThreadException(object sender, ThreadExceptionEventArgs e)
		{
			ShowError(e.Exception, ErrorSource.Unknown);
			Environment.Exit(0);
		}

		/// <summary>
		/// Restarts the license check: installs a temporary license and a new 5-minute timeout,
		/// then reruns the shared worker with the handlers attached in Start.
		/// BackgroundWorker.RunWorkerAsync throws InvalidOperationException while a previous run is
		/// still busy.
		/// </summary>
		internal static void DoASecondLicenseCheck()
		{
			License = LicenseController.CreateTemporaryValidLicense(AddonData.ProductIdentifier, AddonData.AddonHumanName);

			var timer = new System.Timers.Timer(TimeSpan.FromMinutes(5).TotalMilliseconds);
			timer.Elapsed += SecondaryCheckOfLicense;
			timer.Start();

			LicenseBackgroundWorker.RunWorkerAsync();
		}

		/// <summary>
		/// Copies the add-on and Business One versions into the cached startup information when DI
		/// is connected. Each copy has its own try, so one failing value, or an unset
		/// CachedStartupInformation, does not stop the rest.
		/// </summary>
		private static void CacheDiStartupInformation(AddonData addonData)
		{

			if (addonData.ConnectedToDi)
			{
				try
				{
					CachedStartupInformation.AddonVersion = addonData.AddOnVersion;
				}
				catch
				{

				}

				try
				{
					CachedStartupInformation.SapVersionRaw = SboVersion.Raw;
				}
				catch
				{

				}

				try
				{
					CachedStartupInformation.SapVersionMajor = SboVersion.Major;
				}
				catch
				{

				}

			}
		}


		//Get local version
		//Check for upgrade if any modules require upgrade
		//If done upgrading update version
		private static void CheckForUpgradeVersion(ref bool metadataChanges)
		{
			var addonVersion = AddonVersionController.GetAddonVersionFromDatabase(AddonData.ProductIdentifier);

			if(addonVersion.Version < AddonData.AssemblyVersion)
			{
				for (int i = 0; i < _addonModules.Count; i++)
				{
					var module = _addonModules[i];
					module.EventUpgrade(addonVersion.Version, AddonData.AssemblyVersion, ref metadataChanges);
				}

				AddonVersionController.UpdateAddonVersion(new AddonVersion(addonVersion.Code, AddonData.ProductIdentifier, AddonData.AssemblyVersion));
			}
		}

		/// <summary>
		/// The built-in forms are listed first and receive events before any module form. Each
		/// module then registers its own forms, passing itself as the argument.
		/// </summary>
		private static void RegisterModuleForms()
		{
			_moduleForms = new ModuleFormCollection
				{
					new LicenseForm(AddonData),
					new PartnerInformationForm(AddonData),
					new FeedbackForm(AddonData),
					new EulaVersionForm(AddonData),
					new CrystalErrorForm(AddonData),
					new CreateDemoLicenseForm(AddonData),
					new SqlErrorForm(AddonData),
					new DatabaseInformationInternalForm(AddonData),
					new EmployeeRemoteAccessForm(AddonData),
					new HelpButtonForm(AddonData)
				};

			foreach (IModule module in _addonModules)
			{
				module.RegisterModuleFormsAutomatically(module);
			}
		}

		/// <summary>
		/// The listener runs on a BackgroundWorker thread and never returns, so it is only started
		/// for the product identifier tested here.
		/// </summary>
		private static void SetupNamedPipesEventHandlers()
		{
			if (AddonData.ProductIdentifier == "BOY_USABILITY")
			{
				var bw = new BackgroundWorker();
				bw.DoWork += NamedPipeListenerDoWork;
				bw.RunWorkerAsync();
			}
		}

		private static void NamedPipeListenerDoWork(object sender, DoWorkEventArgs e)
		{
			// The name joins product identifier, client AppId, company user name and Windows user
			// name, for example "P_3_U1_W1_NAMED_PIPE", so separate clients and users get separate
			// pipes.
			var pipeName = string.Format("{0}_{1}_{2}_{3}_NAMED_PIPE",
			                             AddonData.ProductIdentifier, Connection.SboApplication.AppId,
			                             Connection.SboApplication.Company.UserName, Environment.UserName);

			// One client is served per pass: create the server, wait, read until the client
			// closes, dispose, then repeat.
			while (true)
			{
				try
				{
					// If the server cannot be created, the outer catch waits 10 seconds before the
					// next attempt.
					using(var pipeServer = new NamedPipeServerStream(pipeName, PipeDirection.In))
					{
						try
						{
							pipeServer.WaitForConnection();
							using(var reader = new StreamReader(pipeServer))
							{
								var data = reader.ReadToEnd();
								// Expected message: "ADDON_FORM_LOADED" (any case), one separator
								// character, then the form uid. For example
								// "ADDON_FORM_LOADED:F_12" passes the length test and removes 18
								// characters, leaving "F_12". A message with nothing after the
								// separator is ignored.
								if (data.ToUpperInvariant().StartsWith("ADDON_FORM_LOADED") &&
								    data.Length > ("ADDON_FORM_LOADED".Length + 1))
								{
									var formUid = data.Remove(0, ("ADDON_FORM_LOADED".Length + 1));
									EventExternal(formUid, new ExternalEvent(ExternalEventType.AddonFormLoaded));
								}
							}
						}
						catch (Exception ex)
						{
							// Errors while waiting or reading are only logged; the loop then
							// builds a new server.
							Log.WriteDefaultLogEntry(string.Format("Error in Named pipes: {0}", ex), LogEntryType.Warning);
						}
					}
				}
				catch
				{
					Thread.Sleep((int)TimeSpan.FromSeconds(10).TotalMilliseconds);
				}
			}            
		}


		/// <summary>
		/// An interval of 10 gives a 10000 ms timer. System.Timers.Timer raises Elapsed on a
		/// thread-pool thread, not on the UI thread.
		/// </summary>
		private static void StartMemoryCleaner()
		{
			if (MemoryRefreshInterval > 0)
			{
				_memoryCleanerTimer = new System.Timers.Timer(TimeSpan.FromSeconds(MemoryRefreshInterval).TotalMilliseconds);
				_memoryCleanerTimer.Elapsed += MemoryCleanerTimerElapsed;
				_memoryCleanerTimer.Start();
			}
		}

		/// <summary>
		/// Skipped when the parent id is unknown or when the override file exists in the add-on
		/// folder; otherwise the parent is polled every 10 seconds.
		/// </summary>
		private static void StartProcessMonitor()
		{
			if (ParentProcessId != -1&&
				!File.Exists(AddonData.GetAddonFolder () + @"\OVERRIDE_PROCESS_MONITOR.txt"))
			{
				_processMonitorTimer = new System.Timers.Timer(TimeSpan.FromSeconds(10).TotalMilliseconds);
				_processMonitorTimer.Elapsed += ProcessMonitorTimerElapsed;
				_processMonitorTimer.Start();
			}
		}

		/// <summary>
		/// Process.GetProcessById throws ArgumentException when no running process has the id. That
		/// case reports the error, logs it and ends the add-on with -1; any other exception is
		/// ignored and the next tick tries again.
		/// </summary>
		private static void ProcessMonitorTimerElapsed(object sender, ElapsedEventArgs e)
		{
			try
			{
				Process.GetProcessById(ParentProcessId);
			}
			catch (ArgumentException ex)
			{
				Controller.SendErrorData(new Exception("Stopping as SAP has died", ex), SendErrorCategory.Logging);              
				Log.WriteDefaultLogEntry("Stopping as SAP has died", LogEntryType.Warning);
				Environment.Exit(-1);
			}
			catch
			{

			}
		}

		/// <summary>
		/// Full collection and finalizer pass first, so the working-set trim that follows can
		/// release as much as possible; the trim is only called on Windows NT platforms.
		/// </summary>
		private static void MemoryCleanerTimerElapsed(object sender, ElapsedEventArgs e)
		{
			GC.Collect();
			GC.WaitForPendingFinalizers();

			if (Environment.OSVersion.Platform == PlatformID.Win32NT)
			{
				SetProcessWorkingSetSize(Process.GetCurrentProcess().Handle, -1, -1);
			}
		}

		/// <summary>
		/// Fires once, 5 minutes after a check started. If the worker is still busy or the license
		/// is still temporary, the license is marked timed out, the worker is disposed and the
		/// error prompt shows. The timer is stopped on both branches.
		/// </summary>
		private static void SecondaryCheckOfLicense(object sender, ElapsedEventArgs e)
		{
			if (LicenseBackgroundWorker.IsBusy || License.IsLicenseTemporary)
			{
				LicenseBackgroundWorker.Dispose();
				LicenseController.SetLicenseAsTimedOut(License);
				((System.Timers.Timer)sender).Stop();
				ShowLicenseErrorMessage();
			}
			else
			{
				((System.Timers.Timer)sender).Stop();
			}
		}

		/// <summary>
		/// A missing System.Core shows up as FileNotFoundException from DoTheDotNetCheck. The user
		/// can open the download page, which also ends the process, or answer No and let startup go
		/// on. Any other exception is ignored.
		/// </summary>
		private static void CheckForDotNet3Point5OrHigher()
		{
			try
			{
				DoTheDotNetCheck();
			}
			catch(FileNotFoundException)
			{
				var result = Connection.SboApplication.MessageBox("Add-on have detected that you do not have Microsoft .NET 3.5 or higher installed. This is required in order to run this add-on. " + Environment.NewLine + Environment.NewLine +
				"- On Windows Server 2008 R2 and higher this need to be added as a feature in the Server Manager." + Environment.NewLine + Environment.NewLine +
				"- On other Windows editions this need to be downloaded and installed. " + Environment.NewLine + Environment.NewLine +
				"Would you like to go to the download page?", 0, "Yes", "No", string.Empty);

				// The client message box returns 1 for the first button, "Yes".
				if(result == 1)
				{
					ExternalLauncher.Run("http://www.vendor.example/sbo/#DotNet");
					Environment.Exit(-1);
				}
			}
			catch
				{

				}
			
		}

		/// <summary>
		/// The check has to stay in its own method: the assembly is resolved when this method is
		/// compiled, which happens inside the caller's try block and not when the caller itself is
		/// compiled.
		/// </summary>
		private static void DoTheDotNetCheck()
		{
			//Force inline loading of assembly - inline in order to avoid early binding
			string.Empty.FirstOrDefault(); //FileNotFoundException if the assembly is missing

			//If code has reached this point it is OK
		}


		/// <summary>
		/// Runs when the worker finishes. An exception that escaped the check marks the license
		/// failed, is logged and brings up the error prompt; otherwise LicenseCheckCompleted is
		/// raised.
		/// </summary>
		private static void LicenseCheckWorkerComplete(object sender, RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				LicenseController.SetLicenseAsFailedByException(e.Error, License);
				Log.WriteDefaultLogEntry(string.Format("License check: failed to pass license check (end of worker) - {0}", e.Error), LogEntryType.Error);
				ShowLicenseErrorMessage();
			}
			else
			{
				InvokeLicenseCheckCompleted();
			}            
		}

		private static void LicenseCheckDoWork(object sender, DoWorkEventArgs e)
		{
			LicenseSystemCheck();            
		}

		/// <summary>
		/// Called once from Start, in module order, after menus, data and event filter are set up.
		/// </summary>
		private static void PostStartup()
		{
			for (int i = 0; i < _addonModules.Count; i++)
			{
				_addonModules[i].PostStartup();
			}
		}

		/// <summary>
		/// The log file is "Eventlog.xml" in the user's event-log folder, joined with the platform
		/// directory separator.
		/// </summary>
		private static void InitializeDefaultEventlog(AddonData addonData)
		{
			Log.DefaultLog = new Log(string.Format("EventLog : {0}", addonData.AddonHumanName),
									 string.Format(@"{0}{1}Eventlog.xml", addonData.GetUserEventlogFolder(), Path.DirectorySeparatorChar), addonData.ProductIdentifier);
		}

		/// <summary>
		/// Tries up to four times: twice at once, once after one second, and finally with the
		/// developer connection string, but only when exactly one client process is running. With
		/// none or several running, the third failure is rethrown. Each retry logs the exception
		/// that came before it.
		/// </summary>
		private static void ConnectToUi()
		{
			try
			{
				Connection.Connect();
			}
			catch (Exception excetpion)
			{
				try
				{
					Connection.Connect();
					Log.WriteDefaultLogEntry(string.Format("Made a 2nd chance UI-connection: {0}", excetpion), LogEntryType.Warning);
				}
				catch (Exception ex2)
				{
					try
					{
						System.Threading.Thread.Sleep(1000);
						Connection.Connect();
						Log.WriteDefaultLogEntry(string.Format("Made a 3nd chance UI-connection: {0}", ex2), LogEntryType.Warning);
					}
					catch (Exception ex3)
					{
	                    var numberOfRunningB1Clients = ProcessController.GetNumberOfB1ClientsRunning();

	                    if (numberOfRunningB1Clients == 1)
	                    {
	                        Log.WriteDefaultLogEntry(string.Format("Made a 4th chance UI-connection (Using Developer Connection string): {0}", ex3), LogEntryType.Warning);
	                        Connection.Connect(true);
	                        _uiConnectionWasMadeViaDeveloperConnectionString = true;
	                    }
	                    else
	                    {
	                        throw;
	                    }
					}
				}

			}
			// Reached only after some attempt succeeded; marks the connection and adds database
			// and user to the log.
			AddonData.ConnectedToUi = true;
			UpdateDefaultEventLogWithUiInfo();
		}

		/// <summary>
		/// Fills in the log's database and user from the connected company; if reading the company
		/// fails, the log keeps what it had.
		/// </summary>
		private static void UpdateDefaultEventLogWithUiInfo()
		{
			if (AddonData.ConnectedToUi)
			{
				try
				{
					var company = Connection.SboApplication.Company;
					Log.DefaultLog.Database = company.DatabaseName;
					Log.DefaultLog.User = company.UserName;
				}
				catch
				{

				}
			}
		}

		/// <summary>
		/// Reads the client language, falling back to English if that fails, and maps it to a
		/// translation culture and a language code. Czech and Slovak share "cs"/"CZ", the four
		/// Spanish variants share "es"/"ES", and anything unlisted, English included, gives
		/// "en"/"UK". Modules then set up their own texts; the method runs again on a language
		/// change.
		/// </summary>
		private static void SetupLanguage()
		{
			try
			{
				CurrentRunningLanguage = Connection.SboApplication.Language;

			}
			catch (Exception ex)
			{
				CurrentRunningLanguage = BoLanguages.ln_English;
				Log.WriteDefaultLogEntry("Could not get SAP language so using English: " + ex, LogEntryType.Warning);
			}

			switch (CurrentRunningLanguage)
			{
				case BoLanguages.ln_Danish:
					SboTranslation.Culture = new CultureInfo("da");
					LanguageIdentifier = "DK";
					break;
				case BoLanguages.ln_Norwegian:
					SboTranslation.Culture = new CultureInfo("no");
					LanguageIdentifier = "NO";
					break;
				case BoLanguages.ln_German:
					SboTranslation.Culture = new CultureInfo("de");
					LanguageIdentifier = "DE";
					break;
				case BoLanguages.ln_Dutch:
					SboTranslation.Culture = new CultureInfo("nl");
					LanguageIdentifier = "NL";
					break;
				case BoLanguages.ln_French:
					SboTranslation.Culture = new CultureInfo("fr");
					LanguageIdentifier = "FR";
					break;
				case BoLanguages.ln_Finnish:
					SboTranslation.Culture = new CultureInfo("fi");
					LanguageIdentifier = "FI";
					break;
				case BoLanguages.ln_Czech_Cz:
				case BoLanguages.ln_Slovak_Sk:					
					SboTranslation.Culture = new CultureInfo("cs");
					LanguageIdentifier = "CZ";
					break;
				case BoLanguages.ln_Spanish_Ar:
				case BoLanguages.ln_Spanish_Pa:
				case BoLanguages.ln_Spanish:
				case BoLanguages.ln_Spanish_La:
					SboTranslation.Culture = new CultureInfo("es");
					LanguageIdentifier = "ES";
					break;
				case BoLanguages.ln_Portuguese:
					SboTranslation.Culture = new CultureInfo("pt");
					LanguageIdentifier = "PT";
					break;
				case BoLanguages.ln_Portuguese_Br:
					SboTranslation.Culture = new CultureInfo("pt-BR");
					LanguageIdentifier = "PT-BR";
					break;
				case BoLanguages.ln_Hebrew:
					SboTranslation.Culture = new CultureInfo("he");
					LanguageIdentifier = "HE";
					break;
				case BoLanguages.ln_Italian:
					SboTranslation.Culture = new CultureInfo("it");
					LanguageIdentifier = "IT";
					break;
				case BoLanguages.ln_Russian:
					SboTranslation.Culture = new CultureInfo("ru");
					LanguageIdentifier = "RU";
					break;
				default:
					SboTranslation.Culture = new CultureInfo("en");
					LanguageIdentifier = "UK";
					break;
			}

			// For each module the automatic setup runs before the module's own SetupLanguage.
			for (int i = 0; i < _addonModules.Count; i++)
			{
				var addonModule = _addonModules[i];
				addonModule.SetupLanguageAutomatically(addonModule);
				addonModule.SetupLanguage();
			}
		}

		/// <summary>
		/// In development mode, activates menu item "15874" unless it is already checked, so the
		/// item is only activated while unchecked.
		/// </summary>
		private static void SetDevelopmentMode()
		{
			if (AddonData.IsDevelopmentMode && !B1MenuItem.GetMenuItem("15874").Checked)
			{
				B1MenuItem.GetMenuItem("15874").Activate();
			}
		}

		/// <summary>
		/// Three attempts with no pause between them; the third failure propagates into Start.
		/// ConnectedToDi is set only after a connection succeeds.
		/// </summary>
		private static void ConncetToDi()
		{
			try
			{
				DI.Connection.Connect(Connection.SboApplication);
			}
			catch 
			{
				try
				{
					DI.Connection.Connect(Connection.SboApplication);
					Log.WriteDefaultLogEntry("Made a 2nd chance DI-connection", LogEntryType.Warning);
				}
				catch
				{
					DI.Connection.Connect(Connection.SboApplication);
					Log.WriteDefaultLogEntry("Made a 3rd chance DI-connection", LogEntryType.Warning);
				}
			}
			AddonData.ConnectedToDi = true;
		}

		/// <summary>
		/// Partner information and the shared controller cache are loaded before the module data,
		/// in module order.
		/// </summary>
		private static void SetupData()
		{
			PartnerInformationController.GetPartnerInformation();
			Controller.CacheData();

			for (int i = 0; i < _addonModules.Count; i++)
			{
				_addonModules[i].SetupData();
			}
		}

		/// <summary>
		/// Runs on the license worker. It downloads the encrypted license and stores it in the
		/// database. If the download throws, it falls back to the copy in the database; if that is
		/// empty too, it creates a timeout license. A non-empty string is decrypted into License,
		/// and the status then decides the warnings, component validity and each module's
		/// PostLicenseCheck. Any exception replaces License with a not-valid one.
		/// </summary>
		public static void LicenseSystemCheck()
		{
			var installationId = string.Empty;
			try
			{
				// If reading the installation id fails, it stays empty and the failure message
				// shows an empty id.
				installationId = Connection.SboApplication.Company.InstallationId;

				var encryptedString = String.Empty;
				var showErrorMessage = true;

				try
				{


					encryptedString = LicenseChecker.DownloadEncryptedLicense(installationId, AddonData);
					// The downloaded string is saved before the empty test, so an empty result is
					// also passed to the save call.
					LicenseChecker.SaveEncryptedLicenseToDatabase(encryptedString, AddonData.ProductIdentifier);

					if(encryptedString == string.Empty)
					{
						//License does not exist
						License = LicenseController.CreateLicenseDoesNotExistLicense(AddonData.ProductIdentifier, AddonData.AddonHumanName, SboTranslation.LicenseDoesNotExist);
						Log.WriteDefaultLogEntry("License check: Got empty result from license server -> License does not exist", LogEntryType.Warning);

						// Demo outcomes: a demo license added automatically leads to a new
						// download and save; a shown creation form turns the error prompt off,
						// since the user deals with it there; any other result leaves the
						// does-not-exist license for the prompt below.
						var status = CreateDemoLicenseForm.OpenForm(AddonData.ProductIdentifier);
						if(status == StatusOfLicenseCreation.AddedDemoLicenseAutomatically)
						{
							encryptedString = LicenseChecker.DownloadEncryptedLicense(installationId, AddonData);
							LicenseChecker.SaveEncryptedLicenseToDatabase(encryptedString, AddonData.ProductIdentifier);
						}
						else if(status == StatusOfLicenseCreation.ShowedDemoLicenseCreationForm)
						{
							showErrorMessage = false;
						}
					}
				}
				catch (Exception exception)
				{
					Log.WriteDefaultLogEntry(exception.ToString(), LogEntryType.Warning);
					// Fallback to the last license stored in the database when the server cannot
					// be reached.
					encryptedString = LicenseChecker.GetEncryptedLicenseFromDatabase(AddonData.ProductIdentifier);

				    if (encryptedString == string.Empty)
				    {
				        License = LicenseController.CreateTimeoutLicense(AddonData.ProductIdentifier, AddonData.AddonHumanName, String.Format("{0} (Reason: {1})",
				                                                                       String.Format(
				                                                                           SboTranslation.
				                                                                               CouldNotRetreiveALicense,
				                                                                           "http://license.vendor.example/"),
				                                                                       exception.Message));
				        Log.WriteDefaultLogEntry(
				            "License check: Error contacting license server (" + exception.Message +
				            "). Could not retrieve license from local cache database either -> License timeout",
				            LogEntryType.Warning);
				    }
				    else
				    {
				        Log.WriteDefaultLogEntry("License check: Error contacting license server (" + exception.Message +
				            ") -> Retrieved license from local cache database instead", LogEntryType.Information);
				    }
				}


				List<string> warnings;

				//Only decrypt if it was actually downloaded
				if (encryptedString != String.Empty)
				{
					// Decryption replaces License, including the temporary one from Start; its
					// warnings are only logged. A schema validation error leads to a second
					// validation through LicenseChecker.
					License = LicenseController.DecryptLicenseData(encryptedString, out warnings, SboTranslation.InternalErrorLicenseWasEmpty,
					                                               SboTranslation.DataWasCorruptMalformedXml,
					                                               SboTranslation.DataWasCorruptNotCorrectSchema,
					                                               SboTranslation.DataWasCorruptParseError);

					foreach (var warning in warnings)
					{
						Log.WriteDefaultLogEntry(warning, LogEntryType.Warning);
					}
				
					if (License.Status == SboLicenseStatus.SchemaValidationError)
					{
						LicenseChecker.ValidateLicense(AddonData, License);
					}
				}

				//If license does not exist check in list of users
				if (License.Status == SboLicenseStatus.LicenseDoesNotExist)
				{
					// A license that does not exist may still be granted by assigning the current
					// user and validating again.
					LicenseChecker.AutoAssignLicenseToUserAndRevalidateLicense(AddonData, License);
				}

				if (License.Status != SboLicenseStatus.Ok)
				{
					// An installation id of "-1" gets its own message about a missing Business One
					// license instead of the general prompt.
					if (installationId == "-1")
					{
						Log.WriteDefaultLogEntry(
							"License check: failed to pass license check - No active SAP License was found (Required in order to run the add-on). Contact you SAP Partner in order to get a license (" + License.InvalidReasonText +
							")", LogEntryType.Warning);
						Notification.MessageBox(String.Format(SboTranslation.FailedToPassLicenseCheck, AddonData.ProductIdentifier, "No active SAP License was found (Required in order to run the add-on). Contact you SAP Partner in order to get a license", installationId));
					}
					else if (showErrorMessage)
					{
						ShowLicenseErrorMessage();
					}
				}
				else
				{
					// Example: ValidTo 10 days after today gives Days = 10, which is 15 or less,
					// so the expiry message shows 10.
					var timeSpan = (License.ValidTo - DateTime.Today);

					if (timeSpan.Days <= 15)
					{
						Notification.MessageBox(string.Format(SboTranslation.LicenseWillExpire, AddonData.AddonHumanName, timeSpan.Days, installationId));
					}

					foreach (var component in License.Components)
					{
						SetValidityOfComponent(component.Value);
					
					}


					// Modules without ModuleLicenseCheck get the overall status. The others get
					// the status of the component with their ModuleProductIdentifier, or Invalid
					// when the license has no such component.
					foreach (IModule module in _addonModules)
					{
						var status = License.Status;
						if (module.ModuleLicenseCheck)
						{
							status = License.Components.ContainsKey(module.ModuleProductIdentifier)
										 ? License.Components[module.ModuleProductIdentifier].Status
										 : SboLicenseStatus.Invalid;
						}
						module.PostLicenseCheck(LicenseChecker.ConvertSboLicenseStatus(status));
					}

					//if user is licensed - check for maintenance agreement warning
					if(License.Version != null)
					{
						var maintenanceTo = License.AdditionalData.MaintenanceTo;

						//check that maintenance to is a value date
						if (maintenanceTo != DateTime.MaxValue)
						{
							//check if maintenance to is in the past
							if (maintenanceTo < DateTime.Today && License.MaintenanceWarning)
							{
								var year = maintenanceTo.Year;

								if (!Notification.Prompt(String.Format(SboTranslation.MaintenanceWarning, AddonData.AddonHumanName, year), SboTranslation.Continue, SboTranslation.MoreInfo,
								                         true))
								{
									Process.Start("http://www.vendor.example/MaintenanceWarning");
								}
							}
						}
                    }


					
				}
			}
			catch (Exception exception)
			{
				// Any exception in the check replaces the license with a not-valid one, which
				// stops modules from getting events while DoValidSystemCheck is set.
				License = LicenseController.CreateNotValidLicense(AddonData.ProductIdentifier, AddonData.AddonHumanName, exception.Message);
				Log.WriteDefaultLogEntry("License check: failed to pass license check - " + License.InvalidReasonText, LogEntryType.Warning);
				Log.WriteDefaultLogEntry(exception.ToString(), LogEntryType.Warning);
				Notification.MessageBox(String.Format(SboTranslation.FailedToPassLicenseCheck, AddonData.ProductIdentifier, License.InvalidReasonText, installationId));
			}
		}

		/// <summary>
		/// When the active form is modal it is moved up by its own height first, so the prompt is
		/// not hidden behind it; failures there are ignored. A license that fails the
		/// database-count test gets its own prompt, whose second button opens a video. Otherwise
		/// the reason is logged and the user is asked to open online license administration.
		/// </summary>
		private static void ShowLicenseErrorMessage()
		{
			try
			{
				var form = B1Form.ActiveForm;
				if (form.Modal)
				{
					form.Top -= form.Height;
				}
			}
			catch
			{

			}

			if (!License.DbValid)
			{
				if (Notification.Prompt(string.Format(SboTranslation.MaxNumberOfDatabasesExceeded, AddonData.AddonHumanName) + Environment.NewLine + " (Install no. " + Connection.SboApplication.Company.InstallationId + ")", SboTranslation.Ok, "YouTube",
				                        SboTranslation.Cancel, MessageBoxButton.Button1) == MessageBoxButton.Button2)
				{
					ExternalLauncher.Run("http://youtu.be/SpEGAAvLxnE");
				}

			}
			else
			{
				Log.WriteDefaultLogEntry("License check: failed to pass license check - " + License.InvalidReasonText, LogEntryType.Warning);

				if (Notification.Prompt(String.Format(SboTranslation.FailedToPassLicenseCheck, AddonData.ProductIdentifier, License.InvalidReasonText, Connection.SboApplication.Company.InstallationId) +
				                        Environment.NewLine + "Go to online license administration now?"))
				{
					ExternalLauncher.Run("http://license.vendor.example");
				}
			}
		}

		/// <summary>
		/// Checks one component against today's date and the user assignments. Example: ValidTo 12
		/// days ahead gives 12, so a user holding a license is warned. With 6 users assigned and
		/// NumberOfUsers 5, an assigned user marks the component invalid and returns before
		/// ValidateComponent; an unassigned user goes on to ValidateComponent with false. Outside
		/// the valid dates the component is marked expired, and only assigned users are told.
		/// </summary>
		private static void SetValidityOfComponent(LicenseComponent licenseComponent)
		{
			var today = DateTime.Today;
			var user = Connection.SboApplication.Company.UserName;

			var res = UserAssignmentController.GetUserAssignments(licenseComponent.ProductIdentifier);
			var userHasLicense = res.HasUserALicense(user);

			if (licenseComponent.ValidFrom <= today && today <= licenseComponent.ValidTo)
			{                
				var forAmountOfDays = licenseComponent.ValidTo - today;

				if (forAmountOfDays.Days <= 20)
				{
					if (userHasLicense)
					{
						Notification.MessageBox(
							string.Format("License component {0} will expire in {1} days. After this time you will not be able to run the component and you need to contact your partner regarding purchase.", licenseComponent.ProductName, forAmountOfDays.Days));
					}
				}

				//check amount of users
				if (res.GetAssigmentCount() > licenseComponent.NumberOfUsers)
				{
					if (userHasLicense)
					{
						LicenseController.SetComponentAsInvalidumberOfAssigedUsers(licenseComponent);
						Notification.MessageBox(
							string.Format("License component {0} has {1} users assigned but license only allow {2}. Please reduce license-count in license-administration.", licenseComponent.ProductName, res.GetAssigmentCount(), licenseComponent.NumberOfUsers));
						return;
					}
				}

				LicenseController.ValidateComponent(licenseComponent, userHasLicense);
			}
			else
			{
				LicenseController.SetComponentAsExpired(licenseComponent);

				if (userHasLicense)
				{
					Notification.MessageBox(
						string.Format("License component {0} has expired. Please contact your partner for purchase", licenseComponent.ProductName));
				}
			}
		}


		/// <summary>
		/// Merges the module filters into one filter, adds the add-on's own entries and applies it.
		/// If any module returns null, the method returns without applying any filter. The progress
		/// and status flags are ORed over all modules. After a module with an empty filter, the
		/// merged filter is reset, and every later non-empty filter resets it again instead of
		/// adding. Example: filters A (3 entries), B (0), C (2) leave it empty before the fixed
		/// entries.
		/// </summary>
		public static void SetupEventFilter()
		{            
			var eventFilterCollection = new AddonEventFilter[_addonModules.Count];
			for (int i = 0; i < _addonModules.Count; i++)
			{
				eventFilterCollection[i] = _addonModules[i].SetupEventFilter();

				//Return if any module should not have an event filter
				if (eventFilterCollection[i] == null)
				{
					return;
				}
			}

			var addonEventFilter = new AddonEventFilter();
			var shouldNotBeReset = true;

			foreach (var eventFilter in eventFilterCollection)
			{
				if (!CatchProgressbarEvent)
				{
					CatchProgressbarEvent = eventFilter.CatchProgressbarEvent;
				}

				if (!CatchStatusbarEvent)
				{
					CatchStatusbarEvent = eventFilter.CatchStatusbarEvent;
				}

				if(eventFilter.Count > 0)
				{
					if (shouldNotBeReset)
					{
						for (var j = 0; j < eventFilter.Count; j++)
						{
							addonEventFilter.Add(eventFilter[j]);
						}
					}
					else
					{
						addonEventFilter.Reset();
					}
				}
				else
				{
					addonEventFilter.Reset();
					shouldNotBeReset = false;
				}
			}

			// The add-on's own entries are added after the module merge, so a reset above does not
			// remove them.
			addonEventFilter.Add(BoEventTypes.et_MENU_CLICK);            

			addonEventFilter.Add(BoEventTypes.et_FORM_LOAD, "BOY_SBO_LICENSE");            
			addonEventFilter.Add(BoEventTypes.et_CLICK, "BOY_SBO_LICENSE");
			addonEventFilter.Add(BoEventTypes.et_COMBO_SELECT, "BOY_SBO_LICENSE");

            addonEventFilter.Add(BoEventTypes.et_ITEM_PRESSED, "BOY_SBO_LICENSE", 
                "BOY_B1UP_PARTNER", 
                "BOY_SBO_FEEDBACK", 
                "BOY_SBO_CRYSTALE", 
                "BOY_SBO_SQLREPORT_E",                                                            
                "60059",
                "820",
                "BOY_SBO_DEMOLICENSE",
                "BOY_SBO_DBIFI",
                "BOY_SBO_RASF",
                "BOY_SBO_EULA",
                "BOY_B1UP_HELP");

			//WebFormEvents            
			addonEventFilter.Add(BoEventTypes.et_FORM_RESIZE, "BOY_SBO_WEBFORM");
			addonEventFilter.Add(BoEventTypes.et_FORM_ACTIVATE, "BOY_SBO_WEBFORM");
			addonEventFilter.Add(BoEventTypes.et_FORM_CLOSE, "BOY_SBO_WEBFORM", "BOY_SBO_FEEDBACK", "BOY_SBO_EULA");

			if (addonEventFilter.Count > 0)
			{
				// Up to three tries with 10 ms pauses; a third failure propagates into Start.
				try
				{
					addonEventFilter.ApplyToSap();
				}
				catch 
				{

					try
					{
						System.Threading.Thread.Sleep(10);
						addonEventFilter.ApplyToSap();
					}
					catch
					{
						System.Threading.Thread.Sleep(10);
						addonEventFilter.ApplyToSap();
					}
				}
			}
			else
			{
				Notification.MessageBox("It was indicated to SBO Functions that there was no EventFilter. Please fix this");
			}
		}

		private static void SetupUserPermissionTree()
		{
			for (int i = 0; i < _addonModules.Count; i++)
			{
				_addonModules[i].SetupUserPermissionTree();
			}
		}

		#region UDF

		/// <summary>
		/// Shows a status message for each field created during metadata setup; errors are
		/// swallowed so a status-bar failure cannot stop the field creation.
		/// </summary>
		private static void UserDefinedFieldsFieldAdded(FieldAddedEventArgs e)
		{
			try
			{
				var message = String.Format("{0} {1}", AddonData.AddonHumanName,
				                            string.Format(SboTranslation.CreatingFieldInTable, e.Field, e.Description, e.Table));
				Notification.StatusbarWarning(message);
			}
			catch
			{

			}
		}

		/// <summary>
		/// Same for tables; the text carries table name and description.
		/// </summary>
		private static void UserDefinedTablesTableAdded(TableAddedEventArgs e)
		{
			try
			{
				var message = String.Format("{0} {1}", AddonData.AddonHumanName,
											string.Format(SboTranslation.CreatingTable, e.Table, e.Description));
			Notification.StatusbarWarning(message);
			}
			catch
			{

			}
		}

		/// <summary>
		/// Same for user-defined objects.
		/// </summary>
		private static void UserDefinedObjectsUdoAdded(UdoAddedEventArgs e)
		{
			try
			{
				var message = String.Format("{0} {1}", AddonData.AddonHumanName,
											string.Format(SboTranslation.CreatingUserObject, e.Udo, e.Description));
			Notification.StatusbarWarning(message);
			}
			catch
			{

			}
		}

		/// <summary>
		/// Same for keys; the text carries only the key name.
		/// </summary>
		private static void UserDefinedKeysKeyAdded(KeyAddedEventArgs e)
		{
			try
			{
				var message = String.Format("{0} {1}", AddonData.AddonHumanName,
											string.Format(SboTranslation.CreatingUserKey, e.Key));

				Notification.StatusbarWarning(message);
		}
			catch
			{
				
			}
		}

		#endregion

		#region UDF

		/// <summary>
		/// Adds the add-on's own fields to the tables created in SetupTables, then lets each module
		/// add its fields. Each call may set metadataChanges.
		/// </summary>
		private static void SetupFields(ref bool metadataChanges)
		{
			UserDefinedFields.AddAlphaRegular("BOY_SBO_LICASSN", "BOY_ID", "Identifier", 100, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_SBO_LICASSN", "BOY_USR", "Username", 8, ref metadataChanges);

			UserDefinedFields.AddAlphaRegular("BOY_SBO_LICDATA", "BOY_ID", "Identifier", 100, ref metadataChanges);
			UserDefinedFields.AddDate("BOY_SBO_LICDATA", "BOY_LASTU", "Last Updated", ref metadataChanges);
			UserDefinedFields.AddText("BOY_SBO_LICDATA", "BOY_DAT", "Data", ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_SBO_LICCONF", "BOY_URL", "Url", 200, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_SBO_DBINFO", "BOY_DB_USER", "DB Username", 50, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_SBO_DBINFO", "BOY_DB_PASS", "DB Password", 254, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_SBO_DBINFO", "BOY_UIS", "Use Integrated Security", 1, "N", true, ref metadataChanges);

			UserDefinedFields.AddAlphaRegular("BOY_SBO_PARTNER", "BOY_EMAIL", "Email", 254, ref metadataChanges);
			UserDefinedFields.AddAlphaRegular("BOY_SBO_FEEDBACK", "BOY_USE_FEEDBACK", "Use Feedback", 1, "Y", true, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("BOY_SBO_AVERSIONS", "BOY_IDENTI", "Product Identifier", 100, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_SBO_AVERSIONS", "BOY_MAJOR", "Major Version", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_SBO_AVERSIONS", "BOY_MINOR", "Minor Version", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_SBO_AVERSIONS", "BOY_BUILD", "Build Version", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_SBO_AVERSIONS", "BOY_REVISION", "Revision Version", 11, ref metadataChanges);

            UserDefinedFields.AddAlphaRegular("BOY_SBO_EULA", "BOY_IDENTI", "Product Identifier", 100, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_SBO_EULA", "BOY_MAJOR", "Major Version", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_SBO_EULA", "BOY_MINOR", "Minor Version", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_SBO_EULA", "BOY_BUILD", "Build Version", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_SBO_EULA", "BOY_REVISION", "Revision Version", 11, ref metadataChanges);
            UserDefinedFields.AddNumeric("BOY_SBO_EULA", "BOY_USER", "User", 11, ref metadataChanges);

            // These fields go on the existing "OHEM" table, not on a table created by the add-on.
            UserDefinedFields.AddAlphaRegular("OHEM", "BOY_SBO_USER", "Elderix remote user", 254, ref metadataChanges);
            UserDefinedFields.AddAlphaRegular("OHEM", "BOY_SBO_PASS", "Elderix remote pw (Encrypted)", 254, ref metadataChanges);
            UserDefinedFields.AddNumeric("OHEM", "BOY_SBO_ROLE", "Elderix remote role id", ref metadataChanges);

			for (int i = 0; i < _addonModules.Count; i++)
			{
				_addonModules[i].SetupFields(ref metadataChanges);
			}
		}
		#endregion

		#region Keys

		private static void SetupKeys(ref bool metadataChanges)
		{
			for (int i = 0; i < _addonModules.Count; i++)
			{
				_addonModules[i].SetupKeys(ref metadataChanges);
			}
		}
		#endregion

		#region Tables

		/// <summary>
		/// Creates the add-on's tables without objects before the modules add their own, so modules
		/// can rely on them.
		/// </summary>
		private static void SetupTables(ref bool metadataChanges)
		{
			UserDefinedTables.Add("BOY_SBO_LICASSN", "Elderix License Assn", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
			UserDefinedTables.Add("BOY_SBO_LICDATA", "Elderix License Data", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
			UserDefinedTables.Add("BOY_SBO_LICCONF", "Elderix License Conf", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
			UserDefinedTables.Add("BOY_SBO_DBINFO", "Elderix: DB Information", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
			UserDefinedTables.Add("BOY_SBO_PARTNER", "Elderix: Partner Information", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
			UserDefinedTables.Add("BOY_SBO_FEEDBACK", "Elderix: Feedback", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
			UserDefinedTables.Add("BOY_SBO_EULA", "Elderix: EULA", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
            UserDefinedTables.Add("BOY_SBO_AVERSIONS", "Elderix: Addon Versions", SAPbobsCOM.BoUTBTableType.bott_NoObject, ref metadataChanges);
 
			for (int i = 0; i < _addonModules.Count; i++)
			{
				_addonModules[i].SetupTables(ref metadataChanges);
			}
		}
		#endregion

		#region UDO
		private static void SetupUdo(ref bool metadataChanges)
		{
			for (int i = 0; i < _addonModules.Count; i++)
			{
				_addonModules[i].SetupUDO(ref metadataChanges);
			}
		}
		#endregion

		#region Menu
		/// <summary>
		/// Creates the add-on's root menu under the Add-ons favourites first and stores it in
		/// AddonData, so modules can attach to it. Debug and license menu errors are only logged,
		/// because they must not stop startup.
		/// </summary>
		private static void SetupMenuItems()
		{
			AddonData.AddonMenuItemHeader = B1MenuItem.Favorits.Addons.AddMenuHeader(AddonData.ProductIdentifier,
			                                                                         AddonData.AddonHumanName);

			for (int i = 0; i < _addonModules.Count; i++)
			{
				_addonModules[i].SetupMenuItems();                
			}

			try
			{
				ElderixMenuItemCreator();
				SetupMenuItemsLicense();
			}
			catch (Exception ex)
			{
				Log.WriteDefaultLogEntry(string.Format("Error adding menuitem for license-system ({0})", ex.Message), LogEntryType.Warning);
			}
		}

		/// <summary>
		/// Freezes instance 1 of form type "169" while menus change; errors are ignored. It is
		/// paired with UnfreezeMainMenuAndUpdate in a finally block.
		/// </summary>
		public static void FreezeMainMenu()
		{
			try
			{
				var form = Connection.SboApplication.Forms.GetForm("169", 1);
				form.Freeze(true);
			}
			catch
			{ }
		}

		private static void ElderixMenuItemCreator()
		{
			// The debug menu items are created only for the installation that IsElderixInstallNo
			// accepts.
			if (!AddonData.IsElderixInstallNo())
				return;

			try
			{
				// XML mode follows the item's checked state at startup; if adding the item fails,
				// XML mode is forced off.
				var xmlModeMenuItem = B1MenuItem.TopmenuSections.View.AddMenuItem("BOY_SBO_XMLMODE", "Elderix IT: &XML Mode", 4);

				if (xmlModeMenuItem.Checked)
				{
					QuariFen.AddonData.IsXmlMode = true;
				}
			}
			catch (Exception ex)
			{
				Log.WriteDefaultLogEntry("Error adding XML Mode: " + ex, LogEntryType.Error);
				QuariFen.AddonData.IsXmlMode = false;
			}

			try
			{
				B1MenuItem.TopmenuSections.View.AddMenuItem("BOY_SBO_CURRENT_WINDOW_INFO", "Elderix IT: &Current window information", 5);
				B1MenuItem.TopmenuSections.View.AddMenuItem("BOY_SBO_UNFREEZE_CURRENT", "Elderix IT: U&nfreeze current window", 6);
				B1MenuItem.TopmenuSections.View.AddMenuItem("BOY_SBO_CURRENT_WINDOW_XML", "Elderix IT: S&how current window as XML", 6);
			}
			catch (Exception ex)
			{
				Log.WriteDefaultLogEntry("Error adding Current Window Debug options: " + ex, LogEntryType.Error);
			}
		}

		/// <summary>
		/// Adds the license item as child 2 of the product menu only when a system check is done
		/// and that menu exists, then reloads the header by its uid.
		/// </summary>
		private static void SetupMenuItemsLicense()
		{
			var headerUid = AddonData.AddonMenuItemHeader.Uid;
			if (AddonData.DoValidSystemCheck)
			{
				var mi = B1MenuItem.GetMenuItem(AddonData.ProductIdentifier);
				if (mi != null)
				{
					mi.AddMenuItem(AddonData.ProductIdentifier + "_LICENSE",
					                          SboTranslation.
					                          	LicenseAdministration, 2);
					AddonData.AddonMenuItemHeader = B1MenuItem.GetMenuItem(headerUid);
			}
		}
		}

		/// <summary>
		/// Unfreezes and redraws the same form FreezeMainMenu froze; errors are ignored so it can
		/// run in finally blocks.
		/// </summary>
		public static void UnfreezeMainMenuAndUpdate()
		{
			try
			{
					var form = Connection.SboApplication.Forms.GetForm("169", 1);
					form.Freeze(false);
					form.Update();
				}
			catch
			{

			}
		}

		/// <summary>
		/// Toggles the XML Mode check mark together with the flag, and stops the client from
		/// handling the menu itself.
		/// </summary>
		private static void XmlModeMenuItemHandler(B1MenuEvent pVal)
		{
			var mi = B1MenuItem.GetMenuItem(pVal.MenuUID);
			if (mi.Checked)
			{
				mi.Checked = false;
				QuariFen.AddonData.IsXmlMode = false;
			}
			else
			{
				mi.Checked = true;
				QuariFen.AddonData.IsXmlMode = true;
			}
			pVal.BubbleEvent = false;
		}
		#endregion


		#region Events
		/// <summary>
		/// Uses the status bar when a UI connection exists, and a WinForms box otherwise.
		/// </summary>
		private static void ShowPermissionError(FormCreationException ex)
		{
			if (AddonData.ConnectedToUi)
			{
				Notification.StatusbarWarning("No permission");
			}
			else
			{
				MessageBox.Show("No permission");
			}
		}

		/// <summary>
		/// Joins the client's events to the dispatchers. Progress-bar and status-bar events are joined
		/// only when a module's event filter asks for them.
		/// </summary>
		private static void SetupEventHandlers()
		{
			// The two flags are read only here, so changing them later does not add or remove
			// subscriptions.
			var application = Connection.SboApplication;
			application.ItemEvent += EventItem;
			application.MenuEvent += EventMenu;
			application.AppEvent += EventApplication;
			application.FormDataEvent += EventFormData;
			application.PrintEvent += EventPrint;
			application.ReportDataEvent += EventReportData;
			application.RightClickEvent += EventRightClick;
			if (CatchProgressbarEvent) application.ProgressBarEvent += EventProgressBar;
			if (CatchStatusbarEvent) application.StatusBarEvent += EventStatusBar;
		}

		/// <summary>
		/// Server termination takes the same path as shutdown.
		/// </summary>
		private static void EventApplication(BoAppEventTypes eventType)
		{
			switch (eventType)
			{
				case BoAppEventTypes.aet_CompanyChanged:
					ReactToCompanyChange();
					break;
				case BoAppEventTypes.aet_LanguageChanged:
					ReactToLanguageChange();
					break;
				case BoAppEventTypes.aet_ShutDown:
				case BoAppEventTypes.aet_ServerTerminition:
					ReactToShutdown();
					break;
			}
		}

		/// <summary>
		/// Needs an active form; when none can be read, the method returns with bubbleEvent true. A
		/// form of type "-9875" is hidden and the next active form is used. Debug, shutdown and
		/// license menus are handled first; the built-in forms then get the event whatever the
		/// license state is. With the system check on and a status other than Ok, modules get
		/// nothing and "BOY" menus other than the license menu show an error. Otherwise modules run
		/// in order until one clears BubbleEvent.
		/// </summary>
		private static void EventMenu(ref MenuEvent eventInfo, out bool bubbleEvent)
		{
			bubbleEvent = true;
			try
			{
				B1Form form;
				try
				{
					form = B1Form.ActiveForm;

				}
				catch (Exception exception)
				{
					return;
				}


				try
				{
					if (form.TypeEx == "-9875")
					{
						form.Visible = false;
						try
						{
							form = B1Form.ActiveForm;

						}
						catch (Exception exception)
						{
							return;
						}
					}
				}
				catch (Exception exception)
				{
					return;
				}


				var eventB1Menu = new B1MenuEvent(eventInfo, true);

				if (eventB1Menu.MenuUID == "BOY_SBO_XMLMODE" &&
					eventB1Menu.BeforeAction)
				{
					XmlModeMenuItemHandler(eventB1Menu);
				}
				else if (eventB1Menu.MenuUID == "BOY_SBO_UNFREEZE_CURRENT" &&
						 eventB1Menu.BeforeAction)
				{
					UnfreezeCurrentMenuItemHandler(eventB1Menu);
				}
				else if (eventB1Menu.MenuUID == "BOY_SBO_CURRENT_WINDOW_INFO" &&
						 eventB1Menu.BeforeAction)
				{
					CurrentWindowInformationMenuItemHandler(eventB1Menu);
				}
				else if (eventB1Menu.MenuUID == "BOY_SBO_CURRENT_WINDOW_XML" &&
						 eventB1Menu.BeforeAction)
				{
					ShowCurrentWindowAsXmlMenuItemHandler(eventB1Menu);
				}
				else if (eventB1Menu.MenuUID == SboFunctionMenuItems.ShutdownAddon && eventB1Menu.BeforeAction)
				{
					if (Notification.Prompt("Are you sure you want to shutdown all Elderix addons?"))
					{
						ReactToShutdown();
					}
				}
				else if (eventB1Menu.MenuUID == "526" && eventB1Menu.BeforeAction)
				{
					// Records that the client is closing before the shutdown event arrives, so
					// modules are told it is a client shutdown.
					_shutdownType = ShutdownType.ShutdownClient;
				}
				else if (eventB1Menu.MenuUID == AddonData.ProductIdentifier + "_LICENSE" && eventB1Menu.BeforeAction)
				{
					if (UserInformation.CurrentUser.IsSuperUser)
					{
						// Ok, Timeout and does-not-exist still open the license form; any other
						// status shows the reason and blocks the menu.
						if (License.Status == SboLicenseStatus.Ok || License.Status == SboLicenseStatus.Timeout ||
							License.Status == SboLicenseStatus.LicenseDoesNotExist)
						{
							LicenseForm.OpenForm();
						}
						else
						{
							Notification.StatusbarError(string.Format("{0}: {1}", SboTranslation.LicenseIsInvalid, License.InvalidReasonText));
							eventB1Menu.BubbleEvent = false;
						}

					}
					else
					{
						Notification.MessageBox(SboTranslation.OnlySuperUsersAreAllowedToAdministerLicenses);
					}
				}

				foreach (var moduleForm in _moduleForms)
				{
					moduleForm.CurrentForm = form;
					moduleForm.EventMenu(eventB1Menu, form);
				}

				if (AddonData.DoValidSystemCheck && License.Status != SboLicenseStatus.Ok)
				{                        
					if(eventB1Menu.MenuUID.StartsWith("BOY") && eventB1Menu.MenuUID != (AddonData.ProductIdentifier + "_LICENSE"))
					{
						Notification.StatusbarError(SboTranslation.YouDoNotHaveAValidLicenseToPerformThisFunction);
					}
				}
				else
				{
					for (int i = 0; i < _addonModules.Count; i++)
					{
						var module = _addonModules[i];

						if (module.ModuleLicenseCheck && !LicenseController.IsComponentValid(module.ModuleProductIdentifier, License))
						{
							continue;
						}
							
						// The test comes before the call, so a module that clears BubbleEvent
						// stops every later module. Example: if M2 of M1, M2, M3 clears it, M3 is
						// skipped and the client is told not to go on.
						if (!bubbleEvent)
						{
							break;
						}

						module.EventMenu(eventB1Menu, form);
						bubbleEvent = eventB1Menu.BubbleEvent;
					}
				}
			eventInfo = null;

			}
			catch (FormCreationException exception)
			{
				ShowPermissionError(exception);
			}
			catch (Exception exception)
			{
				ShowError(exception, ErrorSource.EventMenu);
			}
		}

		/// <summary>
		/// Writes the active form's XML to a random file in the temp folder and opens it with the
		/// default program.
		/// </summary>
		private static void ShowCurrentWindowAsXmlMenuItemHandler(B1MenuEvent pVal)
		{
			pVal.BubbleEvent = false;
			var form = B1Form.ActiveForm;
			
			var filename = Path.GetTempPath() + @"\" + Path.GetRandomFileName() + ".xml";
			Notification.StatusbarWarning("Saving XML. Please wait...");
			form.SaveToXML(filename);

			Notification.StatusbarWarning("Opening XML, Please wait...");
			ExternalLauncher.Run(filename);
			Notification.StatusbarClear();
		}

		/// <summary>
		/// Shows the active form's uid, title, sizes and pane level on the status bar; the client
		/// does not handle the menu.
		/// </summary>
		private static void CurrentWindowInformationMenuItemHandler(B1MenuEvent pVal)
		{
			var form = B1Form.ActiveForm;
			Notification.StatusbarWarning("Uid: {0} - Title: {1} - Height: {2}px (Client: {3}px) - Width: {4}px (Client: {5}px) - Panelevel: {6}", form.UniqueID, form.Title, form.Height, form.ClientHeight, form.Width, form.ClientWidth, form.PaneLevel);
			pVal.BubbleEvent = false;
		}

		/// <summary>
		/// Unfreezes and redraws the active form; the client does not handle the menu.
		/// </summary>
		private static void UnfreezeCurrentMenuItemHandler(B1MenuEvent pVal)
		{
			var form = B1Form.ActiveForm;
			form.UnFreeze();
			form.Update();
			pVal.BubbleEvent = false;
		}

		/// <summary>
		/// After a successful unload the event's form is gone, so the active form is used; for
		/// other events a failing form lookup is logged and the event ignored. Built-in forms run
		/// first and their BubbleEvent seeds the module loop, which has the same license skips and
		/// bubble stop as EventMenu. The shutdown-type markers and help buttons are checked
		/// afterwards, whatever the license state is.
		/// </summary>
		private static void EventItem(string formUid, ref ItemEvent eventInfo, out bool bubbleEvent)
		{
			bubbleEvent = true;


			try
			{
				var eventB1Item = new B1ItemEvent(eventInfo, true);
                B1Form form;

				//The form is unloaded, so the active form is used
				if (eventB1Item.EventType == BoEventTypes.et_FORM_UNLOAD &&
					eventB1Item.ActionSuccess)
				{
					try
					{
                        form = B1Form.ActiveForm;
					}
					catch(Exception)
					{
						return;
					}

				}
                else
                {
					try
					{
                        form = new B1Form(formUid);
					}
					catch (Exception exception)
					{
						Log.WriteDefaultLogEntry(exception.ToString(), LogEntryType.Error);
						return;
					}
                }

				foreach (var moduleForm in _moduleForms)
				{
					moduleForm.CurrentForm = form;
					moduleForm.EventItem(eventB1Item, form);
				}

				bubbleEvent = eventB1Item.BubbleEvent;

				for (int i = 0; i < _addonModules.Count; i++)
				{
					var module = _addonModules[i];

					//Temporary valid license
					if (AddonData.DoValidSystemCheck && License.Status != SboLicenseStatus.Ok)
					{
						continue;
					}

					if (module.ModuleLicenseCheck && !LicenseController.IsComponentValid(module.ModuleProductIdentifier, License))
					{
						continue;
					}

					if (!bubbleEvent)
					{
						break;
					}

					module.EventItem(eventB1Item, form);
					bubbleEvent = eventB1Item.BubbleEvent;
				}
				
				// Pressing item "1" on form type "820", or item "11" on form type "60059", before
				// the action records the shutdown type ReactToShutdown will see.
				if(eventB1Item.FormTypeEx == "820" && eventB1Item.IsItemPressed("1", EventState.BeforeAction))
				{
					_shutdownType = ShutdownType.ChangeInCompany;

				}
				else if (eventB1Item.FormTypeEx == "60059" && eventB1Item.IsItemPressed("11", EventState.BeforeAction))
				{
					_shutdownType = ShutdownType.StopInAddonManger;
				}
				else if (eventB1Item.EventType == BoEventTypes.et_ITEM_PRESSED &&
						 eventB1Item.ItemUID.StartsWith("BOY_HE_") &&
						 eventB1Item.BeforeAction == false &&
						 eventB1Item.BubbleEvent)
				{
					TriggerHelpButton(eventB1Item, form);                                        
				}

			eventInfo = null;

			}
			catch (FormCreationException exception)
			{
				ShowPermissionError(exception);
			}
			catch (Exception exception)
			{
				ShowError(exception, ErrorSource.EventItem);
			}
		}

		/// <summary>
		/// Finds the help entry for the form type, then the help item whose ItemUid equals the
		/// LinkTo of the pressed button. It counts the press and opens the help form just right of
		/// the event form, at the button's top plus 2. Example: Left 100 and Width 600 put it at
		/// 700.
		/// </summary>
		private static void TriggerHelpButton(B1ItemEvent pVal, B1Form eventForm)
		{
			if (HelpButtonEntries == null)
				return;

			var helpButtonEntry = HelpButtonEntries.FirstOrDefault(x => x.FormType == eventForm.TypeEx);

			if (helpButtonEntry != null)
			{
				var linkItem = eventForm.Items[pVal.ItemUID];
				var helpButtonItem = helpButtonEntry.HelpButtonItems.FirstOrDefault(x => x.ItemUid == linkItem.InnerItem.LinkTo);

				if (helpButtonItem != null)
				{
					var uid = helpButtonEntry.FormType + "-" + pVal.ItemUID;

					if (!MiniHelpCount.ContainsKey(uid))
					{
						MiniHelpCount.Add(uid, 1);
					}
					else
					{
						MiniHelpCount[uid]++;
					}

					HelpButtonForm.OpenForm(eventForm.UniqueID, helpButtonItem.Header, helpButtonItem.Message,
											helpButtonItem.MoreInformationLink, helpButtonItem.AdditionalSource, eventForm.Top,
											eventForm.Left + eventForm.Width, eventForm.Height, linkItem.Top + 2);
				}
			}
		}

		/// <summary>
		/// Like EventItem but without built-in forms; a failing form lookup for events other than
		/// unload goes to ShowError.
		/// </summary>
		private static void EventFormData(ref BusinessObjectInfo eventInfo, out bool bubbleEvent)
		{
			bubbleEvent = true;
			try
			{
				var eventB1FormData = new B1FormDataEvent(eventInfo, true);


                B1Form form;

				if (eventInfo.EventType == BoEventTypes.et_FORM_UNLOAD &&
					eventInfo.ActionSuccess)
				{
					try
					{
                        form = B1Form.ActiveForm;
					}
					catch (Exception)
					{
						return;
					}

				}
                else
                {
                    form = new B1Form(eventInfo.FormUID);
                }

				for (int i = 0; i < _addonModules.Count; i++)
				{
					var module = _addonModules[i];

					//Temporary valid license
					if (AddonData.DoValidSystemCheck && License.Status != SboLicenseStatus.Ok)
					{
						continue;
					}

					if (module.ModuleLicenseCheck && !LicenseController.IsComponentValid(module.ModuleProductIdentifier, License))
					{
						continue;
					}

					if (!bubbleEvent)
					{
						break;
					}

					module.EventFormData(eventB1FormData, form);
					bubbleEvent = eventB1FormData.BubbleEvent;
				}
			
			


			eventInfo = null;
			}
			catch (Exception exception)
			{
				ShowError(exception, ErrorSource.EventFormData);
			}
		}

		/// <summary>
		/// No license skip: every module gets the progress-bar event until one clears BubbleEvent.
		/// </summary>
		private static void EventProgressBar(ref ProgressBarEvent eventInfo, out bool bubbleEvent)
		{
			bubbleEvent = true;
			try
			{
				var eventB1ProgressBar = new B1ProgressBarEvent(eventInfo, true);

				for (int i = 0; i < _addonModules.Count; i++)
				{
					if (!bubbleEvent)
					{
						break;
					}

					_addonModules[i].EventProgressBar(eventB1ProgressBar);
					bubbleEvent = eventB1ProgressBar.BubbleEvent;
				}
			
			
			eventInfo = null;

			}
			catch (Exception exception)
			{
				ShowError(exception, ErrorSource.EventProgressBar);
			}
		}

		/// <summary>
		/// Every module gets the status-bar text, with no license skip and no bubbling; the first
		/// exception stops the rest.
		/// </summary>
		private static void EventStatusBar(string text, BoStatusBarMessageType messageType)
		{
			try
			{
				for (int i = 0; i < _addonModules.Count; i++)
				{
					_addonModules[i].EventStatusBar(text, messageType);
				}
			}
			catch (Exception exception)
			{
				ShowError(exception, ErrorSource.EventStatusBar);
			}
		}

		/// <summary>
		/// Same form lookup, license skips and bubble stop as EventFormData, for print events.
		/// </summary>
		private static void EventPrint(ref PrintEventInfo eventInfo, out bool bubbleEvent)
		{
			bubbleEvent = true;
			try
			{

                B1Form form;

				if (eventInfo.EventType == BoEventTypes.et_FORM_UNLOAD &&
					eventInfo.ActionSuccess)
				{
					try
					{
                        form = B1Form.ActiveForm;
					}
					catch (Exception)
					{
						return;
					}

				}
                else
                {
                    form = new B1Form(eventInfo.FormUID);
                }

				var eventB1Print = new B1PrintEvent(eventInfo, true);

				for (int i = 0; i < _addonModules.Count; i++)
				{
					var module = _addonModules[i];

					//Temporary valid license
					if (AddonData.DoValidSystemCheck && License.Status != SboLicenseStatus.Ok)
					{
						continue;
					}

					if (module.ModuleLicenseCheck && !LicenseController.IsComponentValid(module.ModuleProductIdentifier, License))
					{
						continue;
					}

					if (!bubbleEvent)
					{
						break;
					}

					module.EventPrint(eventB1Print, form);
					bubbleEvent = eventB1Print.BubbleEvent;
				}
			
			
			eventInfo = null;

			}
			catch (Exception exception)
			{
				ShowError(exception, ErrorSource.EventPrint);
			}
		}

		/// <summary>
		/// Same pattern as EventPrint, for report data events.
		/// </summary>
		private static void EventReportData(ref ReportDataInfo eventInfo, out bool bubbleEvent)
		{
			bubbleEvent = true;
			try
			{

                B1Form form;

				if (eventInfo.EventType == BoEventTypes.et_FORM_UNLOAD &&
					eventInfo.ActionSuccess)
				{
					try
					{
                        form = B1Form.ActiveForm;
					}
					catch (Exception)
					{
						return;
					}

				}
                else
                {
                    form = new B1Form(eventInfo.FormUID);
                }

				var eventB1ReportData = new B1ReportDataEvent(eventInfo, true);

				for (int i = 0; i < _addonModules.Count; i++)
				{
					var module = _addonModules[i];

					//Temporary valid license
					if (AddonData.DoValidSystemCheck && License.Status != SboLicenseStatus.Ok)
					{
						continue;
					}

					if (module.ModuleLicenseCheck && !LicenseController.IsComponentValid(_addonModules[i].ModuleProductIdentifier, License))
					{
						continue;
					}

					if (!bubbleEvent)
					{
						break;
					}

					_addonModules[i].EventReportData(eventB1ReportData, form);
					bubbleEvent = eventB1ReportData.BubbleEvent;
				}
			
			
			eventInfo = null;

			}
			catch (Exception exception)
			{
				ShowError(exception, ErrorSource.EventReportData);
			}
		}

		/// <summary>
		/// Same pattern, for right-click events.
		/// </summary>
		private static void EventRightClick(ref ContextMenuInfo eventInfo, out bool bubbleEvent)
		{
			bubbleEvent = true;
			try
			{

                B1Form form;

				if (eventInfo.EventType == BoEventTypes.et_FORM_UNLOAD &&
					eventInfo.ActionSuccess)
				{
					try
					{
                        form = B1Form.ActiveForm;
					}
					catch (Exception)
					{
						return;
					}

				}
                else
                {
                    form = new B1Form(eventInfo.FormUID);
                }

				var eventB1RightClick = new B1RightClickEvent(eventInfo, true);

				for (int i = 0; i < _addonModules.Count; i++)
				{
					var module = _addonModules[i];

					//Temporary valid license
					if (AddonData.DoValidSystemCheck && License.Status != SboLicenseStatus.Ok)
					{
						continue;
					}

					if (module.ModuleLicenseCheck && !LicenseController.IsComponentValid(module.ModuleProductIdentifier, License))
					{
						continue;
					}

					if (!bubbleEvent)
					{
						break;
					}

					module.EventRightClick(eventB1RightClick, form);
					bubbleEvent = eventB1RightClick.BubbleEvent;
				}
			
			
			eventInfo = null;
			}
			catch (Exception exception)
			{
				ShowError(exception, ErrorSource.EventRightClick);
			}

		}

		/// <summary>
		/// Called from the pipe listener thread. Modules are told only when the form is still open;
		/// a failing open test is reported as suppressed and logged without a dialog. Every
		/// licensed module is called, since there is no BubbleEvent to stop on.
		/// </summary>
		private static void EventExternal(string formUid, ExternalEvent pVal)
		{

			try
			{
				bool isOpen;
				try
				{
					isOpen = B1Form.IsFormOpen(formUid, false);
				}
				catch (Exception exception)
				{
					Controller.SendErrorData(exception, SendErrorCategory.Suppressed);
					Log.WriteDefaultLogEntry("Error in EventExternal getting form: " + exception, LogEntryType.Error);
					return;
				}
				if (isOpen)
				{
					var eventB1Item = new B1Form(formUid);

					for (int i = 0; i < _addonModules.Count; i++)
					{
						var module = _addonModules[i];

						//Temporary valid license
						if (AddonData.DoValidSystemCheck && License.Status != SboLicenseStatus.Ok)
						{
							continue;
						}

						if (module.ModuleLicenseCheck && !LicenseController.IsComponentValid(module.ModuleProductIdentifier, License))
						{
							continue;
						}

						module.EventExternal(pVal, eventB1Item);
					}
				}
			}
			catch (Exception exception)
			{
				ShowError(exception, ErrorSource.EventExternal);
			}
		}


		#endregion

		#region Startup/Shutdown

		/// <summary>
		/// The process monitor is stopped first, so its own exit path does not run while the client
		/// closes. Usage data is then sent. Menus are removed only when a shutdown type was
		/// recorded. Modules are always notified, with true only for ShutdownClient. A company
		/// change exits at once with -1; any other type exits through Finish.
		/// </summary>
		private static void ReactToShutdown()
		{
			StopProcessMonitorTimer();
			Controller.SendData(AddonData ,_startupTime, _addonModules);

			try
			{
				if (_shutdownType != ShutdownType.None)
				{
					Notification.StatusbarWarning(String.Format("1/2: {0} - {1}...", AddonData.AddonHumanName, SboTranslation.GettingReadyToStop));
					try
					{
						FreezeMainMenu();
						RemoveMenuItems();
					}
					finally
					{
						UnfreezeMainMenuAndUpdate();
					}
					Notification.StatusbarSuccess(String.Format("2/2: {0} - {1}", AddonData.AddonHumanName, SboTranslation.Stopped));
					Notification.StatusbarClear();
				}
			}
			catch (Exception exception)
			{
				Log.WriteDefaultLogEntry(String.Format("Error during shutdown - {0}", exception), LogEntryType.Error);
			}
			finally
			{
				//Let addon-modules unload data, reset global variable, remove forms etc.                
				try
				{
					for (int i = 0; i < _addonModules.Count; i++)
					{
						_addonModules[i].EventShutdown(_shutdownType == ShutdownType.ShutdownClient);
					}
				}
				catch
				{

				}

				try
				{
					switch (_shutdownType)
					{
						case ShutdownType.ChangeInCompany:
							Environment.Exit(-1);
							break;
						default:
							_shutdownThread = new Thread(Finish);
							_shutdownThread.Start();
							break;
					}
				}
				catch (Exception exception)
				{
					Log.WriteDefaultLogEntry(String.Format("Error during shutdown - {0}", exception), LogEntryType.Error);
				}
			}
		}

		/// <summary>
		/// Like ReactToShutdown but it always removes menus, tells modules true and ends through
		/// Finish, even after an error.
		/// </summary>
		private static void ReactToCompanyChange()
		{
			StopProcessMonitorTimer();

			try
			{
				Controller.SendData(AddonData,_startupTime, _addonModules);

				Notification.StatusbarWarning(String.Format("1/2: {0} - {1}...", AddonData.AddonHumanName, SboTranslation.GettingReadyToStop));

				try
				{
					FreezeMainMenu();
					RemoveMenuItems();
				}
				finally
				{
				UnfreezeMainMenuAndUpdate();
			}

				for (int i = 0; i < _addonModules.Count; i++)
				{
					_addonModules[i].EventShutdown(true);
				}

				Notification.StatusbarSuccess(String.Format("2/2: {0} - {1}", AddonData.AddonHumanName, SboTranslation.Stopped));
				Notification.StatusbarClear();
			}
			catch (Exception exception)
			{

				Log.WriteDefaultLogEntry(String.Format("Error during company change - {0}", exception), LogEntryType.Error);

			}
			finally
			{
				_shutdownThread = new Thread(Finish);
				_shutdownThread.Start();
			}

		}

		private static void StopProcessMonitorTimer()
		{
			try
			{
				if (_processMonitorTimer != null)
				{
					_processMonitorTimer.Stop();
				}
			}
			catch
			{
				
			}
		}

		/// <summary>
		/// Rebuilds all language-dependent parts: removes menus, reloads language, recreates menus
		/// and reloads data while the main menu is frozen; the finally block unfreezes it even if a
		/// step throws.
		/// </summary>
		private static void ReactToLanguageChange()
		{
			Notification.StatusbarWarning(String.Format("1/2: {0} - {1}...", AddonData.AddonHumanName, SboTranslation.ReinitializingMenu));
			try
			{
				FreezeMainMenu();
				RemoveMenuItems();
				SetupLanguage();
				SetupMenuItems();
				SetupData();
			}
			finally
			{
			UnfreezeMainMenuAndUpdate();
		}
			Notification.StatusbarSuccess(String.Format("2/2: {0} - {1}", AddonData.AddonHumanName, SboTranslation.ReadyToUse));
		}

		/// <summary>
		/// Removes the product root menu, which holds the license item, the XML Mode item and each
		/// module's menus.
		/// </summary>
		private static void RemoveMenuItems()
		{
			B1MenuItem.RemoveMenuItem(AddonData.ProductIdentifier);
			B1MenuItem.RemoveMenuItem("BOY_SBO_XMLMODE");
			for (int i = 0; i < _addonModules.Count; i++)
			{
				_addonModules[i].RemoveMenuItems();
			}
		}

		/// <summary>
		/// Runs on its own thread so the event handler that started it can return; the process ends
		/// with -1 half a second later.
		/// </summary>
		public static void Finish()
		{
			Thread.Sleep(500);
			Environment.Exit(-1);
		}

		#endregion Startup/Shutdown

		#region Error handling



		public static void ShowError(Exception ex)
		{
			ShowError(ex, ErrorSource.Unknown);
			
		}


		/// <summary>
		/// Unless the error comes from startup, a message matched by ErrorWasSuppressed is only
		/// reported. Without a UI, a WinForms yes/no box offers the error form. With a UI, known
		/// errors are reported silently and may show a form with a solution link. Other errors are
		/// reported and prompted only while at least one client process is running; if the prompt
		/// itself fails, the form is shown. Any failure here falls back to a raw message box with
		/// the entry assembly version. Every path except suppression ends with a log entry.
		/// </summary>
		public static void ShowError(Exception ex, ErrorSource errorSource, SendErrorCategory errorCategory = SendErrorCategory.Unknown)
        {
			if(errorSource != ErrorSource.Startup && ErrorWasSuppressed(ex))
			{
				Controller.SendErrorData(ex, SendErrorCategory.Suppressed);
				return;
			}

			try
			{
				if (!AddonData.ConnectedToUi)
				{
					//No UI
					Controller.SendErrorData(ex, errorCategory);
					if (MessageBox.Show(String.Format(SboTranslation.UnexpectedError, AddonData.AddonHumanName),
					                    String.Format("Error {0}", AddonData.AddonHumanName), MessageBoxButtons.YesNo) ==
						DialogResult.Yes)
					{
						var errorForm = new ErrorForm(AddonData, ex) { TopMost = true };
						errorForm.ShowDialog();                        
					}                    
				}
				else
				{
					
					KnownErrorResult knownErrorResult;
					try
					{
						knownErrorResult = KnownErrorController.CheckForKnownErrors(ex, errorSource);
					}
					catch
					{
						// A failing known-error lookup is treated as an unknown error, so the
						// general prompt handles it.
						knownErrorResult = new KnownErrorResult(false, false, string.Empty);
					}

                        
					if (knownErrorResult.WasKnownError)
					{
						//No need to show exception to user in case it is known as it cannot be improved. 
						//We do however need to keep track of how often is is thrown so we send these data silently
						Controller.SendErrorData(ex, SendErrorCategory.KnownError);

						if (knownErrorResult.ShouldDisplayErrorForm)
						{
							var knownErrorForm = new ErrorForm(AddonData, ex, knownErrorResult.SolutionUrl)
							                     	{
							                     		TopMost = true
							                     	};
							knownErrorForm.ShowDialog();
						}
					}
						//Only show error form in case there are clients to show error form on
					else if (ProcessController.GetNumberOfB1ClientsRunning() > 0)
					{
						Controller.SendErrorData(ex, errorCategory);

						bool showForm;
						try
						{
							showForm = Notification.Prompt(String.Format(SboTranslation.UnexpectedError,
																		 AddonData.AddonHumanName));
						}
						catch
						{
							//No UI available
							showForm = true;
						}

						if (showForm)
						{
							var errorForm = new ErrorForm(AddonData, ex) { TopMost = true };
							errorForm.ShowDialog();
						}

					}
				}
			}
			catch (Exception exception)
			{
				Controller.SendErrorData(ex, SendErrorCategory.Unknown);

				var assemblyVersion = Assembly.GetEntryAssembly().GetName().Version;
				var versionInformation = String.Format("Version - {0}", assemblyVersion);
				MessageBox.Show(String.Format("Unexpected error: {0} - Original: {1}", exception, ex), versionInformation);
			}

			try
			{
				Log.WriteDefaultLogEntry(ex.ToString(), LogEntryType.Error);
			}
			catch
			{

			}


		}

		/// <summary>
		/// Returns true only when the marker file exists in the add-on folder and the upper-cased
		/// message contains one of the two HRESULT texts. Example: "... HRESULT: 0x80010100
		/// (RPC_E_SYS_CALL_FAILED)" becomes upper case and matches the second text.
		/// </summary>
		public static bool ErrorWasSuppressed(Exception exception)
		{
			var dir = AddonData.GetAddonFolder();
			if(!File.Exists(dir + "\\SUPPRESS_UNABLE_TO_CAST.txt"))
			{
				return false;
			}

			var msg = exception.Message.ToUpperInvariant();

			if(msg.Contains("0X800706BA") || msg.Contains("HRESULT: 0X80010100 (RPC_E_SYS_CALL_FAILED)"))
			{
				return true;
			}

			return false;
		}

		#endregion Error handling
	}
}
