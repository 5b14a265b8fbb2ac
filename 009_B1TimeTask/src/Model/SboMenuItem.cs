using SBO.ID;

namespace B1TimeTask.Model
{
    /// <summary>
    /// The client's own data menu items the task form reacts to (the ids of Topmenu.Data).
    /// </summary>
    public struct SboMenuItem
    {
        public const string Find = Topmenu.Data.Find;
        public const string Add = Topmenu.Data.Add;
        public const string Remove = Topmenu.Data.Remove;
    }
}
