/*
 * Implements ICommand by forwarding to two settable delegates, so a view model can attach
 * behaviour by assigning ExecuteAction and an optional CanExecuteFunc.
 */
using System;
using System.Windows.Input;

namespace VDAAssistant.UI.Commands
{
    public class DelegateCommand : ICommand
    {
        public Action<object> ExecuteAction { get; set; }
        public Func<object, bool> CanExecuteFunc { get; set; }

        public bool CanExecute(object parameter)
        {
            if (CanExecuteFunc == null) return true;
            return CanExecuteFunc(parameter);
        }

        /// <summary>
        /// Subscriptions are discarded, so bound controls never receive a signal to re-query
        /// CanExecute.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { }
            remove { }
        }

        public void Execute(object parameter)
        {
            if (ExecuteAction == null) return;
            ExecuteAction(parameter);
        }
    }
}
