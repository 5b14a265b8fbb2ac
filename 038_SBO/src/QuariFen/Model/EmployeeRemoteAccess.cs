namespace SBO.QuariFen.Model
{
    /// <summary>
    /// Remote access login of one employee, as stored in the OHEM fields U_BOY_SBO_USER/_PASS/_ROLE.
    /// </summary>
    public class EmployeeRemoteAccess
    {
        public EmployeeRemoteAccess(string user, string pass, EmployeeRemoterAccessRole role)
        {
            User = user;
            Pass = pass;
            Role = role;
        }

        public string User { get; private set; }
        public string Pass { get; private set; }
        public EmployeeRemoterAccessRole Role { get; private set; }
    }
}
