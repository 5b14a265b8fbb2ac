using System.Linq;
using SBO.QuariFen;
using SBOLicense;

namespace Tests.B1TimeTask
{
    /// <summary>
    /// Sets the module's licence component valid (the test's own call, beside the licence state the
    /// add-on fixture sets) and fills the company once: employees (the manager user's own among
    /// them), customers, a price list with the hours and transport items, and a sales order.
    /// </summary>
    public sealed class TimeTaskData
    {
        public TimeTaskData()
        {
            AddonFixture.SetComponentStatus("BOY_38_B1TT", SboLicenseStatus.Valid);
            // The client has the module's INV1 fields on every marketing document's lines (stand-in request queued).
            foreach (var table in new[] { "RDR1", "DLN1", "DRF1" })
            {
                foreach (var column in new[] { "U_BOY_38_TASK_ID INT", "U_BOY_38_TIME_REGS TEXT", "U_BOY_38_EXT_REM TEXT" })
                {
                    if (AddonFixture.Value("SELECT COUNT(*) FROM pragma_table_info('" + table + "') WHERE name = '" + column.Split(' ')[0] + "'") == "0")
                    {
                        AddonFixture.Sql("ALTER TABLE " + table + " ADD COLUMN " + column);
                    }
                }
            }
            if (AddonFixture.Value("SELECT COUNT(*) FROM OHEM") != "0")
            {
                return;
            }
            AddonFixture.Sql("INSERT INTO OHEM (empID, firstName, lastName, userId, manager, U_BOY_38_WWT) VALUES (1, 'Eva', 'Holm', 1, 0, '1'), (2, 'Anna', 'Berg', 2, 1, '1'), (3, 'Bo', 'Dahl', 3, 1, '1')");
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType, Currency, ListNum) VALUES ('C1', 'Alfa', 'C', 'DKK', 1), ('C2', 'Beta', 'C', 'DKK', 1), ('C3', 'Gamma', 'C', 'DKK', 1), ('C4', 'Delta', 'C', 'DKK', 1), ('C5', 'Epsilon', 'C', 'DKK', 1)");
            AddonFixture.Sql("INSERT INTO OPLN (ListNum, ListName) VALUES (1, 'Base')");
            AddonFixture.Sql("INSERT INTO ITM1 (ItemCode, PriceList, Currency, Price) VALUES ('TIME', 1, 'DKK', 100), ('KM', 1, 'DKK', 2)");
            AddonFixture.Sql("INSERT INTO OITM (ItemCode, ItemName, SellItem, InvntItem) VALUES ('TIME', 'Hours', 'Y', 'N'), ('KM', 'Transport', 'Y', 'N')");
            AddonFixture.Sql("INSERT INTO ORDR (DocEntry, DocNum, CardCode, CardName, DocDate, DocStatus, DocCur) VALUES (1, 101, 'C2', 'Beta', '2026-01-05', 'O', 'DKK')");
            AddonFixture.Sql("INSERT INTO RDR1 (DocEntry, LineNum, ItemCode, Dscription, Quantity, Price, LineTotal, LineStatus) VALUES (1, 0, 'TIME', 'Hours', 10, 100, 1000, 'O'), (1, 1, 'TIME', 'Setup', 2, 100, 200, 'O')");
        }

        /// <summary>Closes every open form but the main menu, so that each test starts on the client's desktop.</summary>
        public static void CloseForms(AddonFixture addon)
        {
            foreach (var line in addon.Run("forms").Split('\n').Where(l => l.Length > 0 && !l.StartsWith("F_0 ")).Reverse())
            {
                addon.Run("close " + line.Split(' ')[0]);
            }
        }

        /// <summary>The week sheet's grid column of today (Monday is BOY_9e).</summary>
        public static readonly string TodayColumn = "BOY_9" + (char)('e' + ((int)System.DateTime.Today.DayOfWeek + 6) % 7);

        /// <summary>The row of a task in the open week sheet's grid.</summary>
        public static string WeekRow(AddonFixture addon, int task)
        {
            return addon.Run("show BOY_38_WEEK").Split('\n').First(l => l.Contains("| " + task + " - ")).Trim().Split(' ')[0];
        }

        /// <summary>Adds a registration of an employee today, as the registration form saves it.</summary>
        public static void Registration(int task, double hours, string approved = "N", int employee = 1)
        {
            AddonFixture.Sql(string.Format(System.Globalization.CultureInfo.InvariantCulture, "INSERT INTO [@BOY_38_TIMEREG_EX] (DocEntry, DocNum, U_BOY_TASKFK, U_BOY_HOURS, U_BOY_INV_HOURS, U_BOY_EMPFK, U_BOY_DT, U_BOY_INV, U_BOY_APP_EMP) SELECT IFNULL(MAX(DocEntry), 0) + 1, IFNULL(MAX(DocEntry), 0) + 1, '{0}', {1}, {1}, {3}, date('now', 'localtime'), 'N', '{2}' FROM [@BOY_38_TIMEREG_EX]", task, hours, approved, employee));
        }

        /// <summary>Adds a task on customer C1 (billing type 1 hourly, 2 fixed, 3 not billable) with employee 1 on it, as the task form saves it, and reloads the module's cache through its menu.</summary>
        public static int Task(AddonFixture addon, string name, string cardCode = "C1", int billingType = 1, string status = "O", double fixedPrice = 0)
        {
            var docEntry = int.Parse(AddonFixture.Value("SELECT IFNULL(MAX(DocEntry), 0) + 1 FROM [@BOY_38_TASK]"));
            AddonFixture.Sql(string.Format(System.Globalization.CultureInfo.InvariantCulture, "INSERT INTO [@BOY_38_TASK] (DocEntry, DocNum, U_BOY_NAME, U_BOY_CONNOBJ, U_BOY_CONNOBJID, U_BOY_BP_C, U_BOY_ITM, U_BOY_BILLT, U_BOY_INV_FORM, U_BOY_STAT, U_BOY_ST_DT, U_BOY_FIXED, U_BOY_CURR, U_BOY_OWNER) VALUES ({0}, {0}, '{1}', '2', '{5}', '{5}', 'TIME', {2}, 1, '{3}', '2026-01-01', {4}, 'DKK', '1')", docEntry, name, billingType, status, fixedPrice, cardCode));
            AddonFixture.Sql(string.Format("INSERT INTO [@BOY_38_ALLOC_EMP] (DocEntry, LineId, U_BOY_EMPID, U_BOY_HOURS) VALUES ({0}, 1, 1, 10)", docEntry));
            addon.Run("menu BOY_38_TT_REFRESH");
            return docEntry;
        }    }
}
