/*
 * Keeps only the registrations whose Employee.Id equals employeeId. Where and AddRange run at
 * once, so the returned list is filled now and ignores later additions to the source.
 */
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.Model;

namespace B1TimeTask.Control
{
    public static class RegistrationExtensions
    {
        public static IEnumerable<Registration> GetByEmployee(this IEnumerable<Registration> list, int employeeId)
        {
            List<Registration> filteredList = new List<Registration>();
            IEnumerable<Registration> registrationsByEmployee = list.Where(x => x.Employee.Id == employeeId);
            filteredList.AddRange(registrationsByEmployee);
            return filteredList;
        }
    }
}
