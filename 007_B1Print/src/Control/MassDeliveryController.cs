/*
 * Keeps a lazily loaded, process-wide cache of mass delivery configurations read from the
 * BOY_85_CUSTOMPRINT user table, keyed by upper-cased Code. Every read method goes through that
 * cache: the first access loads it with GetFromDatabase, and Refresh replaces it wholesale.
 * CreateDeafultConfigurations seeds one record for each configuration type that has none yet. Each
 * record is written through the user object and also appended to the cache, so later checks in the
 * same run see it. The filter helpers turn the cache into Code-to-Name dictionaries for
 * valid-values lists, optionally limited to active, form-visible entries that apply to the current
 * user.
 */
namespace B1Print.Control {
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Text;

  using B1Print.Model;

  using Elderix.Utilities;

  using SBO.QuariFen.LRF;
  using SBO.DataAccess;
  using SBO.DI;

  using Shared.Control;
  using Shared.Model;

  public static class MassDeliveryController {
    /// <summary>
    /// Stays null until the first read or Refresh. After that it is replaced only by Refresh and
    /// grown only by AddUdoObject.
    /// </summary>
    private static Dictionary<string, MassDelivery> _cachedConfigurations = null;

    /// <summary>
    /// Reports whether the cache has been loaded, not whether it matches the database; AddUdoObject
    /// changes the cache as it writes.
    /// </summary>
    public static bool IsCached => !(_cachedConfigurations == null);

    public static Dictionary<string, MassDelivery> GetConfigurations() {
      // The null-coalescing assignment loads the table only on the first call, and later calls
      // return the same dictionary instance.
      return _cachedConfigurations ?? (_cachedConfigurations = GetFromDatabase());
    }
    
    public static MassDelivery GetConfiguration(string code) {
      // Does a linear scan with exact, case-sensitive key comparison, and keys are stored
      // upper-cased, so a lower-case code finds nothing. When nothing matches, FirstOrDefault
      // yields a default pair and its Value is returned.
      return GetConfigurations().FirstOrDefault(x => x.Key == code).Value;
    }

    public static Dictionary<string, string> GetConfigurationsAsValidValuesUserSpecificAndShowInForm() {
      // Keeps entries that are active, marked ShowInForm and relevant to the current user, mapping
      // Code to Name. ValidForCurrentUser runs once for each candidate entry.
      return GetConfigurations().Where(x => x.Value.Active && x.Value.ShowInForm && ValidForCurrentUser(x.Value)).ToDictionary(customDocumentPrinting => customDocumentPrinting.Key, customDocumentPrinting => customDocumentPrinting.Value.Name);
    }

    public static Dictionary<string, string> GetConfigurationsAsValidValues()
    {
      // Unlike the user-specific variant, this filters on Active only, ignoring ShowInForm and
      // user restrictions.
      return GetConfigurations().Where(x => x.Value.Active).ToDictionary(customDocumentPrinting => customDocumentPrinting.Key, customDocumentPrinting => customDocumentPrinting.Value.Name);
    }

    public static IEnumerable<MassDelivery> GetConfigurationsList(){
      // Loads the cache the same way GetConfigurations does, then returns the values in a new
      // list. Adding to or removing from that list does not change the cache.
      if (_cachedConfigurations == null){
        _cachedConfigurations = GetFromDatabase();
      }
      
      return _cachedConfigurations.Select(cachedConfiguration => cachedConfiguration.Value).ToList();
    }

    public static void Refresh() {
      // Discards all cached entries, including any appended by AddUdoObject, and reloads the whole
      // table.
      _cachedConfigurations = GetFromDatabase();
    }

    /// <summary>
    /// Each call adds an entry only if no cached configuration already has that ConfigurationType,
    /// so running this again after seeding adds nothing. Composite names are built with
    /// string.Format; for example, the ArInvoice and Payment texts become "ArInvoice-text +
    /// Payment-text".
    /// </summary>
    public static void CreateDeafultConfigurations() {
            CreateDeafultEntry(SboTranslation.SalesOpportunity, "00000024", true, string.Empty);
            CreateDeafultEntry(SboTranslation.SalesQuotation, "00000000", true, string.Empty);
            CreateDeafultEntry(SboTranslation.SalesOrder, "00000001", true, string.Empty);
            CreateDeafultEntry(SboTranslation.Delivery, "00000002", true, string.Empty);
            CreateDeafultEntry(SboTranslation.Return, "00000003", true, string.Empty);
            CreateDeafultEntry(string.Format("{0} {1}", SboTranslation.ArDownPayment, SboTranslation.Invoice), "00000004", true, string.Empty);
            CreateDeafultEntry(string.Format("{0} {1}", SboTranslation.ArDownPayment, SboTranslation.Request), "00000005", true, string.Empty);
            CreateDeafultEntry(SboTranslation.ArInvoice, "00000006", true, string.Empty);
            CreateDeafultEntry(string.Format("{0} + {1}", SboTranslation.ArInvoice, SboTranslation.Payment), "00000007", true, string.Empty);
            CreateDeafultEntry(SboTranslation.ArReserveInvoice, "00000008", true, string.Empty);
            CreateDeafultEntry(SboTranslation.ArCreditMemo, "00000009", true, string.Empty);

            CreateDeafultEntry(SboTranslation.PurchaseQuotation, "00000027", true, string.Empty);
            CreateDeafultEntry(SboTranslation.PurchaseOrder, "00000010", true, string.Empty);
            CreateDeafultEntry(SboTranslation.GoodsReceiptPo, "00000011", true, string.Empty);
            CreateDeafultEntry(SboTranslation.GoodsReturns, "00000012", true, string.Empty);            
            CreateDeafultEntry(string.Format("{0} {1}", SboTranslation.ApDownPayment, SboTranslation.Invoice), "00000013", true, string.Empty);
            CreateDeafultEntry(string.Format("{0} {1}", SboTranslation.ApDownPayment, SboTranslation.Request), "00000014", true, string.Empty);
            CreateDeafultEntry(SboTranslation.ApInvoice, "00000015", true, string.Empty);
            CreateDeafultEntry(SboTranslation.ApReserveInvoice, "00000016", true, string.Empty);
            CreateDeafultEntry(SboTranslation.ApCreditMemo, "00000017", true, string.Empty);

            CreateDeafultEntry(SboTranslation.Activity, "00000023", true, string.Empty);
            CreateDeafultEntry(SboTranslation.IncomingPayment, "00000025", true, string.Empty);
            CreateDeafultEntry(SboTranslation.OutgoingPayment, "00000026", true, string.Empty);

            CreateDeafultEntry(SboTranslation.ServiceCall, "00000019", true, string.Empty);
            CreateDeafultEntry(SboTranslation.CustomerEquipmentCard, "00000020", true, string.Empty);
            CreateDeafultEntry(SboTranslation.ServiceContract, "00000021", true, string.Empty);
            CreateDeafultEntry(SboTranslation.SolutionKnowledgebase, "00000022", true, string.Empty);

            CreateDeafultEntry(SboTranslation.PickList, "00000029", true, string.Empty);

            CreateDeafultEntry(SboTranslation.InventoryTransfer, "00000032", true, string.Empty);
            CreateDeafultEntry(SboTranslation.GoodsReceipt, "00000033", true, string.Empty);
            CreateDeafultEntry(SboTranslation.GoodsIssue, "00000034", true, string.Empty);
            CreateDeafultEntry(SboTranslation.ProductionOrder, "00000031", true, string.Empty);
            CreateDeafultEntry(SboTranslation.BillOfMaterials, "00000030", true, string.Empty);
            
            // The only default created with showInForm false, so it is left out of
            // GetConfigurationsAsValidValuesUserSpecificAndShowInForm but still appears in
            // GetConfigurationsAsValidValues.
            CreateDeafultEntry(B1Print.LRF.Translation.AccountBalance, "00000018", false, string.Empty);
    }

    private static void CreateDeafultEntry(string name, string configurationType, bool showInForm, string sqlWhere) {
      // Loading the cache here matters because AddUdoObject adds to _cachedConfigurations
      // directly. Its own GetConfigurations call is skipped when Code is null.
      Dictionary<string, MassDelivery> configurations = GetConfigurations();

      // Evaluated lazily, so Contains scans the current cache contents, including entries added
      // earlier in the same seeding run.
      IEnumerable<string> configurationTypes = configurations.Select(x => x.Value.ConfigurationType);
      if (!configurationTypes.Contains(configurationType)) {
        // Arguments follow the same order GetFromDatabase uses. Code is null so AddUdoObject draws
        // a new one; the entry is active, has "Default configuration" as remarks, no report
        // selection, the given SQL condition and UserSetting.ValidForEveryone.
        MassDelivery configuration = new MassDelivery(
          null, 
          name, 
          configurationType, 
          "Default configuration",
          true, 
          showInForm, 
          false, 
          sqlWhere, 
          string.Empty, 
          string.Empty, 
          UserSetting.ValidForEveryone,
          string.Empty,
          string.Empty,
          string.Empty,
          string.Empty,
          string.Empty,
          string.Empty,
          string.Empty,
          string.Empty,
          string.Empty,
          string.Empty,
          string.Empty);
        AddUdoObject(configuration);
      }
    }

    private static void AddUdoObject(MassDelivery configuration) {
            // A null Code always goes ahead with a generated code. A non-null Code goes ahead only
            // if its upper-cased form is not already a cache key.
            if (configuration.Code == null || !GetConfigurations().ContainsKey(configuration.Code.ToUpperInvariant())) {
                B1UserObjectMasterData obj = new B1UserObjectMasterData("BOY_85_CUSTOMPRINT");
                // GetNextCode builds a code with the "DP-" prefix from the BOY_85_CUSTOMPRINT
                // table. The configuration object itself keeps its null Code.
                string code = configuration.Code ?? GetNextCode();
                
                obj["Code"].ValueAsString = code;
                // Name and Remarks are passed through ShortenString with limits of 100 and 254
                // before being written.
                obj["Name"].ValueAsString = configuration.Name.ShortenString(100);
                obj["U_BOY_RMKS"].ValueAsString = configuration.Remarks.ShortenString(254);
                obj["U_BOY_ACTIVE"].ValueAsBoolean = configuration.Active;
                obj["U_BOY_SHOWF"].ValueAsBoolean = configuration.ShowInForm;  
                obj["U_BOY_SHOWRS"].ValueAsBoolean = configuration.ShowReportSelection;     
                obj["U_BOY_DTYPE"].ValueAsString = configuration.ConfigurationType;
                obj["U_BOY_SQLCON"].ValueAsString = configuration.SqlWhere;                          
                obj["U_BOY_USR"].ValueAsString = configuration.Users;
                // UserSetting is stored as the decimal text of its integer value, which
                // GetFromDatabase reads back with GetValueAsInteger and casts to the enum.
                obj["U_BOY_USRS"].ValueAsString = Convert.ToInt32(configuration.UserSetting).ToString();
                // The record is written before the cache is touched, so if Add throws, the cache
                // is left unchanged.
                obj.Add();

                // The key is upper-cased to match the keys GetFromDatabase produces. The
                // ContainsKey check keeps Dictionary.Add from throwing on an existing key.
                if (!_cachedConfigurations.ContainsKey(code.ToUpperInvariant())) {
                    _cachedConfigurations.Add(code.ToUpperInvariant(), configuration);
                }
            }
        }


    private static Dictionary<string, MassDelivery> GetFromDatabase()
    {
      Dictionary<string, MassDelivery> configurations = new Dictionary<string, MassDelivery>();

      StringBuilder sql = new StringBuilder();
            // Selects 22 columns. The trailing index comments give their position, but the rows
            // below are read by column name, so the order in this list does not matter.
            sql.AppendFormat("SELECT ");
            sql.AppendFormat("T0.Code, ");                      //00
            sql.AppendFormat("T0.Name, ");                      //01
            sql.AppendFormat("T0.U_{0}, ", "BOY_RMKS");             //02
            sql.AppendFormat("T0.U_{0}, ", "BOY_ACTIVE");             //03
            sql.AppendFormat("T0.U_{0}, ", "BOY_SHOWF");             //04
            sql.AppendFormat("T0.U_{0}, ", "BOY_SHOWRS");//05
            sql.AppendFormat("T0.U_{0}, ", "BOY_DTYPE");      //06
            sql.AppendFormat("T0.U_{0}, ", "BOY_SQLCON");           //07
            sql.AppendFormat("T0.U_{0}, ", "BOY_ORDERBY");            //08
            sql.AppendFormat("T0.U_{0}, ", "BOY_USR");              //09
            sql.AppendFormat("T0.U_{0}, ", "BOY_CUSTOMFORMT");      //10
            sql.AppendFormat("T0.U_{0}, ", "BOY_SQLCUSTOM");          //11
            sql.AppendFormat("T0.U_{0}, ", "BOY_CUSTOMTABLE");       //12
            sql.AppendFormat("T0.U_{0}, ", "BOY_CUSTOMLANG");    //13
            sql.AppendFormat("T0.U_{0}, ", "BOY_CUSTOMCONT");    //14
            sql.AppendFormat("T0.U_{0}, ", "BOY_CUSTOMKEY");            //15
            sql.AppendFormat("T0.U_{0}, ", "BOY_CUSTOMCARD");     //16
            sql.AppendFormat("T0.U_{0}, ", "BOY_CUSTOMLANGDI");    //17
            sql.AppendFormat("T0.U_{0}, ", "BOY_CUSTOMCONTDI");    //18
            sql.AppendFormat("T0.U_{0}, ", "BOY_CUSTOMKEYDI");            //19
            sql.AppendFormat("T0.U_{0}, ", "BOY_CUSTOMCARDDI");     //20
            sql.AppendFormat("T0.U_{0} ", "BOY_USRS");         //21
            // The square brackets quote the table name, which starts with "@".
            sql.AppendFormat("FROM [@{0}] T0", "BOY_85_CUSTOMPRINT");

            IDataLayerReader reader = DataLayer.GetRecords(sql.ToString());
            try
            {
                foreach (IDataLayerReaderRow r in reader.Rows)
                {
                    // Codes are upper-cased so lookups do not depend on case. Two rows whose codes
                    // differ only by case would make Dictionary.Add throw.
                    var code = r.GetValueAsString("Code").ToUpperInvariant();
                    var name = r.GetValueAsString("Name");
                    var remarks = r.GetValueAsString("U_BOY_RMKS");
                    var customType = r.GetValueAsString("U_BOY_DTYPE");
                    var active = r.GetValueAsBoolean("U_BOY_ACTIVE");
                    var showInForm = r.GetValueAsBoolean("U_BOY_SHOWF");
                    var showReportSelection = r.GetValueAsBoolean("U_BOY_SHOWRS");
                    var sqlWhere = r.GetValueAsString("U_BOY_SQLCON");
                    var orderBy = r.GetValueAsString("U_BOY_ORDERBY");
                    var users = r.GetValueAsString("U_BOY_USR");
                    var customFormat = r.GetValueAsString("U_BOY_CUSTOMFORMT");
                    var sqlCustom = r.GetValueAsString("U_BOY_SQLCUSTOM");
                    var customTable = r.GetValueAsString("U_BOY_CUSTOMTABLE");
                    // The stored integer is cast to UserSetting without a range check. For
                    // example, a stored 2 becomes (UserSetting)2 whether or not that value is
                    // defined.
                    var userSetting = (UserSetting)r.GetValueAsInteger("U_BOY_USRS");
                    var customCard = r.GetValueAsString("U_BOY_CUSTOMCARD");
                    var customLang = r.GetValueAsString("U_BOY_CUSTOMLANG");
                    var customCont = r.GetValueAsString("U_BOY_CUSTOMCONT");
                    var customKey = r.GetValueAsString("U_BOY_CUSTOMKEY");
                    var customCardDi = r.GetValueAsString("U_BOY_CUSTOMCARDDI");
                    var customLangDi = r.GetValueAsString("U_BOY_CUSTOMLANGDI");
                    var customContDi = r.GetValueAsString("U_BOY_CUSTOMCONTDI");
                    var customKeyDi = r.GetValueAsString("U_BOY_CUSTOMKEYDI");

                    configurations.Add(code.ToUpperInvariant(), new MassDelivery(
                                                           code,
                                                           name,
                                                           customType,
                                                           remarks,
                                                           active,
                                                           showInForm,
                                                           showReportSelection,
                                                           sqlWhere,
                                                           orderBy,
                                                           users,
                                                           userSetting,
                                                           sqlCustom,
                                                           customFormat,
                                                           customTable,
                                                           customLang,
                                                           customCont,
                                                           customKey,
                                                           customCard,
                                                           customLangDi,
                                                           customContDi,
                                                           customKeyDi,
                                                           customCardDi));
                }
            }
            finally 
            {
                // Runs even when reading a row or adding a duplicate key throws, so the reader is
                // always closed.
                reader.Close();
            }
      return configurations;
    }

    private static bool ValidForCurrentUser(MassDelivery validationConfig) {
      // The user name is lower-cased before the comparison in UserController.IsRelevantForUser.
      string username = SBO.Enviroment.UserInformation.CurrentUser.Username.ToLowerInvariant();
      return UserController.IsRelevantForUser(username, validationConfig.Users, validationConfig.UserSetting);
    }

    public static string GetNextCode() {
            return AutoCodeController.SuggestNextConfigurationCode("DP-", "BOY_85_CUSTOMPRINT");
    }
    public static List<MassDelivery> GetCustomConfigurations()
    {
      // Returns every entry of configuration type "00000036", whether or not it is active, as a
      // new list.
      return GetConfigurations().Where(x => x.Value.ConfigurationType == "00000036").Select(x => x.Value).ToList();
    }
  }
}
