/*
 * Page that binds to a registration-check view model, built with the hosting main window.
 */
using System.Windows;
using System.Windows.Controls;
using VDAAssistant.UI.ViewModels;

namespace VDAAssistant.UI.Pages
{
    /// <summary>
    /// MainCheckPage.xaml 的交互逻辑
    /// </summary>
    public partial class MainCheckPage : UserControl
    {
        public MainCheckPage(MetroMainWindow window)
        {
            // Set before InitializeComponent so the XAML's bindings resolve against this view
            // model as they load.
            this.DataContext = new RegistrationCheckPageViewModel(window);
            InitializeComponent();
        }
    }
}
