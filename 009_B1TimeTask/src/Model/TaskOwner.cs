namespace B1TimeTask.Model
{
    /// <summary>
    /// The employee owning a task: its id (-1 when the task has no owner) and the name shown for it.
    /// </summary>
    public class TaskOwner
    {
        public TaskOwner(int id, string name)
        {
            Id = id;
            Name = name;
        }

        public int Id { get; private set; }

        public string Name { get; private set; }
    }
}
