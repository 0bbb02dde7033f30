namespace VDAAssistant.CommonInterface
{
    /// <summary>
    /// The result of one check step or of a whole run. Success and Failed are other names for Ok
    /// and Error.
    /// </summary>
    public enum CheckStatus
    {
        Ok,
        Warning,
        Error,
        Unknown,
        Skipped,
        Running,
        Cancel,
        Success = Ok,
        Failed = Error
    }

    /// <summary>
    /// The state of the result log upload to the Insight Service.
    /// </summary>
    public enum UploadStatus
    {
        Uploading,
        Success,
        Failure
    }
}
