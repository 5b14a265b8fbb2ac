/*
 * Holds one keyword setting as read from or written to the keyword user table, with values set
 * only through the constructor. Equality and hash code use Keyword alone, which KeywordController
 * relies on to detect duplicate keywords. Find builds the predicate it uses to catch repeated
 * keyword types.
 */
using System;

namespace B1DocumentManager.Model
{
    public class KeywordConfiguration
    {
        public KeywordConfiguration(string keyword, string description, KeywordType type, string defaultValue,
            string validValues, string code, RootType root, bool favorite)
        {
            Keyword = keyword;
            Favorite = favorite;
            Root = root;
            Code = code;
            Description = description;
            Type = type;
            DefaultValue = defaultValue;
            ValidValues = validValues;
        }

        public bool Favorite { get; private set; }
        public RootType Root { get; private set; }
        public string Code { get; private set; }

        public string Keyword { get; private set; }

        public string Description { get; private set; }

        public KeywordType Type { get; private set; }

        public string DefaultValue { get; private set; }

        public string ValidValues { get; private set; }

        public bool Equals(KeywordConfiguration other)
        {
            if (ReferenceEquals(null, other)) return false;
            // Uses static object.Equals, so two null keywords count as equal; the string
            // comparison is case-sensitive.
            return ReferenceEquals(this, other) || Equals(other.Keyword, Keyword);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // An exact type check, so an instance of a derived type never equals through this
            // overload.
            return obj.GetType() == typeof (KeywordConfiguration) && Equals((KeywordConfiguration) obj);
        }

        public override int GetHashCode()
        {
            return (Keyword == null) ? 0 : Keyword.GetHashCode();
        }

        public static Predicate<KeywordConfiguration> Find(KeywordType type)
        {
            // Custom and Document always give false, so any number of configurations may share
            // those types.
            return configuration => type != KeywordType.Custom && type != KeywordType.Document &&
                                    configuration.Type == type;
        }
    }
}
