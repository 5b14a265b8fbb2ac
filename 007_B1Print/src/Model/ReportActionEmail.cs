/*
 * Holds the fixed settings of one e-mail report action: texts, attachment type, recipients, and
 * delivery, SMTP, Exchange and draft settings, several of them in a plain and a Server variant.
 * The constructor sets every value once. Subject, body and attachment file name can be requested
 * per language. The first request for a language asks LanguageController for a translation under
 * this action's code, uses the default text if none comes back, and caches the result for the
 * object's lifetime.
 */
using System.Collections.Generic;
using B1Print.Control;

namespace B1Print.Model
{
	public class ReportActionEmail
	{
	    /// <summary>
	    /// This key is the one under which the translations for this action are looked up.
	    /// </summary>
	    private readonly string _code;
		private readonly string _attachmentFileTemplate;
		private readonly string _body;
		private readonly string _subject;

        /// <summary>
        /// Per-language caches keyed by language number. Fallback texts are cached as well, so a
        /// missing translation is looked up only once per language.
        /// </summary>
        private readonly Dictionary<int, string> _bodyTranslations = new Dictionary<int, string>();
        private readonly Dictionary<int, string> _subjectTranslations = new Dictionary<int, string>();
        private readonly Dictionary<int, string> _attachmentTranslations = new Dictionary<int, string>();

        /// <summary>
        /// Values are stored as given. The recipients list is kept by reference.
        /// </summary>
        public ReportActionEmail(
            string code,
            string subject, string body, EmailBodyFormat bodyFormat,
            ReportExportType attachmentType, string attachmentfileTemplate, string additionalAttachments,
            bool groupEmails, GroupType groupType,
            EmailDeliveryMethod deliveryMethod, bool outlookDraft, List<ReportActionEmailRecipient> recipients, SmtpConfiguration smtpConfiguration,
            EmailDeliveryMethod deliveryMethodServer, bool outlookDraftServer, SmtpConfiguration smtpConfigurationServer,
            ExchangeConfiguration exchangeConfiguration, ExchangeConfiguration exchangeConfigurationServer, bool exchangeDraft, bool exchangeDraftServer)
		{
		    _code = code;
            _attachmentFileTemplate = attachmentfileTemplate;
            DeliveryMethodServer = deliveryMethodServer;
            OutlookDraftServer = outlookDraftServer;
            SmtpConfigurationServer = smtpConfigurationServer;
            SmtpConfiguration = smtpConfiguration;
            GroupEmails = groupEmails;
            AttachmentType = attachmentType;
            AdditionalAttachments = additionalAttachments;
            DeliveryMethod = deliveryMethod;
		    _body = body;
		    BodyFormat = bodyFormat;
			_subject = subject;
			OutlookDraft = outlookDraft;
		    Recipients = recipients;
		    GroupType = groupType;
            ExchangeConfiguration = exchangeConfiguration;
            ExchangeConfigurationServer = exchangeConfigurationServer;
            ExchangeDraft = exchangeDraft;
            ExchangeDraftServer = exchangeDraftServer;

		}

        public SmtpConfiguration SmtpConfiguration { get; private set; }

        public ReportExportType AttachmentType { get; private set; }

        public EmailDeliveryMethod DeliveryMethod { get; private set; }

        public EmailBodyFormat BodyFormat { get; private set; }

        public bool GroupEmails { get; private set; }

        public GroupType GroupType { get; private set; }

        public bool OutlookDraft { get; private set; }

		public List<ReportActionEmailRecipient> Recipients { get; private set; }

        public string AdditionalAttachments { get; private set; }

        public EmailDeliveryMethod DeliveryMethodServer { get; private set; }

        public bool OutlookDraftServer { get; private set; }
        
        public SmtpConfiguration SmtpConfigurationServer { get; private set; }

        public ExchangeConfiguration ExchangeConfiguration { get; private set; }

        public ExchangeConfiguration ExchangeConfigurationServer { get; private set; }

        public bool ExchangeDraft { get; private set; }

        public bool ExchangeDraftServer { get; private set; }

        /// <summary>
        /// Without a language, the default body is returned. GetBody(3) checks the cache, then asks
        /// for BOY_MAIL_BODY with this code and language 3. It uses the default body if the answer
        /// is null or empty, stores the result under 3 and returns it. A second GetBody(3) is
        /// served from the cache.
        /// </summary>
        public string GetBody(int? lang = null)
        {
            if (lang == null)
                return _body;

            if (_bodyTranslations.ContainsKey(lang.Value))
                return _bodyTranslations[lang.Value];

            string translation = LanguageController.GetTranslation("BOY_MAIL_BODY", _code, lang.Value);
            if (string.IsNullOrEmpty(translation))
                translation = _body;
            _bodyTranslations.Add(lang.Value, translation);
            return translation;
        }

        /// <summary>
        /// Uses the same lookup, fallback and caching as GetBody, under BOY_MAIL_SUBJECT.
        /// </summary>
        public string GetSubject(int? lang = null)
        {
            if (lang == null)
                return _subject;

            if (_subjectTranslations.ContainsKey(lang.Value))
                return _subjectTranslations[lang.Value];

            string translation = LanguageController.GetTranslation("BOY_MAIL_SUBJECT", _code, lang.Value);
            if (string.IsNullOrEmpty(translation))
                translation = _subject;
            _subjectTranslations.Add(lang.Value, translation);
            return translation;
        }

        /// <summary>
        /// Uses the same lookup, fallback and caching as GetBody, under BOY_MAIL_ATTFILE, for the
        /// attachment file name template.
        /// </summary>
        public string GetAttachmentFileTemplate(int? lang = null)
        {
            if (lang == null)
                return _attachmentFileTemplate;

            if (_attachmentTranslations.ContainsKey(lang.Value))
                return _attachmentTranslations[lang.Value];

            string translation = LanguageController.GetTranslation("BOY_MAIL_ATTFILE", _code, lang.Value);
            if (string.IsNullOrEmpty(translation))
                translation = _attachmentFileTemplate;
            _attachmentTranslations.Add(lang.Value, translation);
            return translation;
        }
	}
}
