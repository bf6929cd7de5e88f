namespace SurveyRoutes.Scene.Commands.Add
{
	using System;
	using System.Linq;
	using ERP.MineSoftShell.Common;

	/// <summary>
	/// Класс, описывающий команду привязки выработок к маршруту обследования.
	/// </summary>
	internal class AddRibsToSurveyRouteCommand : SceneCommandBase
	{
		/// <summary>
		/// Команда - контейнер для всех AddSurveyRouteRibCommand.
		/// </summary>
		private ContainerCommand _containerCommand;
		
		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="surveyRoute">Маршрут обследования, к которому привязываются выработки.</param>
		public AddRibsToSurveyRouteCommand(INode surveyRoute)
		{
			SurveyRoute = surveyRoute ?? throw new ArgumentNullException("surveyRoute");
		}

		/// <summary>
		/// Маршрут обследования, к которому привязываются выработки.
		/// </summary>
		public INode SurveyRoute { get; private set; }

		/// <summary>
		/// Какое количество выработок было привязано.
		/// </summary>
		public int AttachedRibsCount
		{
			get
			{
				// Only commands that actually executed are counted; for example, with 5 selected
				// ribs of which 2 were already attached, this returns 3.
				if (_containerCommand?.Commands.Any() == true)
				{
					return	_containerCommand.Commands.OfType<AddSurveyRouteRibCommand>().Count(
							c => c.IsExecuted);
				}

				return 0;
			}
		}
		
		/// <summary>
		/// Имя команды для отображения в UI.
		/// </summary>
		public override string DisplayName
		{
			get { return IoC.LanguageIsEnglish ? "Attaching airways to a survey route" : "Привязка выделенных выработок"; }
		}
		
		/// <summary>
		/// Внутренняя реализация выполнения команды.
		/// </summary>
		/// <returns>True, если хотя бы одна выработка была привязана; иначе - false.</returns>
		protected override bool ExecuteInternal()
		{
			// выделенные выработки
			var ribs = IoC.Scene.SelectedObjects.OfType<IRib>().ToList();
			if (ribs.Count == 0)
            {
                return false;
            }

			// A fresh container on every execution, so a redo never keeps commands from an earlier
			// run.
			_containerCommand = new ContainerCommand(null);
			
			// итеративное добавление выработок в команду
			foreach (var rib in ribs)
			{
				// Each rib gets its own command; ribs that are already attached fail on their own
				// without stopping the rest.
				var cmd = new AddSurveyRouteRibCommand(SurveyRoute, rib) { UseColor = true };
				
				_containerCommand.Add(cmd);
			}
			
			_containerCommand.Execute();
			
			// The result follows the container, so the whole operation counts as executed only
			// when the container reports it.
			return _containerCommand.IsExecuted;
		}
		
		/// <summary>
		/// Внутренняя реализация отмены команды.
		/// </summary>
		protected override void UndoInternal()
		{
			_containerCommand?.Undo();
		}
	}
}
