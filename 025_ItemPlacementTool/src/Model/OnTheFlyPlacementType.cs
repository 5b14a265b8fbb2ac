namespace ItemPlacementTool.Model
{
    /// <summary>
    /// The on the fly placement type.
    /// </summary>
    public enum OnTheFlyPlacementType
    {
        /// <summary>
        /// Numbers are set explicitly so that stored values stay fixed.
        /// </summary>
        Above = 0,
        Below = 1
    }
}
