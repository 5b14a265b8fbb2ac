using System.Data.SqlClient;
using System.Linq;
using SAPbouiCOM;
using SBO.QuariFen.View;
using VELREVIK.Control;
using VELREVIK.Model;

namespace Tests
{
    public static partial class SqlServer
    {
        private static bool _companyRegistered;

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

        /// <summary>
        /// Does once per test process what the server's configuration tool does and no code here does, which
        /// the schedules need (021 ScheduleController.HasProvidedCredentialsForDatabase): creates VELREVIK
        /// through 013 as the service would and registers the company's database, with the login, in its
        /// Company table.
        /// </summary>
        public static void RegisterCompany()
        {
            lock (typeof(SqlServer))
            {
                if (_companyRegistered) return;
                Start();
                var connection = DatabaseController.ConnectToDatabase(new DatabaseInformation(User, Password, Name, false), false);
                var insert = new SqlCommand("INSERT INTO [Company] ([Username], [Password], [DatabaseName]) VALUES (@user, @password, @database)", connection);
                insert.Parameters.AddWithValue("@user", User);
                insert.Parameters.AddWithValue("@password", Password);
                insert.Parameters.AddWithValue("@database", SBO.DI.Connection.SboCompany.CompanyDB);
                DatabaseController.ExecuteSqlCommand(insert);
                _companyRegistered = true;
            }
        }
    }
}
