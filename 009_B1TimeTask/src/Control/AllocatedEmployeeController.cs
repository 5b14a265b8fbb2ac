/*
 * Decides whether an employee may work on a task. A task with no allocated employees accepts
 * anyone; otherwise the employee's id must match one of the allocations.
 */
using System;
using System.Linq;
using B1TimeTask.Model;

namespace B1TimeTask.Control {
	/// <summary>
	/// Checks the allocated employees of a task
	/// </summary>
	public static class AllocatedEmployeeController {
		#region Public methods (2)

		/// <summary>
		/// Reduces the employee to its id and hands off to the id overload, so a null employee
		/// throws rather than passing silently.
		/// </summary>
		public static bool IsValidForEmployee(Task task, Employee employee) {
			if (employee == null) {
				throw new ArgumentNullException("employee", "Employee for IsValidForEmployee was null. Please try to restart the add-on to check if it is a caching problen and check if all allocated employee ids are in the database (In OHEM)");
			}
			return IsValidForEmployee(task, employee.Id);
		}

		public static bool IsValidForEmployee(Task task, int employeeId) {
			// An empty allocation list opens the task to every employee, so any id returns true.
			if (task.AllocatedEmployees.Count == 0) {
				return true;
			}
			return task.AllocatedEmployees.Any(x => x.Employee.Id == employeeId);
		}

		#endregion Public methods 
	}
}
