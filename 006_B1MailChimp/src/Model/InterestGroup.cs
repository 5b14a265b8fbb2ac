/*
 * Read-only description of one interest grouping: id, name, form field type and its groups, fixed
 * at construction; the given list is stored as passed.
 */
using System.Collections.Generic;

namespace B1MailChimp.Model
{
    public class InterestGroup
    {
        public int Id { get; private set; }
        public string Name { get; private set; }
        public GroupFormField FormField { get; private set; }
        public List<Group> Groups { get; private set; }

        public InterestGroup(int id, string name, GroupFormField formField, List<Group> groups)
        {
            Id = id;
            Name = name;
            FormField = formField;
            Groups = groups;
        }
    }
}
