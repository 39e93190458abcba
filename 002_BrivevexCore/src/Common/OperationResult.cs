using System;

namespace Brivevex.Core.Common
{
    /// <summary>
    /// Состояние работы опреции
    /// </summary>
    public enum OperationResultState
    {
        /// <summary>
        /// Состояние не определено
        /// </summary>
        UnKnown = 0,
        /// <summary>
        /// Операция выполнена успешно
        /// </summary>
        Success = 1,
        /// <summary>
        /// При выполнении операции возникла ошибка.
        /// </summary>
        Error = 2
    }

    /// <summary>
    /// Результат выполнения операции
    /// </summary>
    /// <remarks>н.п. Результат валидации</remarks>
    public class OperationResult
    {
        /// <summary>Состояние завершения работы опреции</summary>
        public OperationResultState State { get; private set; }
        /// <summary>Последнее исключение</summary>
        /// <remarks>Может быть Null</remarks>
        public Exception Exception { get; private set; }
        /// <summary>Состояние работы опреции</summary>
        /// <remarks>Результат выполнения операции считается успешным, если
        /// установлено состояние <see cref="OperationResultState.Success"/></remarks>
        public bool IsSuccess => State == OperationResultState.Success;
        /// <summary>Дата время завершения операции</summary>
        public DateTime OperationTime { get; private set; }

        /// <summary>Конструктор</summary>
        /// <param name="exception">Объект исключения</param>
        /// <param name="state">Состояние завершения работы опреции</param>
        public OperationResult(Exception exception, OperationResultState state = OperationResultState.Error) : this(state) => Exception = exception;

        /// <summary>Конструктор</summary>
        /// <param name="state">Состояние завершения работы опреции</param>
        public OperationResult(OperationResultState state)
        {
            // OperationTime comes from the local clock when the object is constructed, not when
            // the work finishes, so create the result once the operation ends. The exception
            // constructor runs this one first and sets Exception afterwards. IsSuccess looks only
            // at State. The base exception constructor defaults to Error, but the generic
            // data-and-exception constructor defaults to Success. A result carrying an exception
            // therefore counts as successful unless a state is passed. Exception and Data may both
            // be null.
            State = state; OperationTime = DateTime.Now;
        }
    }

    /// <summary>
    /// Результат выполнения операции
    /// </summary>
    /// <typeparam name="TData"></typeparam>
    /// <remarks>какая то мелочь вроде результата валидации, или лучше соответствующей команде запроса</remarks>
    public class OperationResult<TData> : OperationResult
    {
        /// <summary>Результат выполнения операции</summary>
        /// <remarks>Может быть Null</remarks>
        public TData Data { get; private set; }

        /// <summary>Конструктор</summary>
        /// <param name="data">Данные</param>
        /// <param name="exception">Объект исключения</param>
        /// <param name="state">Состояние завершения работы опреции</param>
        public OperationResult(TData data, Exception exception,
            OperationResultState state = OperationResultState.Success) : base(exception, state) => Data = data;

        /// <summary>Конструктор</summary>
        /// <param name="data">Данные</param>
        /// <param name="state">Состояние завершения работы опреции</param>
        public OperationResult(TData data,
            OperationResultState state = OperationResultState.Success) : base(state) => Data = data;

        /// <summary>Конструктор</summary>
        /// <param name="state">Состояние завершения работы опреции</param>
        public OperationResult(OperationResultState state) : base(state)
        {
        }

        /// <summary>Конструктор</summary>
        /// <param name="exception">Объект исключения</param>
        /// <param name="state">Состояние завершения работы опреции</param>
        public OperationResult(Exception exception, OperationResultState state = OperationResultState.Error) : base(exception, state)
        {
        }
    }
}
