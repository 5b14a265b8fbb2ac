/*
 * Holds a field's identifiers, two string values, a type and a validity flag. The private setters
 * mean the constructor is the only place these values are set.
 */
namespace LetterMerge.Model
{
    public class BpUdf
    {
        public BpUdf(int fieldId, string uid, string bpValue, string docValue, string type, bool validValue)
        {
            FieldId = fieldId;
            Uid = uid;
            BpValue = bpValue;
            DocValue = docValue;
            Type = type;
            ValidValue = validValue;
        }

        public int FieldId { get; private set; }
        public string Uid { get; private set; }
        public string BpValue { get; private set; }
        public string DocValue { get; private set; }
        public string Type { get; private set; }
        public bool ValidValue { get; private set; }

        /// <summary>
        /// Produces text such as "X - Type: Y" from Uid and Type alone, leaving FieldId, both
        /// values and the flag out of the display.
        /// </summary>
        public override string ToString()
        {
            return Uid + " - Type: " + Type;
        }
    }
}
