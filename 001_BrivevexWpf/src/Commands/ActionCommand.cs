/*
 * Command that runs a parameterless action and ignores the command parameter. A null action makes
 * Execute do nothing.
 */
using System;

namespace Brivevex.Wpf.Commands
{
	public sealed class ActionCommand : SimpleCommand
	{

		#region members

		private Action _action;
		#endregion members


		#region Overrides


		public ActionCommand(Action action, bool executable = true) : base(executable)
		{
			_action = action;
		}


		public override void Execute(object parameter)
		{
			if (_action != null)
			{
				_action();
			}
		}

		#endregion Overrides

	}
}
