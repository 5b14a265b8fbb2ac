/*
 * Empty result type that keeps the success and error handling of ValidationResultBase.
 */
using LRFTranslation = B1DocumentManager.LRF.Translation;

namespace B1DocumentManager.Model
{
    public class ConfigurationValidationResult : ValidationResultBase
    {
        public ConfigurationValidationResult()
        {}
    }
}
