/*
 * Carries the text shown for one form item's help: a header, a message, a more-information link
 * and an extra source.
 */
namespace SBO.QuariFen.Model
{
    public class HelpButtonItem
    {
        public string ItemUid { get; private set; }
        public string Header { get; private set; }
        public string Message { get; private set; }
        public string MoreInformationLink { get; private set; }
        public string AdditionalSource { get; private set; }

        /// <summary>
        /// Setters are private, so these values are fixed by this constructor and never change
        /// afterwards.
        /// </summary>
        public HelpButtonItem(string itemUid, string header, string message, string moreInformationLink, string additionalSource)
        {
            ItemUid = itemUid;
            Header = header;
            Message = message;
            MoreInformationLink = moreInformationLink;
            AdditionalSource = additionalSource;
        }
    }
}
