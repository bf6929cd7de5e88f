namespace SurveyRoutes.Scene.Commands.Add
{
	using System;
	using System.Linq;
	using ERP.MineSoftShell.Common;
	using SurveyRoutes.Object_Properties;
	using SurveyRoutes.Scene.Algorithms;

	/// <summary>
	/// Класс, описывающий команду привязки выработки к маршруту обследования.
	/// </summary>
	internal class AddSurveyRouteRibCommand : SceneCommandBase
	{
		/// <summary>
		/// Маршрут, к которому будет привязана выработка.
		/// </summary>
		private readonly INode _surveyRoute;

		/// <summary>
		/// Привязываемая выработка.
		/// </summary>
		private readonly IRib _rib;

		/// <summary>
		/// Вырисовка, от которой отвязана выработка.
		/// </summary>
		private INode _previousPainting;
		
		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="surveyRoute">Маршрут, к которому будет привязана выработка.</param>
		/// <param name="rib">Привязываемая выработка.</param>
		public AddSurveyRouteRibCommand(INode surveyRoute, IRib rib)
		{
			if (surveyRoute == null)
			{
				throw new ArgumentNullException("surveyRoute");
			}
			
			// Normalised through Main, the same way as in the remove command, so links are always
			// stored on the same node.
			_surveyRoute = SurveyRouteProperties.Main(surveyRoute);
			
			_rib = rib ?? throw new ArgumentNullException("rib");

			UseColor = true;
		}

		/// <summary>
		/// Будет ли выработка вырисована цветом маршрута обследования или только начертена контуром?
		/// </summary>
		public bool UseColor { get; set; }

		/// <summary>
		/// Имя команды для отображения в UI.
		/// </summary>
		public override string DisplayName
		{
			get { return IoC.LanguageIsEnglish ? "Setting the survey route" : "Задание маршрута обследования"; }
		}

		/// <summary>
		/// Внутренняя реализация выполнения команды.
		/// </summary>
		/// <returns>True, если выработка была привязана; иначе - false.</returns>
		protected override bool ExecuteInternal()
		{
			// A duplicate attach is refused, so undo can never remove a link this command did not
			// add.
			if (SurveyRouteProperties.Rib(_surveyRoute, _rib.Id) != null)
			{
				return false;
			}
			
			if (UseColor)
			{
				// The route currently painting this rib in colour is remembered so that undo can
				// give the colour back to it; a route linking it as an outline keeps its link.
				var surveyRoutePainting = Services.SurveyRouteService.Default.Routes.FirstOrDefault(r => SurveyRouteProperties.Rib(r, _rib.Id)?.HasColor == true);
				if (surveyRoutePainting != null)
				{
					_previousPainting = surveyRoutePainting;
				}
				
				SurveyRouteProperties.AddRib(_surveyRoute, _rib, true);
			}
			else
			{
				SurveyRouteProperties.AddRib(_surveyRoute, _rib, false);
			}
			
			IoC.Scene.RaiseVisualObjectChanged(_surveyRoute);
			
			_rib.Render(false);
			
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

				return !algo.IsFinishedOrCancelled && algo.SurveyRoute == _surveyRoute;
			}
		}

		/// <summary>
		/// Внутренняя реализация отмены команды. 
		/// </summary>
		protected override void UndoInternal()
		{
			// The link is removed before the previous painting is restored, so the rib ends up
			// painted by the old route again.
			SurveyRouteProperties.RemoveRib(_surveyRoute, _rib.Id);
			
			if (UseColor && _previousPainting != null)
			{
				// выработку заново привязываем к предыдущей вырисовке
				SurveyRouteProperties.RemoveRib(_previousPainting, _rib.Id);
				SurveyRouteProperties.AddRib(_previousPainting, _rib, true);
			}

			// если это делается во время алгоритма выработок маршрута обследования
			if (AlgorithmIsRunning)
			{
				// Cleared only while selection on this route is running; the highlight elsewhere
				// belongs to other modes.
				_rib.IsHighlighted = false;
			}

			IoC.Scene.RaiseVisualObjectChanged(_surveyRoute);
			
			_rib.Render(false);
		}
	}
}
