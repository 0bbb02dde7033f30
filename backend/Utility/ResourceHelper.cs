using System.Resources;

namespace VDAAssistant.Backend.Utility
{
    /// <summary>
    /// Reads the back end's texts from Messages.resx.
    /// </summary>
    public static class ResourceHelper
    {
        #region Fields
        private static readonly ResourceManager manager = new ResourceManager("VDAAssistant.Backend.Utility.Messages", typeof(ResourceHelper).Assembly);
        #endregion

        #region Methods
        /// <summary>
        /// The text of key, formatted with args.
        /// </summary>
        public static string TranslateMessage(string key, params object[] args)
        {
            return string.Format(manager.GetString(key), args);
        }
        #endregion
    }
}
