/*
 * Code-behind for the borderless main window, which hosts every page in one Frame and switches
 * between them by navigation. currentFrame holds the page on display, and earlyFrame keeps the
 * page shown before the configuration page was opened. Startup shows the welcome page. The
 * configure button then swaps in a configuration page and disables itself while it is shown.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using VDAAssistant.UI.ViewModels;
using VDAAssistant.UI.Pages;

namespace VDAAssistant.UI
{
    /// <summary>
    /// MetroMainWindow.xaml 的交互逻辑
    /// </summary>
    public partial class MetroMainWindow : Window
    {
        /// <summary>
        /// Null until the configuration page is opened; after that it holds the page that was
        /// showing before.
        /// </summary>
        public object earlyFrame=null;
        public object currentFrame = null;
        public MetroMainWindow()
        {
            InitializeComponent();
            // Hides the Frame's back/forward bar so navigation happens only through the window's
            // own buttons.
            this.showFrame.NavigationUIVisibility = System.Windows.Navigation.NavigationUIVisibility.Hidden;
            this.PART_CONFIGURE.IsEnabled = true;
            this.earlyFrame = null;
            this.currentFrame = new WelcomePage(this);
            this.showFrame.NavigationService.Navigate(this.currentFrame);
        }

        private void Label_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left && e.ClickCount == 1)
            {
                // Restricting this to a single left click keeps double clicks from starting a
                // drag, since DragMove needs the left button held down.
                this.DragMove();
            }
        }

        private void PART_CLOSE_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void PART_MINIMIZE_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        private void PART_CONFIGURE_CLick(object sender, RoutedEventArgs e)
        {
            this.earlyFrame = this.currentFrame;
            // A new page, and so a new view model, is created each time the button is clicked.
            this.currentFrame = new ConfigurationPage(this);
            // Stops the configuration page being stacked on itself by repeated clicks.
            this.PART_CONFIGURE.IsEnabled = false;
            this.showFrame.NavigationService.Navigate(this.currentFrame);
        }
    }
}
