namespace SurveyRoutes.Scene.Algorithms
{
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;
	using ERP.MineSoftShell.Common;
	using SurveyRoutes.Services;

	/// <summary>
	/// Класс, описывающий действие, связанное с вычерчиванием выработок
	/// из выбранного в дереве маршрута обследования.
	/// </summary>
	internal class ShowSelectedSurveyRouteAlgorithm : ActionAlgorithm
	{
		/// <summary>
		/// Имя алгоритма.
		/// </summary>
		public override string Name
		{
			get { return IoC.LanguageIsEnglish ? "Showing selected survey route" : "Показ выбранного маршрута обследования"; }
		}
		
		/// <summary>
		/// Идентификатор алгоритма.
		/// </summary>
		public Guid IdValue = new Guid("0966c3e7-a918-4218-8f08-9cf1622fa38c");
        
		/// <summary>
		/// Идентификатор алгоритма.
		/// </summary>
		public override Guid Id
		{
			get { return IdValue; }
		}

		/// <summary>
		/// Предыдущее значение курсора мыши.
		/// </summary>
		private Cursor _previousCursor;
		
		/// <summary>
		/// Выполняет алогоритм.
		/// </summary>
		public override void Start()
		{
			base.Start();
			
			// The cursor is saved here so FinishOrCancel can restore it.
			_previousCursor = IoC.Navigator.Cursor;
			IoC.Navigator.Cursor = _previousCursor;

			HighlightRibs();

			// Subscribed after the first highlight; FinishOrCancel unsubscribes first so no
			// handler runs after the mode ends.
			SurveyRouteService.Default.ShownSurveyRouteChanged += ShownSurveyRouteChanged;
		}

		/// <summary>
		/// Завершает алгоритм.
		/// </summary>
		/// <param name="newAlgo">Алгоритм, который нужно запустить после завершения текущего.</param>
		protected override void FinishOrCancel(IAlgorithm newAlgo = null)
		{
			SurveyRouteService.Default.ShownSurveyRouteChanged -= ShownSurveyRouteChanged;
			
			// Clears every highlighted rib in the scene, not only those of the shown route.
			UnhighlightRibs();
			
			IoC.Scene.DisableDisplayMode(Display_Modes.ShowSelectedSurveyRouteMode.ModeId, false);
			IoC.Navigator.Cursor = _previousCursor;

			base.FinishOrCancel(newAlgo);
		}

		/// <summary>
		/// Вызывается при нажатии кнопки мыши.
		/// </summary>
		/// <param name="e">Параметры события нажатия кнопки мыши.</param>
		public override void OnMouseDown(AlgorithmMouseEventArgs e)
		{
			base.OnMouseDown(e);
			
			// тыкнули в выработку
			var rib = IoC.Navigator.HitTestVisibleRib(e);
			// A click on a rib keeps the mode open; a click anywhere else closes it.
			if (rib != null)
			{
				// ничего не делаем
				return;
			}
			
			// выходим из алгоритма при любом другом случае
			Finish();
		}

		/// <summary>
		/// Подсветить выработки выбранного маршрута обследования.
		/// </summary>
		private void HighlightRibs()
		{
			var surveyRoute = SurveyRouteService.Default.ShownSurveyRoute;
			if (surveyRoute == null)
			{
				return;
			}
			
			var ribs = SurveyRouteService.Default.SurveyRouteRibs(surveyRoute).ToArray();
			// An empty route leaves the viewport unchanged, so nothing tries to zoom to an empty
			// area.
			if (!ribs.Any())
			{
				return;
			}
			
			// Only ribs that are not yet highlighted are redrawn, which saves extra renders.
			foreach (var rib in ribs.Where(r => !r.IsHighlighted))
			{
				rib.IsHighlighted = true;
				rib.Render();
			}
			
			// после подcветки выработок, приблизить их в области отрисовки
			var area = IoC.Scene.ContentArea(ribs);
			var viewport = IoC.Scene.ScaleToScreenSize(area); // приближаем в середину окна
			IoC.Navigator.Viewport = viewport;
		}

		/// <summary>
		/// Убрать подсветку выработок маршрута обследования.
		/// </summary>
		private void UnhighlightRibs()
		{
			var ribs = IoC.Scene.Ribs().Where(r => r.IsHighlighted);
			foreach (var rib in ribs)
			{
				rib.IsHighlighted = false;
				rib.Render();
			}
		}

		/// <summary>
		/// Вызывается когда изменился вычерчиваемый маршрут обследования.
		/// </summary>
		/// <param name="o">Объект класса <see cref="SurveyRouteService"/>.</param>
		/// <param name="e">Параметры события изменения активного маршрута обследования.</param>
		private void ShownSurveyRouteChanged(object o, EventArgs e)
		{
			// Change events are ignored unless the display mode is on, so a leftover subscription
			// cannot change highlighting.
			if (!IoC.Scene.HasDisplayModeEnabled(Display_Modes.ShowSelectedSurveyRouteMode.ModeId))
			{
				return;
			}

			// убираем подсветку у старого маршрута
			UnhighlightRibs();
			
			// и подсвечиваем новый
			HighlightRibs();
		}
	}
}
