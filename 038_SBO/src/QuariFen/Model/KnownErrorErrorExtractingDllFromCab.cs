/*
 * Built-in known error for startup failures while extracting a DLL from a cab file. Any of the
 * listed messages raised during startup leads to a message box with troubleshooting text.
 */
using System;
using System.Collections.Generic;

namespace SBO.QuariFen.Model {
	class KnownErrorErrorExtractingDllFromCab: KnownError {
		public KnownErrorErrorExtractingDllFromCab() {
			// Three wordings of the same extraction failure are matched.
			ErrorToLookFor = new List<string>() {
			                                    	"-112 - Error extracting from cab",
			                                    	"Error extracting dll from cab",
			                                    	"Failed to Extract OBServer.dll from CAB File",
			                                    };
			// The text is built at construction, so the add-on name is read from AddonData at that
			// moment. It ends with the literal (#EXCEPTION_MESSAGE#) token.
			TextToDisplay = "Startup detected a known issue that that prevented '" + Addon.AddonData.AddonHumanName + "' from running." +
			                Environment.NewLine + Environment.NewLine +
			                "This of often an indication that there is not enough memory space in the disk where the temp folder is saved on, so please check this." +
			                Environment.NewLine + Environment.NewLine +
			                "Alternative there can be a corruption in the SBO-COMMON Database or a problem with the temp-path definition. Please see SAP Note 770557 for more information " +
			                Environment.NewLine + Environment.NewLine +
			                "(#EXCEPTION_MESSAGE#)";
			ErrorSourcesToReactTo = new List<ErrorSource>() {
			                                                	ErrorSource.Startup,
			                                                };
			Type = KnownErrorType.MessageBox;
			// Also records a support page address for this error.
			SolutionUrl = "http://service.vendor.example/support/troubleshooting/startup/#c1551";
		}
	}
}
