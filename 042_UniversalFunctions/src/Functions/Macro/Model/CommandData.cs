/*
 * Holds one command's description, pane level, height increase and comment, each set only by the
 * constructor and then read through public properties.
 */
namespace UniversalFunctions.Functions.Macro.Model
{
    public class CommandData
    {
        public CommandData(string description, int panelevel, int heightToIncrease, string comment)
        {
            this.Description = description;
            this.Panelevel = panelevel;
            this.HeightToIncrease = heightToIncrease;
            this.Comment = comment;
        }

        public string Description { get; private set; }

        public int Panelevel { get; private set; }

        public int HeightToIncrease { get; private set; }

        public string Comment { get; private set; }
    }
}
