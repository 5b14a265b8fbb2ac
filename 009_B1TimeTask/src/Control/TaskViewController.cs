/*
 * Builds the week view of one employee's tasks. GetTasksForWeek finds the Monday of selectedDate's
 * week, then loads the employee's tasks and the Monday-to-Sunday registrations once.
 * GetEntriesForTask then splits those registrations into seven daily slots per task. Tasks whose
 * seven slots are all empty are left out of the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using B1TimeTask.Model;
using SBO.DataAccess;

namespace B1TimeTask.Control
{
    public static class TaskViewController
    {
        public static List<TaskView> GetTasksForWeek(DateTime selectedDate, Employee employee)
        {
            DateTime monday = DateTimeController.GetFirstDayOfWeek(selectedDate);

            List<Task> tasks = TaskController.GetTasksForEmployeeWeek(employee).ToList();
            // The registrations are fetched once for the whole week and then filtered in memory
            // for each task and day.
            List<Registration> entriesForPeriod = RegistrationController.GetEntriesForPeriodAsEmployee(monday, monday.AddDays(6), employee).ToList();

            List<TaskView> taskView = (from task in tasks
                                       select new
                                       {
                                           task = task,
                                           entries = GetEntriesForTask(task, monday, employee, entriesForPeriod)
                                       }
                                          into x
                                          where (from y in x.entries
                                                 where !y.IsEmpty
                                                 select y).Any<TaskViewRegistration>()
                                          select new TaskView(x.task, x.entries)).ToList<TaskView>();

            return taskView;
        }

        private static List<TaskViewRegistration> GetEntriesForTask(Task task, DateTime monday, Employee employee, List<Registration> entriesForPeriod)
        {
            List<TaskViewRegistration> list = new List<TaskViewRegistration>();
            for (int i = 0; i < 7; i++)
            {
                // Index 0 is Monday and index 6 is Sunday, so the list always holds seven entries
                // in weekday order.
                DateTime d = monday.AddDays(i);
                // A registration counts only on exact DateTime equality with this day, a matching
                // employee Id and the same task DocEntry.
                IEnumerable<Registration> enumerable = from x in entriesForPeriod
                                                       where x.Date == d && x.Employee.Id == employee.Id && x.Task.DocEntry == task.DocEntry
                                                       select x;
                // Days with no matching registration get the empty placeholder, so every slot
                // holds a value.
                list.Add((enumerable.Count<Registration>() > 0) ? new TaskViewRegistration(enumerable.ToList<Registration>()) : TaskViewRegistration.GetEmptyTaskViewRegistration());
            }
            return list;
        }
    }
}
