/*
 * Bindable state for one step in a check list: its name, description, message, finished flag,
 * CheckStatus result and whether its row is expanded. Every setter stores the value and then
 * raises PropertyChanged under the matching property name, even when the value is unchanged.
 * ExpandCommand toggles IsExpand through the IsExpand setter, so the view is notified of each
 * toggle.
 */
using VDAAssistant.UI.Commands;
using VDAAssistant.CommonInterface;

namespace VDAAssistant.UI.ViewModels
{
    class CheckStepViewModel : BaseViewModel
    {
        bool isExpand;
        string stepName;
        string stepDescription;
        bool isFinished;
        CheckStatus result;
        string stepMessage;

        public DelegateCommand ExpandCommand { get; set; }

        public CheckStepViewModel()
        {
            // No CanExecuteFunc is set, so the command can always run.
            ExpandCommand = new DelegateCommand();
            ExpandCommand.ExecuteAction = SwitchExpandValue;
        }

        /// <summary>
        /// Only the name reaches StepName.
        /// </summary>
        public void SetStepName(int stepNumber, string name)
        {
            // Formatting with "{0}" turns a null name into an empty string, for example
            // SetStepName(3, null) sets StepName to "".
            this.StepName = string.Format("{0}", name);
        }

        void SwitchExpandValue(object parameter)
        {
            // Goes through the property rather than the field so the toggle raises PropertyChanged
            // for IsExpand.
            this.IsExpand = !IsExpand;
        }

        public bool IsExpand
        {
            get
            {
                return this.isExpand;
            }
            set
            {
                this.isExpand = value;
                // The string must match the property name exactly, or bindings to IsExpand will
                // not refresh.
                this.RaisePropertyChanged("IsExpand");
            }
        }

        public string StepName
        {
            get
            {
                return this.stepName;
            }
            set
            {
                this.stepName = value;
                this.RaisePropertyChanged("StepName");
            }
        }

        public string StepDescription
        {
            get
            {
                return this.stepDescription;
            }
            set
            {
                this.stepDescription = value;
                this.RaisePropertyChanged("StepDescription");
            }
        }

        public bool IsFinished
        {
            get
            {
                return this.isFinished;
            }
            set
            {
                this.isFinished = value;
                this.RaisePropertyChanged("IsFinished");
            }
        }

        public CheckStatus Result
        {
            get
            {
                return this.result;
            }
            set
            {
                this.result = value;
                // The result converters bind to this value, so changing it updates the step's
                // image.
                this.RaisePropertyChanged("Result");
            }
        }

        public string StepMessage
        {
            get
            {
                return this.stepMessage;
            }
            set
            {
                this.stepMessage = value;
                this.RaisePropertyChanged("StepMessage");
            }
        }
    }
}
