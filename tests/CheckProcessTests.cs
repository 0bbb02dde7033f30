/*
 * Runs the local registration check against this machine as the Vda fixture seeds it, then checks
 * the step results and the upload log. xUnit builds a new instance for each test, so each test
 * gets a fresh fixture, and Dispose clears the registry key and the listeners afterwards.
 */
using System;
using System.IO;
using System.Linq;
using Xunit;

using VDAAssistant.Backend.Global;
using VDAAssistant.Backend.WorkFlow;
using VDAAssistant.CommonInterface;

namespace VDAAssistant.Tests
{
    public class CheckProcessTests : IDisposable
    {
        private readonly Vda vda = new Vda();

        public void Dispose()
        {
            vda.Dispose();
        }

        /// <summary>
        /// Polls under PropertyLock for up to a minute until the check finishes. CancelFlag is set
        /// before StartCheck, so a cancel is seen before any step runs.
        /// </summary>
        private static RegistrationCheckProcess Check(bool cancel = false)
        {
            var process = new RegistrationCheckProcess();
            Assert.Equal(4, process.TotalCheckSteps);
            process.CancelFlag = cancel;
            process.StartCheck();
            Vda.WaitFor(process);
            return process;
        }

        [Fact]
        public void ReachableVdaWithoutReliabilityPortWarns()
        {
            RegistrationCheckProcess process = Check();
            Assert.Equal(CheckStatus.Warning, process.Result);
            Assert.Equal(4, process.FinishCheckStepsCount);
            Assert.Equal(0, process.FailureCheckStepsCount);
            Assert.Equal(2, process.VDARegistrationCheckSteps.Count);
            Assert.Equal(2, process.SessionLaunchCheckSteps.Count);
            // Only step four warns, since the fixture leaves the reliability port closed.
            Assert.Equal(new[] { CheckStatus.Ok, CheckStatus.Ok, CheckStatus.Ok, CheckStatus.Warning }, process.FinishedCheckSteps.Select(step => step.Result).ToArray());
            Assert.Contains("localhost", process.FinishedCheckSteps[0].Message);
            string[] lines = File.ReadAllLines(Constant.UploadCISLogPath);
            // The log has one line per step, each with five tab-separated fields.
            Assert.Equal(4, lines.Length);
            Assert.Equal(5, lines[3].Split('\t').Length);
        }

        [Fact]
        public void UnreachableControllerOrMissingVdaFails()
        {
            // CreateSubKey reopens the fixture's key, so only the controller port changes, to one
            // nothing listens on, and step two fails.
            Vda.Seed("localhost", Vda.ClosedPort());
            RegistrationCheckProcess process = Check();
            Assert.Equal(CheckStatus.Error, process.Result);
            Assert.Equal(1, process.FailureCheckStepsCount);
            Assert.Equal(CheckStatus.Failed, process.FinishedCheckSteps[1].Result);
            Assert.Contains("localhost", process.FinishedCheckSteps[1].Message);

            // Without the key, step one fails and step two is Skipped, which the failure count
            // leaves out. Dispose deletes the key again later, which Remove tolerates by passing
            // false.
            Vda.Remove();
            process = Check();
            Assert.Equal(CheckStatus.Error, process.Result);
            Assert.Equal(1, process.FailureCheckStepsCount);
            Assert.Equal(CheckStatus.Failed, process.FinishedCheckSteps[0].Result);
            Assert.Contains(Constant.VDARegistryKey, process.FinishedCheckSteps[0].Message);
            Assert.Equal(CheckStatus.Skipped, process.FinishedCheckSteps[1].Result);
        }

        [Fact]
        public void CancelledBeforeFirstStepEndsInCancel()
        {
            RegistrationCheckProcess process = Check(true);
            Assert.Equal(CheckStatus.Cancel, process.Result);
            Assert.Empty(process.FinishedCheckSteps);
            Assert.Null(process.CurrentCheckStep);
        }
    }
}
