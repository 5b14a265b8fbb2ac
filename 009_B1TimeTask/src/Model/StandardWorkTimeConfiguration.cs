/*
 * Holds a named standard work-time setup with one number for each weekday plus one for holidays. A
 * new instance has empty name and description strings and all eight day values set to 0. The
 * setters accept any double.
 */
namespace B1TimeTask.Model
{
    public class StandardWorkTimeConfiguration
    {
        public StandardWorkTimeConfiguration()
        {
            this.Name = string.Empty;
            this.Description = string.Empty;

            this.Monday = 0;
            this.Tuesday = 0;
            this.Wednesday = 0;
            this.Thursday = 0;
            this.Friday = 0;
            this.Saturday = 0;
            this.Sunday = 0;
            this.Holiday = 0;
        }

        public string Name { get; set; }
        public string Description { get; set; }

        public double Monday { get; set; }
        public double Tuesday { get; set; }
        public double Wednesday { get; set; }
        public double Thursday { get; set; }
        public double Friday { get; set; }
        public double Saturday { get; set; }
        public double Sunday { get; set; }
        public double Holiday { get; set; }
    }
}
