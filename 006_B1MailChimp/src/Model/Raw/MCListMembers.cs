/*
 * Describes the shape of a list-members result read through XML-RPC: a total count and an array of
 * items, each with an email and optional reason fields.
 */
using CookComputing.XmlRpc;

namespace B1MailChimp.Model.Raw
{
	public class MCListMembers
	{
		// Fields
		public int total { get; set; }
		public data_item[] data { get; set; }

		// Nested Types
		public class data_item
		{
			// Fields
			public string email { get; set; }
			/// <summary>
			/// With Ignore, a response item that lacks this member still deserialises and leaves
			/// the property null instead of raising an error.
			/// </summary>
			[XmlRpcMissingMapping(MappingAction.Ignore)]
			public string reason { get; set; }
			[XmlRpcMissingMapping(MappingAction.Ignore)]
			public string reason_text { get; set; }
		}

		/// <summary>
		/// Numbering starts at 1, so the enum's default value 0 has no name.
		/// </summary>
		public enum Reason
		{
			NORMAL = 1,
			NOSIGNUP = 2,
			INAPPROPRIATE = 3,
			SPAM = 4
		}

		public enum Status
		{
			subscribed = 1,
			unsubscribed = 2,
			cleaned = 3,
			updated = 4
		}
	}
}
