namespace VDAAssistant.CommonInterface
{
    /// <summary>
    /// The update check; Result is true when no update is needed.
    /// </summary>
    public interface IVersion
    {
        bool IsFinished { get; }
        bool Result { get; }
        void Check();
    }
}
