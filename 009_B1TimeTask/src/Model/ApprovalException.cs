using System;

namespace B1TimeTask.Model
{
    /// <summary>
    /// Approval Exception containing specific information about task approval
    /// </summary>
    public class ApprovalException : Exception
    {
        /// <summary>
        /// Approval Exception constructor
        /// </summary>
        /// <param name="employeeId">EmployeeId</param>
        /// <param name="date">Date belonging to the task approval</param>
        /// <param name="approve">Is the task approved</param>
        /// <param name="message">Exception message</param>
        public ApprovalException(int employeeId, DateTime date, bool approve, string message) : base(message)
        {
            // The approve argument is exposed as ApprovalStatus, so callers can tell whether the
            // failed action was an approval or a rejection.
            ApprovalStatus = approve;
            EmployeeId = employeeId;
            Date = date;
        }

        /// <summary>
        /// Gets the id of the employee whose registrations are being approved
        /// </summary>
        /// <value>Employee id</value>
        public int EmployeeId { get; private set; }
        
        /// <summary>
        /// Gets the date belonging that is being approved
        /// </summary>
        /// <value>Date</value>
        public DateTime Date { get; private set; }

        /// <summary>
        /// Gets the task approval status
        /// </summary>
        /// <value>True if the task is approved</value>
        public bool ApprovalStatus { get; private set; }
    }
}
