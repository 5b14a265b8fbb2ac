/*
 * Maps one row of the @BOY_B1UP_USERGROUPL table to an object holding its Code and U_BOY_USER
 * fields.
 */
using SBO;

namespace Shared.Model
{
    [B1Table("@BOY_B1UP_USERGROUPL")]
    public class UserGroupLine : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; set; }

        /// <summary>
        /// UserCode can be set only inside this assembly, for example through the two-argument
        /// constructor.
        /// </summary>
        [B1Field("U_BOY_USER")]
        public string UserCode { get; internal set; }

        public UserGroupLine()
        { }

        public UserGroupLine(string code, string userCode)
        {
            Code = code;
            UserCode = userCode;
        }
    }
}
