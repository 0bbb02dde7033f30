using System;

using VDAAssistant.CommonInterface;

namespace VDAAssistant.Backend.CommandLine
{
    /// <summary>
    /// The program's command-line mode.
    /// </summary>
    public class CommandLineHandler : ICommandLine
    {
        #region Methods
        public static void DisplayHeader()
        {
            throw new NotImplementedException();
        }

        public void Process(string[] args)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
