/*
 * Describes a check that a background thread runs after StartCheck or StartRemoteCheck; readers
 * poll IsFinished and the step lists under PropertyLock, as the command line does, printing
 * FinishedCheckSteps by index as the list grows.
 */
using System.Collections.Generic;

namespace VDAAssistant.CommonInterface
{
    /// <summary>
    /// A check run on a background thread; its state is read and written under PropertyLock.
    /// </summary>
    public interface ICheckProcess
    {
        object PropertyLock { get; }
        int TotalCheckSteps { get; }
        int FinishCheckStepsCount { get; }
        int FailureCheckStepsCount { get; }
        ICheckStep CurrentCheckStep { get; }
        IList<ICheckStep> VDARegistrationCheckSteps { get; }
        IList<ICheckStep> SessionLaunchCheckSteps { get; }
        IList<ICheckStep> FinishedCheckSteps { get; }
        string CurrentProgressBarMessage { get; }
        string Message { get; }
        bool IsFinished { get; }
        CheckStatus Result { get; }
        /// <summary>
        /// Read before each local step starts; when set, that run stops with Result Cancel.
        /// </summary>
        bool CancelFlag { get; set; }
        bool RemoteErrorFlag { get; }
        bool RemoteCancelFlag { get; }
        void StartCheck();
        void StartRemoteCheck();
    }
}
