/*
 * Runs the remote check against this machine through the executor program, which accepts only this
 * machine's names and non-empty credentials and then runs the command-line check itself. Also
 * tests the input rules in NetworkHelper. The target and credentials are global Variable fields
 * that each test sets and leaves set.
 */
using System.IO;
using System.Linq;
using Xunit;

using VDAAssistant.Backend.Global;
using VDAAssistant.Backend.Remote;
using VDAAssistant.Backend.Utility;
using VDAAssistant.Backend.WorkFlow;
using VDAAssistant.CommonInterface;

namespace VDAAssistant.Tests
{
    public class RemoteCheckTests
    {
        /// <summary>
        /// Fills the globals the remote check reads, starts it, and waits as the local tests do.
        /// </summary>
        private static RegistrationCheckProcess CheckRemote(string vda, bool cancel = false)
        {
            Variable.RemoteVDAName = vda;
            Variable.RemoteUserName = "admin";
            Variable.RemotePassword = "secret";
            var process = new RegistrationCheckProcess();
            process.CancelFlag = cancel;
            process.StartRemoteCheck();
            Vda.WaitFor(process);
            return process;
        }

        [Fact]
        public void LocalhostThroughTheExecutorGivesTheLocalSteps()
        {
            using (new Vda())
            {
                RegistrationCheckProcess process = CheckRemote("localhost");
                Assert.False(process.RemoteErrorFlag, process.Message);
                // All StepCount steps come back, numbered across both groups, so the session
                // launch steps continue at 3.
                Assert.Equal(RemoteRunHelper.StepCount, process.FinishCheckStepsCount);
                Assert.Equal(new[] { 1, 2 }, process.VDARegistrationCheckSteps.Select(step => step.StepNumber).ToArray());
                Assert.Equal(new[] { 3, 4 }, process.SessionLaunchCheckSteps.Select(step => step.StepNumber).ToArray());
                Assert.Equal(new[] { CheckStatus.Ok, CheckStatus.Ok, CheckStatus.Ok, CheckStatus.Warning }, process.FinishedCheckSteps.Select(step => step.Result).ToArray());
                Assert.Equal("Controller list", process.FinishedCheckSteps[0].Name);
                // After a full run the current step is the last finished one, not null.
                Assert.Same(process.FinishedCheckSteps[3], process.CurrentCheckStep);
                Assert.Equal(CheckStatus.Warning, process.Result);
                Assert.Equal(4, File.ReadAllLines(Constant.UploadCISLogPath).Length);
            }
        }

        [Fact]
        public void UnknownOrRefusedMachineEndsInRemoteError()
        {
            // The .invalid domain never resolves, so the run ends in a remote error that names the
            // machine, with no step counted.
            RegistrationCheckProcess process = CheckRemote("no-such-vda.invalid");
            Assert.True(process.RemoteErrorFlag);
            Assert.Contains("no-such-vda.invalid", process.Message);
            Assert.Equal(CheckStatus.Error, process.Result);
            Assert.Equal(0, process.FinishCheckStepsCount);

            process = CheckRemote("127.0.0.2");
            Assert.True(process.RemoteErrorFlag);
            Assert.Contains("exit code 1", process.Message);
            Assert.Empty(process.FinishedCheckSteps);
        }

        [Fact]
        public void CancelStopsTheRemoteRun()
        {
            RegistrationCheckProcess process = CheckRemote("localhost", true);
            Assert.True(process.RemoteCancelFlag);
            Assert.Equal(CheckStatus.Cancel, process.Result);
            // A cancelled remote run counts one finished step while the list of finished steps
            // stays empty.
            Assert.Equal(1, process.FinishCheckStepsCount);
            Assert.Empty(process.FinishedCheckSteps);
        }

        [Fact]
        public void RemoteInputRules()
        {
            Variable.RemoteVDAName = "";
            Variable.RemoteUserName = "admin";
            // Both password fields are set, here and when cleared below, so the test does not
            // depend on which one the rules read.
            Variable.InputPassword = "secret";
            Variable.RemotePassword = "secret";
            // An empty name passes the format check, but the UI check still reports the missing
            // name and the button stays disabled.
            Assert.Equal("", NetworkHelper.CheckMachineFormat());
            Assert.Equal(ResourceHelper.TranslateMessage("Input_NoName"), NetworkHelper.RemoteInputCheckUI());
            Assert.False(NetworkHelper.IsCheckButtonEnabled());

            Variable.RemoteVDAName = "vda 01!";
            // The space and the exclamation mark fail the format check; its message quotes the
            // name and is also what the UI check returns.
            Assert.Contains("vda 01!", NetworkHelper.CheckMachineFormat());
            Assert.Equal(NetworkHelper.CheckMachineFormat(), NetworkHelper.RemoteInputCheckUI());
            Assert.False(NetworkHelper.IsCheckButtonEnabled());

            // An IP address and localhost both pass. With all inputs filled, the UI check returns
            // empty and the button is enabled.
            Variable.RemoteVDAName = "10.0.0.5";
            Assert.Equal("", NetworkHelper.CheckMachineFormat());
            Variable.RemoteVDAName = "localhost";
            Assert.True(NetworkHelper.IsCheckButtonEnabled());
            Assert.Equal("", NetworkHelper.RemoteInputCheckUI());

            // Each case below empties one input from that valid state, so the message names that
            // one rule.
            Variable.RemoteUserName = "";
            Assert.Equal(ResourceHelper.TranslateMessage("Input_NoUser"), NetworkHelper.RemoteInputCheckUI());
            Assert.False(NetworkHelper.IsCheckButtonEnabled());

            Variable.RemoteUserName = "admin";
            Variable.InputPassword = "";
            Variable.RemotePassword = "";
            Assert.Equal(ResourceHelper.TranslateMessage("Input_NoPassword"), NetworkHelper.RemoteInputCheckUI());
            Assert.False(NetworkHelper.IsCheckButtonEnabled());
        }
    }
}
