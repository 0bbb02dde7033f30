/*
 * Drives CommandLineHandler as the console program would, and checks what it prints for a seeded
 * local check and for arguments it rejects.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

using VDAAssistant.Backend.CommandLine;
using VDAAssistant.Backend.Global;

namespace VDAAssistant.Tests
{
    public class CommandLineTests
    {
        /// <summary>
        /// Runs the handler as the program does and returns what it printed.
        /// </summary>
        internal static string[] Run(params string[] args)
        {
            TextWriter console = Console.Out;
            var output = new StringWriter();
            Console.SetOut(output);
            try
            {
                new CommandLineHandler().Process(args);
            }
            finally
            {
                // Restored in finally, so a throwing handler does not leave later tests writing
                // into this buffer.
                Console.SetOut(console);
            }
            // Blank lines are dropped, so Last is the closing result line.
            return output.ToString().Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        }

        [Fact]
        public void LocalPrintsEachStepAndTheResult()
        {
            using (new Vda())
            {
                string[] lines = Run("-local");
                Assert.Equal(4, lines.Count(line => line.Split('\t').Length == 5));
                Assert.Equal("Overall result: Warning", lines.Last());
            }
        }

        [Fact]
        public void WrongArgumentPrintsUsageAndChecksNothing()
        {
            // The log is deleted first, so its absence afterwards shows that no check ran.
            File.Delete(Constant.UploadCISLogPath);
            Assert.StartsWith("Usage:", Run("-upload")[0]);
            // An extra argument after -local is rejected as well.
            Assert.StartsWith("Usage:", Run("-local", "-now")[0]);
            Assert.False(File.Exists(Constant.UploadCISLogPath));
        }
    }
}
