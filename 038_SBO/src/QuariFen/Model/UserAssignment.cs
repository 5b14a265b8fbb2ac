/*
 * Immutable pair of a username and whether that user holds an assignment, set once through the
 * constructor.
 */
namespace SBO.QuariFen.Model
{
    public class UserAssignment
    {
        public UserAssignment(string username, bool assigned)
        {
            Username = username;
            Assigned = assigned;
        }

        public string Username { get; private set; }
        public bool Assigned { get; private set; }
    }
}
