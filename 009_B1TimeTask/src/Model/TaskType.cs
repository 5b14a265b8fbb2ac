/*
 * Maps rows of a task-type user table to objects through attributes, with a code and a name that
 * can be set only through the constructor.
 */
using SBO;

namespace B1TimeTask.Model
{
    [B1Table("@BOY_38_TASK_TYPE")]
    public class TaskType : IB1Object
    {
        public TaskType(string code, string name)
            : this()
        {
            Code = code;
            Name = name;
        }

        public TaskType()
        {
        }

        [B1Field("Code")]
        public string Code { get; private set; }

        [B1Field("Name")]
        public string Name { get; private set; }
    }
}
