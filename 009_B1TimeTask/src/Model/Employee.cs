/*
 * Holds one employee's id, name parts, manager, user key and standard work-time configuration, all
 * set once in the constructor. Equality and hashing use only the id and the three name parts. Two
 * instances with the same id and names therefore compare equal even when their manager, user key
 * or work-time configuration differ.
 */
using System.Text;

namespace B1TimeTask.Model
{
    public class Employee
    {
        readonly string _firstName;
        readonly string _lastName;
        readonly string _middleName;

        public string FirstName { get { return _firstName; } }
        public string LastName { get { return _lastName; } }

        public Employee(int id, string firstName, string middleName, string lastName, int manager, int sapUserInternalKey, StandardWorkTimeConfiguration standardTimeConfiguration)
        {
            Id = id;
            Manager = manager;
            SapUserInternalKey = sapUserInternalKey;
            StandardTimeConfiguration = standardTimeConfiguration;
            _firstName = firstName;
            _middleName = middleName;
            _lastName = lastName;
        }

        public StandardWorkTimeConfiguration StandardTimeConfiguration { get; private set; }
        public int Id { get; private set; }
        public int Manager { get; private set; }
        public int SapUserInternalKey { get; private set; }
        /// <summary>
        /// A null or empty middle name gives "first last", otherwise "first middle last". Trim
        /// removes only outer spaces, so first "" and last "Smith" gives "Smith".
        /// </summary>
        public string FullName
        {
            get
            {
                var sb = new StringBuilder();
                if (!string.IsNullOrEmpty(_middleName))
                {
                    sb.AppendFormat("{0} {1} {2}", _firstName, _middleName, _lastName);
                }
                else
                {
                    sb.AppendFormat("{0} {1}", _firstName, _lastName);
                }

                return sb.ToString().Trim();
            }
        }

        /// <summary>
        /// Compares the same four fields that GetHashCode combines, so equal employees always hash
        /// alike.
        /// </summary>
        private bool Equals(Employee other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            return Equals(other._firstName, _firstName) && other.Id == Id && Equals(other._lastName, _lastName) && Equals(other._middleName, _middleName);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires the exact type, so an instance of a subclass never equals an Employee.
            if (obj.GetType() != typeof (Employee)) return false;
            return Equals((Employee) obj);
        }

        /// <summary>
        /// Multiplies by 397 before each XOR, so field order affects the result. A null name
        /// contributes 0 instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            int result = (_firstName != null ? _firstName.GetHashCode() : 0);
            result = (result*397) ^ Id;
            result = (result*397) ^ (_lastName != null ? _lastName.GetHashCode() : 0);
            result = (result*397) ^ (_middleName != null ? _middleName.GetHashCode() : 0);
            return result;
        }
    }
}
