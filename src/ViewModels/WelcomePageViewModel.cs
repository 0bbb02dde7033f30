/*
 * Backs the welcome page, where the user picks local or remote checking, enters the remote machine
 * and user names, and starts a check. Mode, names, password and the upload choice are all mirrored
 * into the static Variable settings. In remote mode a 300 ms DispatcherTimer repeatedly asks
 * NetworkHelper whether the start button should be enabled; switching to local stops it and
 * enables the button. Starting a check first validates the remote input and, if it passes,
 * navigates to a new MainCheckPage.
 */
using System;
using System.CodeDom;
using System.Diagnostics;
using System.Windows.Threading;

using VDAAssistant.Backend.Global;
using VDAAssistant.Backend.LogFile;
using VDAAssistant.Backend.Utility;
using VDAAssistant.UI.Commands;
using VDAAssistant.UI.Pages;

namespace VDAAssistant.UI.ViewModels
{
    internal class WelcomePageViewModel : BaseViewModel
    {
        #region Event and Delegate
        /// <summary>
        /// Callback supplied by the creator; the constructor calls it once with
        /// Variable.RemotePassword.
        /// </summary>
        private Action<string> mSetPasswordBox;
        #endregion

        #region Fields
        private bool isUploadLogEnabled;
        private bool isUploadLogDisabled;
        private bool isSettingVisible;
        private bool isRemoteCheck;
        private bool isStartCheckEnabled;
        private bool isLocalCheck;
        private string remoteVDAName;
        private string remoteUserName;
        private string errorMessage;
        private MetroMainWindow _window = null;
        private readonly DispatcherTimer _timer = new DispatcherTimer();
        #endregion

        #region Methods

        /// <summary>
        /// Open the MainCheckPage
        /// </summary>
        /// <param name="parameter">The type is Object</param>
        private void StartCheck(object parameter)
        {
            // Clears the previous error. The input password is copied to RemotePassword before
            // validation and again before navigation.
            ErrorMessage = "";
            Variable.RemotePassword = Variable.InputPassword;
            if (Variable.RemoteCheckEnabled)
            {
                // In remote mode a non-empty message from RemoteInputCheckUI is shown and stops
                // navigation; an empty one stops the polling timer and lets navigation go ahead.
                ErrorMessage = NetworkHelper.RemoteInputCheckUI();
                if (ErrorMessage.Length > 0)
                {
                    return;
                }

                if (_timer != null)
                {
                    _timer.Stop();
                }

            }
            // Uses the same earlyFrame bookkeeping as the other pages, which ExitConfig on the
            // settings page reads.
            _window.earlyFrame = _window.currentFrame;
            _window.currentFrame = new MainCheckPage(_window);
            Variable.RemotePassword = Variable.InputPassword;
            _window.showFrame.Navigate(_window.currentFrame);
        }

        /// <summary>
        /// OpenUrl
        /// </summary>
        /// <param name="param">The type is Object</param>
        private void OpenHelpWebPage(object param)
        {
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
        /// Refresh whether the start check button is enabled.
        /// </summary>
        /// <param name="sender">The type is Object</param>
        /// <param name="e">The type is EventArgs</param>
        void timer_Tick(object sender, EventArgs e)
        {
            // Also stored globally, and the constructor reads it back whenever this view model is
            // created again.
            Variable.StartCheckEnabled = NetworkHelper.IsCheckButtonEnabled();
            IsStartCheckEnabled = Variable.StartCheckEnabled;
        }

        private bool IsFirstTimeRun()
        {
            // Use XMLHelper to check whether the setting node exists
            return XMLHelper.Run(XMLHelper.IsNodeExist, null, false);
        }
        #endregion

        #region Constructors

        /// <summary>
        /// WelcomePageViewModel's constructor
        /// </summary>
        /// <param name="setPasswordBox">The type is Action<string></param>
        public WelcomePageViewModel(MetroMainWindow window, Action<string> setPasswordBox)
        {
            // Order matters here: the first-run default for upload is set before
            // IsUploadLogEnabled copies it.
            this.mSetPasswordBox = setPasswordBox;
            _window = window;
            // On a first run the settings are shown and upload is forced on.
            IsSettingVisible = IsFirstTimeRun();

            if (IsSettingVisible)
            {
                Variable.UploadCISEnabled = true;
            }
            IsUploadLogEnabled = Variable.UploadCISEnabled;
            // IsRemoteCheck's setter also sets IsLocalCheck, which starts or stops the timer. For
            // example, with remote enabled, IsLocalCheck becomes false and the timer starts; the
            // next line assigns the same false again and starts it again.
            IsRemoteCheck = Variable.RemoteCheckEnabled;
            IsLocalCheck = Variable.LocalCheckEnabled;
            IsStartCheckEnabled = Variable.StartCheckEnabled;
            RemoteVDAName = Variable.RemoteVDAName;
            RemoteUserName = Variable.RemoteUserName;
            // mSetPasswordBox must not be null, because it is invoked here.
            mSetPasswordBox(Variable.RemotePassword);
            ErrorMessage = string.Empty;
            StartCheckCommand = new DelegateCommand { ExecuteAction = StartCheck };
            OpenHelplinkCommand = new DelegateCommand { ExecuteAction = OpenHelpWebPage };
            _timer.Tick += this.timer_Tick;
            // The interval is assigned after IsLocalCheck may already have started the timer.
            _timer.Interval = TimeSpan.FromMilliseconds(300);
        }
        #endregion

        #region Properties
        /// <summary>
        /// The same paired flag as on the settings page; both pages write
        /// Variable.UploadCISEnabled.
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

        public bool IsSettingVisible
        {
            get
            {
                return isSettingVisible;
            }
            set
            {
                isSettingVisible = value;
                RaisePropertyChanged("IsSettingVisible");
            }
        }

        public bool IsRemoteCheck
        {
            get
            {
                return isRemoteCheck;
            }
            set
            {
                isRemoteCheck = value;
                // Local and remote modes are exclusive. IsLocalCheck's setter tells its view and
                // starts or stops the polling timer.
                IsLocalCheck = !value;
                Variable.RemoteCheckEnabled = value;
                Variable.LocalCheckEnabled = !value;
                RaisePropertyChanged("IsRemoteCheck");
            }
        }

        public bool IsStartCheckEnabled
        {
            get
            {
                return isStartCheckEnabled;
            }
            set
            {
                isStartCheckEnabled = value;
                RaisePropertyChanged("IsStartCheckEnabled");
            }
        }

        public bool IsLocalCheck
        {
            get
            {
                return isLocalCheck;
            }
            set
            {
                // Sets the remote field and both global mode flags directly, and raises a change
                // only for IsLocalCheck.
                isLocalCheck = value;
                isRemoteCheck = !value;
                Variable.LocalCheckEnabled = value;
                Variable.RemoteCheckEnabled = !value;
                RaisePropertyChanged("IsLocalCheck");

                // Local mode turns the start button on at once and stops polling. Remote mode
                // starts polling, and timer_Tick then decides whether the button is enabled.
                if (value)
                {
                    Variable.StartCheckEnabled = value;
                    IsStartCheckEnabled = Variable.StartCheckEnabled;
                    if (_timer != null)
                    {
                        _timer.Stop();
                    }
                }
                else
                {
                    _timer.Start();
                }
            }
        }

        public string RemoteVDAName
        {
            get
            {
                return remoteVDAName;
            }
            set
            {
                remoteVDAName = value;
                Variable.RemoteVDAName = value;
                RaisePropertyChanged("RemoteVDAName");
                // ErrorMessage takes whatever CheckMachineFormat returns on each name change,
                // replacing any earlier message.
                ErrorMessage = NetworkHelper.CheckMachineFormat();
            }
        }

        public string RemoteUserName
        {
            get
            {
                return remoteUserName;
            }
            set
            {
                remoteUserName = value;
                // Kept in Variable so the remote check and a later welcome page see the same user
                // name.
                Variable.RemoteUserName = value;
                RaisePropertyChanged("RemoteUserName");
            }
        }

        public string ErrorMessage
        {
            get
            {
                return errorMessage;
            }
            set
            {
                errorMessage = value;
                RaisePropertyChanged("ErrorMessage");
            }
        }

        public DelegateCommand StartCheckCommand { get; set; }

        public DelegateCommand OpenHelplinkCommand { get; set; }

        #endregion      
   }
}
