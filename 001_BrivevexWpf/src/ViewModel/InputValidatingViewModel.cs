using Brivevex.Wpf.Types;
using System;
using System.ComponentModel;

namespace Brivevex.Wpf.ViewModel
{
   /// <summary>
   /// Base for view models whose validity follows a Validator. IsValidInputs mirrors
   /// Validator.IsValid and raises change notification only when the value differs.
   /// </summary>
   public abstract class InputValidatingViewModel : ViewModelBase, IDisposable
   {
      #region Contracts

      /// <summary>
      /// Реализация этого метода должна создать и добавить в <see cref="Validator"/> нужные исходы.
      /// </summary>
      protected abstract void InitInputs();

      /// <summary>
      /// Реализация должна подписываться на да/нет ответы поьзователя
      /// для включения/отключения кнопок показывающих диалоги подтверждения.
      /// </summary>
      protected abstract void InitBaseValidatingRules();

      #endregion

      #region Properties

      readonly Validator m_InputsValidator = new Validator();
      public Validator Validator
      {
         get
         {
            return this.m_InputsValidator;
         }
      }

      private bool m_IsValidInputs;
      public bool IsValidInputs
      {
         get
         {
            return this.m_IsValidInputs;
         }

         private set
         {
            if (this.m_IsValidInputs != value)
            {
               this.m_IsValidInputs = value;
               this.OnPropertyChanged(nameof(IsValidInputs));
            }
         }
      }

      #endregion

      #region Main function

      /// <summary>
      /// Order matters: inputs are added to the Validator before subscribing, then derived rules
      /// are set up. These are virtual calls from the constructor, so derived fields are not yet
      /// initialised when they run. IsValid is copied at the end, as the inputs may have made it
      /// valid before the subscription.
      /// </summary>
      public InputValidatingViewModel()
      {
         this.InitInputs();

         this.SubscribeValidator(this.Validator, subscribe: true);
         this.InitBaseValidatingRules();

         this.IsValidInputs = this.Validator.IsValid;
      }

      private void SubscribeValidator(Validator validator, bool subscribe)
      {
         if (validator == null)
            return;

         if (subscribe)
         {
            validator.PropertyChanged += Validator_PropertyChanged;
         }
         else
         {
            validator.PropertyChanged -= Validator_PropertyChanged;
         }
      }

      private void Validator_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         // Only the IsValid change is forwarded; other validator property changes are ignored.
         if (sender is Validator validator
            && e.PropertyName == nameof(Validator.IsValid))
         {
            IsValidInputs = validator.IsValid;
         }
      }

      #endregion

      #region IDisposable

      /// <summary>
      /// Detaches the handler before disposing the validator it belongs to.
      /// </summary>
      public void Dispose()
      {
         this.SubscribeValidator(this.m_InputsValidator, subscribe: false);
         this.m_InputsValidator.Dispose();
      }

      #endregion
   }
}
