/*
 * Known error for the ref count message raised when adding user-defined tables and fields fails.
 * It reacts to every error source and shows a message box that names the add-on.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.QuariFen.Model;

namespace SBO.QuariFen.Model {
	class KnownErrorRefCountForThisObjectIsHigherThenZero: KnownError {
		public KnownErrorRefCountForThisObjectIsHigherThenZero() {
			// Matched by this single message text, spelled exactly as the message gives it.
			ErrorToLookFor = new List<string>() {
			                                    	"Ref count for this object is higher then 0",
			                                    };
			// Built at construction. It names the add-on twice through AddonHumanName and ends
			// with the literal (#EXCEPTION_MESSAGE#) token.
			TextToDisplay = "Startup detected that it was unable to add the required userdefined tables and fields needed for add-on '" +
			                Addon.AddonData.AddonHumanName + "'." + Environment.NewLine +
			                "This error can happen in rare situations during extreme workloads. It can only happen when new metadata are being created (first time installation or activation of and previously inactivated module). Restart the add-on and the problem should disappear (on very slow machines this error can happen 3-4 times in a row)." +
			                Environment.NewLine +
			                "In some cases, other add-ons running at the same time can be the cause of this. If restart does not help, then stop all other addons, start '" +
			                Addon.AddonData.AddonHumanName +
			                "' and let it create its data. Once complete you can run the other add-ons as before. " + Environment.NewLine +
			                "(#EXCEPTION_MESSAGE#)";
			ErrorSourcesToReactTo = new List<ErrorSource>() {
			                                                	ErrorSource.All,
			                                                };
			Type = KnownErrorType.MessageBox;
		}

	}
}
