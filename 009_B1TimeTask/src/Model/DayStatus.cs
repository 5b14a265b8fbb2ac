/*
 * Holds two flags for a day, Approved and Empty, which only the constructor sets.
 */
namespace B1TimeTask.Model
{
    public class DayStatus
    {
        public DayStatus(bool approved, bool empty)
        {
            Approved = approved;
            Empty = empty;
        }

        public bool Approved { get; private set; }
        public bool Empty { get; private set; }
    }
}
