/*
 * Exception subclass with a parameterless constructor and one that passes its message on to the
 * base Exception.
 */
using System;

namespace B1TimeTask.Model
{
    public class EmployeeNotFoundException : Exception
    {
        public EmployeeNotFoundException()
        {
        }

        public EmployeeNotFoundException(string message) : base(message)
        {
        }
    }
}
