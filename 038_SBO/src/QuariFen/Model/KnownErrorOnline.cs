/*
 * Known error built entirely from downloaded definitions, with an optional solution address kept
 * privately.
 */
using System;
using System.Collections.Generic;
using SBO.QuariFen.Model;
using SBO.Businesslogic;

namespace SBO.QuariFen.Model{
	class KnownErrorOnline: KnownError {
		private readonly string _solutionAction;
		public KnownErrorOnline(List<string> errorsToLookFor, List<string> stackTracesToLookFor, string textToDisplay, List<ErrorSource> errorSourcesToReactTo, KnownErrorType type, string solutionAction) {
			ErrorToLookFor = errorsToLookFor;
			StackTraceToLookFor = stackTracesToLookFor;
			TextToDisplay = textToDisplay;
			ErrorSourcesToReactTo = errorSourcesToReactTo;
			Type = type;
			_solutionAction = solutionAction;
		}

		public override bool SolutionAction() {
			if (!string.IsNullOrEmpty(_solutionAction)) {
				Uri uri;
				// Only an absolute http or https address is opened; empty text, a relative path or
				// a file URI is skipped. The method returns true either way.
				if (Uri.TryCreate(_solutionAction, UriKind.Absolute, out uri) &&
				    (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)) {
					ExternalLauncher.Run(uri.AbsoluteUri);
				}
			}
			return true;
		}
	}
}
