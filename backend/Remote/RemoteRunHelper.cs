/*
 * Runs the check on a remote VDA on the background thread that StartRemoteCheck starts. RunPhases
 * resolves the name, runs the configured executor so the remote machine runs this program with
 * -local, then parses the executor's output back into steps. All process state changes under
 * PropertyLock. FinishCheckStepsCount rises once for each phase that completes, up to StepCount.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading.Tasks;

using VDAAssistant.Backend.Global;
using VDAAssistant.Backend.Utility;
using VDAAssistant.Backend.WorkFlow;
using VDAAssistant.CommonInterface;

namespace VDAAssistant.Backend.Remote
{
    /// <summary>
    /// Runs the check on a remote VDA through the remote-execution program in Settings.xml, and
    /// collects its result lines into the process.
    /// </summary>
    public static class RemoteRunHelper
    {
        #region Fields
        /// <summary>
        /// The remote check's phases: connecting, running the check there, collecting its results.
        /// </summary>
        public const int StepCount = 3;
        #endregion

        #region Methods
        /// <summary>
        /// Runs the three phases; any failure sets RemoteErrorFlag and Message. IsFinished is set
        /// at the end.
        /// </summary>
        internal static void Run(RegistrationCheckProcess process)
        {
            // A null error means the phases completed or the check was cancelled.
            string error;
            try
            {
                error = RunPhases(process);
            }
            catch (Exception ex)
            {
                // Exceptions from the phases, such as the executor failing to start, are reported
                // like any other failure.
                error = ResourceHelper.TranslateMessage("Hint_Exception", ex.Message);
            }
            lock (process.PropertyLock)
            {
                // A cancelled run also returns null, so it keeps Result as Cancel and leaves
                // RemoteErrorFlag false.
                if (error != null)
                {
                    process.RemoteErrorFlag = true;
                    process.Message = error;
                    process.Result = CheckStatus.Error;
                }
                // IsFinished is set last, under the same lock, so a poller that sees it also sees
                // the final Result and Message.
                process.IsFinished = true;
            }
        }

        /// <summary>
        /// The phases in turn; the reason of a failure, or null.
        /// </summary>
        private static string RunPhases(RegistrationCheckProcess process)
        {
            string vda = Variable.RemoteVDAName;
            SetPhaseMessage(process, ResourceHelper.TranslateMessage("Remote_Connecting", vda));
            // A name that doesn't resolve fails here, before any program is started, and the phase
            // count stays at 0.
            if (!NetworkHelper.IsNameResolved(vda))
            {
                return ResourceHelper.TranslateMessage("Input_NotFound", vda);
            }
            EndPhase(process);

            SetPhaseMessage(process, ResourceHelper.TranslateMessage("Remote_Running", vda));
            // The remote -local run prints one ResultLine for each finished step, and these become
            // the output parsed below.
            var startInfo = new ProcessStartInfo
            {
                FileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, XMLHelper.Run(XMLHelper.GetNodeText, "RemoteExecutor", "PsExec.exe")),
                Arguments = string.Format("\\\\{0} -u {1} -p {2} \"{3}\" -local", vda, Variable.RemoteUserName, Variable.RemotePassword, Constant.ProgramPath),
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true
            };
            string output;
            using (Process executor = Process.Start(startInfo))
            {
                // Reading starts before the wait so the child can't block on a full output pipe
                // while this thread waits.
                Task<string> reading = executor.StandardOutput.ReadToEndAsync();
                // Waiting 200 ms at a time lets a cancel be noticed while the executor runs.
                while (!executor.WaitForExit(200))
                {
                    lock (process.PropertyLock)
                    {
                        if (process.CancelFlag)
                        {
                            executor.Kill();
                            process.RemoteCancelFlag = true;
                            process.Result = CheckStatus.Cancel;
                            // Returning null after killing the executor keeps this a cancellation
                            // rather than an error.
                            return null;
                        }
                    }
                }
                // Result blocks until the output stream ends, which follows the exit.
                output = reading.Result;
                if (executor.ExitCode != 0)
                {
                    return ResourceHelper.TranslateMessage("Remote_ExitCode", vda, executor.ExitCode, output.Trim());
                }
            }
            EndPhase(process);

            SetPhaseMessage(process, ResourceHelper.TranslateMessage("Remote_Collecting", vda));
            // The result log is emptied, and AddFinishedStep then appends the remote lines to it.
            RegistrationCheckProcess.StartResultLog();
            lock (process.PropertyLock)
            {
                // Splitting on both CR and LF with empties removed yields one entry for each CRLF
                // line.
                foreach (string line in output.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    // Lines without five tab-separated fields, like the header or the overall
                    // result, parse to null and are skipped.
                    CheckStep step = CheckStep.Parse(line);
                    if (step != null)
                    {
                        process.GroupSteps(step.Group).Add(step);
                        process.AddFinishedStep(step);
                        process.CurrentCheckStep = step;
                    }
                }
                // No step line was parsed, since nothing else sets CurrentCheckStep in this run.
                if (process.CurrentCheckStep == null)
                {
                    return ResourceHelper.TranslateMessage("Remote_NoResult", vda);
                }
                // For example, one Warning step and no Failed step make the result Warning.
                process.Result = process.OverallResult();
            }
            EndPhase(process);
            return null;
        }

        private static void SetPhaseMessage(RegistrationCheckProcess process, string message)
        {
            lock (process.PropertyLock)
            {
                process.CurrentProgressBarMessage = message;
            }
        }

        private static void EndPhase(RegistrationCheckProcess process)
        {
            lock (process.PropertyLock)
            {
                process.FinishCheckStepsCount++;
            }
        }
        #endregion
    }
}
