/*
 * Holds one chart-of-accounts row as built by ChartOfAccountController; the setters are private,
 * so values are fixed once constructed.
 */
namespace Toolbox.Model
{
    public class Account
    {
        /// <summary>
        /// Parameters are positional, with cashAccount before controlAccount.
        /// ChartOfAccountController passes them in this order, so swapping the two bools would
        /// compile yet flip the flags.
        /// </summary>
        public Account(string code, string name, bool isTitle, string parent, string currency, string profitCenter, string project, string defaultVat, bool cashAccount, bool controlAccount, string type)
        {
            Code = code;
            Name = name;
            IsTitle = isTitle;
            Parent = parent;
            Currency = currency;
            ProfitCenter = profitCenter;
            Project = project;
            DefaultVat = defaultVat;
            CashAccount = cashAccount;
            ControlAccount = controlAccount;
            Type = type;
        }

        public string DefaultVat { get; private set; }

        public string Project { get; private set; }

        public string ProfitCenter { get; private set; }

        public string Currency { get; private set; }

        /// <summary>
        /// Code may hold the segmented form rather than the raw AcctCode, depending on how the
        /// controller was called.
        /// </summary>
        public string Code { get; private set; }

        public string Name { get; private set; }

        public bool IsTitle { get; private set; }

        public string Parent { get; private set; }

        public bool CashAccount { get; private set; }

        public bool ControlAccount { get; private set; }

        public string Type { get; private set; }
    }
}
