/*
 * Holds one mass delivery configuration as a read-only record. Every value passes through the
 * constructor and is stored unchanged, with no validation and no defaults, so null or empty
 * arguments stay as given. The properties have private setters that only the constructor assigns,
 * so an instance never changes after it is built.
 */
using System;
using Shared.Model;

namespace B1Print.Model
{
    public class MassDelivery
    {
        public String Code { get; private set; }
        public String Name { get; private set; }
        public String ConfigurationType { get; private set; }
        public String Remarks { get; private set; }
        public bool Active { get; private set; }
        public bool ShowInForm { get; private set; }
        public bool ShowReportSelection { get; private set; }
        public String SqlWhere { get; private set; }
        public String SqlOrderBy { get; private set; }
        public String Users { get; private set; }
        public UserSetting UserSetting { get; private set; }
        /// <summary>
        /// The Custom* values after CustomTable come in two sets of four, one ending in Ui and one
        /// in Di; each set has a language id, a BpCode, a contact code and a document key.
        /// </summary>
        public String CustomSql { get; private set; }
        public String CustomFormType { get; private set; }
        public String CustomTable { get; private set; }
        public String CustomLangIdUi { get; private set; }
        public String CustomBpCodeUi { get; private set; }
        public String CustomContactCodeUi { get; private set; }
        public String CustomDocKeyUi { get; private set; }
        public String CustomBpCodeDi { get; private set; }
        public String CustomContactCodeDi { get; private set; }
        public String CustomDocKeyDi { get; private set; }
        public String CustomLangIdDi { get; private set; }

        /// <summary>
        /// The constructor takes the Ui and Di sets in the order LangId, ContactCode, DocKey,
        /// BpCode, which differs from the order the properties are declared in. Callers must pass
        /// the arguments positionally in this order, or the values land in the wrong properties
        /// without any error.
        /// </summary>
        public MassDelivery(String code, String name, String configurationType, String remarks, bool active, bool showInForm, bool showReportSelection, string sqlWhere, string sqlOrderBy, string users, Shared.Model.UserSetting userSetting, string customSql, string customFormType, string customTable, string customLangIdUi, string customContactCodeUi, string customDocKeyUi, string customBpCodeUi, string customLangIdDi, string customContactCodeDi, string customDocKeyDi, string customBpCodeDi)
        {
            this.Code = code;
            this.Name = name;
            this.ConfigurationType = configurationType;
            this.Remarks = remarks;
            this.Active = active;
            this.ShowInForm = showInForm;
            this.ShowReportSelection = showReportSelection;
            this.SqlWhere = sqlWhere;
            this.SqlOrderBy = sqlOrderBy;
            this.Users = users;
            this.UserSetting = userSetting;
            this.CustomSql = customSql;
            this.CustomFormType = customFormType;
            this.CustomTable = customTable;
            this.CustomLangIdUi = customLangIdUi;
            this.CustomContactCodeUi = customContactCodeUi;
            this.CustomDocKeyUi = customDocKeyUi;
            this.CustomBpCodeUi = customBpCodeUi;
            this.CustomLangIdDi = customLangIdDi;
            this.CustomContactCodeDi = customContactCodeDi;
            this.CustomDocKeyDi = customDocKeyDi;
            this.CustomBpCodeDi = customBpCodeDi;
        }
    }
}
