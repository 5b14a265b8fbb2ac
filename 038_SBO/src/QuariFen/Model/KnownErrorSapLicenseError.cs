/*
 * Known error for startup failures in reaching the license server or naming service. It is shown
 * as a prompt, and its solution action opens a fixed troubleshooting page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.QuariFen.Model;
using System.Windows.Forms;

namespace SBO.QuariFen.Model{
	class KnownErrorSapLicenseError: KnownError {
		public KnownErrorSapLicenseError() {
			// Lists the same failures in several languages and message forms, so each localized
			// wording matches.
			ErrorToLookFor = new List<string>() {
			                                    	"TAO NT Naming parou",
			                                    	"TAO NT Naming Service",
													"TAO NT naamservice",
			                                    	"100000003 - Unknown user",
			                                    	"100000003 - Onbekende gebruiker",
			                                    	"-126 - Invalid license server address; make sure the DI configuration file (b1-local-machine.xml) exists and is valid",
			                                    };
			
			// The exception message sits in parentheses after the add-on name. The text tells the
			// user that Yes leads to more information and No means contacting their partner.
			TextToDisplay = "Startup detected that it was unable to start add-on '" +  Addon.AddonData.AddonHumanName + "' (#EXCEPTION_MESSAGE#)." 
			                + Environment.NewLine + Environment.NewLine +
			                "This is due to a known SDK upgrade bug where there are incorrect information in the file 'b1-local-machine.xml' in DI API Directory. " +
			                Environment.NewLine + Environment.NewLine +
							"Alternative if the b1-local-machine.xml file seem OK it can be caused by Firewalls and/or Antivirus programs not allowing the program to contact the license server. " + Environment.NewLine +
			                "Please Press the 'Yes' button to get more information on how to fix this issue. " + Environment.NewLine +
			                "If you already tried the fix from the yes button please press the 'No' button and contact your SAP Partner with the shown error. ";
			ErrorSourcesToReactTo = new List<ErrorSource>() {
			                                                	ErrorSource.Startup,
			                                                };
			Type = KnownErrorType.Prompt;
		}

		/// <summary>
		/// Always opens the same constant page and returns true; no scheme check is needed because
		/// the address is not read from data.
		/// </summary>
		public override bool SolutionAction() {
			Businesslogic.ExternalLauncher.Run("http://service.vendor.example/support/troubleshooting/startup/#c7486");
			return true;
		}
	}
}
