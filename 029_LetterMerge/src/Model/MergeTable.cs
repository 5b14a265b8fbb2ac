/*
 * Holds one merge mapping: a replace-method name, text placed before and after a value, and two
 * value strings. All are set once by the constructor.
 */
namespace LetterMerge.Model
{
    public class MergeTable
    {
        public MergeTable(
            string replaceMetod
            , string preValue
            , string postValue
            , string docVal
            , string bpVal
            )
        {
            this.ReplaceMetod = replaceMetod;
            this.PreValue = preValue;
            this.PostValue = postValue;
            this.DocVal = docVal;
            this.BpVal = bpVal;
        }

        public string ReplaceMetod { get; private set; }
        public string PreValue { get; private set; }
        public string PostValue { get; private set; }
        public string DocVal { get; private set; }
        public string BpVal { get; private set; }
    }
}
