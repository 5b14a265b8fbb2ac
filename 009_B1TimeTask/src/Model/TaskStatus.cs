using SBO;

namespace B1TimeTask.Model
{
    /// <summary>
    /// Task Status IB1Object
    /// </summary>
    [B1Table("@BOY_38_TASK_STAT")]
    public class TaskStatus : IB1Object
    {
        public const string TableName = Tables.TaskStatus.Uid;

        /// <summary>
        /// Default constructor (needed by B1Factory)
        /// </summary>
        public TaskStatus()
        {
        }

        /// <summary>
        /// Creates a new instance of the TaskStatus class with the specified values
        /// </summary>
        /// <param name="code">Task status code</param>
        /// <param name="name">Task status name</param>
        /// <param name="canRegisterHours">A task with a given status can have hours regsitered on it</param>
        /// <param name="canBeBilled">A task with a given status can be billed</param>
        /// <param name="taskIsEditable">A task with a given status is editable</param>
        public TaskStatus(string code, string name, bool canRegisterHours, bool canBeBilled, bool taskIsEditable)
        {
            // Overload for building a status in code; the parameterless constructor is kept for
            // B1Factory, which fills the properties from the mapped fields.
            Code = code;
            Name = name;
            CanRegisterHours = canRegisterHours;
            CanBeBilled = canBeBilled;
            TaskIsEditable = taskIsEditable;
        }

        /// <summary>
        /// Gets the task status code
        /// </summary>
        /// <value>Code.</value>
	    [B1Field("Code")]
        public string Code { get; private set; }

        /// <summary>
        /// Gets the task status name
        /// </summary>
        /// <value>Name.</value>
        [B1Field("Name")]
        public string Name { get; private set; }

        /// <summary>
        /// Gets wether the task status can have hours registerd
        /// </summary>
        /// <value>True/False.</value>
        [B1Field("U_BOY_CAN_REG")]
        public bool CanRegisterHours { get; private set; }

        /// <summary>
        /// Gets a value indicating whether hours regitered on the task can be billed
        /// </summary>
        /// <value>True/False.</value>
        [B1Field("U_BOY_CAN_BILL")]
        public bool CanBeBilled { get; private set; }

        /// <summary>
        /// Gets a value indicating if task editable.
        /// </summary>
        /// <value>True/False.</value>
        [B1Field("U_BOY_TIE")]
        public bool TaskIsEditable { get; private set; }

        /// <summary>
        /// Returns a string representation of the object
        /// </summary>
        public override string ToString()
        {
            // Gives "Code - Name"; a null Name yields "Code - " because string concatenation
            // treats null as empty.
            return Code + " - " + Name;
        }
    }
}
