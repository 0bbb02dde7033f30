/*
 * Page that binds to a settings view model, built with the hosting main window.
 */
using System.Windows;
using System.Windows.Controls;
using VDAAssistant.UI.ViewModels;

namespace VDAAssistant.UI.Pages
{
    /// <summary>
    /// ConfigurationPage.xaml 的交互逻辑
    /// </summary>
    public partial class ConfigurationPage : UserControl
    {
        public ConfigurationPage(MetroMainWindow window)
        {
            // Setting DataContext before InitializeComponent means bindings find the view model as
            // soon as the XAML loads.
            this.DataContext = new SettingUpdatePageViewModel(window);
            InitializeComponent();
        }
    }
}
