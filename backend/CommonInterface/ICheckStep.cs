namespace VDAAssistant.CommonInterface
{
    /// <summary>
    /// One step of a check, as the check page shows it.
    /// </summary>
    public interface ICheckStep
    {
        int StepNumber { get; }
        string Name { get; }
        string Description { get; }
        bool IsFinished { get; }
        CheckStatus Result { get; }
        string Message { get; }
    }
}
