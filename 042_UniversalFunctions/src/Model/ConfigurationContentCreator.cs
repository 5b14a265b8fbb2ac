namespace UniversalFunctions.Model
{
    using System.Collections.Generic;
    using System.Linq;

    using UniversalFunctions.Functions.ContentCreator.Model;

    /// <summary>
    /// The configuration for the Content Creator.
    /// </summary>
    public class ConfigurationContentCreator
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationContentCreator"/> class.
        /// </summary>
        /// <param name="lines">
        /// The lines for rendering.
        /// </param>
        /// <param name="renderMode">
        /// The render mode for the lines.
        /// </param>
        public ConfigurationContentCreator(List<ConfigurationContentCreatorLine> lines, RenderMode renderMode)
        {
            this.Lines = lines;
            this.RenderMode = renderMode;
        }

        /// <summary>
        /// Gets the lines.
        /// </summary>
        public List<ConfigurationContentCreatorLine> Lines { get; private set; }

        /// <summary>
        /// Gets or sets the render mode.
        /// </summary>
        public RenderMode RenderMode { get; set; }

        /// <summary>
        /// Creates an empty configuration
        /// </summary>
        /// <returns>
        /// The <see cref="ConfigurationContentCreator"/>.
        /// </returns>
        public static ConfigurationContentCreator CreateEmptyInstance()
        {
            // A new configuration has no lines and uses RenderMode.Xml by default.
            return new ConfigurationContentCreator(new List<ConfigurationContentCreatorLine>(), RenderMode.Xml);
        }

        /// <summary>
        /// Clones the current instance of the object.
        /// </summary>
        /// <returns>
        /// The cloned <see cref="ConfigurationContentCreator"/>.
        /// </returns>
        public ConfigurationContentCreator Clone()
        {
            // Each line is cloned, so editing a line in the copy does not change this instance;
            // the list itself is new as well.
            var lines = this.Lines.Select(line => line.Clone()).ToList();

            return new ConfigurationContentCreator(lines, this.RenderMode);
        }
    }
}
