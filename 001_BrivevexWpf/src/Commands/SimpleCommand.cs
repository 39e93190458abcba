/*
 * Base ICommand whose enabled state is a stored flag, not a check of the parameter. Derived
 * classes supply Execute. Setting Executable raises CanExecuteChanged so that bound controls query
 * CanExecute again.
 */
using System;
using System.Windows.Input;

namespace Brivevex.Wpf.Commands
{
	public abstract class SimpleCommand : ICommand
	{

		#region members

		private bool _canExecute;
		#endregion members

		public SimpleCommand(bool canExecute)
		{
			_canExecute = canExecute;
		}



		public bool Executable
		{
			// Reads through the virtual CanExecute, so an override also changes what Executable
			// reports.
			get { return this.CanExecute(null); }
			set
			{
				// The event is raised only on a real change, so assigning the same value fires
				// nothing.
				if (value != _canExecute)
				{
					_canExecute = value;
					this.CanExecuteChanged?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		#region ICommand Members

		public event EventHandler CanExecuteChanged;



		

		public virtual bool CanExecute(object parameter)
		{
			return _canExecute;
		}


		/// <summary>
		/// Implement in a derived class 
		/// </summary>
		/// <param name="parameter"></param>
		public abstract void Execute(object parameter);

		#endregion
	}
}
