namespace Brivevex.Wpf.Types
{
	/// <summary>
	/// Edit is zero, so it is the default value.
	/// </summary>
	public enum WindowState
	{
		/// <summary>
		/// окно для редактирования данных
		/// </summary>
		Edit,

		/// <summary>
		/// окно для задания параметров нового элемента
		/// </summary>
		Add,

		/// <summary>
		/// окно диалога подтверждения удаления элемента
		/// </summary>
		Delete,
	}
}
