/*
 * Summarises a set of registrations for display as semicolon-joined document entries, total hours
 * including transport time, and newline-separated remarks. The factory method gives an empty
 * instance with DocEntries "0", no remarks, zero hours and IsEmpty true.
 */
using System.Collections.Generic;

namespace B1TimeTask.Model
{
    public class TaskViewRegistration
    {
        public static TaskViewRegistration GetEmptyTaskViewRegistration()
        {
            return new TaskViewRegistration();
        }

        private TaskViewRegistration()
        {
            DocEntries = "0";
            ExternalComment = string.Empty;
            InternalComment = string.Empty;
            Hours = 0;
            IsEmpty = true;
        }

        public TaskViewRegistration(IEnumerable<Registration> entries)
        {
            IsEmpty = false;
            ExternalComment = string.Empty;
            InternalComment = string.Empty;

            // Example: entry 5 with 2 hours and 0.5 transport, plus entry 7 with 1 hour and no
            // transport, gives DocEntries "5;7" after the trim below and Hours 3.5.
            foreach (Registration e in entries)
            {
                DocEntries += e.DocEntry + ";";
                Hours += e.Hours;
                Hours += e.TransportationTime;

                if (!string.IsNullOrEmpty(e.ExternalRemarks))
                {
                    // Each non-empty remark, including the last one, is followed by a newline.
                    ExternalComment += e.ExternalRemarks + System.Environment.NewLine;
                }

                if (!string.IsNullOrEmpty(e.InternalRemark))
                {
                    InternalComment += e.InternalRemark + System.Environment.NewLine;
                }
            }
            // Drop the trailing separator; with no entries DocEntries stays null.
            if (DocEntries != null)
                DocEntries = DocEntries.Remove(DocEntries.LastIndexOf(";"));
        }

        public string DocEntries { get; private set; }
        public string InternalComment { get; private set; }
        public string ExternalComment { get; private set; }
        public double Hours { get; private set; }
        public bool IsEmpty { get; private set; }
    }
}
