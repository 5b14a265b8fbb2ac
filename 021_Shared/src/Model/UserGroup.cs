/*
 * Maps a user group to the @BOY_B1UP_USERGROUP table through its Code and Name fields, with its
 * lines held in the @BOY_B1UP_USERGROUPL sub-table linked by Code. The parameterless constructor
 * leaves every property null.
 */
using System.Collections.Generic;
using SBO;

namespace Shared.Model
{
    [B1Table("@BOY_B1UP_USERGROUP")]
    public class UserGroup : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; internal set; }

        [B1Field("Name")]
        public string Name { get; private set; }
        
        [B1SubTable("@BOY_B1UP_USERGROUPL", "Code")]
        public List<UserGroupLine> Lines { get; private set; }

        public UserGroup()
        {
        }

        public UserGroup(string code, string name, List<UserGroupLine> lines)
        {
            Code = code;
            Name = name;
            Lines = lines;
        }
    }
}
