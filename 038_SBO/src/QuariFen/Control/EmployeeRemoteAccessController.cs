/*
 * Reads and writes an employee's remote access settings: a user name, a password hash and a role,
 * kept in user-defined fields on the employee master data. GetEmployeeData reads them with a
 * parameterised query. UpdateEmployeeData writes them through the DI employee business object and
 * hashes a new password first. GetRolesAsValidValues supplies the role choices as value and label
 * pairs.
 */
using System;
using System.Collections.Generic;
using SAPbobsCOM;
using SBO.QuariFen.LRF;
using SBO.QuariFen.Model;
using SBO.DI;
using System.Text;
using System.Security.Cryptography;

namespace SBO.QuariFen.Control
{
    public static class EmployeeRemoteAccessController
    {
        /// <summary>
        /// Placeholder password; when an update carries exactly this value, the stored hash is left
        /// unchanged.
        /// </summary>
        internal const string DummyPassword = "DUMMY_%#¤%1";

        /// <summary>
        /// Gets the roles as valid values.
        /// </summary>
        public static Dictionary<string, string> GetRolesAsValidValues()
        {
            // Keys are the role enum's integer values as text, matching how the role is stored;
            // values are translated labels.
            return new Dictionary<string, string>
                        {
                            {Convert.ToInt32(EmployeeRemoterAccessRole.Normal).ToString(), SboTranslation.Normal},
                            {Convert.ToInt32(EmployeeRemoterAccessRole.Administrator).ToString(), SboTranslation.Administrator}
                        };
        }

        /// <summary>
        /// Gets the employee data.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        public static EmployeeRemoteAccess GetEmployeeData(int employeeId)
        {

            StringBuilder sql = new StringBuilder();
            sql.AppendFormat(" SELECT");
            sql.AppendFormat(" U_{0}, ", "BOY_SBO_USER");
            sql.AppendFormat(" U_{0}, ", "BOY_SBO_PASS");
            sql.AppendFormat(" U_{0} ", "BOY_SBO_ROLE");
            sql.AppendFormat(" FROM {0} ", "OHEM");
            // The employee id is bound as the @EmpId parameter rather than formatted into the SQL
            // text.
            sql.AppendFormat(" WHERE EmpId = @EmpId ");

            var command = new B1RecordsetCommand(sql);
            command.AddParameter("@EmpId", employeeId);
            var recordset = command.Execute();

            try {
                // No matching row raises an exception rather than returning null.
                if (recordset.RecordCount == 0) {
                    throw new Exception(string.Format("Could not find employee with employee id {0}", employeeId));
                }

                // The password field comes back as the stored hash, not the typed password. The
                // role integer is cast straight to the enum without a range check.
                return new EmployeeRemoteAccess(recordset.GetValueAsString("U_BOY_SBO_USER"), recordset.GetValueAsString("U_BOY_SBO_PASS"), (EmployeeRemoterAccessRole) recordset.GetValueAsInteger("U_BOY_SBO_ROLE"));
            }
            finally {
                // Runs a full garbage collection whether the read succeeded or threw.
                GC.Collect();
            }
        }

        /// <summary>
        /// Updates the employee data.
        /// </summary>
        /// <param name="employeeId">The employee id.</param>
        /// <param name="employee">The employee.</param>
        public static void UpdateEmployeeData(int employeeId, EmployeeRemoteAccess employee)
        {
            var businessObject = B1BusinessObjects.EmployeesInfo.GetByKey(employeeId);

            if (businessObject == null) {
                throw new Exception(string.Format("Could not update employee with employee id {0} (Not found)", employeeId));
            }

            businessObject.UserFields.SetValue("U_BOY_SBO_USER", employee.User);
            businessObject.UserFields.SetValue("U_BOY_SBO_ROLE", Convert.ToInt32(employee.Role));

            // Only a value other than the placeholder is hashed and stored. This lets a form send
            // the placeholder back without replacing the hash with a hash of the placeholder.
            if (employee.Pass != DummyPassword) {
                businessObject.UserFields.SetValue("U_BOY_SBO_PASS", HashPassword(employee.Pass));
            }

            // Update returns 0 on success. Any other value becomes an exception carrying the DI
            // last error number and description.
            if (businessObject.Update() != 0) {
                throw new Exception(string.Format("Could not update employee with employee id {0} ({1})", employeeId, DI.GetLastError.ErrorNumberAndDescription));
            }
        }

        /// <summary>
        /// Hash the password, so it cant be read in DB
        /// </summary>
        /// <param name="originalPassword"></param>
        private static string HashPassword(string originalPassword)
        {
            // Computes SHA-512 over the bytes from Encoding.Default and writes the result as
            // uppercase hex with the dashes removed, so the 64 hash bytes become a 128-character
            // string. Because the bytes come from the default encoding, non-ASCII characters hash
            // according to that encoding.
            SHA512Managed hashString = new SHA512Managed();
            var encodedPassword = Encoding.Default.GetBytes(originalPassword);
            var hashedPassword = hashString.ComputeHash(encodedPassword);
            return BitConverter.ToString(hashedPassword).Replace("-", String.Empty);

        }

    }
}
