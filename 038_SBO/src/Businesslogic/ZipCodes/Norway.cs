using System.Collections.Generic;

namespace SBO.Businesslogic.ZipCodes
{
	/// <summary>
	/// Lookup from Norwegian postal codes to their post town, like Denmark. The table holds the
	/// Oslo codes (0001-1299) and the codes of the main towns.
	/// </summary>
	public abstract class Norway
	{
		/// <summary>
		/// <para>KEY: Zip code (four digits)</para>
		/// <para>VALUE: City</para>
		/// </summary>
		public static Dictionary<string, string> ZipCodes = null;

		protected Norway()
		{
		}

		/// <summary>
		/// Get a city name from a Norwegian zip code; a "NO" prefix in any of the forms Denmark
		/// accepts for "DK" is removed first. An unknown code gives an empty string.
		/// </summary>
		public static string GetCityFromZipcode(string zipCode)
		{
			Initialize();

			zipCode = zipCode.Trim().ToUpperInvariant();
			foreach (var prefix in new[] { "NO-", "NO_", "NO:", "NO.", "NO|", "NO/", "(", ")", "NO" })
			{
				zipCode = zipCode.Replace(prefix, string.Empty);
			}
			zipCode = zipCode.Trim();

			return ZipCodes.ContainsKey(zipCode) ? ZipCodes[zipCode] : string.Empty;
		}

		private static void Initialize()
		{
			if (ZipCodes != null)
				return;

			ZipCodes = new Dictionary<string, string>();

			// Every code from 0001 to 1299 belongs to Oslo.
			for (var code = 1; code <= 1299; code++)
			{
				ZipCodes.Add(code.ToString("0000"), "Oslo");
			}

			ZipCodes.Add("1300", "Sandvika");
			ZipCodes.Add("1440", "Drøbak");
			ZipCodes.Add("1606", "Fredrikstad");
			ZipCodes.Add("2000", "Lillestrøm");
			ZipCodes.Add("2317", "Hamar");
			ZipCodes.Add("2609", "Lillehammer");
			ZipCodes.Add("3015", "Drammen");
			ZipCodes.Add("3110", "Tønsberg");
			ZipCodes.Add("4006", "Stavanger");
			ZipCodes.Add("4608", "Kristiansand S");
			ZipCodes.Add("5003", "Bergen");
			ZipCodes.Add("6002", "Ålesund");
			ZipCodes.Add("7010", "Trondheim");
			ZipCodes.Add("8006", "Bodø");
			ZipCodes.Add("9008", "Tromsø");
		}
	}
}
