namespace SBO.QuariFen.Model
{
    /// <summary>
    /// The feedback setup record: whether the user agreed to the Usability Improvement Program.
    /// </summary>
    [B1Table("@BOY_SBO_FEEDBACK")]
    public class FeedbackControl : IB1Object
    {
        [B1Field("Code")]
        public string Code { get; private set; }

        [B1Field("Name")]
        public string Name { get; private set; }

        [B1Field("U_BOY_USE_FEEDBACK")]
        public bool UseFeedbackSystem { get; set; }

        public FeedbackControl()
        {
        }

        public FeedbackControl(string code, string name, bool useFeedbackSystem)
        {
            Code = code;
            Name = name;
            UseFeedbackSystem = useFeedbackSystem;
        }
    }
}
