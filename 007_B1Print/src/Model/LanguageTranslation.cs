/*
 * Holds a language number, a translated text and its translation type, each fixed by the
 * constructor and read-only afterwards.
 */
namespace B1Print.Model
{
	internal class LanguageTranslation
	{
		public LanguageTranslation(int language, string translation, TranslationTypes translationTypes)
		{
			Language = language;
			Translation = translation;
			TranslationType = translationTypes;
		}

		public int Language { get; private set; }

		public string Translation { get; private set; }

		public TranslationTypes TranslationType { get; private set; }
	}
}
