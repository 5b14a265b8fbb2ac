/*
 * Builds the valid-values list for the transport time registration setting. Each key is an enum
 * option's integer value as text, and each value is its translated caption.
 */
using System.Collections.Generic;
using System;
using SBO.QuariFen.LRF;

using B1TimeTask.LRF;
using B1TimeTask.Model;

namespace B1TimeTask.Control {
	/// <summary>
	/// Static class, for controlling the TransportTimeRegistration entity, including related logic.
	/// </summary>
	public static class TransportTimeRegistrationController {
		#region Public methods (1) 

		public static Dictionary<string, string> GetTransportTimeRegistrationOptionsAsValidValues() {
			// Keys come from converting each enum member to int and then to a string, so they
			// match the enum's numbers. No and Yes take captions from SboTranslation, the billable
			// option from Translation.
			return new Dictionary<string, string> {
			{Convert.ToInt32(TransportTimeRegistration.No).ToString(), SboTranslation.No},
			{Convert.ToInt32(TransportTimeRegistration.Yes).ToString(), SboTranslation.Yes},				
			{Convert.ToInt32(TransportTimeRegistration.YesAndIncludeInBilling).ToString(), Translation.YesBillable}				
			};
		}
		#endregion Public methods 
	}
}
