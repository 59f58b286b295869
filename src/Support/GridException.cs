namespace Support
{
    /// <summary>
    /// A filter expression that cannot be parsed or applied; errorMessage holds the text to show.
    /// </summary>
    internal class GridException : System.ApplicationException
    {
        internal string errorMessage;

        internal GridException(string s) : base(s)
        {
            this.errorMessage = s;
        }
    }
}
