/*
 * Known error for the invalid form message. It applies to every error source, is of type Ignore,
 * and places the exception message in its text through ExceptionMessageKeyword.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SBO.QuariFen.Model;

namespace SBO.QuariFen.Model {
	class KnownErrorInvalidForm: KnownError {
		public KnownErrorInvalidForm() {
			ErrorToLookFor = new List<string>() {
			                                    	"Form - Invalid Form",
			                                    };
			TextToDisplay = string.Format("Invalid form error: {0}", ExceptionMessageKeyword);
			ErrorSourcesToReactTo = new List<ErrorSource>() {
			                                                	ErrorSource.All,
			                                                };
			Type = KnownErrorType.Ignore;

		}
	}
}
