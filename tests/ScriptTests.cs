/*
 * Runs the script's main against a SysFlighting.tsv in a folder of its own, reading the infolog
 * from standard output and the table file after each run. Every run goes through one helper that
 * points the table path at that folder and captures the console. The handler fields and the chain
 * list are static, so a test that sets them resets them in a finally block.
 */
namespace Tests
{
    using Dynamics.AX.Application;
    using Microsoft.Dynamics.Ax.Xpp;
    using System;
    using System.Collections.Generic;
    using System.IO;
    using Xunit;
    using static Dynamics.AX.Application.LACCustomScript_EnableValidStorageConnectionString;

    /// <summary>
    /// Runs the script as the host does, against a table file in a new folder. The stand-in's state is shared,
    /// so the tests stand in one class and run one after another.
    /// </summary>
    public class ScriptTests
    {
        /// <summary>
        /// An infolog line is the pushed prefix and a tab, then the message, so each expected
        /// output adds only a status to this.
        /// </summary>
        private const string Line = "Running custom script: LACCustomScript_EnableValidStorageConnectionString\tFlight (SYSFlighting) feature \"EnableSharingOfValidStorageConnectionString\"";
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets an empty new folder; with no
        /// file, read gives no rows.
        /// </summary>
        private readonly string table = Path.Combine(Directory.CreateTempSubdirectory().FullName, "SysFlighting.tsv");

        private string run(Args args)
        {
            // The path is built from AXDB on every call, so it must be set before main runs.
            Environment.SetEnvironmentVariable("AXDB", Path.GetDirectoryName(table));
            StringWriter output = new StringWriter();
            // The console is swapped and restored in finally, so a failing main does not leave
            // later output going to this writer.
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
        /// The flight is registered, enabled, or reported enabled, and only its row is touched.
        /// </summary>
        [Fact]
        public void mainRegistersOrEnablesTheFlight()
        {
            // With no rows, Insert gives RecId 0 + 1 = 1, and the row is written enabled (1).
            Assert.Equal(Line + " - Registered and enabled." + Environment.NewLine, run(new Args()));
            Assert.Equal(new[] { "1\tEnableSharingOfValidStorageConnectionString\t1\t12719367" }, File.ReadAllLines(table));

            // The expected rows: only row 7 goes from 0 to 1, because its lowercase name still
            // matches under the case-insensitive string equality of the where-expression.
            string[] rows = { "4\tOtherFlight\t0\t1", "7\tenablesharingofvalidstorageconnectionstring\t1\t5" };
            File.WriteAllLines(table, new[] { "4\tOtherFlight\t0\t1", "7\tenablesharingofvalidstorageconnectionstring\t0\t5" });
            Assert.Equal(Line + " - Enabled." + Environment.NewLine, run(new Args()));
            Assert.Equal(rows, File.ReadAllLines(table));

            // A third run finds the row already enabled and leaves the file as it was.
            Assert.Equal(Line + " is already enabled." + Environment.NewLine, run(new Args()));
            Assert.Equal(rows, File.ReadAllLines(table));
        }

        /// <summary>
        /// The pre handler may replace <c>_args</c>; the post handler gets it with calledWhen Post, also alone.
        /// </summary>
        [Fact]
        public void mainRaisesPreAndPostEvents()
        {
            Args given = new Args();
            Args replaced = new Args();
            List<object> seen = new List<object>();
            try
            {
                // The pre handler records the _args it got and swaps in another, which the post
                // handler should then see: given, replaced, Post.
                LACCustomScript_EnableValidStorageConnectionStringFuncBeforeMainEvent = handlerArgs =>
                {
                    seen.Add(handlerArgs.getArg("_args"));
                    handlerArgs.setArg("_args", replaced);
                };
                LACCustomScript_EnableValidStorageConnectionStringFuncAfterMainEvent = handlerArgs =>
                {
                    seen.Add(handlerArgs.getArg("_args"));
                    seen.Add(handlerArgs.getCalledWhen());
                };
                Assert.Contains(Line, run(given));
                Assert.Equal(new object[] { given, replaced, XppEventHandlerCalledWhen.Post }, seen);

                seen.Clear();
                // With no pre handler, the post handler still runs and gets the original args.
                LACCustomScript_EnableValidStorageConnectionStringFuncBeforeMainEvent = null;
                Assert.Contains(Line, run(given));
                Assert.Equal(new object[] { given, XppEventHandlerCalledWhen.Post }, seen);
            }
            finally
            {
                LACCustomScript_EnableValidStorageConnectionStringFuncBeforeMainEvent = null;
                LACCustomScript_EnableValidStorageConnectionStringFuncAfterMainEvent = null;
            }
        }

        /// <summary>
        /// The chain of command wraps main in order, the last link reaching the body, and the invoke stack is cleared.
        /// </summary>
        [Fact]
        public void mainRunsTheChainOfCommand()
        {
            // Links run in the order added: first calls the next link, second calls the body,
            // which prints the line, then records its own end.
            List<SignatureFor_main1> chain = LACCustomScript_EnableValidStorageConnectionStringCoCHelper.mainList;
            List<string> calls = new List<string>();
            chain.Add(args =>
            {
                calls.Add("first");
                LACCustomScript_EnableValidStorageConnectionStringCoCHelper.callNextInChain0(null, args);
            });
            chain.Add(args =>
            {
                calls.Add("second");
                LACCustomScript_EnableValidStorageConnectionStringCoCHelper.callNextInChain0(null, args);
                calls.Add("second done");
            });
            try
            {
                Assert.Equal(Line + " - Registered and enabled." + Environment.NewLine, run(new Args()));
                Assert.Equal(new[] { "first", "second", "second done" }, calls);
                // After the run the invoke list is null again.
                Assert.Null(InvokeMainList);
            }
            finally
            {
                // The list is shared, so it is emptied for the other tests.
                chain.Clear();
            }
        }
    }
}
