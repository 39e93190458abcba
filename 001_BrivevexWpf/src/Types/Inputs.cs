/*
 * Extension methods that use reflection to find an object's public instance properties marked with
 * InputRequiredAttribute. They collect the InputParamData values held there and register each one
 * in an InputsValidationCollection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Printing;
using Brivevex.Core.Kkt;
using System.Reflection;

namespace Brivevex.Wpf.Types
{
	public static class Inputs
	{
		#region Methods

		public static IEnumerable<InputParamData> GetRequiredInputs(this IInputCollection inputsInstance)
		{
			var pis = inputsInstance.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance);

			var list = new List<InputParamData>(pis.Count());

			foreach (var pi in pis)
			{
				var reqAtt = pi.GetCustomAttribute<InputRequiredAttribute>();

				if (reqAtt == null) continue;

				// Marked properties whose value is null, or is not an InputParamData, are skipped
				// silently.
				var inputData = pi.GetValue(inputsInstance) as InputParamData;

				if (inputData != null)
				{
					list.Add(inputData);
				}
			}

			return list;
		}

		public static void InitInputsValidationCollection(this IInputCollection inputsInstance, InputsValidationCollection validationCollection)
		{
			// GetRequiredInputs returns a filled List, so Any and the loop below don't repeat the
			// reflection.
			var rInputs = inputsInstance.GetRequiredInputs();

			if (!rInputs.Any()) return;

			foreach (var item in rInputs)
			{
				validationCollection.Add(item);
			}
		} 
		#endregion Methods
	}
}
