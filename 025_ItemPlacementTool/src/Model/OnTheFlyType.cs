namespace ItemPlacementTool.Model
{
    /// <summary>
    /// The on the fly mode.
    /// </summary>
    public enum OnTheFlyType
    {
        /// <summary>
        /// The add UDF field mode.
        /// </summary>
        AddUdfField,

        /// <summary>
        /// The hide field mode.
        /// </summary>
        HideField,

        /// <summary>
        /// The move field mode.
        /// </summary>
        MoveField
    }
}
