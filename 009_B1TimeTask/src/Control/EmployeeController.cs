/*
 * Loads every employee once from the OHEM table, each paired with a work-week template from a
 * left-joined user table, and keeps the list in a static cache. Lookups by id, by manager and by
 * the signed-in SAP user all read from that cache. The first lookup runs the database query, and
 * later calls reuse the same list until RefreshCache clears it along with the cached current
 * employee. The current employee is found by matching the signed-in user's internal key against
 * each employee's SapUserInternalKey, and the match is cached.
 */
namespace B1TimeTask.Control
{
    using System.Collections.Generic;
    using System.Linq;

    public static class EmployeeController
    {
        /// <summary>
        /// Stays null while no employee matches the signed-in user, so each check rescans the list.
        /// Once set, it is returned without re-reading the user key until RefreshCache runs.
        /// </summary>
        private static Model.Employee _currentEmployee = null;
        /// <summary>
        /// Null means not loaded yet; GetEmployees fills it on first use.
        /// </summary>
        private static IEnumerable<Model.Employee> _cachedEmployees = null;

        public static IEnumerable<Model.Employee> GetEmployees()
        {
            if (_cachedEmployees == null)
            {
                _cachedEmployees = GetFromDatabase();
            }
            return _cachedEmployees;
        }

        public static Model.Employee GetEmployeeById(int employeeId)
        {
            // Scans the cached list in order. An unknown id raises EmployeeNotFoundException
            // instead of returning null; for example, a missing id 42 gives the translated text
            // followed by " 42".
            var employee = GetEmployees().FirstOrDefault(x => x.Id == employeeId);

            if (employee == null)
            {
                throw new Model.EmployeeNotFoundException($"{LRF.Translation.UnableToFindEmployeeWithUserId} { employeeId}");
            }
            return employee;
        }

        public static List<Model.Employee> GetManagedEmployeesForCurrentUser()
        {
            // Reading CurrentEmployee throws EmployeeNotFoundException when the signed-in user has
            // no employee, so in that case this call fails instead of returning an empty list.
            return
                GetEmployees()
                    .Where(x => x.Manager == CurrentEmployee.Id)
                    .ToList();
        }

        private static IEnumerable<Model.Employee> GetFromDatabase()
        {
            var employees = new List<Model.Employee>();
            // Column names are assembled through format placeholders, so T1.U_{0} with BOY_DESCR
            // becomes T1.U_BOY_DESCR. The last selected column has no trailing comma before FROM.
            var sqlBuilder = new System.Text.StringBuilder();
            sqlBuilder.AppendFormat("SELECT ");
            sqlBuilder.AppendFormat("T0.empID, ");
            sqlBuilder.AppendFormat("T0.firstName, ");
            sqlBuilder.AppendFormat("T0.middleName, ");
            sqlBuilder.AppendFormat("T0.lastName, ");
            sqlBuilder.AppendFormat("T0.manager, ");
            sqlBuilder.AppendFormat("T0.userId, ");
            sqlBuilder.AppendFormat("T1.U_{0}, ", "BOY_DESCR");
            sqlBuilder.AppendFormat("T1.U_{0}, ", "BOY_NAME");
            sqlBuilder.AppendFormat("T1.U_{0}, ", "BOY_ST_FRI");
            sqlBuilder.AppendFormat("T1.U_{0}, ", "BOY_ST_HOL");
            sqlBuilder.AppendFormat("T1.U_{0}, ", "BOY_ST_MON");
            sqlBuilder.AppendFormat("T1.U_{0}, ", "BOY_ST_SAT");
            sqlBuilder.AppendFormat("T1.U_{0}, ", "BOY_ST_SUN");
            sqlBuilder.AppendFormat("T1.U_{0}, ", "BOY_ST_THU");
            sqlBuilder.AppendFormat("T1.U_{0}, ", "BOY_ST_TUE");
            sqlBuilder.AppendFormat("T1.U_{0} ", "BOY_ST_WED");
            sqlBuilder.AppendFormat(" FROM OHEM T0");
            // The LEFT JOIN keeps employees that have no work-week template. The join compares the
            // employee's U_BOY_38_WWT field with the template table's DocEntry.
            sqlBuilder.AppendFormat(" LEFT JOIN [@{0}] T1 ON T0.U_{1} = T1.DocEntry", "BOY_38_WWT", "BOY_38_WWT");

            var records = SBO.DataAccess.DataLayer.GetRecords(sqlBuilder.ToString());
            // The finally block closes the record set even if reading a row throws.
            try
            {
                foreach (SBO.DataAccess.IDataLayerReaderRow row in records.Rows)
                {
                    var workweekTemplate = new Model.StandardWorkTimeConfiguration
                    {
                        Description = row.GetValueAsString("U_BOY_DESCR"),
                        Name = row.GetValueAsString("U_BOY_NAME"),
                        Monday = row.GetValueAsDouble("U_BOY_ST_MON"),
                        Tuesday = row.GetValueAsDouble("U_BOY_ST_TUE"),
                        Wednesday = row.GetValueAsDouble("U_BOY_ST_WED"),
                        Thursday = row.GetValueAsDouble("U_BOY_ST_THU"),
                        Friday = row.GetValueAsDouble("U_BOY_ST_FRI"),
                        Saturday = row.GetValueAsDouble("U_BOY_ST_SAT"),
                        Sunday = row.GetValueAsDouble("U_BOY_ST_SUN"),
                        Holiday = row.GetValueAsDouble("U_BOY_ST_HOL")
                    };

                    employees.Add(
                        new Model.Employee(
                                row.GetValueAsInteger("empID"),
                                row.GetValueAsString("firstName"),
                                row.GetValueAsString("middleName"),
                                row.GetValueAsString("lastName"),
                                row.GetValueAsInteger("manager"),
                                row.GetValueAsInteger("userId"),
                                workweekTemplate
                            )
                        );
                }
            }
            finally
            {
                records.Close();
            }
            return employees;
        }

        /// <summary>
        /// Clears both caches, so the next lookup queries the database again and re-resolves the
        /// current employee. The employee form calls this after a successful add, update or delete.
        /// </summary>
        public static void RefreshCache()
        {
            _currentEmployee = null;
            _cachedEmployees = null;
        }

        public static bool IsCurrentUserLinkedToAnEmployee()
        {
            int sapUserInternalKey = SBO.Enviroment.UserInformation.CurrentUser.InternalKey;
            // The assignment inside ?? stores a match in _currentEmployee; a miss leaves it null
            // and returns false without throwing.
            Model.Employee employee = _currentEmployee ?? (_currentEmployee = GetEmployees().FirstOrDefault(x => x.SapUserInternalKey == sapUserInternalKey));
            return (employee != null);
        }

        public static Model.Employee CurrentEmployee
        {
            get
            {
                int sapUserInternalKey = SBO.Enviroment.UserInformation.CurrentUser.InternalKey;
                Model.Employee employee = _currentEmployee ?? (_currentEmployee = GetEmployees().FirstOrDefault(x => x. SapUserInternalKey == sapUserInternalKey));
                if (employee == null)
                {
                    // The message names the signed-in username, not its internal key.
                    throw new Model.EmployeeNotFoundException(LRF.Translation.UnableToFindEmployeeWithUsername + " " + SBO.Enviroment.UserInformation.CurrentUser.Username);
                }
                return employee;
            }
        }
    }
}
