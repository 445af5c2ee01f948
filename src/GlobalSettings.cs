namespace tellaLor
{
    public static class GlobalSettings
    {
        /// <summary>The signed-in user's name, written into each log record.</summary>
        public static string UserName { get; set; }
    }
}
