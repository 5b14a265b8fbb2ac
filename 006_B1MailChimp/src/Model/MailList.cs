/*
 * Holds a mail list's metadata as an immutable object. The constructor sets every property and the
 * private setters keep them unchanged afterwards. DateCreated is kept as the string it was given
 * and is not parsed.
 */
using B1MailChimp.Model.Raw;
using CookComputing.XmlRpc;

namespace B1MailChimp.Model
{
    public class MailList
    {
        public string Id { get; private set; }
        public int WebId { get; private set; }
        public string Name { get; private set; }
        public string DateCreated { get; private set; }
        public bool EmailTypeOption { get; private set; }
        public bool UseAwesomebar { get; private set; }
        public string DefaultFromName { get; private set; }
        public string DefaultFromEmail { get; private set; }
        public string DefaultSubject { get; private set; }
        public string DefaultLanguage { get; private set; }
        public double ListRating { get; private set; }

        /// <summary>
        /// Each parameter is assigned, in order, to the property of the same name.
        /// </summary>
        public MailList(string id, int webId, string name, string dateCreated, bool emailTypeOption, bool useAwesomebar, string defaultFromName, string defaultFromEmail, string defaultSubject, string defaultLanguage, double listRating)
        {
            Id = id;
            WebId = webId;
            Name = name;
            DateCreated = dateCreated;
            EmailTypeOption = emailTypeOption;
            UseAwesomebar = useAwesomebar;
            DefaultFromName = defaultFromName;
            DefaultFromEmail = defaultFromEmail;
            DefaultSubject = defaultSubject;
            DefaultLanguage = defaultLanguage;
            ListRating = listRating;
        }
    }
}
