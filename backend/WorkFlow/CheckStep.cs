using System;

using VDAAssistant.Backend.Utility;
using VDAAssistant.CommonInterface;

namespace VDAAssistant.Backend.WorkFlow
{
    /// <summary>
    /// One step of the check; its name and description come from the resx by its number.
    /// </summary>
    public class CheckStep : ICheckStep
    {
        #region Constructors
        public CheckStep(string group, int stepNumber)
        {
            Group = group;
            StepNumber = stepNumber;
            Name = ResourceHelper.TranslateMessage("Step" + stepNumber + "_Name");
            Description = ResourceHelper.TranslateMessage("Step" + stepNumber + "_Description");
        }
        #endregion

        #region Methods
        /// <summary>
        /// The finished step that a result log line stands for, or null when the line is none.
        /// </summary>
        public static CheckStep Parse(string line)
        {
            string[] fields = line.Split('\t');
            int stepNumber;
            CheckStatus result;
            if (fields.Length != 5 || (fields[0] != RegistrationCheckProcess.RegistrationGroup && fields[0] != RegistrationCheckProcess.SessionGroup)
                || !int.TryParse(fields[1], out stepNumber) || !Enum.TryParse(fields[3], out result))
            {
                return null;
            }
            return new CheckStep(fields[0], stepNumber) { Result = result, Message = fields[4], IsFinished = true };
        }
        #endregion

        #region Properties
        /// <summary>
        /// The name of the step's group: VDA registration or session launch.
        /// </summary>
        public string Group { get; private set; }

        public int StepNumber { get; private set; }

        public string Name { get; private set; }

        public string Description { get; private set; }

        public bool IsFinished { get; set; }

        public CheckStatus Result { get; set; }

        public string Message { get; set; }

        /// <summary>
        /// The step's line in the result log: group, number, name, result and message.
        /// </summary>
        public string ResultLine
        {
            get
            {
                return string.Join("\t", Group, StepNumber, Name, Result, Message);
            }
        }
        #endregion
    }
}
