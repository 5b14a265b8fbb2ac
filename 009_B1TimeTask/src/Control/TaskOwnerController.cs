/*
 * Maps an owner id to a TaskOwner with a display name. -1 gets the no-owner label, an id not found
 * in EmployeeController.GetEmployees() gets the unknown-owner label, and any other id gets the
 * employee's full name.
 */
using System.Linq;
using B1TimeTask.Model;
using B1TimeTask.LRF;

namespace B1TimeTask.Control
{
    public static class TaskOwnerController
    {
        public static TaskOwner GetOwnerFromId(int ownerId)
        {
            if (ownerId == -1) return new TaskOwner(ownerId, Translation.NoOwner);

            Employee employee = EmployeeController.GetEmployees().FirstOrDefault(x => x.Id == ownerId);

            if (employee == null) return new TaskOwner(ownerId, Translation.UnknownOwner);

            return new TaskOwner(ownerId, employee.FullName);
        }
    }
}
