namespace SBO.QuariFen.Model
{
    /// <summary>
    /// Access roles with codes 0 and 999; the leading zeros in 000 change nothing.
    /// </summary>
    public enum EmployeeRemoterAccessRole
    {
        Normal = 000,
        Administrator = 999,
    }
}
