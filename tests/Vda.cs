using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;
using Xunit;

using VDAAssistant.Backend.Global;
using VDAAssistant.CommonInterface;

namespace VDAAssistant.Tests
{
    /// <summary>
    /// Seeds this machine as a VDA whose controller and session port listen and whose session
    /// reliability port is closed; Dispose takes it away.
    /// </summary>
    internal sealed class Vda : IDisposable
    {
        private readonly TcpListener controller = Listen(0);
        private readonly TcpListener sessionPort = Listen(Constant.SessionPort);

        public Vda()
        {
            Seed("localhost", PortOf(controller));
        }

        public void Dispose()
        {
            controller.Stop();
            sessionPort.Stop();
            Remove();
        }

        public static void Seed(string controllers, int controllerPort)
        {
            using (RegistryKey key = Registry.LocalMachine.CreateSubKey(Constant.VDARegistryKey))
            {
                key.SetValue(Constant.ControllerListValue, controllers);
                key.SetValue(Constant.ControllerPortValue, controllerPort);
                key.Flush();
            }
        }

        public static void Remove()
        {
            Registry.LocalMachine.DeleteSubKeyTree(Constant.VDARegistryKey, false);
        }

        /// <summary>
        /// A listener on a loopback port; port 0 takes a free one.
        /// </summary>
        public static TcpListener Listen(int port)
        {
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            return listener;
        }

        public static int PortOf(TcpListener listener)
        {
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        /// <summary>
        /// A port that nothing listens on.
        /// </summary>
        public static int ClosedPort()
        {
            TcpListener listener = Listen(0);
            int port = PortOf(listener);
            listener.Stop();
            return port;
        }

        /// <summary>
        /// Waits, as the check page does, until the started process is finished.
        /// </summary>
        public static void WaitFor(ICheckProcess process)
        {
            DateTime end = DateTime.Now.AddMinutes(1);
            while (DateTime.Now < end)
            {
                lock (process.PropertyLock)
                {
                    if (process.IsFinished)
                    {
                        return;
                    }
                }
                Thread.Sleep(100);
            }
            Assert.Fail("The check did not finish.");
        }
    }
}
