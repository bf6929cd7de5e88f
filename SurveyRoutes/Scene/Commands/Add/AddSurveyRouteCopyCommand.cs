namespace SurveyRoutes.Scene.Commands.Add
{
	using System;
	using ERP.MineSoftShell.Common;

	/// <summary>
	/// Класс, описывающий команду создания маршрута обследования - дубля.
	/// </summary>
	internal class AddSurveyRouteCopyCommand : SceneCommandBase
	{
		/// <summary>
		/// Маршрут - дубль.
		/// </summary>
		private readonly INode _surveyRouteCopy;
		
		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="surveyRouteCopy">Маршрут - дубль.</param>
		public AddSurveyRouteCopyCommand(INode surveyRouteCopy)
		{
			_surveyRouteCopy = surveyRouteCopy ?? throw new ArgumentNullException("surveyRouteCopy");
			// The copy already exists when the command is built, so the command starts as executed
			// and only undo has an effect.
			IsExecuted = true;
		}

		/// <summary>
		/// Имя команды для отображения в UI.
		/// </summary>
		public override string DisplayName
		{
			get { return IoC.LanguageIsEnglish ? "Creating a survey route's copy" : "Создание маршрута обследования-дубля"; }
		}

		/// <summary>
		/// Внутренняя реализация выполнения команды.
		/// </summary>
		/// <returns>Всегда true.</returns>
		protected override bool ExecuteInternal()
		{
			return true;
		}

		/// <summary>
		/// Внутренняя реализация отмены команды.
		/// </summary>
		protected override void UndoInternal()
		{
			// Undo removes the whole copy from the scene.
			IoC.Scene.RemoveVisualObject(_surveyRouteCopy);
		}
	}
}
