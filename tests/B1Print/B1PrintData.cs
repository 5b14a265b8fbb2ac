using System;
using System.IO;
using SBO.QuariFen;
using SBOLicense;

namespace Tests.B1Print
{
    /// <summary>
    /// Sets the module's licence component valid (the test's own call, beside the licence state the
    /// add-on fixture sets), sends prints, files and mail to folders of the test process and, once,
    /// fills the company (a customer and an invoice) and runs the startup wizard as its user does.
    /// </summary>
    public sealed class B1PrintData
    {
        public static readonly string PrintFolder = Path.Combine(AddonFixture.Folder, "print");
        public static readonly string MailFolder = Path.Combine(AddonFixture.Folder, "mail");
        public static readonly string SharedFolder = Path.Combine(AddonFixture.Folder, "b1print");
        public static readonly string AttachFolder = Path.Combine(AddonFixture.Folder, "attach");
        /// <summary>The file the default save action writes for invoice 1001.</summary>
        public static readonly string InvoicePdf = Path.Combine(AttachFolder, "A_R Invoice - 1001.pdf");
        private static bool _filled;

        public B1PrintData()
        {
            AddonFixture.SetComponentStatus("BOY_PRINT", SboLicenseStatus.Valid);
            Environment.SetEnvironmentVariable("CRYSTAL_PRINT_DIR", PrintFolder);
            if (_filled)
            {
                return;
            }
            _filled = true;
            Directory.CreateDirectory(AttachFolder);
            // The add-on builds file paths with Windows separators (MONO_IOMAP maps them).
            AddonFixture.Sql("UPDATE OADP SET AttachPath = '" + AttachFolder.Replace('/', '\\') + "'");
            SBO.Businesslogic.B1CompanyInfo.Refresh();
            AddonFixture.Sql("INSERT INTO OCRD (CardCode, CardName, CardType, E_Mail) VALUES ('C1', 'Alfa', 'C', 'alfa@example.com')");
            AddonFixture.Sql("INSERT INTO OINV (DocEntry, DocNum, CardCode, CardName, DocDate, ObjType, Printed) VALUES (1, 1001, 'C1', 'Alfa', '2024-03-01', '13', 'N')");
            var addon = new AddonFixture();
            foreach (var line in new[] { "menu BOY_85_Wizard", "set BOY_85_SWIZARD BOY_16 " + SharedFolder, "click BOY_85_SWIZARD BOY_35", "click BOY_85_SWIZARD BOY_114", "click BOY_85_SWIZARD BOY_89", "close BOY_SBO_DBIFI", "click BOY_85_SWIZARD BOY_50" })
            {
                addon.Run(line);
            }
        }    }
}
