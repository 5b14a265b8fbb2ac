namespace TabControl
{
    public struct Tables
    {
        public struct TabControl
        {
            /// <summary>
            /// One row per form type that carries tab control entries.
            /// </summary>
            public const string Uid = "BOY_61_TABCTRL";

            public struct Fields
            {
                public const string FormType = "BOY_FORMTYPE";
            }
        }
    }
}
