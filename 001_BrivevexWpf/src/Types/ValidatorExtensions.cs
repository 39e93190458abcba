/*
 * Extension methods that register a rule on a Validator for one object and one property name. Each
 * rule returns UnKnown for a null or wrong-typed object, Skip for other property names, and Valid
 * or NonValid for the watched property. The rules check text inputs, array collections, combo
 * boxes, checkbox state and nested validators.
 */
namespace Brivevex.Wpf.Types
{
	public static class ValidatorExtensions
	{
		#region Methods

		public static void AddNotEmptyInputCheck<TInput>(this Validator validator, TInput input) where TInput : InputParamData
		{
			validator.Add(input, nameof(InputParamData.Data), (_input, propName) =>
			{
				if (_input == null) return PropertyValidationResult.UnKnown;

				if (_input is TInput targetInput)
				{
					if (propName == nameof(InputParamData.Data))
					{
						// Hidden or disabled inputs are skipped, and an error message makes the
						// input NonValid even when empty input is allowed. Example: visible,
						// enabled, no error, AllowEmptyInput false and IsEmpty true gives
						// NonValid.
						if (!targetInput.IsVisible || !targetInput.IsEnabled) return PropertyValidationResult.Skip;

						if (targetInput.HasErrorMessage) return PropertyValidationResult.NonValid;

						if (targetInput.AllowEmptyInput) return PropertyValidationResult.Valid;

						if (!targetInput.IsEmpty) return PropertyValidationResult.Valid;
						return PropertyValidationResult.NonValid;
					}

					return PropertyValidationResult.Skip;
				}

				return PropertyValidationResult.UnKnown;
			});

			// Only this helper calls CheckValidation right after registering its rule.
			input.CheckValidation();
		}

		public static void AddAnySettedCheck<TCollection>(this Validator validator, TCollection collection) where TCollection : KktArrayInputCollection
		{
			// Valid as soon as the collection reports any value set, and NonValid otherwise.
			validator.Add(collection, nameof(KktArrayInputCollection.IsAnySetted), (_input, propName) =>
			{
				if (_input == null) return PropertyValidationResult.UnKnown;

				if (_input is TCollection targetInput)
				{
					if (propName == nameof(KktArrayInputCollection.IsAnySetted))
					{
						if (targetInput.IsAnySetted) return PropertyValidationResult.Valid;

						return PropertyValidationResult.NonValid;
					}

					return PropertyValidationResult.Skip;
				}

				return PropertyValidationResult.UnKnown;
			});
		}

		public static void AddNotEmptyComboBox<TInput>(this Validator validator, TInput input) where TInput : IValidatableComboBoxInput
		{
			// The watched name is the literal "IsEmpty", while the check below uses
			// nameof(IValidatableComboBoxInput.IsEmpty); the two must stay equal.
			validator.Add(input, "IsEmpty", (_input, propName) =>
			{
				if (_input == null) return PropertyValidationResult.UnKnown;

				if (_input is TInput targetInput)
				{
					if (propName == nameof(IValidatableComboBoxInput.IsEmpty))
					{
						// A filled combo box is always Valid; an empty one is Valid only when
						// AllowEmptyInput is true.
						if (targetInput.IsEmpty)
						{
							if (!targetInput.AllowEmptyInput) return PropertyValidationResult.NonValid;

							return PropertyValidationResult.Valid;
						}
						else
						{
							return PropertyValidationResult.Valid;
						}
					}

					return PropertyValidationResult.Skip;
				}

				return PropertyValidationResult.UnKnown;
			});
		}

		public static void AddIsCheckedValidation<TInput>(this Validator validator, TInput input, bool invertion = false) where TInput : BoolInputParam
		{
			validator.Add(input, nameof(InputParamData.Data), (_input, propName) =>
			{
				if (_input == null) return PropertyValidationResult.UnKnown;

				if (_input is TInput targetInput)
				{
					if (propName == nameof(InputParamData.Data))
					{
						// invertion swaps the results: empty gives NonValid normally and Valid
						// inverted, while checked gives Valid normally and NonValid inverted. A
						// non-empty unchecked input falls through to UnKnown.
						if (targetInput.IsEmpty)
						{
							if (!invertion) return PropertyValidationResult.NonValid;
							return PropertyValidationResult.Valid;
						}
						else
						{
							if (targetInput.IsChecked)
							{
								if (!invertion) return PropertyValidationResult.Valid;
								return PropertyValidationResult.NonValid;
							}
						}
					}
					else
					{
						return PropertyValidationResult.Skip;
					}

				}

				return PropertyValidationResult.UnKnown;
			});
		}


		public static void AddSubValidator<TValidator>(this Validator validator, TValidator subValidator) where TValidator : Validator
		{
			// The parent watches the sub-validator's IsValid as a single property, so a NonValid
			// child makes this rule NonValid.
			validator.Add(subValidator, nameof(Validator.IsValid), (_v, propName) =>
			{
				if (_v == null) return PropertyValidationResult.UnKnown;

				if (_v is TValidator obj)
				{
					if (propName == nameof(Validator.IsValid))
					{
						if (!obj.IsValid) return PropertyValidationResult.NonValid;
						return PropertyValidationResult.Valid;
					}
					else
					{
						return PropertyValidationResult.Skip;
					}

				}

				return PropertyValidationResult.UnKnown;
			});
		}

		#endregion
	}
}
