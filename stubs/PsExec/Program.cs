// Stand-in for the remote-execution program (PsExec.exe) and the remote VDA that it reaches. It
// takes \\<machine> -u <user> -p <password> <program> <args...>, refuses a machine other than this
// one or empty credentials, and otherwise runs <args...> through the project's own
// CommandLineHandler in this process, as the program would on that machine.
using System;
using System.Linq;
using System.Net;

using VDAAssistant.Backend.CommandLine;

namespace PsExec
{
    /// <summary>
    /// The stand-in's entry point.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Mono splits the command line as a shell does and leaves one of the two backslashes.
            if (args.Length < 6 || !args[0].StartsWith(@"\") || args[1] != "-u" || args[3] != "-p")
            {
                Console.WriteLine(@"Usage: PsExec \\<machine> -u <user> -p <password> <program> <arguments>");
                return 1;
            }
            string machine = args[0].TrimStart('\\');
            if (machine != "localhost" && machine != "127.0.0.1" && !string.Equals(machine, Dns.GetHostName(), StringComparison.OrdinalIgnoreCase))
            {
                Console.WriteLine("PsExec: {0} can't be reached; only this machine is.", machine);
                return 1;
            }
            if (args[2].Length == 0 || args[4].Length == 0)
            {
                Console.WriteLine("PsExec: the user name or the password is empty.");
                return 1;
            }
            new CommandLineHandler().Process(args.Skip(6).ToArray());
            return 0;
        }
    }
}
