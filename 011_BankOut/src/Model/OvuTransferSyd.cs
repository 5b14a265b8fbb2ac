/*
 * Holds one outgoing transfer as text fields plus a date and renders it as one line of
 * comma-separated, double-quoted values. Most properties can only be set from outside, so callers
 * read the result through ToString; only Transbeløb, BetalTekst1 and AndreOplysninger are also
 * readable. CompareTo orders transfers by CardCode, then by EkspDato, so a sorted list can be
 * walked in groups for merging.
 */
using System;
using System.Globalization;

namespace BankOut.Model
{
	public class OvuTransferSyd : IComparable<OvuTransferSyd>
	{
		/// <summary>
		/// Every string starts empty so CompareTo can call CardCode.CompareTo without a null check;
		/// EkspDato stays DateTime.MinValue, printed as 00010101, until it is set.
		/// </summary>
		public OvuTransferSyd()
		{
			CardCode  = string.Empty;
			AndreOplysninger = string.Empty;
			Reserveret  = string.Empty;
			Blanke  = string.Empty;
			AndreTrans3  = string.Empty;
			AndreTrans2  = string.Empty;
			AndreTrans1  = string.Empty;
			Hjemland  = string.Empty;
			IndfÅr  = string.Empty;
			Anmeldformålskode  = string.Empty;
			Land  = string.Empty;
			Adresse2  = string.Empty;
			Modtager  = string.Empty;
			BetalTekst4  = string.Empty;
			BetalTekst3  = string.Empty;
			BetalTekst2  = string.Empty;
			BetalTekst1  = string.Empty;
			Overførselstype  = string.Empty;
			Overførselsmønt  = string.Empty;
			Valutakode  = string.Empty;
			FraKonto  = string.Empty;
			Adresse1  = string.Empty;
			FraType  = string.Empty;
			Transbeløb  = string.Empty;
			Index  = string.Empty;
			TransType  = string.Empty;
		}

		public string TransType { private get; set; }

		public string Index { private get; set; }

		public DateTime EkspDato { private get; set; }

		public string Transbeløb { get; set; }

		public string FraType { private get; set; }

		public string FraKonto { private get; set; }

		public string Valutakode { private get; set; }

		public string Overførselsmønt { private get; set; }

		public string Overførselstype { private get; set; }

		public string BetalTekst1 { get; set; }

		public string BetalTekst2 { private get; set; }

		public string BetalTekst3 { private get; set; }

		public string BetalTekst4 { private get; set; }

		public string Modtager { private get; set; }

		public string Adresse1 { private get; set; }

		public string Adresse2 { private get; set; }

		public string Land { private get; set; }

		public string Anmeldformålskode { private get; set; }

		public string IndfÅr { private get; set; }

		public string Hjemland { private get; set; }

		public string AndreTrans1 { private get; set; }

		public string AndreTrans2 { private get; set; }

		public string AndreTrans3 { private get; set; }

		public string Blanke { private get; set; }

		public string Reserveret { private get; set; }

		public string CardCode { private get; set; }

		/// <summary>
		/// The second record (charge codes, SWIFT, bank, IBAN) of a transfer kept for merging; it is
		/// written after the transfer's own record.
		/// </summary>
		public string AndreOplysninger { get; set; }

		/// <summary>
		/// CardCode is compared with culture-sensitive string ordering; EkspDato decides only
		/// between equal codes. A null other throws NullReferenceException.
		/// </summary>
		public int CompareTo(OvuTransferSyd other)
		{
			if(CardCode.CompareTo(other.CardCode) != 0)
			{
				return CardCode.CompareTo(other.CardCode);
			}
			else
			{
				return EkspDato.CompareTo(other.EkspDato);
			}
		}

		public override string ToString()
		{
			// Writes 25 fields in fixed order, quoted and comma-separated, with no comma after the
			// last; the date is written as yyyyMMdd. AndreOplysninger and CardCode are not part of
			// the line.
			return
			"\"" + TransType + "\","
			+ "\"" + Index + "\","
			+ "\"" + EkspDato.ToString("yyyyMMdd", CultureInfo.InvariantCulture) + "\","
			+ "\"" + Transbeløb + "\","
			+ "\"" + FraType + "\","
			+ "\"" + FraKonto + "\","
			+ "\"" + Valutakode + "\","
			+ "\"" + Overførselsmønt + "\","
			+ "\"" + Overførselstype + "\","
			+ "\"" + BetalTekst1 + "\","
			+ "\"" + BetalTekst2 + "\","
			+ "\"" + BetalTekst3 + "\","
			+ "\"" + BetalTekst4 + "\","
			+ "\"" + Modtager + "\","
			+ "\"" + Adresse1 + "\","
			+ "\"" + Adresse2 + "\","
			+ "\"" + Land + "\","
			+ "\"" + Anmeldformålskode + "\","
			+ "\"" + IndfÅr + "\","
			+ "\"" + Hjemland + "\","
			+ "\"" + AndreTrans1 + "\","
			+ "\"" + AndreTrans2 + "\","
			+ "\"" + AndreTrans3 + "\","
			+ "\"" + Blanke + "\","
			+ "\"" + Reserveret + "\"";
			
		}
	}
}
