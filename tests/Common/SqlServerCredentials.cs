using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen.View;

namespace Tests
{
    public static partial class SqlServer
    {
        /// <summary>
        /// Starts the stand-in and enters its login in the add-on's SQL credentials form (BOY_SBO_DBIFI, which a
        /// job opens when credentials are missing; opened here as the jobs open it when it is not open) as a user
        /// does: "Use the following User Name and Password", user and password, then "1", which saves them to
        /// @BOY_SBO_DBINFO. Returns what the client printed.
        /// </summary>
        public static string EnterCredentials()
        {
            Start();
            if (!Client.Application.Forms.Cast<Form>().Any(f => f.TypeEx == DatabaseInformationInternalForm.FormType))
            {
                DatabaseInformationInternalForm.OpenForm();
            }

            return Client.Execute("click BOY_SBO_DBIFI BOY_11") + Client.Execute("set BOY_SBO_DBIFI BOY_3 " + User)
                 + Client.Execute("set BOY_SBO_DBIFI BOY_4 " + Password) + Client.Execute("click BOY_SBO_DBIFI 1");
        }
    }
}
