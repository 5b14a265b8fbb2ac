/*
 * Seeds the merge-field mapping user table BOY_20_BFMT with a fixed set of default rows, but only
 * while the table is empty. The one static method counts the table's rows through DataLayer. Only
 * when the count is zero does it fill a single B1UserTable buffer field by field and write 68 rows
 * with AddWithAutoCode. Each row pairs a literal <<...>> token in U_BOY_DOCV with a value name in
 * U_BOY_BPVA and a two-letter code, AL or NE, in U_BOY_TMET. Once the table holds any row,
 * repeated calls insert nothing.
 */
using SBO.DI;

namespace LetterMerge.Control
{
   using System;
   using SBO.DataAccess;

   /// <summary>
   /// Has only a static member. Being abstract with a protected constructor, it cannot be created
   /// directly, so AddDefaultEntries is called on the type itself.
   /// </summary>
   public abstract class MergeTableController
   {

      #region Constructor

      /// <summary>
      /// Empty and protected: only a derived type can reach it, and AddDefaultEntries needs no
      /// instance.
      /// </summary>
      protected MergeTableController()
      {
      }

      #endregion

      //*************************************
      //  Insert default entries for Merge
      //*************************************
      public static void AddDefaultEntries()
      {

         //***************************************************
         //  If there are no rows in this table
         //  Then insert the Standard entries from the Object
         //***************************************************
         if (DataLayer.GetValueAsInteger(String.Format("SELECT COUNT(*) FROM [@{0}]", "BOY_20_BFMT")) == 0)
         {
            // The format call produces SELECT COUNT(*) FROM [@BOY_20_BFMT], using the @ prefix
            // that SAP Business One SQL gives user tables, while B1UserTable takes the bare name.
            // The guard is all-or-nothing, which has two effects. A row added to this list later
            // reaches only databases whose table is still empty. A run that stops after some
            // inserts leaves a nonzero count, so later calls will not add the remaining rows.
            B1UserTable schemaTable = new B1UserTable("BOY_20_BFMT");

            // One buffer serves every row. Each block assigns the three fields and then calls
            // AddWithAutoCode(true) to add a row from the values just assigned. Every block sets
            // all three fields, so no row relies on what the previous block assigned.
            schemaTable["U_BOY_DOCV"].ValueAsString = "<<CardCode>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "CardCode";
            schemaTable["U_BOY_TMET"].ValueAsString = "AL";
            // Example: this first call stores the row <<CardCode>>, CardCode, AL.
            schemaTable.AddWithAutoCode(true);

            // The names cross over here: the token uses LicTradNum while the value name is
            // FederalTaxID. This is also the first NE row among the leading AL rows.
            schemaTable["U_BOY_DOCV"].ValueAsString = "<<LicTradNum>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "FederalTaxID";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            // CardName and CardFName are separate rows, each mapped to the value name of the same
            // spelling.
            schemaTable["U_BOY_DOCV"].ValueAsString = "<<CardName>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "CardName";
            schemaTable["U_BOY_TMET"].ValueAsString = "AL";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<CardFName>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "CardFName";
            schemaTable["U_BOY_TMET"].ValueAsString = "AL";
            schemaTable.AddWithAutoCode(true);

            // Group and card type each get two rows, a code (GroupCode, CardTypeCode) and a name
            // (GroupName, CardType), all with AL.
            schemaTable["U_BOY_DOCV"].ValueAsString = "<<GroupCode>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "GroupCode";
            schemaTable["U_BOY_TMET"].ValueAsString = "AL";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<GroupName>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "GroupName";
            schemaTable["U_BOY_TMET"].ValueAsString = "AL";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<CardTypeCode>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "CardTypeCode";
            schemaTable["U_BOY_TMET"].ValueAsString = "AL";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<CardType>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "CardType";
            schemaTable["U_BOY_TMET"].ValueAsString = "AL";
            schemaTable.AddWithAutoCode(true);

            // Currency is the last of the eight leading AL rows.
            schemaTable["U_BOY_DOCV"].ValueAsString = "<<Currency>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "Currency";
            schemaTable["U_BOY_TMET"].ValueAsString = "AL";
            schemaTable.AddWithAutoCode(true);

            // From here on every row uses NE except the four balance and count rows further down,
            // so 12 of the 68 rows carry AL.
            schemaTable["U_BOY_DOCV"].ValueAsString = "<<Phone1>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "Phone1";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<Phone2>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "Phone2";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<Cellular>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "Cellular";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<Fax>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "Fax";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<E_Mail>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "E_Mail";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<IntrntSite>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "IntrntSite";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            // Shipping type, sales employee, indicator and project each come as a name row and a
            // code row, in varying order within each pair.
            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ShipType>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ShipType";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ShipTypeCode>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ShipTypeCode";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<SalesEmployee>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "SalesEmployee";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<SalesEmployeeCode>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "SalesEmployeeCode";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<IndicatorCode>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "IndicatorCode";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<Indicator>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "Indicator";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ProjectCode>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ProjectCode";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<Project>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "Project";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<AddID>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "AddID";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<VatIdUnCmp>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "VatIdUnCmp";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            // Balance, DNotesBal, OrdersBal and OprCount form the second and last group of AL
            // rows.
            schemaTable["U_BOY_DOCV"].ValueAsString = "<<Balance>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "Balance";
            schemaTable["U_BOY_TMET"].ValueAsString = "AL";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<DNotesBal>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "DNotesBal";
            schemaTable["U_BOY_TMET"].ValueAsString = "AL";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<OrdersBal>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "OrdersBal";
            schemaTable["U_BOY_TMET"].ValueAsString = "AL";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<OprCount>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "OprCount";
            schemaTable["U_BOY_TMET"].ValueAsString = "AL";
            schemaTable.AddWithAutoCode(true);

            // The address rows pair a token with a space after the prefix, such as <<ADBT City>>,
            // with a value name joined by an underscore, ADBT_City. The ADBT block has 10 rows:
            // Address, Street, Block, City, ZipCode, County, State, Country, StreetNo, Building.
            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ADBT Address>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ADBT_Address";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ADBT Street>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ADBT_Street";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ADBT Block>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ADBT_Block";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ADBT City>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ADBT_City";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ADBT ZipCode>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ADBT_ZipCode";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ADBT County>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ADBT_County";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ADBT State>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ADBT_State";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ADBT Country>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ADBT_Country";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ADBT StreetNo>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ADBT_StreetNo";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ADBT Building>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ADBT_Building";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            // The ADST block repeats the same ten address parts in the same order. It adds one
            // tax-ID row between Country and StreetNo, making 11 rows.
            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ADST Address>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ADST_Address";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ADST Street>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ADST_Street";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ADST Block>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ADST_Block";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ADST City>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ADST_City";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ADST ZipCode>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ADST_ZipCode";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ADST County>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ADST_County";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ADST State>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ADST_State";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ADST Country>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ADST_Country";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            // Token and value name differ again: FederalTaxID in the token, LicTradNum in the
            // value name. This is crossed the other way from the <<LicTradNum>>/FederalTaxID row
            // near the top.
            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ADST FederalTaxID>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ADST_LicTradNum";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ADST StreetNo>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ADST_StreetNo";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<ADST Building>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "ADST_Building";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            // The 17 CPRS rows follow the same pattern of a space in the token and an underscore
            // in the value name.
            schemaTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Name>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "CPRS_Name";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Title>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "CPRS_Title";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Position>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "CPRS_Position";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Address>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "CPRS_Address";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            // For the phone rows the names part ways: <<CPRS Tel1>> and <<CPRS Tel2>> map to
            // CPRS_Phone1 and CPRS_Phone2.
            schemaTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Tel1>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "CPRS_Phone1";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Tel2>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "CPRS_Phone2";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Cellular>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "CPRS_Cellular";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Fax>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "CPRS_Fax";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            // This token keeps the underscore inside E_Mail as well as the space after the prefix,
            // so its value name ends up with two underscores: CPRS_E_Mail.
            schemaTable["U_BOY_DOCV"].ValueAsString = "<<CPRS E_Mail>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "CPRS_E_Mail";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Pager>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "CPRS_Pager";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Notes1>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "CPRS_Notes1";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Notes2>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "CPRS_Notes2";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Password>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "CPRS_Password";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<CPRS Profession>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "CPRS_Profession";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            // FirstName, MiddleName and LastName are separate rows, alongside the combined CPRS
            // Name row above.
            schemaTable["U_BOY_DOCV"].ValueAsString = "<<CPRS FirstName>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "CPRS_FirstName";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<CPRS MiddleName>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "CPRS_MiddleName";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            schemaTable["U_BOY_DOCV"].ValueAsString = "<<CPRS LastName>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "CPRS_LastName";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            // The 68th and final default row. Any new default belongs before the GC.Collect call
            // inside the if, so that it stays under the empty-table guard.
            schemaTable["U_BOY_DOCV"].ValueAsString = "<<FreeText>>";
            schemaTable["U_BOY_BPVA"].ValueAsString = "FreeText";
            schemaTable["U_BOY_TMET"].ValueAsString = "NE";
            schemaTable.AddWithAutoCode(true);

            // Forces a garbage collection once the inserts finish. The call after the if also runs
            // on this path, so after inserting, the collector is invoked twice in a row.
            System.GC.Collect();
         }
         // Runs on both paths, including when the table already had rows and nothing was inserted.
         System.GC.Collect();
      }
   }
}
