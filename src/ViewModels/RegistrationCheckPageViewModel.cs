/*
 * Drives the page that runs a registration check and shows its progress. The constructor builds
 * the step collections and commands and immediately calls StartCheck. StartCheck creates a
 * RegistrationCheckProcess, adds up the expected step count and starts either the local or the
 * remote check. A 500 ms DispatcherTimer then polls the process under its PropertyLock, copying
 * counts, the current step and new or changed steps into the bound observable collections. Once
 * the process reports it is finished, the tick may upload the log, deletes the upload log file,
 * stops the timer and later shows the summary panel from a background thread. Cancelling only sets
 * the process's CancelFlag under the same lock and leaves the outcome to the poll.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Threading;

using VDAAssistant.Backend.Global;
using VDAAssistant.Backend.LogFile;
using VDAAssistant.Backend.Utility;
using VDAAssistant.Backend.WorkFlow;
using VDAAssistant.UI.Commands;
using VDAAssistant.UI.Pages;
using VDAAssistant.UI.Properties;

using VDAAssistant.CommonInterface;

namespace VDAAssistant.UI.ViewModels
{
    internal class RegistrationCheckPageViewModel : BaseViewModel
    {
        #region Fields
        /// <summary>
        /// Denominator for progress: one step for the log upload when that is enabled, plus the
        /// local process's step count or the remote step count, all added in StartCheck.
        /// </summary>
        private int totalSteps;
        private int finishedStepCount;
        private bool isStartCheckEnabled;
        private bool isLocalCheck;
        private bool showOverallPanel;
        private CheckStatus checkResult;
        private bool isCancelCheckEnabled;
        private string verifiedStepsSummary;
        private string progressBarMessage;
        /// <summary>
        /// Created anew by each StartCheck. The tick and cancel paths read and write it inside a
        /// lock on its PropertyLock.
        /// </summary>
        private ICheckProcess checkProcess;
        private DateTime lastScanDateTime;
        private MetroMainWindow _window = null; 
        /// <summary>
        /// Ticks run on the UI dispatcher, which lets timer_Tick change the bound observable
        /// collections directly.
        /// </summary>
        private readonly DispatcherTimer _timer = new DispatcherTimer();
        /// <summary>
        /// The Log folder beside the entry executable: the entry assembly's directory with \Log
        /// appended.
        /// </summary>
        private string logFolderPath = Path.GetDirectoryName(Assembly.GetEntryAssembly().Location) + @"\Log";
        #endregion

        #region Constructors
        /// <summary>
        /// Sets the initial display state, wires the three commands and the polling timer, then
        /// starts a check at once, so checking begins as soon as the view model is created.
        /// </summary>
        public RegistrationCheckPageViewModel(MetroMainWindow window) 
        {
            _window = window;
            VerifiedStepsSummary = Resources.Default_Success_Steps_Title;
            ShowOverallPanel = false;
            CheckResult = CheckStatus.Success;
            FinishedStepCount = 0;
            // TotalSteps starts at 0, and StartCheck only adds to it, so the step counts are added
            // on top of this base.
            TotalSteps = 0;
            CurrentCheckStep = new CheckStepViewModel();
            VDARegistrationCheckSteps = new ObservableCollection<CheckStepViewModel>();
            SessionLaunchCheckSteps = new ObservableCollection<CheckStepViewModel>();
            FinishedCheckSteps = new ObservableCollection<CheckStepViewModel>();
            // StartCheckCommand runs BackCheck, so a button bound to it navigates back to the
            // welcome page rather than starting a check on this page.
            StartCheckCommand = new DelegateCommand { ExecuteAction = BackCheck };
            CancelCheckCommand = new DelegateCommand { ExecuteAction = CancelCheck };
            OpenLogFolderCommand = new DelegateCommand { ExecuteAction = OpenLogFolder };
            // The timer is wired here but only started at the end of StartCheck.
            _timer.Tick += this.timer_Tick;
            _timer.Interval = TimeSpan.FromMilliseconds(500);
            // Must come last: StartCheck clears the collections and starts the timer created
            // above.
            StartCheck(null);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Resets the buttons, the current step and the three lists, creates a new process and
        /// chooses the mode from Variable: local calls StartCheck on the process, otherwise
        /// StartRemoteCheck. It returns as soon as the timer is started; timer_Tick reads all
        /// further progress back from the process.
        /// </summary>
        private void StartCheck(object parameter)
        {
            ShowOverallPanel = false;
            IsStartCheckEnabled = false;
            IsCancelCheckEnabled = true;
            // Only local mode gets this fixed text; in remote mode timer_Tick copies the process's
            // own message on every tick.
            if (Variable.LocalCheckEnabled)
            {
                ProgressBarMessage = "Analyzing your local VDA...";
            }
            CurrentCheckStep.StepName = null;
            VDARegistrationCheckSteps.Clear();
            SessionLaunchCheckSteps.Clear();
            FinishedCheckSteps.Clear();
            FinishedStepCount = 0;
            checkProcess = new RegistrationCheckProcess();
            // The upload is counted as one extra step, and timer_Tick adds 1 to FinishedStepCount
            // after it uploads.
            if (Variable.UploadCISEnabled)
            {
                TotalSteps += 1;
            }

            if (Variable.LocalCheckEnabled)
            {
                IsLocalCheck = true;
                // Example: with upload enabled and a local process reporting 10 steps, TotalSteps
                // becomes 1 + 10 = 11.
                TotalSteps += checkProcess.TotalCheckSteps;
                checkProcess.StartCheck();
            }
            else
            {
                IsLocalCheck = false;
                // The remote total comes from RemoteRunHelper.StepCount rather than the process,
                // the same value timer_Tick compares against to tell if the remote run is
                // complete.
                TotalSteps += Backend.Remote.RemoteRunHelper.StepCount;
                checkProcess.StartRemoteCheck();
            }
            _timer.Start();
        }

        /// <summary>
        /// Back the WelcomePage
        /// </summary>
        /// <param name="parameter">The type is Object</param>
        private void BackCheck(object parameter)
        {
            // Records the current page as earlyFrame before navigating; ExitConfig on the settings
            // page reads earlyFrame to decide where to return.
            _window.earlyFrame = _window.currentFrame;
            _window.currentFrame = new WelcomePage(_window);
            _window.showFrame.Navigate(_window.currentFrame);
        }

        /// <summary>
        /// Update UI
        /// </summary>
        /// <param name="sender">The type is Object</param>
        /// <param name="e">The type is EventArgs</param>
        private void timer_Tick(object sender, EventArgs e)
        {
            // Holding PropertyLock gives one consistent snapshot of the counts, the current step
            // and the step lists while the process may be changing them.
            lock (checkProcess.PropertyLock)
            {
                if (Variable.RemoteCheckEnabled)
                {
                    // In remote mode IsLocalCheck turns true only when every remote step is done,
                    // for example 6 of 6; at 5 of 6 it is false.
                    IsLocalCheck = checkProcess.FinishCheckStepsCount == Backend.Remote.RemoteRunHelper.StepCount;
                }
                FinishedStepCount = checkProcess.FinishCheckStepsCount;
                if (Variable.RemoteCheckEnabled)
                {
                    ProgressBarMessage = checkProcess.CurrentProgressBarMessage;
                }
                // Step details are synced only when the process has a current step; until then the
                // lists stay as StartCheck cleared them.
                if (checkProcess.CurrentCheckStep != null)
                {
                    CurrentCheckStep.SetStepName(checkProcess.CurrentCheckStep.StepNumber, checkProcess.CurrentCheckStep.Name);
                    CurrentCheckStep.IsFinished = checkProcess.CurrentCheckStep.IsFinished;
                    CurrentCheckStep.Result = checkProcess.CurrentCheckStep.Result;
                    UpdateCurrentCheckingSteps();
                    UpdateFinishedCheckSteps();
                }

                // A remote check that is still running, with no error and no cancel, returns here
                // and skips both the finish handling and the count test below. For example, 3 of 6
                // steps done returns.
                if (Variable.RemoteCheckEnabled && !checkProcess.RemoteErrorFlag && !checkProcess.RemoteCancelFlag && (checkProcess.FinishCheckStepsCount < Backend.Remote.RemoteRunHelper.StepCount))
                {
                    return;
                }

                if (checkProcess.IsFinished)
                {
                    // The upload call runs here on the tick, and the extra step that StartCheck
                    // added to TotalSteps is then marked done.
                    if (Variable.UploadCISEnabled)
                    {
                        ProgressBarMessage = "Uploading log to Obrotro Insight Service...";
                        NetworkHelper.UploadLogToCIS();
                        FinishedStepCount += 1;
                    }
                    // clean the result log file
                    File.Delete(Constant.UploadCISLogPath);
                    _timer.Stop();
                    // The timer is stopped before this, so no later tick repeats the upload or the
                    // file deletion.
                    IsStartCheckEnabled = true;
                    CheckResult = checkProcess.Result;
                    // The summary is set on a separate thread after an 800 ms pause, so the tick
                    // returns at once while the lock is still held.
                    new Thread(
                        () =>
                        {
                            Thread.Sleep(800);
                            ShowOverallPanel = true;
                            // Summary rules: the default success text stays unless there are
                            // failures, in which case the count is formatted into the failure
                            // title (2 failures gives the failure title with 2). A cancelled
                            // result or zero finished steps gives the cancel text. In remote mode
                            // an error message, and then a cancel flag, override either.
                            if (CheckResult != CheckStatus.Cancel && FinishedStepCount > 0)
                            {
                                if (checkProcess.FailureCheckStepsCount > 0)
                                {
                                    VerifiedStepsSummary = String.Format(Resources.Default_Failure_Steps_Title, checkProcess.FailureCheckStepsCount);
                                }
                            }
                            else
                            {
                                VerifiedStepsSummary = Resources.Default_Cancel_Steps_Title;
                            }
                            if (Variable.RemoteCheckEnabled)
                            {
                                if (checkProcess.RemoteErrorFlag)
                                {
                                    VerifiedStepsSummary = checkProcess.Message;
                                }
                                if (checkProcess.RemoteCancelFlag)
                                {
                                    VerifiedStepsSummary = Resources.Default_Cancel_Steps_Title;
                                }
                            }
                        }).Start();
                    // Leaves the tick here, so the final count test below runs only while the
                    // process is unfinished.
                    return;
                }
            }
            // Fallback stop for a process that is not finished but whose counted steps already
            // meet the total, for example 11 of 11. An unfinished remote check with no error or
            // cancel never gets here, because it returns earlier.
            if (FinishedStepCount >= TotalSteps) {
                _timer.Stop();
                IsStartCheckEnabled = true;
            }
        }

        /// <summary>
        /// Cancel check
        /// </summary>
        /// <param name="parameter">The type is Object</param>
        private void CancelCheck(object parameter)
        {
            // With no process there is nothing to cancel. The button is disabled first so it can't
            // be pressed twice. Setting CancelFlag under PropertyLock is the only action; the
            // outcome shows up when timer_Tick sees the process finish.
            if (checkProcess != null)
            {
                IsCancelCheckEnabled = false;
                lock (checkProcess.PropertyLock)
                {
                    checkProcess.CancelFlag = true;
                }
            }
        }
        
        /// <summary>
        /// Open log folder
        /// </summary> 
        /// <param name="param">The type is Object</param>
        private void OpenLogFolder(object param)
        {
            try
            {
                // Returns without doing anything if the path contains any invalid path character.
                // Otherwise it creates the folder if needed and hands the path to Process.Start;
                // any exception is logged through FileLog and not rethrown.
                if (logFolderPath.Any(c => (Path.GetInvalidPathChars()).Contains(c)))
                {
                     return;
                }
                if (!Directory.Exists(logFolderPath))
                {
                    Directory.CreateDirectory(logFolderPath);
                }
                System.Diagnostics.Process.Start(logFolderPath);
            }
            catch (Exception ex)
            {
                FileLog.Instance.Error(ResourceHelper.TranslateMessage("Hint_Exception", ex.Message));
            }
        }

        /// <summary>
        /// Refresh the check result while scanning steps.
        /// </summary>
        private void UpdateCurrentCheckingSteps()
        {
            // Treats each UI list as a prefix of the matching process list. The condition requires
            // the UI count to be no larger than the process count and the process list to be
            // non-empty. The last UI item is refreshed in place, since it may have changed since
            // it was copied, and then the missing items are appended.
            if (this.VDARegistrationCheckSteps.Count <= checkProcess.VDARegistrationCheckSteps.Count && checkProcess.VDARegistrationCheckSteps.Count > 0)
            {
                if (this.VDARegistrationCheckSteps.Count > 0)
                {
                    var regUiStep = this.VDARegistrationCheckSteps[this.VDARegistrationCheckSteps.Count - 1];
                    ICheckStep regProcessStep = checkProcess.VDARegistrationCheckSteps[this.VDARegistrationCheckSteps.Count - 1];
                    regUiStep.IsFinished = regProcessStep.IsFinished;
                    regUiStep.Result = regProcessStep.Result;
                    // IsExpand is true only for a Warning or Failed result, here and wherever a
                    // step model is built.
                    regUiStep.IsExpand = regProcessStep.Result.Equals(CheckStatus.Warning) || regProcessStep.Result.Equals(CheckStatus.Failed);
                    regUiStep.StepMessage = regProcessStep.Message;
                }
                // i holds the first missing index and j counts the items appended. For example,
                // with 3 UI items and 5 process steps, j takes 0 and 1 and indices 3 and 4 are
                // copied.
                for (int i = this.VDARegistrationCheckSteps.Count, j = 0; j < checkProcess.VDARegistrationCheckSteps.Count - i; j++)
                {
                    var checkStepModel = new CheckStepViewModel();
                    ICheckStep processStep = checkProcess.VDARegistrationCheckSteps[i + j];
                    checkStepModel.SetStepName(processStep.StepNumber, processStep.Name);
                    checkStepModel.StepDescription = processStep.Description;
                    checkStepModel.IsFinished = processStep.IsFinished;
                    checkStepModel.Result = processStep.Result;
                    checkStepModel.IsExpand = processStep.Result.Equals(CheckStatus.Warning) || processStep.Result.Equals(CheckStatus.Failed);
                    checkStepModel.StepMessage = processStep.Message;
                    this.VDARegistrationCheckSteps.Add(checkStepModel);
                }
            }

            // The same prefix sync, applied to the session launch steps.
            if (this.SessionLaunchCheckSteps.Count <= checkProcess.SessionLaunchCheckSteps.Count && checkProcess.SessionLaunchCheckSteps.Count > 0)
            {
                if (this.SessionLaunchCheckSteps.Count > 0)
                {
                    var sessionUiStep = this.SessionLaunchCheckSteps[this.SessionLaunchCheckSteps.Count - 1];
                    ICheckStep sessionProcessStep = checkProcess.SessionLaunchCheckSteps[this.SessionLaunchCheckSteps.Count - 1];
                    sessionUiStep.IsFinished = sessionProcessStep.IsFinished;
                    sessionUiStep.Result = sessionProcessStep.Result;
                    sessionUiStep.IsExpand = sessionProcessStep.Result.Equals(CheckStatus.Warning) || sessionProcessStep.Result.Equals(CheckStatus.Failed);
                    sessionUiStep.StepMessage = sessionProcessStep.Message;
                }
                for (int i = this.SessionLaunchCheckSteps.Count, j = 0; j < checkProcess.SessionLaunchCheckSteps.Count - i; j++)
                {
                    var checkStepModel = new CheckStepViewModel();
                    ICheckStep processStep = checkProcess.SessionLaunchCheckSteps[i + j];
                    checkStepModel.SetStepName(processStep.StepNumber, processStep.Name);
                    checkStepModel.StepDescription = processStep.Description;
                    checkStepModel.IsFinished = processStep.IsFinished;
                    checkStepModel.Result = processStep.Result;
                    checkStepModel.IsExpand = processStep.Result.Equals(CheckStatus.Warning) || processStep.Result.Equals(CheckStatus.Failed);
                    checkStepModel.StepMessage = processStep.Message;
                    this.SessionLaunchCheckSteps.Add(checkStepModel);
                }
            }
        }

        /// <summary>
        /// Refresh the environment check result while scanning steps.
        /// </summary>
        private void UpdateFinishedCheckSteps()
        {
            // Unlike the other two lists, existing items here are never refreshed; only steps past
            // the UI count are copied. For example, 4 UI items and 6 process steps adds indices 4
            // and 5.
            if (this.FinishedCheckSteps.Count < checkProcess.FinishedCheckSteps.Count)
            {
                for (int i = this.FinishedCheckSteps.Count, j = 0; j < checkProcess.FinishedCheckSteps.Count - i; j++)
                {
                    var checkStepModel = new CheckStepViewModel();
                    ICheckStep processStep = checkProcess.FinishedCheckSteps[i + j];
                    checkStepModel.SetStepName(processStep.StepNumber, processStep.Name);
                    checkStepModel.StepDescription = processStep.Description;
                    checkStepModel.IsFinished = processStep.IsFinished;
                    checkStepModel.Result = processStep.Result;
                    checkStepModel.IsExpand = processStep.Result.Equals(CheckStatus.Warning) || processStep.Result.Equals(CheckStatus.Failed);
                    checkStepModel.StepMessage = processStep.Message;
                    this.FinishedCheckSteps.Add(checkStepModel);
                }
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Total check steps count.
        /// </summary>
        public int TotalSteps
        {
            get
            {
                return totalSteps;
            }
            set
            {
                // Each setter in this region stores the value and raises PropertyChanged, even
                // when the value is unchanged.
                totalSteps = value;
                RaisePropertyChanged("TotalSteps");
            }
        }

        /// <summary>
        /// Finished cehck steps count
        /// </summary>
        public int FinishedStepCount
        {
            get
            {
                return finishedStepCount;
            }
            set
            {
                finishedStepCount = value;
                RaisePropertyChanged("FinishedStepCount");
            }
        }

        /// <summary>
        /// Set false when a check starts and true when timer_Tick ends it.
        /// </summary>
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

        /// <summary>
        /// True in local mode. In remote mode timer_Tick sets it true only once all remote steps
        /// are done.
        /// </summary>
        public bool IsLocalCheck
        {
            get
            {
                return isLocalCheck;
            }
            set
            {
                isLocalCheck = value;
                RaisePropertyChanged("IsLocalCheck");
            }
        }

        /// <summary>
        /// Hidden while a check runs; the delayed background thread in timer_Tick turns it on.
        /// </summary>
        public bool ShowOverallPanel
        {
            get
            {
                return showOverallPanel;
            }
            set
            {
                showOverallPanel = value;
                RaisePropertyChanged("ShowOverallPanel");
            }
        }

        /// <summary>
        /// Starts as Success and takes the process's Result when the process finishes; a Cancel
        /// result selects the cancel summary.
        /// </summary>
        public CheckStatus CheckResult
        {
            get
            {
                return checkResult;
            }
            set
            {
                checkResult = value;
                RaisePropertyChanged("CheckResult");
            }
        }

        /// <summary>
        /// Turned on in StartCheck and turned off when cancel is pressed.
        /// </summary>
        public bool IsCancelCheckEnabled
        {
            get
            {
                return isCancelCheckEnabled;
            }
            set
            {
                isCancelCheckEnabled = value;
                RaisePropertyChanged("IsCancelCheckEnabled");
            }
        }

        /// <summary>
        /// Starts as the success title; timer_Tick may replace it with failure, cancel or remote
        /// error text.
        /// </summary>
        public string VerifiedStepsSummary 
        { 
            get
            {
                return verifiedStepsSummary;
            }
            set
            {
                verifiedStepsSummary = value;
                RaisePropertyChanged("VerifiedStepsSummary");
            }
        }

        /// <summary>
        /// Fixed text in a local check and copied from the process on each tick in a remote check;
        /// it is set to the upload text just before the log is uploaded.
        /// </summary>
        public string ProgressBarMessage
        {
            get
            {
                return progressBarMessage;
            }
            set
            {
                progressBarMessage = value;
                RaisePropertyChanged("ProgressBarMessage");
            }
        }
        /// <summary>
        /// This object is kept for the page's whole life and changed in place; StartCheck only
        /// clears its name.
        /// </summary>
        public CheckStepViewModel CurrentCheckStep { get; set; }
        /// <summary>
        /// These collections are created once and cleared on each run, so bindings keep the same
        /// instances.
        /// </summary>
        public ObservableCollection<CheckStepViewModel> VDARegistrationCheckSteps { get; set; }
        public ObservableCollection<CheckStepViewModel> SessionLaunchCheckSteps { get; set; }
        public ObservableCollection<CheckStepViewModel> FinishedCheckSteps { get; set; }
        public DelegateCommand StartCheckCommand { get; set; }
        public DelegateCommand CancelCheckCommand { get; set; }
        public DelegateCommand OpenLogFolderCommand { get; set; }
        #endregion
    }
}
