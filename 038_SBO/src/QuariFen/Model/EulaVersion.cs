/*
 * Records which licence agreement version a user has for a product; only ProductIdentifier cannot
 * change after construction.
 */
using System;

namespace SBO.QuariFen.Model {
	public class EulaVersion {
		public string Code { get; set; }

		public string ProductIdentifier { get; private set; }

		public int User { get; set; }

		public Version Version { get; set; }

		public EulaVersion(string code, string productIdentifier, int user, Version version) {
			Code = code;
			ProductIdentifier = productIdentifier;
			User = user;
			Version = version;

		}
	}
}
