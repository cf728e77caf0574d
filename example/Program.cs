namespace Example
{
    using Dynamics.AX.Application;

    /// <summary>
    /// Does the host's part: runs the script as the host's class runner does.
    /// </summary>
    public static class Program
    {
        /// <summary>
        /// Runs the script's <c>main</c> with new <c>Args</c>.
        /// </summary>
        public static void Main()
        {
            LACCustomScript_EnableValidStorageConnectionString.main(new Args());
        }
    }
}
