/*
 * Pairs an employee with a number of hours, both fixed by the constructor.
 */
namespace B1TimeTask.Model
{
    public class AllocatedEmployee
    {
        public AllocatedEmployee(Employee employee, double hours)
        {
            Employee = employee;
            Hours = hours;
        }

        public Employee Employee { get; private set; }

        public double Hours { get; private set; }
    }
}
