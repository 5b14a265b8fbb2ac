/*
 * Holds converted group data. GroupFormField names how a grouping is shown on a form. Group is one
 * choice within a grouping; its values are set once through the constructor, since its setters are
 * private, while MemberGroup keeps public setters.
 */
using System.Collections.Generic;

namespace B1MailChimp.Model {
    public class MemberGroup {
        public int Id { get; set; }
        public string Name { get; set; }
        public List<string> Groups { get; set; }


        public MemberGroup(int id, string name, List<string> groups) {
            Id = id;
            Name = name;
            Groups = groups;
        }
    }


    /// <summary>
    /// Numbering starts at 1, so the default value 0 matches no member.
    /// </summary>
    public enum GroupFormField {
        CheckBox = 1,
        Radio = 2,
        Select = 3,
        DropDown = 4,
        Hidden = 5
    }

    public class Group {
        public string Bit { get; private set; }
        public string Name { get; private set; }
        public string DisplayOrder { get; private set; }
        public int Subscribers { get; private set; }


        public Group(string bit, string name, string displayOrder, int subscribers) {
            Bit = bit;
            Name = name;
            DisplayOrder = displayOrder;
            Subscribers = subscribers;
        }
    }
}
