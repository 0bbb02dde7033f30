/*
 * Runs InsightService.exe on a loopback port and points Settings.xml at it, so log upload and the
 * update check go over real HTTP. The original Settings.xml is read when xUnit builds the
 * instance. Dispose, called by StartService, by the test and by xUnit afterwards, writes it back
 * and stops the service.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Xunit;

using VDAAssistant.Backend.Global;
using VDAAssistant.Backend.Utility;
using VDAAssistant.CommonInterface;

namespace VDAAssistant.Tests
{
    public class InsightServiceTests : IDisposable
    {
        private readonly string settings = File.ReadAllText(Constant.SettingsPath);
        private readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        private Process service;

        /// <summary>
        /// Starts the stand-in service on a free port and points Settings.xml at it.
        /// </summary>
        private void StartService(string newestVersion)
        {
            // Stops any earlier service, so a test can restart it with another version.
            Dispose();
            int port = Vda.ClosedPort();
            var startInfo = new ProcessStartInfo(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "InsightService.exe"), string.Format("{0} {1} \"{2}\"", port, newestVersion, folder))
            {
                UseShellExecute = false,
                RedirectStandardOutput = true
            };
            service = Process.Start(startInfo);
            // The program prints this line only after its listener has started, so reading it
            // waits until requests can be served.
            service.StandardOutput.ReadLine();
            // Only the service address text is replaced; the other settings stay as they were.
            File.WriteAllText(Constant.SettingsPath, settings.Replace("http://insight.vendor.example", "http://127.0.0.1:" + port));
        }

        public void Dispose()
        {
            File.WriteAllText(Constant.SettingsPath, settings);
            if (service != null)
            {
                service.Kill();
                service.WaitForExit();
                // Null makes a later Dispose leave the process alone.
                service = null;
            }
        }

        [Fact]
        public void UploadArrivesIntactOrFails()
        {
            StartService("1.0.0");
            string content = "VDA registration\t1\tController list\tOk\tControllers: ddc01" + Environment.NewLine;
            Directory.CreateDirectory(Constant.LogFolderPath);
            File.WriteAllText(Constant.UploadCISLogPath, content);
            Assert.Equal(UploadStatus.Success, NetworkHelper.UploadLogToCIS());
            // Single demands exactly one upload, which the service saved as its own file holding
            // the POST body.
            Assert.Equal(content, File.ReadAllText(Directory.GetFiles(folder).Single()));

            File.Delete(Constant.UploadCISLogPath);
            // With no log file there is nothing to upload.
            Assert.Equal(UploadStatus.Failure, NetworkHelper.UploadLogToCIS());

            File.WriteAllText(Constant.UploadCISLogPath, content);
            // With the service stopped and Settings.xml back at its original address, the upload
            // fails.
            Dispose();
            Assert.Equal(UploadStatus.Failure, NetworkHelper.UploadLogToCIS());
        }

        [Fact]
        public void UpdateCheckTellsNewerFromSame()
        {
            StartService("1.0.0");
            IVersion version = new VersionHelper();
            // Check has finished by the time it returns. The service answers the version request
            // with 1.0.0 here, which gives Result true; 1.0.1 below gives false.
            version.Check();
            Assert.True(version.IsFinished);
            Assert.True(version.Result);

            StartService("1.0.1");
            version = new VersionHelper();
            version.Check();
            Assert.True(version.IsFinished);
            Assert.False(version.Result);
        }
    }
}
