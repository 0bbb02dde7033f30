/*
 * Chooses the startup mode: with no arguments it shows the command-line header and opens the main
 * window; otherwise it passes the arguments to the command-line handler and exits without a
 * window.
 */
using System.Windows;

using VDAAssistant.Backend.CommandLine;
using VDAAssistant.CommonInterface;

namespace VDAAssistant.UI
{
    /// <summary>
    /// Interaction logic forapp.xaml
    /// </summary>
    public partial class App : Application
    {
        private void App_Startup(object sender, StartupEventArgs e)
        {
            if (e.Args.Length == 0)
            {
                CommandLineHandler.DisplayHeader();
                var mainWindow = new MetroMainWindow();
                mainWindow.Show();
            }
            else
            {
                ICommandLine commandLine = new CommandLineHandler();
                commandLine.Process(e.Args);
                Shutdown();
            }
        }
    }
}
