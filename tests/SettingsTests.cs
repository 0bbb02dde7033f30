/*
 * Checks that XMLHelper.IsNodeExist finds the Setting node in Settings.xml, and that it reports
 * the node missing both when the node is removed and when the file is gone.
 */
using System.IO;
using Xunit;

using VDAAssistant.Backend.Global;
using VDAAssistant.Backend.Utility;

// Tests change the registry, Variable and Settings.xml, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace VDAAssistant.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void FirstRunMarkerIsTheSettingNode()
        {
            string original = File.ReadAllText(Constant.SettingsPath);
            try
            {
                Assert.True(XMLHelper.Run(XMLHelper.IsNodeExist, null, false));
                // Only the exact self-closing form is replaced, so the file must contain it
                // written that way.
                File.WriteAllText(Constant.SettingsPath, original.Replace("<Setting />", string.Empty));
                Assert.False(XMLHelper.Run(XMLHelper.IsNodeExist, null, false));
                File.Delete(Constant.SettingsPath);
                Assert.False(XMLHelper.Run(XMLHelper.IsNodeExist, null, false));
            }
            finally
            {
                // Restored in finally, so a failed assertion does not leave later tests without
                // the file.
                File.WriteAllText(Constant.SettingsPath, original);
            }
        }
    }
}
