namespace DataModel
{
    /// <summary>
    /// Fixed values sent in backoffice requests.
    /// </summary>
    public static class RequestParameter
    {
        /// <summary>
        /// progress_type of the progress start and finish events.
        /// </summary>
        public static class ProgressType
        {
            public const int Level = 1;
        }
    }
}
