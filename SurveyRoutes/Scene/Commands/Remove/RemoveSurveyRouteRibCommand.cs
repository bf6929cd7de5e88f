namespace SurveyRoutes.Scene.Commands.Remove
{
	using System;
	using ERP.MineSoftShell.Common;
	using SurveyRoutes.Object_Properties;
	using SurveyRoutes.Scene.Algorithms;

	/// <summary>
	/// Класс, описывающий команду отвязки выработки от маршрута обследования.
	/// </summary>
	internal class RemoveSurveyRouteRibCommand : SceneCommandBase
	{
		/// <summary>
		/// Маршрут, от которого отвязана выработка.
		/// </summary>
		private readonly INode _surveyRoute;
		
		/// <summary>
		/// Id выработки.
		/// </summary>
		private readonly Guid _ribId;
		
		/// <summary>
		/// Отвязываемая выработка.
		/// </summary>
		private SurveyRouteRib _link;

		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="surveyRoute">Маршрут, от которого отвязана выработка.</param>
		/// <param name="ribId">Id выработки.</param>
		public RemoveSurveyRouteRibCommand(INode surveyRoute, Guid ribId)
		{
			if (surveyRoute == null)
			{
				throw new ArgumentNullException("surveyRoute");
			}
			
			// The route is normalised through SurveyRouteProperties.Main, so the link lookup,
			// removal and the algorithm comparison all work on the same node.
			_surveyRoute = SurveyRouteProperties.Main(surveyRoute);
			_ribId = ribId;
		}

		/// <summary>
		/// Имя команды для отображения в UI.
		/// </summary>
		public override string DisplayName
		{
			get { return IoC.LanguageIsEnglish ? "Removing the survey route airways" : "Удаление маршрута обследования"; }
		}

		/// <summary>
		/// Внутренняя реализация выполнения команды.
		/// </summary>
		/// <returns>True, если выработка была отвязана; иначе - false.</returns>
		protected override bool ExecuteInternal()
		{
			// The removed link is kept so undo can restore it with its original HasColor flag.
			_link = SurveyRouteProperties.Rib(_surveyRoute, _ribId);
			// A rib not attached to this route leaves the command unexecuted, and undo then does
			// nothing.
			if (_link == null)
			{
				return false;
			}

			SurveyRouteProperties.RemoveRib(_surveyRoute, _ribId);
			
			// The rib may no longer be in the scene, so only redraw it when it is found.
			var rib = IoC.Scene.Rib(_ribId);
			
			// пытаемся перерисовать выработку
			rib?.Render(false);
			
			return true;
		}
		
		/// <summary>
		/// Является ли текущий алгоритм выработок маршрута обследования запущенным.
		/// </summary>
		private bool AlgorithmIsRunning
		{
			get
			{
				var algo = IoC.Algorithm.Current as SelectSurveyRouteRibsAlgorithm;
				if (algo == null)
				{
					return false;
				}

				// Reference comparison against the already normalised route; an algorithm working
				// on another route does not count.
				return !algo.IsFinishedOrCancelled && algo.SurveyRoute == _surveyRoute;
			}
		}
		
		/// <summary>
		/// Внутренняя реализация отмены команды.
		/// </summary>
		protected override void UndoInternal()
		{
			if (_link == null)
			{
				return;
			}
			
			var rib = IoC.Scene.Rib(_ribId);
			// If the rib has since been removed from the scene there is nothing to reattach, so
			// undo stops here.
			if (rib == null)
			{
				return;
			}

			SurveyRouteProperties.AddRib(_surveyRoute, rib, _link.HasColor);
			
			// если это делается во время алгоритма выработок маршрута обследования
			if (AlgorithmIsRunning)
			{
				// Undo during selection on this route puts the highlight back, because the click
				// that removed it had cleared it.
				rib.IsHighlighted = true;
			}
			
			IoC.Scene.RaiseVisualObjectChanged(_surveyRoute);
			
			rib.Render(false);
		}
	}
}
