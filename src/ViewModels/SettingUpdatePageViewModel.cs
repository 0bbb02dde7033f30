/*
 * Backs the settings page: it shows the app's file version and log folder, runs a version check,
 * opens the help and bug-report pages, toggles log upload and returns to the previous page.
 * CheckVersion starts the check on a worker thread and starts a 200 ms DispatcherTimer. The timer
 * polls until the helper reports it is finished, then replaces the checking text with one of two
 * update messages. The upload toggles write straight into Variable.UploadCISEnabled, the flag the
 * check page reads when it counts and runs the upload step.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;

using VDAAssistant.Backend.Global;
using VDAAssistant.Backend.LogFile;
using VDAAssistant.Backend.Utility;
using VDAAssistant.UI.Commands;
using VDAAssistant.UI.Pages;

using VDAAssistant.CommonInterface;
namespace VDAAssistant.UI.ViewModels
{
    public class SettingUpdatePageViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Assigned on the worker thread and read by timer_Tick; it is null until that thread
        /// creates it.
        /// </summary>
        private IVersion versionCheck;
        private MetroMainWindow _window;
        private string versionMessage;
        private string logFolderPath;
        private bool showVersionCheckButton;
        private bool showNoNeedUpdateText;
        private bool showNeedUpdateText;
        private bool showVersionCheckingText;
        private bool isExpand;
        private bool isUploadLogEnabled;
        private bool isUploadLogDisabled;
        private readonly DispatcherTimer _timer = new DispatcherTimer();
        #endregion

        #region Constructors
        /// <summary>
        /// Reads the version from the executing assembly's file version information, shows the
        /// check button and mirrors the global upload flag. Assigning IsUploadLogEnabled also
        /// writes the same value back to Variable and sets its disabled twin. The timer is wired
        /// here but started only in CheckVersion.
        /// </summary>
        public SettingUpdatePageViewModel(MetroMainWindow window)
        {
            // The same Log folder the check page opens: the entry assembly's directory with \Log
            // appended.
            LogFolderPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\Log";
            Assembly assembly = Assembly.GetExecutingAssembly();
            FileVersionInfo version = FileVersionInfo.GetVersionInfo(assembly.Location);
            VersionMessage = version.FileVersion;
            ShowVersionCheckButton = true;
            ShowVersionCheckingText = false;
            ShowNoNeedUpdateText = false;
            ShowNeedUpdateText = false;
            IsUploadLogEnabled = Variable.UploadCISEnabled;
            IsExpand = false;
            CommandVersionCheck = new DelegateCommand { ExecuteAction = CheckVersion };
            CommandReportBug = new DelegateCommand { ExecuteAction = ReportBug };
            ExitConfiguration = new DelegateCommand { ExecuteAction = ExitConfig };
            ExpandCommand = new DelegateCommand { ExecuteAction = SwitchExpandValue };
            OpenHelplinkCommand = new DelegateCommand { ExecuteAction = OpenHelpWebPage };
            _timer.Tick += this.timer_Tick;
            _timer.Interval = TimeSpan.FromMilliseconds(200);
            _window = window;
        }
        #endregion

        #region Methods
        /// <summary>
        /// CheckVersion
        /// </summary>
        /// <param name="param">The type is Object</param>
        private void CheckVersion(object param)
        {
            // The visibility flags are flipped on the worker thread before the check runs, and the
            // timer starts at once and waits for versionCheck to appear. Each press starts another
            // thread and replaces versionCheck with a new helper.
            new Thread(new ThreadStart(() =>
            {
                ShowVersionCheckButton = false;
                ShowVersionCheckingText = true;
                versionCheck = new VersionHelper();
                versionCheck.Check();
            })).Start();
            _timer.Start();
        }

        /// <summary>
        /// Report bug
        /// </summary>
        /// <param name="param">The type is Object</param>
        private void ReportBug(object param)
        {
            // Opens the page through Process.Start; any failure is logged through FileLog instead
            // of being thrown.
            try
            {
                Process.Start("https://podio.com/webforms/YOUR_FORM_ID/YOUR_FORM_ITEM_ID");
            }
            catch (Exception ex)
            {
                FileLog.Instance.Error(ResourceHelper.TranslateMessage("Hint_Exception", ex.Message));
            }
        }

        /// <summary>
        /// Open url
        /// </summary>
        /// <param name="param">The type is Object</param>
        private void OpenHelpWebPage(object param)
        {
            // Uses the same open-and-log pattern as ReportBug.
            try
            {
                Process.Start("http://support.vendor.example/article/KB207624");
            }
            catch (Exception ex)
            {
                FileLog.Instance.Error(ResourceHelper.TranslateMessage("Hint_Exception", ex.Message));
            }
        }

        /// <summary>
        /// Jump to one of two pages base on current page.
        /// </summary>
        /// <param name="param">The type is Object</param>
        private void ExitConfig(object param)
        {
            // Saves the settings page before changing frames. If the page before settings was a
            // WelcomePage, a fresh WelcomePage is built; any other earlier page object is reused
            // as it is, with its state. For example, settings opened from a check page returns to
            // that same page. earlyFrame must be set, or GetType throws on null.
            object configurationPage = _window.currentFrame;
            if (_window.earlyFrame.GetType() == typeof(WelcomePage))
            {
                _window.currentFrame = new WelcomePage(_window);
            }
            else
            {
                _window.currentFrame = _window.earlyFrame;
            }
            // Stores the settings page as the earlier frame, matching how the other pages record
            // where they came from.
            _window.earlyFrame = configurationPage;
            _window.PART_CONFIGURE.IsEnabled = true;
            _window.showFrame.Navigate(_window.currentFrame);
        }

        /// <summary>
        /// DispatcherTimer, polls the version check until it finishes and shows its result.
        /// </summary>
        /// <param name="sender">The type is Object</param>
        /// <param name="e">The type is EventArgs</param>
        private void timer_Tick(object sender, EventArgs e)
        {
            // versionCheck is set on the worker thread, so early ticks can see null and simply
            // wait.
            if (versionCheck != null && versionCheck.IsFinished)
            {
                ShowVersionCheckingText = false;
                ShowNoNeedUpdateText = versionCheck.Result;
                ShowNeedUpdateText = !ShowNoNeedUpdateText;
                _timer.Stop();
            }
        }

        /// <summary>
        /// Control the LogFolderPath show or not
        /// </summary>
        /// <param name="parameter">The type is Object</param>
        private void SwitchExpandValue(object parameter)
        {
            // Flips whether the log folder path is expanded each time the command runs.
            IsExpand = !IsExpand;
        }
        #endregion

        #region Properties

        public DelegateCommand CommandVersionCheck { get; set; }
        public DelegateCommand CommandReportBug { get; set; }
        public DelegateCommand ExitConfiguration { get; set; }
        public DelegateCommand ExpandCommand { get; set; }
        public DelegateCommand OpenHelplinkCommand { get; set; }
        public string VersionMessage
        {
            get
            {
                return versionMessage;
            }
            set
            {
                versionMessage = value;
                RaisePropertyChanged("VersionMessage");
            }
        }

        public string LogFolderPath
        {
            get
            {
                return logFolderPath;
            }
            set
            {
                logFolderPath = value;
                RaisePropertyChanged("LogFolderPath");
            }
        }

        public bool ShowVersionCheckButton
        {
            get
            {
                return showVersionCheckButton;
            }
            set
            {
                showVersionCheckButton = value;
                RaisePropertyChanged("ShowVersionCheckButton");
            }
        }

        public bool ShowNoNeedUpdateText
        {
            get
            {
                return showNoNeedUpdateText;
            }
            set
            {
                showNoNeedUpdateText = value;
                RaisePropertyChanged("ShowNoNeedUpdateText");
            }
        }

        public bool ShowNeedUpdateText
        {
            get
            {
                return showNeedUpdateText;
            }
            set
            {
                showNeedUpdateText = value;
                RaisePropertyChanged("ShowNeedUpdateText");
            }
        }

        public bool ShowVersionCheckingText
        {
            get
            {
                return showVersionCheckingText;
            }
            set
            {
                showVersionCheckingText = value;
                RaisePropertyChanged("ShowVersionCheckingText");
            }
        }

        public bool IsExpand
        {
            get
            {
                return isExpand;
            }
            set
            {
                isExpand = value;
                RaisePropertyChanged("IsExpand");
            }
        }

        /// <summary>
        /// The two upload properties are one flag seen from both sides. Either setter writes both
        /// backing fields directly, which avoids the setters calling each other, updates
        /// Variable.UploadCISEnabled and notifies both names.
        /// </summary>
        public bool IsUploadLogEnabled
        {
            get
            {
                return isUploadLogEnabled;
            }
            set
            {
                isUploadLogEnabled = value;
                isUploadLogDisabled = !value;
                Variable.UploadCISEnabled = value;
                RaisePropertyChanged("IsUploadLogEnabled");
                RaisePropertyChanged("IsUploadLogDisabled");
            }
        }

        /// <summary>
        /// Mirror of IsUploadLogEnabled: setting this true makes IsUploadLogEnabled false and turns
        /// the global upload off.
        /// </summary>
        public bool IsUploadLogDisabled
        {
            get
            {
                return isUploadLogDisabled;
            }
            set
            {
                isUploadLogDisabled = value;
                isUploadLogEnabled = !value;
                Variable.UploadCISEnabled = !value;
                RaisePropertyChanged("IsUploadLogDisabled");
                RaisePropertyChanged("IsUploadLogEnabled");
            }
        }        

        #endregion      
    }
}
