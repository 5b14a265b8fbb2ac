/*
 * Keeps a local copy of known-error definitions fetched over HTTP and turns them into
 * KnownErrorOnline objects. DownloadKnownErrors stores the AddonData in a static field and starts
 * a background thread. That thread fetches a shared file and a file named after the product
 * identifier, saving each into the user cached data folder. GetKnownErrorsOnline later parses
 * whatever those two cached files hold. It needs DownloadKnownErrors to have run first, because it
 * reads the folder through the same static field. Failures while downloading or parsing are
 * swallowed, so they only shorten the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.QuariFen.Model;
using System.Xml;
using System.Threading;
using System.IO;
using System.Text.RegularExpressions;
using SBO.Businesslogic;

namespace SBO.QuariFen.Control {
	internal static class KnownErrorOnlineController {
		private const string SboKnownErrorsFile = "SBOKnownErrors.xml";
		private const string AddonKnownErrors = "KnownErrors.xml";

		/// <summary>
		/// Set only by DownloadKnownErrors and shared with the download thread and
		/// GetKnownErrorsOnline.
		/// </summary>
		private static AddonData _addonData;

		internal static List<KnownError> GetKnownErrorsOnline() {
			// Shared definitions come first in the result, then the product's own.
			var result = GetKnownErrorsFromFile(_addonData.GetUserCachedDataFolder() + "\\" + SboKnownErrorsFile);
			result.AddRange(GetKnownErrorsFromFile(_addonData.GetUserCachedDataFolder() + "\\" + AddonKnownErrors));
			return result;
		}

		private static List<KnownError> GetKnownErrorsFromFile(string file) {
			var result = new List<KnownError>();
			try {
				var document = new XmlDocument();
				// With no resolver, DTDs and external entities referenced by the file are not
				// fetched while loading.
				document.XmlResolver = null;
				document.Load(file);
				var knownErrorNodes = document.GetElementsByTagName(KnownErrorXml.KnownError);

				foreach (XmlNode knownErrorNode in knownErrorNodes) {
					try {
						var errorsToLookFor = new List<string>();
						var stackTracesToLookFor = new List<string>();
						var errorSourcesToReactTo = new List<ErrorSource>();
						var textToDisplay = string.Empty;
						var type = KnownErrorType.StatusbarError;
						var solutionAction = string.Empty;


						// Unknown child elements are ignored. Missing ones keep the defaults
						// above: StatusbarError type and empty texts.
						foreach (XmlNode node in knownErrorNode.ChildNodes) {
							switch (node.Name) {
								case KnownErrorXml.ErrorsToLookFor:

									errorsToLookFor.AddRange((from childNode in node.ChildNodes.Cast<XmlNode>()
									                          where !String.IsNullOrEmpty(childNode.InnerText)
									                          select childNode.InnerText));
									break;
								case KnownErrorXml.StackTracesToLookFor:
									// Stack trace patterns lose all whitespace and are
									// upper-cased, so a pattern written as at Foo.Bar () is stored
									// as ATFOO.BAR().
									stackTracesToLookFor.AddRange((from childNode in node.ChildNodes.Cast<XmlNode>()
									                               where !String.IsNullOrEmpty(childNode.InnerText)
									                               select Regex.Replace(childNode.InnerText, "\\s", "").ToUpperInvariant()));
									break;
								case KnownErrorXml.ErrorSourcesToReactTo:
									foreach (XmlNode childNode in node.ChildNodes) {
										// A source name that Enum.Parse rejects is skipped on its
										// own; the entry's other sources are kept.
										try {
											if (!string.IsNullOrEmpty(childNode.InnerText)) {
												errorSourcesToReactTo.Add((ErrorSource) (Enum.Parse(typeof (ErrorSource), childNode.InnerText)));
											}
										} catch {}

									}

									break;
								case KnownErrorXml.TextToDisplay:
									textToDisplay = node.InnerText;
									break;
								case KnownErrorXml.Type:
									// Unlike sources, an invalid Type throws out of the whole
									// entry, and the per-entry catch then drops it.
									type = (KnownErrorType) (Enum.Parse(typeof (KnownErrorType), node.InnerText));
									break;
								case KnownErrorXml.SolutionAction:
									solutionAction = node.InnerText;
									break;
							}
						}
						result.Add(new KnownErrorOnline(errorsToLookFor, stackTracesToLookFor, textToDisplay, errorSourcesToReactTo, type, solutionAction));
					} catch {}
				}
			} catch {}
			// A missing or unreadable file yields an empty list, while a bad entry drops only that
			// entry.
			return result;
		}

		public static void DownloadKnownErrors(AddonData addonData) {
			_addonData = addonData;
			// Runs as a background thread, so a slow download does not keep the process alive at
			// exit.
			var thread = new Thread(DownloadKnownErrosThread) {IsBackground = true};
			thread.Start();
		}

		private static void DownloadKnownErrosThread() {
			DownloadKnownErrors(_addonData, "http://license.vendor.example/errors/SBO.xml", SboKnownErrorsFile);
			var url = string.Format("http://license.vendor.example/errors/{0}.xml", _addonData.ProductIdentifier);
			DownloadKnownErrors(_addonData, url, AddonKnownErrors);
		}

		private static void DownloadKnownErrors(AddonData addonData, string url, string fileName) {
			try {
				var webRequest = (System.Net.HttpWebRequest) System.Net.WebRequest.Create(url);
				// 30000 ms, that is 30 seconds.
				webRequest.Timeout = 30000;

				var prox = Enviroment.Proxy.GetWebProxy();
				if (prox != null){
					webRequest.Proxy = prox;
				}
				
				var webResponse = (System.Net.HttpWebResponse) webRequest.GetResponse();
				var stream = webResponse.GetResponseStream();

				// The response is read as UTF-16 text and trimmed before parsing.
				var reader = new StreamReader(stream, System.Text.Encoding.Unicode);
				var responseStringFromStream = reader.ReadToEnd().Trim();
				webResponse.Close();
				if (stream != null) {
					stream.Close();
				}
				reader.Close();
				GC.Collect();

				var doc = new XmlDocument();
				doc.XmlResolver = null;
				// Parsing before saving means content that is not well-formed XML throws here, and
				// the existing cache file is left untouched.
				doc.LoadXml(responseStringFromStream);

				// Written to a randomly named temp file first, then moved over the cache file.
				var tempFile = Path.GetTempPath() + Path.GetRandomFileName();
				doc.Save(tempFile);


				var cacheFile = addonData.GetUserCachedDataFolder() + "\\" + fileName;
				if (File.Exists(cacheFile)) {
					File.Delete(cacheFile);
				}
				File.Move(tempFile, cacheFile);
				File.Delete(tempFile);
			} catch { }
		}


		private struct KnownErrorXml {
			public const string KnownError = "KnownError";
			public const string ErrorsToLookFor = "ErrorsToLookFor";
			public const string StackTracesToLookFor = "StackTracesToLookFor";
			public const string ErrorSourcesToReactTo = "ErrorSourcesToReactTo";
			public const string TextToDisplay = "TextToDisplay";
			public const string Type = "Type";
			public const string SolutionAction = "SolutionAction";
		}
	}
}
