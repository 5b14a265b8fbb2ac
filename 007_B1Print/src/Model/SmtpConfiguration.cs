/*
 * Holds one set of outgoing mail server settings as an immutable value, since the constructor sets
 * every property and all setters are private. Equality and hashing compare code, name, domain,
 * sender address, server, username, password and the authentication flag, while UseSsl and Port
 * take no part, so settings differing only there count as equal. The == and != operators go
 * through static object.Equals, which handles nulls and then calls the overridden Equals(object),
 * which checks the exact type before the typed comparison runs.
 */
using SAPbobsCOM;
using SAPbouiCOM;
using System;

namespace B1Print.Model
{
    public class SmtpConfiguration : IEquatable<SmtpConfiguration>
    {
        #region Constructors

        public SmtpConfiguration(
            string code,
            string name,
            string fromEmail,
            bool useAuthentication,
            bool ssl,
            string server,
            string domain,
            int port,
            string username,
            string password
            )
        {
            this.FromEmail = fromEmail;
            this.Code = code;
            this.Name = name;
            this.UseAuthentication = useAuthentication;
            this.UseSsl = ssl;
            this.Server = server;
            this.Domain = domain;
            this.Port = port;
            this.Username = username;
            this.Password = password;
        }
        #endregion
        #region Properties

        public string Code { get; private set; }
        public string FromEmail { get; private set; }
        public bool UseAuthentication { get; private set; }
        public bool UseSsl { get; private set; }
        public string Server { get; private set; }
        public string Domain { get; private set; }
        public Int32 Port { get; private set; }

        public string Username { get; private set; }

        public string Password { get; private set; }

        public String Name { get; private set; }
        #endregion
        #region Members

        public bool Equals(SmtpConfiguration other)
        {
            // A null argument is never equal, which keeps x == null false for any non-null
            // instance.
            if (ReferenceEquals(null, other))
            {
                return false;
            }
            // Same instance short-circuits to true without comparing fields.
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Strings are compared with static object.Equals, so two null fields count as equal
            // and a null against a value does not; the boolean is compared directly because it
            // cannot be null.
            return Equals(other.Code, this.Code) && Equals(other.Domain, this.Domain) && Equals(other.FromEmail, this.FromEmail) && Equals(other.Password, this.Password) && Equals(other.Server, this.Server) && other.UseAuthentication.Equals(this.UseAuthentication) && Equals(other.Username, this.Username) && Equals(other.Name, this.Name);
        }

        #endregion

        #region Operators

        public static bool operator !=(SmtpConfiguration x, SmtpConfiguration y)
        {
            // Negates the same null-aware path as ==, so the two operators always disagree.
            return !Equals(x, y);
        }

        public static bool operator ==(SmtpConfiguration x, SmtpConfiguration y)
        {
            // Static object.Equals returns true for two nulls, false for exactly one null, and
            // otherwise calls the virtual Equals(object).
            return Equals(x, y);
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>. </param>
        /// <returns>
        /// true if the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>; otherwise, false.
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // The exact type test means an instance of a derived class never equals a base
            // instance, even with identical fields.
            return obj.GetType() == typeof(SmtpConfiguration) && Equals((SmtpConfiguration)obj);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        /// <filterpriority>2</filterpriority>
        public override int GetHashCode()
        {
            // Unchecked lets the repeated multiply by 397 wrap on overflow instead of throwing in
            // a checked build.
            unchecked
            {
                // A null field contributes 0, so with Code and Domain both null the result is
                // still 0 after the second step (0 * 397 ^ 0).
                int result = (this.Code != null ? this.Code.GetHashCode() : 0);
                result = (result * 397) ^ (this.Domain != null ? this.Domain.GetHashCode() : 0);
                result = (result * 397) ^ (this.FromEmail != null ? this.FromEmail.GetHashCode() : 0);
                result = (result * 397) ^ (this.Password != null ? this.Password.GetHashCode() : 0);
                result = (result * 397) ^ (this.Server != null ? this.Server.GetHashCode() : 0);
                // Covers the same fields as Equals, so equal instances always produce equal hash
                // codes.
                result = (result * 397) ^ this.UseAuthentication.GetHashCode();
                result = (result * 397) ^ (this.Username != null ? this.Username.GetHashCode() : 0);
                result = (result * 397) ^ (this.Name != null ? this.Name.GetHashCode() : 0);
                
                return result;
            }
        }

        #endregion

    }
}
