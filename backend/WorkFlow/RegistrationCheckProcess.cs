using System;
using System.Collections.Generic;

using VDAAssistant.CommonInterface;

namespace VDAAssistant.Backend.WorkFlow
{
    /// <summary>
    /// The registration and session launch check.
    /// </summary>
    public class RegistrationCheckProcess : ICheckProcess
    {
        #region Properties
        public object PropertyLock { get; } = new object();
        public int TotalCheckSteps { get; private set; }
        public int FinishCheckStepsCount { get; private set; }
        public int FailureCheckStepsCount { get; private set; }
        public ICheckStep CurrentCheckStep { get; private set; }
        public IList<ICheckStep> VDARegistrationCheckSteps { get; } = new List<ICheckStep>();
        public IList<ICheckStep> SessionLaunchCheckSteps { get; } = new List<ICheckStep>();
        public IList<ICheckStep> FinishedCheckSteps { get; } = new List<ICheckStep>();
        public string CurrentProgressBarMessage { get; private set; }
        public string Message { get; private set; }
        public bool IsFinished { get; private set; }
        public CheckStatus Result { get; private set; }
        public bool CancelFlag { get; set; }
        public bool RemoteErrorFlag { get; private set; }
        public bool RemoteCancelFlag { get; private set; }
        #endregion

        #region Methods
        public void StartCheck()
        {
            throw new NotImplementedException();
        }

        public void StartRemoteCheck()
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
