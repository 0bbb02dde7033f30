using System;

using VDAAssistant.CommonInterface;

namespace VDAAssistant.Backend.Utility
{
    /// <summary>
    /// Asks the Insight Service for the newest version.
    /// </summary>
    public class VersionHelper : IVersion
    {
        #region Properties
        public bool IsFinished { get; private set; }

        public bool Result { get; private set; }
        #endregion

        #region Methods
        public void Check()
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
