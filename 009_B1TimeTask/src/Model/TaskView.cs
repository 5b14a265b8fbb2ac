/*
 * Pairs a task with its registration views. Pairs are ordered by the connected object's CardCode
 * and then by task name, both ascending, so a sorted list keeps the tasks of one CardCode
 * together.
 */
using System;
using SBO.DataAccess;

namespace B1TimeTask.Model
{
    public class TaskView : IComparable<TaskView>
    {
        public TaskView(Task task, System.Collections.Generic.List<TaskViewRegistration> registrationViews)
        {
            Task = task;
            Registrations = registrationViews;
        }

        public Task Task { get; private set; }
        public System.Collections.Generic.List<TaskViewRegistration> Registrations { get; private set; }

        public int CompareTo(TaskView other)
        {
            // Ascending
            int compareResult = Task.ConnectedObject.CardCode.CompareTo(other.Task.ConnectedObject.CardCode);
            if (compareResult == 0)
            {
                // The name only breaks ties between equal CardCodes.
                compareResult = Task.Name.CompareTo(other.Task.Name);
            }
            return compareResult;
        }
    }
}
