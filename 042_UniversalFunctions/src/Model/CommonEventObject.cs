/*
 * Carries event data between calls: the bubble flag, the source and target rows, the form type and
 * the form's data object key. All five are set by the constructor and can be changed afterwards.
 */
namespace UniversalFunctions.Model
{
    public class CommonEventObject
    {
        public CommonEventObject(bool bubbleEvent, int sourceRow, int targetRow, string formTypeEx, string formDataObjectKey)
        {
            BubbleEvent = bubbleEvent;
            SourceRow = sourceRow;
            TargetRow = targetRow;
            FormTypeEx = formTypeEx;
            FormDataObjectKey = formDataObjectKey;            
        }
        public string FormTypeEx { get; set; }
        public bool BubbleEvent { get; set; }
        public int TargetRow { get; set; }
        public int SourceRow { get; set; }
        public string FormDataObjectKey { get; set; }
    }
}
