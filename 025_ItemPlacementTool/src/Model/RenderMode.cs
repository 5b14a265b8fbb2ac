namespace ItemPlacementTool.Model
{
    /// <summary>
    /// The render mode.
    /// </summary>
    public enum RenderMode
    {
        /// <summary>
        /// The xml mode.
        /// </summary>
        Xml = 1,

        /// <summary>
        /// The code mode.
        /// </summary>
        Code
    }
}
