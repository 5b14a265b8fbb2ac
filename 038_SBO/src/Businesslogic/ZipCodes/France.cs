using System.Collections.Generic;

namespace SBO.Businesslogic.ZipCodes
{
	/// <summary>
	/// Lookup from French postal codes to their town, like Denmark. The table holds the codes of
	/// the arrondissements of Paris, Lyon and Marseille and of the main towns.
	/// </summary>
	public abstract class France
	{
		/// <summary>
		/// <para>KEY: Zip code (five digits)</para>
		/// <para>VALUE: City</para>
		/// </summary>
		public static Dictionary<string, string> ZipCodes = null;

		protected France()
		{
		}

		/// <summary>
		/// Get a city name from a French zip code; a "FR" or "F" prefix in any of the forms Denmark
		/// accepts for "DK" is removed first. An unknown code gives an empty string.
		/// </summary>
		public static string GetCityFromZipcode(string zipCode)
		{
			Initialize();

			zipCode = zipCode.Trim().ToUpperInvariant();
			foreach (var prefix in new[] { "FR-", "FR_", "FR:", "FR.", "FR|", "FR/", "F-", "(", ")", "FR" })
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

			// The arrondissements: 75001-75020 (and 75116) Paris, 69001-69009 Lyon, 13001-13016
			// Marseille.
			for (var i = 1; i <= 20; i++)
			{
				ZipCodes.Add("750" + i.ToString("00"), "Paris");
			}
			ZipCodes.Add("75116", "Paris");
			for (var i = 1; i <= 9; i++)
			{
				ZipCodes.Add("6900" + i, "Lyon");
			}
			for (var i = 1; i <= 16; i++)
			{
				ZipCodes.Add("130" + i.ToString("00"), "Marseille");
			}

			ZipCodes.Add("06000", "Nice");
			ZipCodes.Add("13100", "Aix-en-Provence");
			ZipCodes.Add("14000", "Caen");
			ZipCodes.Add("21000", "Dijon");
			ZipCodes.Add("25000", "Besançon");
			ZipCodes.Add("29200", "Brest");
			ZipCodes.Add("30000", "Nîmes");
			ZipCodes.Add("31000", "Toulouse");
			ZipCodes.Add("33000", "Bordeaux");
			ZipCodes.Add("34000", "Montpellier");
			ZipCodes.Add("35000", "Rennes");
			ZipCodes.Add("37000", "Tours");
			ZipCodes.Add("38000", "Grenoble");
			ZipCodes.Add("42000", "Saint-Étienne");
			ZipCodes.Add("44000", "Nantes");
			ZipCodes.Add("45000", "Orléans");
			ZipCodes.Add("49000", "Angers");
			ZipCodes.Add("51100", "Reims");
			ZipCodes.Add("54000", "Nancy");
			ZipCodes.Add("57000", "Metz");
			ZipCodes.Add("59000", "Lille");
			ZipCodes.Add("63000", "Clermont-Ferrand");
			ZipCodes.Add("66000", "Perpignan");
			ZipCodes.Add("67000", "Strasbourg");
			ZipCodes.Add("68100", "Mulhouse");
			ZipCodes.Add("72000", "Le Mans");
			ZipCodes.Add("74000", "Annecy");
			ZipCodes.Add("76000", "Rouen");
			ZipCodes.Add("76600", "Le Havre");
			ZipCodes.Add("80000", "Amiens");
			ZipCodes.Add("83000", "Toulon");
			ZipCodes.Add("87000", "Limoges");
		}
	}
}
