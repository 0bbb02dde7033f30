namespace VDAAssistant.CommonInterface
{
    /// <summary>
    /// Runs the program's command-line mode.
    /// </summary>
    public interface ICommandLine
    {
        void Process(string[] args);
    }
}
