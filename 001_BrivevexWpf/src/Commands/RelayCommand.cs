/*
 * Command that casts the parameter to T and passes it to the stored action. A null action makes
 * Execute a no-op.
 */
using System;

namespace Brivevex.Wpf.Commands
{
	public class RelayCommand<T> : SimpleCommand
	{

		#region members

		private Action<T> _action;
		#endregion members


		#region Overrides


		public RelayCommand(Action<T> action, bool executable = true) : base(executable)
		{
			_action = action;
		}


		public override void Execute(object parameter)
		{
			if (_action != null)
			{
				_action((T)parameter);
			}
		}

		#endregion Overrides

	}
}
