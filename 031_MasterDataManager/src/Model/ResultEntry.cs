/*
 * The outcome of one operation on one record: a success flag, code, name and note. Only Note can
 * change after construction. For a failed entry with note N, ToString gives "Error - N".
 */
namespace MasterDataManager.Model
{
    public class ResultEntry
    {
        public ResultEntry(bool sucess, string note, string code, string name)
        {
            Success = sucess;
            Note = note;
            Code = code;
            Name = name;
        }

        public bool Success { get; private set; }

        public string Code { get; private set; }

        public string Name { get; private set; }

        public string Note { get; set; }

        public override string ToString()
        {
            return string.Format("{0} - {1}", Success ? "Success" : "Error", Note);
        }
    }
}
