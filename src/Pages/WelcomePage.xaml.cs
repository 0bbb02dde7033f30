using System.Windows;
using System.Windows.Controls;
using VDAAssistant.Backend.Global;
using VDAAssistant.UI.ViewModels;

namespace VDAAssistant.UI.Pages
{
    /// <summary>
    /// The first page: the check options and the start button.
    /// </summary>
    public partial class WelcomePage : UserControl
    {
        public WelcomePage(MetroMainWindow window)
        {
            // The view model sets the password box through its callback, so the box is built
            // first.
            InitializeComponent();
            this.DataContext = new WelcomePageViewModel(window, password => this.passwordBox.Password = password);
        }

        /// <summary>
        /// A password box can't be bound, so its text is kept in Variable as it changes.
        /// </summary>
        private void PasswordBox_PasswordChanged(object sender, RoutedEventArgs e)
        {
            Variable.InputPassword = this.passwordBox.Password;
        }
    }
}
