namespace B1MailChimp.Model
{
    /// <summary>
    /// A merge var of a list: its name and the tag it is sent under.
    /// </summary>
    public class MergeVar
    {
        public string Name { get; private set; }
        public string Tag { get; private set; }

        public MergeVar(string name, string tag)
        {
            Name = name;
            Tag = tag;
        }
    }
}
