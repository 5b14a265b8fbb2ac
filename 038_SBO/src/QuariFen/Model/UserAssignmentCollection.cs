using System.Collections.Generic;
using System.Linq;

namespace SBO.QuariFen.Model
{
    /// <summary>
    /// The users of one product with whether each holds a licence seat, in the order added.
    /// </summary>
    public class UserAssignmentCollection : IEnumerable<UserAssignment>
    {
        private readonly List<UserAssignment> _userAssignments = new List<UserAssignment>();

        public void Add(UserAssignment userAssignment)
        {
            _userAssignments.Add(userAssignment);
        }

        public int Count
        {
            get { return _userAssignments.Count; }
        }

        public UserAssignment this[int index]
        {
            get { return _userAssignments[index]; }
        }

        /// <summary>
        /// Number of users that hold a seat.
        /// </summary>
        public int GetAssigmentCount()
        {
            return _userAssignments.Count(userAssignment => userAssignment.Assigned);
        }

        public bool HasUserALicense(string username)
        {
            return _userAssignments.Any(userAssignment => userAssignment.Assigned && userAssignment.Username == username);
        }

        public IEnumerator<UserAssignment> GetEnumerator()
        {
            return _userAssignments.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _userAssignments.GetEnumerator();
        }
    }
}
