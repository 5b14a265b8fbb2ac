/*
 * Maps a row of the user table @BOY_38_FAV onto an object through B1Table and B1Field attributes,
 * one per column: code, name, employee, task id and name, internal and external remarks, hours and
 * two transport values. The full constructor sets every mapped property. Apart from Employee, the
 * setters are private, so after construction outside code can only change the employee.
 */
using SBO;

namespace B1TimeTask.Model
{
    [B1Table("@BOY_38_FAV")]
    public class Favorite : IB1Object
    {
        public Favorite(string code, string name, int employee, string taskId, string taskName, string internalRemark, string externalRemark, double hours, double transportUnit, double transportTime)
        {
            Code = code;
            Name = name;
            Employee = employee;
            TaskId = taskId;
            TaskName = taskName;
            InternalRemark = internalRemark;
            ExternalRemark = externalRemark;
            Hours = hours;
            TransportUnit = transportUnit;
            TransportTime = transportTime;
        }
             
        [B1Field("Code")]
        public string Code { get; private set; }

        [B1Field("Name")]
        public string Name { get; private set; }

        /// <summary>
        /// The only property with a public setter, so outside code can reassign it after
        /// construction.
        /// </summary>
        [B1Field("U_BOY_EMP")]
        public int Employee { get; set; }

        [B1Field("U_BOY_TASK")]
        public string TaskId { get; private set; }

        [B1Field("U_BOY_NAME")]
        public string TaskName { get; private set; }

        [B1Field("U_BOY_INREM")]
        public string InternalRemark { get; private set; }

        [B1Field("U_BOY_EXREM")]
        public string ExternalRemark { get; private set; }

        [B1Field("U_BOY_HOURS")]
        public double Hours { get; private set; }

        [B1Field("U_BOY_TRANU")]
        public double TransportUnit { get; private set; }

        [B1Field("U_BOY_TRANT")]
        public double TransportTime { get; private set; }

        /// <summary>
        /// Leaves every property at its default: null strings and zero numbers.
        /// </summary>
        public Favorite()
        {
        }
    }
}
