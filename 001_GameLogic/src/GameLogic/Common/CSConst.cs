namespace GameLogic
{
    /// <summary>
    /// Constants shared across the game logic.
    /// </summary>
    class CSConst
    {
        /// <summary>
        /// The debuff value for "no debuff", as the Hurt and Damage defaults use it.
        /// </summary>
        public const string s_Dots = " ";

        /// <summary>
        /// Folder of the cumulative login tables under the config root.
        /// </summary>
        public const string sAddupLogin_ConfigPath = "AddupLogin/";
    }
}
