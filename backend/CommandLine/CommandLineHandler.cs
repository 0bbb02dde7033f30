using System;
using System.Threading;

using VDAAssistant.Backend.Global;
using VDAAssistant.Backend.Utility;
using VDAAssistant.Backend.WorkFlow;
using VDAAssistant.CommonInterface;

namespace VDAAssistant.Backend.CommandLine
{
    /// <summary>
    /// The program's command-line mode: -local, or -remote VDA user password, each with -upload
    /// optional.
    /// </summary>
    public class CommandLineHandler : ICommandLine
    {
        #region Methods
        /// <summary>
        /// Prints the product name and version.
        /// </summary>
        public static void DisplayHeader()
        {
            Console.WriteLine(ResourceHelper.TranslateMessage("Header", typeof(CommandLineHandler).Assembly.GetName().Version));
        }

        /// <summary>
        /// Sets Variable as the welcome page does, runs the check and returns when it is over;
        /// wrong arguments print the usage.
        /// </summary>
        public void Process(string[] args)
        {
            int count = args.Length;
            bool upload = count > 1 && args[count - 1] == "-upload";
            if (upload)
            {
                count--;
            }
            if (count == 1 && args[0] == "-local")
            {
                Variable.LocalCheckEnabled = true;
                Variable.RemoteCheckEnabled = false;
            }
            else if (count == 4 && args[0] == "-remote")
            {
                Variable.LocalCheckEnabled = false;
                Variable.RemoteCheckEnabled = true;
                Variable.RemoteVDAName = args[1];
                Variable.RemoteUserName = args[2];
                Variable.InputPassword = args[3];
                Variable.RemotePassword = args[3];
                string error = NetworkHelper.RemoteInputCheckUI();
                if (error.Length > 0)
                {
                    Console.WriteLine(error);
                    return;
                }
            }
            else
            {
                Console.WriteLine(ResourceHelper.TranslateMessage("Usage"));
                return;
            }
            Variable.UploadCISEnabled = upload;
            RunCheck();
            if (upload)
            {
                Console.WriteLine(ResourceHelper.TranslateMessage("Upload_" + NetworkHelper.UploadLogToCIS()));
            }
        }

        /// <summary>
        /// Runs the check chosen in Variable and prints each step's result line as it finishes,
        /// then the overall result.
        /// </summary>
        private static void RunCheck()
        {
            ICheckProcess process = new RegistrationCheckProcess();
            if (Variable.LocalCheckEnabled)
            {
                process.StartCheck();
            }
            else
            {
                process.StartRemoteCheck();
            }
            int printed = 0;
            bool finished = false;
            while (!finished)
            {
                Thread.Sleep(200);
                lock (process.PropertyLock)
                {
                    finished = process.IsFinished;
                    for (; printed < process.FinishedCheckSteps.Count; printed++)
                    {
                        Console.WriteLine(((CheckStep)process.FinishedCheckSteps[printed]).ResultLine);
                    }
                }
            }
            if (process.RemoteErrorFlag)
            {
                Console.WriteLine(process.Message);
            }
            Console.WriteLine(ResourceHelper.TranslateMessage("Overall_Result", process.Result));
        }
        #endregion
    }
}
