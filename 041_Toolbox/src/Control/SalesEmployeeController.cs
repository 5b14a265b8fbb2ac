using SBO.DataAccess;
using SBO.Enviroment;

namespace Toolbox.Control
{
    /// <summary>
    /// The sales employee bound to the current user (OSLP.U_BOY_50_BRKO holds the user code). It is
    /// read once and kept until Refresh.
    /// </summary>
    internal static class SalesEmployeeController
    {
        private static bool _read;
        private static int? _salesEmployeeCode;

        public static void Refresh()
        {
            _read = false;
        }

        /// <summary>
        /// Null when no sales employee is bound to the current user.
        /// </summary>
        public static int? GetSalesEmployeeCodeForCurrentUser()
        {
            if (!_read)
            {
                var command = new DataLayerCommand("SELECT SlpCode FROM OSLP WHERE U_BOY_50_BRKO = @UserCode");
                command.AddParameter("@UserCode", UserInformation.CurrentUser.Username);
                var record = DataLayer.GetRecord(command);
                try
                {
                    _salesEmployeeCode = record.HasRow ? record.GetValueAsInteger("SlpCode") : (int?) null;
                }
                finally
                {
                    record.Close();
                }
                _read = true;
            }
            return _salesEmployeeCode;
        }
    }
}
