/*
 * Carries the pay-in form key and optional end date for account balance printing.
 */
using System;

namespace B1Print.Model
{
	public class AccountBalanceData
	{
		public AccountBalanceData(string payInFormKey, DateTime? toDate)
		{
			PayInFormKey = payInFormKey;
			ToDate = toDate;
		}

		public string PayInFormKey { get; internal set; }
		public DateTime? ToDate { get; private set; }
	}
}
