namespace Tests
{
    using Dynamics.AX.Application;
    using System;
    using System.IO;
    using Xunit;
    using static Dynamics.AX.Application.LACCustomScript_EnableValidStorageConnectionString;

    /// <summary>
    /// Runs the script as the host does, against a table file in a new folder. The stand-in's state is shared,
    /// so the tests stand in one class and run one after another.
    /// </summary>
    public class ScriptTests
    {
        private const string Line = "Running custom script: LACCustomScript_EnableValidStorageConnectionString\tFlight (SYSFlighting) feature \"EnableSharingOfValidStorageConnectionString\"";
        private readonly string table = Path.Combine(Directory.CreateTempSubdirectory().FullName, "SysFlighting.tsv");

        private string run(Args args)
        {
            Environment.SetEnvironmentVariable("AXDB", Path.GetDirectoryName(table));
            StringWriter output = new StringWriter();
            TextWriter console = Console.Out;
            Console.SetOut(output);
            try
            {
                main(args);
            }
            finally
            {
                Console.SetOut(console);
            }

            return output.ToString();
        }

        /// <summary>
        /// J1: the flight is registered, enabled, or reported enabled, and only its row is touched.
        /// </summary>
        [Fact]
        public void mainRegistersOrEnablesTheFlight()
        {
            Assert.Equal(Line + " - Registered and enabled." + Environment.NewLine, run(new Args()));
            Assert.Equal(new[] { "1\tEnableSharingOfValidStorageConnectionString\t1\t12719367" }, File.ReadAllLines(table));

            string[] rows = { "4\tOtherFlight\t0\t1", "7\tenablesharingofvalidstorageconnectionstring\t1\t5" };
            File.WriteAllLines(table, new[] { "4\tOtherFlight\t0\t1", "7\tenablesharingofvalidstorageconnectionstring\t0\t5" });
            Assert.Equal(Line + " - Enabled." + Environment.NewLine, run(new Args()));
            Assert.Equal(rows, File.ReadAllLines(table));

            Assert.Equal(Line + " is already enabled." + Environment.NewLine, run(new Args()));
            Assert.Equal(rows, File.ReadAllLines(table));
        }
    }
}
