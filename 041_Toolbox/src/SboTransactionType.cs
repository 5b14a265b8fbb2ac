namespace Toolbox
{
    /// <summary>
    /// Form types of the client's master data forms.
    /// </summary>
    public struct SboTransactionType
    {
        public const string frm_BusinessPartnerMasterData = "134";
        public const string frm_ItemMasterData = "150";
    }

    /// <summary>
    /// Items of client forms the toolbox reacts to.
    /// </summary>
    public struct enumItems
    {
        /// <summary>
        /// Form 666, where a user is bound to a sales employee.
        /// </summary>
        public struct EmployeeInfoUi
        {
            public const string OkButton = "1";
        }
    }
}
