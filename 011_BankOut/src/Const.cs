/*
 * Collects the string identifiers of the program's user tables, table fields, menu entries and
 * user objects as constants, plus the document date option enum, so other code refers to them by
 * name. Some strings repeat under different groupings. BOY_BANK_UD is the header table Uid,
 * MenuItems.Udlæsning and Udo.Udlæsning. BOY_BANKOUT_CONFIG is the config table Uid,
 * MenuItems.Config and Udo.Config. BOY_BAFO appears for both business partners and outgoing
 * payments. Changing only one member of such a group leaves the others pointing at the old
 * identifier.
 */
namespace BankOut
{
    namespace Model
    {
        /// <summary>
        /// The members have explicit values 1 and 2 and none is 0, so a default DocumentDateOption
        /// matches neither Today nor AsPostingDate, and code reading a stored number must handle
        /// that case.
        /// </summary>
        public enum DocumentDateOption
        {
            Today = 1,
            AsPostingDate = 2
        }
    }

    // Menu punkter
    public struct MenuItems
    {
        public const string Config = "BOY_BANKOUT_CONFIG";
        public const string Udlæsning = "BOY_BANK_UD";
    }

    /// <summary>
    /// The nested structs only group constants. Field names are kept here without a prefix; when
    /// read as recordset columns they take a U_ prefix, as the Nordea writer does with U_BOY_BAFO
    /// and U_BOY_OMK.
    /// </summary>
    public struct Tables
    {
        public struct BankDefinition
        {
            public struct Fields
            {
                public const string BankCode = "BOY_BKKO";
                public const string BankId = "BOY_BKID";
            }
        }
        public struct BankOutHeader
        {
            // Navn
            public const string Uid = "BOY_BANK_UD";

            // Felter
            public struct Fields
            {
                public const string DateCreated = "BOY_DATE";
                public const string DateFrom = "BOY_DAFR";
                public const string DateTo = "BOY_DATO";
                public const string Remarks = "BOY_REMA";
                public const string InvoiceTotal = "BOY_TOTA";
                public const string PaymentTotal = "BOY_BETO";

                /// <summary>
                /// AccountCode here and Config.Fields.AccountCode share the name BOY_ACCT.
                /// </summary>
                public const string ConfigCode = "BOY_CONF";
                public const string AccountCode = "BOY_ACCT";
                public const string OneTransferPrBp = "BOY_SAB";
            }
        }

        public struct BankOutLines
        {
            // Navn
            public const string Uid = "BOY_BANK_UD_LINES";

            // Felter
            public struct Fields
            {
                public const string LineNumber = "BOY_LNR";

                public const string MakePayment = "BOY_MPAY";

                public const string DocEntry = "BOY_DOCE";

                public const string InvoiceNumber = "BOY_FAK"; //varchar(11), NULL, ''

                public const string Supplier = "BOY_SUPP"; //varchar(20), NULL, ''
                public const string SupplierName = "BOY_SUNA"; //varchar(100), NULL, ''
                public const string SupplierBalance = "BOY_KONT"; //numeric(19, 6), NULL, '0'

                public const string DocumentDate = "BOY_DODA"; //datetime, NULL, NULL
                public const string DocumentDueDate = "BOY_DUDA"; //datetime, NULL, NULL
                public const string TaxDate = "BOY_TADA"; //datetime, NULL, NULL

                public const string Bankformat = "BOY_FORM"; //Formattering i selve bank-filen

                public const string PaymentReference = "BOY_PARE";

                public const string InvoiceAmount = "BOY_AMOU";
                public const string PaymentAmount = "BOY_BEAM";
                public const string RefBank = "BOY_REFB";
                public const string RefJournal = "BOY_REFJ";
                public const string Currency = "BOY_CUR";

            }
        }

        // Forretningspartnere
        public struct BpMasterData
        {
            // Felter
            public struct Fields
            {
                /// <summary>
                /// The Nordea writer compares the U_BOY_BAFO column with sub-format codes such as
                /// UNI_KTO, so only rows holding one of the BankFormatController sub-format keys
                /// produce output there.
                /// </summary>
                public const string Bankformat = "BOY_BAFO";
                /// <summary>
                /// Read as U_BOY_OMK by the Nordea writer, which matches it against the three
                /// CostController.Costs texts to choose a cost code; any other value leaves the
                /// code unset there.
                /// </summary>
                public const string OmkostningerUdenlandskOverførsel = "BOY_OMK";
            }
        }

        public struct Config
        {
            // Navn
            public const string Uid = "BOY_BANKOUT_CONFIG";

            // Felter
            public struct Fields
            {
                public const string FilePath = "BOY_PATH";
                public const string FileType = "BOY_TYPE"; //Hvilken type er filen som skal tilknyttes den eksisterende fil.
                public const string FileName = "BOY_NAVN";
                public const string Comments = "BOY_COMM";
                public const string DefaultConfig = "BOY_DEF";
                public const string AccountCode = "BOY_ACCT";
                public const string InvoiceDateCurrenctDate = "BOY_DAT";
                public const string DocumentDateOption = "BOY_DDATOPT";
            }
        }


        public struct OutgoingPayment
        {
            public struct Fields
            {

                public const string Bankformat = "BOY_BAFO"; //Uddataformattering i selve bank-filen
            }
        }
    }


    /// <summary>
    /// Repeats the two MenuItems identifiers, so both structs must change together.
    /// </summary>
    public struct Udo
    {
        // Navn
        public const string Config = "BOY_BANKOUT_CONFIG";
        public const string Udlæsning = "BOY_BANK_UD";
    }
}
