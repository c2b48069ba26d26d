using System;
using System.Windows.Input;

namespace AdReporting
{
#if !UNITY_WSA && !UNITY_WP8
    public
#endif
    class ActionCommand : ICommand
    {
        #region Fields

        readonly Action execute;

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Creates a new command that can always execute.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        public ActionCommand(Action execute)
        {
            this.execute = execute;
        }

        protected internal ActionCommand(nuint dummy)
        {
        }
        #endregion // Constructors

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged = delegate { };

        public void Execute(object parameter)
        {
            execute();
        }
        #endregion // ICommand Members
    }
#if !UNITY_WSA && !UNITY_WP8
    public
#endif
    class ParameterActionCommand : ICommand
    {
        #region Fields

        readonly Action<object> execute;

        #endregion // Fields

        #region Constructors

        /// <summary>
        /// Creates a new command that can always execute.
        /// </summary>
        /// <param name="execute">The execution logic.</param>
        public ParameterActionCommand(Action<object> execute)
        {
            this.execute = execute;
        }

        protected internal ParameterActionCommand(nuint dummy)
        {
        }
        #endregion // Constructors

        #region ICommand Members

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged = delegate { };

        public void Execute(object parameter)
        {
            execute(parameter);
        }
        #endregion // ICommand Members
    }
}
