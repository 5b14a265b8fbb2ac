/*
 * Turns each row of an outgoing-payment recordset into Handelsbanken file lines, choosing the
 * layout from the row's U_BOY_BAFO value. HAN_KTO rows become ERH356 lines, and HAN_INB rows with
 * TrnsType 71 become ERH351 lines. HAN_OVU rows become OvuTransferHan objects that are written at
 * once, or, when samletBeløb is set, collected in hanList and then sorted and merged after the
 * recordset is used up. Rows with any other format are skipped, and a payment count is reported on
 * the status bar at the end.
 */
using BankOut.Model;
using SBO.DI;
using SBO.UI;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace BankOut.Control.Type
{
	public static class HandelsBanken
	{
		public static void CreateFile(B1Recordset rsData, string sti, string filNavn, string internValuta, bool samletBeløb, string companyName, List<OvuTransferHan> hanList)
		{
			// The path is plain concatenation, so sti must end with a directory separator; false
			// replaces an existing file instead of appending to it.
			var file = new StreamWriter(sti + filNavn, false, Encoding.Default);
			var totalNumberOfPayments = 0;

			// Each pass reads the current row, writes or collects it, and moves on at the end, so
			// the caller's recordset is left at EoF.
			while (rsData.EoF == false)
			{
				var docNum = rsData.GetValueAsInteger("DocNum");
				var cardCode = rsData.GetValueAsString("CardCode");
				var cardName = rsData.GetValueAsString("CardName");
				var docDueDate = rsData.GetValueAsDateTime("DocDueDate");
				var docCurrency = rsData.GetValueAsString("DocCurr");
				var transactionReference = rsData.GetValueAsString("TrsfrRef");
				var paymentSum = rsData.GetValueAsDouble("TrsfrSum");
				var paymentSumCurrency = rsData.GetValueAsDouble("TrsfrSumFC");
				var recieverAccount = rsData.GetValueAsString("RecieverAccount");
				var recieverBranch = rsData.GetValueAsString("DflBranch");
				var swiftNum = rsData.GetValueAsString("SwiftNum");
				var cvr = rsData.GetValueAsString("UsrNumber1");
				var iban = rsData.GetValueAsString("IBAN");
				var senderAccount = rsData.GetValueAsString("SenderAccount");
				var senderBranch = rsData.GetValueAsString("Branch");
				var bankFormat = rsData.GetValueAsString("U_BOY_BAFO");
				var trnsType = rsData.GetValueAsString("TrnsType");
				var omkostning = rsData.GetValueAsString("U_BOY_OMK");

				// HAN_OVU rows are not counted here; they are counted when their line is actually
				// written, either below or during the merge.
				if (bankFormat == "HAN_KTO" || bankFormat == "HAN_INB")
                {
					totalNumberOfPayments++;
					Notification.StatusbarWarning("Udskriver betaling " + totalNumberOfPayments);
				} 

				if (bankFormat == "HAN_KTO")
				{
					var bankBranch = senderBranch;
					var account = senderAccount;
					while (account.Length < 10) account = "0" + account;
					var field3 = "\"" + bankBranch + account + "\"";

					// The own reference is forced to exactly 20 characters, e.g. "Acme, udg. 42"
					// (13 characters) gets 7 trailing blanks, and longer text is cut.
					var refField2 = cardName + ", udg. " + docNum;
					string field2;
					if (refField2.Length > 20)
					{
						field2 = "\"" + refField2.Substring(0, 20) + "\"";
					}
					else
					{
						while (refField2.Length < 20) refField2 = refField2 + " "; //append blanks
						field2 = "\"" + refField2 + "\"";
					}
					var bankBranchReciever = recieverBranch;
					var accountReciever = recieverAccount;
					while (accountReciever.Length < 10) accountReciever = "0" + accountReciever;
					var field6 = "\"" + bankBranchReciever + accountReciever + "\"";

					var field7 = "\"" + cardName + "\"";
					// "N" with the invariant culture gives grouping commas and a two-decimal dot;
					// dropping the commas and turning the dot into a comma gives e.g. 1234.5 ->
					// "1,234.50" -> "1234,50".
					var field11 = "\"" + paymentSum.ToString("N", CultureInfo.InvariantCulture).Replace(",", "").Replace(".", ",") + "\""; //beløb
					var field12 = "\"" + docDueDate.ToString("ddMMyy", CultureInfo.InvariantCulture) + "\"";
					var field15 = String.Empty;
					// Only the first 20 characters of the transfer reference are kept; shorter
					// references are used unpadded.
					if (transactionReference.Length > 20)
					{
						field15 = transactionReference.Substring(0, 20);
					}
					if (transactionReference.Length <= 20)
					{
						field15 = transactionReference;
					}
					var field15Formatted = "\"" + field15 + "\"";
					var field37 = "\"" + companyName + "\"";

					var textLine1 = "\"ERH356\"," + field3 + "," + field2 + "," + field6 + "," + field7 + ",\"00\",\"00\",\"\"," + field11
					   + "," + field12 + "," + field15Formatted + ",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"N\",\"\",\"\",\"\",\"\",\"\",\"\",\"\"," + field37;
					file.WriteLine(textLine1);
				}

				// HAN_INB rows with any other TrnsType were counted above but produce no line.
				if (bankFormat == "HAN_INB" && trnsType == "71")
				{
					var bankBranch = senderBranch;
					var account = senderAccount;
					while (account.Length < 10) account = "0" + account;
					var field2 = "\"" + bankBranch + account + "\"";
					var refField3 = cardName + ", udg. " + docNum;
					string field3;
					if (refField3.Length > 20)
					{
						field3 = "\"" + refField3.Substring(0, 20) + "\"";
					}
					else
					{
						while (refField3.Length < 20) refField3 = refField3 + " "; //append blanks
						field3 = "\"" + refField3 + "\"";
					}
					var field5 = "\"FI" + cvr + "\"";
					var field6 = "\"" + cardName + "\"";
					var field11 = "\"" + paymentSum.ToString("N", CultureInfo.InvariantCulture).Replace(",", "").Replace(".", ",") + "\""; //beløb
					var field12 = "\"" + docDueDate.ToString("ddMMyy", CultureInfo.InvariantCulture) + "\"";
					var field15trnsRef = transactionReference;
					while (field15trnsRef.Length < 15) field15trnsRef = "0" + field15trnsRef;
					var field15 = "\"" + trnsType + field15trnsRef + "\"";
					var textLine2 = "\"ERH351\"," + field2 + "," + field3 + "," + field5 + "," + field6 + ",\"\",\"\",\"\"," + field11
					   + "," + field12 + "," + field15 + ",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"\",\"N\"";

					file.WriteLine(textLine2);
				}

				if (bankFormat == "HAN_OVU")
				{
					var t = new OvuTransferHan
					{
						BetalingsType = "ERH400"
					};
					var bankBranch = senderBranch;
					var account = senderAccount;
					while (account.Length < 10) account = "0" + account;
					t.FraKonto = bankBranch + account;
					var reference = cardCode + "-" + cardName + "-" + docNum;
					if (reference.Length > 20)
					{
						t.EgenReference = reference.Substring(0, 20);
					}
					else
					{
						while(reference.Length < 20)
                        {
							reference += " ";
                        }
						t.EgenReference = reference;
					}

					t.TilKonto = iban;
					t.ModtagersNavn = cardName;
					t.ModtagersAdresse1 = String.Empty;
					t.ModtagersAdresse2 = String.Empty;
					t.ModtagersAdresse3 = String.Empty;
					t.Beløb = docCurrency == internValuta
						? paymentSum
						: paymentSumCurrency; //Hvis faktura i intern valuta, brug faktura værdi
					t.Betalingsdato = docDueDate;
					t.ModtagerSwift = swiftNum;
					t.Clearingskode = String.Empty;
					t.Valutakode = docCurrency;
					t.UdenlandskBeløb = String.Empty;
					t.Modtagersbank1 = String.Empty;
					t.Modtagersbank2 = String.Empty;
					t.Modtagersbank3 = String.Empty;
					t.Modtagersbank4 = String.Empty;
					t.OverførselsType = "02";
					t.Leveringskode = String.Empty;
					// A value other than these three leaves Omkostningskode untouched.
					if (omkostning == "Deles") //S-Split(Deles)
					{
						t.Omkostningskode = "\"S\"";
					}
					if (omkostning == "Afsender betaler") //O-Our(Afsender)
					{
						t.Omkostningskode = "\"O\"";
					}
					if (omkostning == "Modtager betaler") //B-Beneficiary(Modtager)
					{
						t.Omkostningskode = "\"B\"";
					}
					t.AdviseringAfModtager = "N";
					t.Telexnr = String.Empty;
					t.Tilbagesvar = String.Empty;
					t.Bemærkning1 = String.Empty;
					t.Bemærkning2 = String.Empty;
					t.Tekst1 = "From: " + companyName;
					t.Tekst2 = "Ref: " + transactionReference + " ";
					t.Tekst3 = String.Empty;
					t.Tekst4 = String.Empty;
					t.CardCode = cardCode;
					// Collected transfers are counted and written only after the loop, once
					// merging is done.
					if (samletBeløb)
					{
						hanList.Add(t);
						//Sort and add list to file at EoF
					}
					else
					{
						totalNumberOfPayments++;
						file.WriteLine(t.ToString());
					}
				}

				rsData.MoveNext();
			}

			//kun relevant for Handelsbanken OVU
			if (hanList.Count > 0)
			{
				if (samletBeløb)
				{
					// List.Sort uses OvuTransferHan.CompareTo, which puts entries that compare
					// equal next to each other, so a single pass can merge each run.
					hanList.Sort();

					var t = hanList[0];

					// t holds the current run. An equal entry adds its Beløb and Tekst2 to t;
					// otherwise t is written and the entry starts a new run. For example, sorted
					// A(100), A(50), B(20) give two lines: A with 150 and B with 20.
					for(int i = 1; i < hanList.Count; i++)
                    {
						if(t.CompareTo(hanList[i]) == 0)
                        {
							t.Beløb += hanList[i].Beløb;
							// The texts are appended, so two merged entries give e.g. "Ref: X1
							// Ref: X2 ".
							t.Tekst2 += hanList[i].Tekst2;
						}
                        else
                        {
							totalNumberOfPayments++;
							file.WriteLine(t.ToString());
							t = hanList[i];
						}
                    }
					// The last run is never written inside the loop, so it is written here.
					totalNumberOfPayments++;
					file.WriteLine(t.ToString());
				}
			}
			file.Flush();
			file.Close();
			file.Dispose();
			Notification.StatusbarSuccess(totalNumberOfPayments + " udbetalinger skrevet til fil: " + sti + filNavn);
		}
	}
}
