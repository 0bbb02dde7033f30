using System.Resources;

namespace VDAAssistant.UI.Properties
{
    /// <summary>
    /// The texts of Resources.resx. Kept in the source, because the XAML pass does not see a
    /// class generated at build time.
    /// </summary>
    internal static class Resources
    {
        #region Fields
        private static readonly ResourceManager manager = new ResourceManager("VDAAssistant.UI.Properties.Resources", typeof(Resources).Assembly);
        #endregion

        #region Properties
        internal static string Default_Success_Steps_Title
        {
            get
            {
                return manager.GetString("Default_Success_Steps_Title");
            }
        }

        /// <summary>
        /// Takes the count of failed steps as {0}.
        /// </summary>
        internal static string Default_Failure_Steps_Title
        {
            get
            {
                return manager.GetString("Default_Failure_Steps_Title");
            }
        }

        internal static string Default_Cancel_Steps_Title
        {
            get
            {
                return manager.GetString("Default_Cancel_Steps_Title");
            }
        }
        #endregion
    }
}
