namespace SurveyRoutes.Scene.Algorithms
{
	using System;
	using System.Linq;
	using System.Windows.Input;
	using ERP.MineSoftShell.Common;
	using global::SurveyRoutes.Object_Properties;
	using global::SurveyRoutes.Scene.Commands.Add;
	using global::SurveyRoutes.Scene.Commands.Remove;

	/// <summary>
	/// Класс, описывающий алгоритм привязки выработок к маршруту обследования.
	/// </summary>
	public class SelectSurveyRouteRibsAlgorithm : ActionAlgorithm
	{
		/// <summary>
		/// Код элемента "маршрут обследования".
		/// </summary>
		private const int SurveyRouteItemCode = 9674;

		/// <summary>
		/// Выработка, на которой был сделан последний щелчок.
		/// </summary>
		private IRib _previouslySelectedRib;
        
		/// <summary>
		/// Идентификатор алгоритма.
		/// </summary>
		public Guid IdValue = new Guid("78173d38-b644-48e2-b2ab-607d93cdb06c");
        
		/// <summary>
		/// Конструктор.
		/// </summary>
		/// <param name="surveyRoute">Маршрут, выработки которого подсветятся.</param>
		/// <param name="allowUsingColor">Разрешено ли использовать цвет маршрута.</param>
		public SelectSurveyRouteRibsAlgorithm(INode surveyRoute, bool allowUsingColor = true)
		{
			SurveyRoute = surveyRoute ?? throw new ArgumentNullException("surveyRoute");
			AllowUsingColor = allowUsingColor;
		}

		/// <summary>
		/// Маршрут, выработки которого подсветятся.
		/// </summary>
		public INode SurveyRoute { get; private set; }

		/// <summary>
		/// Разрешено ли использовать цвет маршрута.
		/// </summary>
		public bool AllowUsingColor { get; }

		/// <summary>
		/// Имя алгоритма.
		/// </summary>
		public override string Name
		{
			get { return IoC.LanguageIsEnglish ? "Selecting survey route airways" : "Выбор маршрута обследования"; }
		}
		
		/// <summary>
		/// Идентификатор алгоритма.
		/// </summary>
		public override Guid Id
		{
			get { return IdValue; }
		}
		
		/// <summary>
		/// Выполняет алогоритм.
		/// </summary>
		public override void Start()
		{
			base.Start();
			
			HighlightSurveyRouteRibs();

			if (IoC.StatusBar != null)
			{
				IoC.StatusBar.Message = IoC.LanguageIsEnglish
					? "Click on airways to mark the survey route location (hold Shift to skip the changing of the color), click again to unset, Enter to finish"
					: "Щелкните на выработках, которые относятся к маршруту обследования (shift - без цвета), повторный щелчок - отмена, Enter - завершить";
			}
		}

		/// <summary>
		/// Подсветить выработки маршрута обследования.
		/// </summary>
		private void HighlightSurveyRouteRibs()
		{
			// A dictionary by Id gives fast lookup; links whose rib is not in the scene are
			// skipped.
			var ribs = IoC.Scene.AllRibs().ToDictionary(r => r.Id);

			foreach (var lnk in SurveyRouteProperties.Ribs(SurveyRoute))
			{
				if (ribs.ContainsKey(lnk.RibId))
				{
					var rib = ribs[lnk.RibId];
					rib.IsHighlighted = true;
					rib.Render();
				}
			}
		}

		/// <summary>
		/// Завершает алгоритм.
		/// </summary>
		/// <param name="newAlgo">Алгоритм, который нужно запустить после завершения текущего.</param>
		protected override void FinishOrCancel(IAlgorithm newAlgo = null)
		{
			// убираем подсветку выработок маршрута обследования
			UnhighlightSurveyRouteRibs();
			
			// The rib under the cursor keeps its hover selection after the mode ends unless it is
			// cleared here.
			if (_previouslySelectedRib != null)
			{
				_previouslySelectedRib.IsSelected = false;
				_previouslySelectedRib.Render();
			}
			
			// Raised once at the end so views update after all the edits are done.
			IoC.Scene.RaiseVisualObjectChanged(SurveyRoute);

			base.FinishOrCancel(newAlgo);
		}

		/// <summary>
		/// Убрать подсветку выработок маршрута обследования.
		/// </summary>
		private void UnhighlightSurveyRouteRibs()
		{
			var ribs = IoC.Scene.AllRibs().ToDictionary(r => r.Id);

			foreach (var lnk in SurveyRouteProperties.Ribs(SurveyRoute))
			{
				if (ribs.ContainsKey(lnk.RibId))
				{
					var rib = ribs[lnk.RibId];
					// Hover selection is cleared as well, because the last hovered rib may belong
					// to the route.
					rib.IsSelected = false;
					rib.IsHighlighted = false;
					rib.Render();
				}
			}
		}
        
		/// <summary>
		/// Окрашивать выработки цветом выбранного маршрута?
		/// </summary>
		public bool UseSurveyRouteColor
		{
			get
			{
				if (AllowUsingColor)
				{
					// Shift turns colouring off; it counts only when AllowUsingColor is true.
					return IoC.Navigator.ShiftIsPressed != true;
				}

				return false;
			}
		}

		/// <summary>
		/// Вызывается когда курсор мыши перемещается.
		/// </summary>
		/// <param name="e">Параметры события перемещения мыши.</param>
		public override void OnMouseMove(AlgorithmMouseEventArgs e)
		{
			base.OnMouseMove(e);
			var selectedRib = IoC.Navigator.HitTestVisibleRib(e);

			// Hover only redraws when the rib under the cursor changes; moving off every rib gives
			// null, which clears the previous one.
			if (selectedRib == _previouslySelectedRib)
			{
				return;
			}

			if (selectedRib != null)
			{
				selectedRib.IsSelected = true;
				selectedRib.Render();
			}

			if (_previouslySelectedRib != null)
			{
				_previouslySelectedRib.IsSelected = false;
				_previouslySelectedRib.Render();
			}

			_previouslySelectedRib = selectedRib;
		}

		/// <summary>
		/// Вызывается при нажатии кнопки мыши.
		/// </summary>
		/// <param name="e">Параметры события нажатия кнопки мыши.</param>
		public override void OnMouseDown(AlgorithmMouseEventArgs e)
		{
			base.OnMouseDown(e);

			if (e.LeftButton != MouseButtonState.Pressed)
			{
				return;
			}
			
			INode[] surveyRoutes = null;

			// получаем выработку на которой был сделан щелчок
			var rib = IoC.Navigator.HitTestVisibleRib(e);
			if (rib == null)
			{
				return;
			}

			// The link is looked up on SurveyRoute as given, while the commands normalise it
			// through Main.
			var surveyRouteRib = SurveyRouteProperties.Ribs(SurveyRoute).FirstOrDefault(l => l.RibId == rib.Id);
			
			// проверяем был ли клик с зажатым shift
			if (IoC.Navigator.ShiftIsPressed != true)
			{
				// другие маршруты обследования, к которым привязана эта выработка
				surveyRoutes = IoC.Scene.VisibleNodes().Where(
					item => item != null
						&& item.ItemCode == SurveyRouteItemCode 
						&& SurveyRoute.Id != item.Id 
						&& SurveyRouteProperties.Ribs(item).Any(
							r => r.RibId == rib.Id)).ToArray();
			}
			
			// A click on an attached rib detaches it; a click on a free rib attaches it, so
			// clicking toggles.
			if (surveyRouteRib != null)
			{
				// была нажата уже привязанная выработка
				if (rib.IsHighlighted)
				{
					rib.IsHighlighted = false;
				}
				
				// отвязка от маршрута обследования
				new RemoveSurveyRouteRibCommand(surveyRouteRib.SurveyRoute, surveyRouteRib.RibId)
					.Execute()
					.Register();
			}
			else
			{
				// была нажата другая выработка
				if (surveyRoutes?.Length > 0)
				{
					// отвязываем выработку от всех найденных маршрутов обследования...
					foreach (var r in surveyRoutes)
					{
						// Without Shift the rib is first detached from every other visible route,
						// so each detach gets its own undo entry and the rib ends on this route
						// only.
						new RemoveSurveyRouteRibCommand(r, rib.Id)
							.Execute()
							.Register();
					}
				}
	
				// The highlight is set before the add command renders, so the rib is drawn
				// highlighted at once.
				rib.IsHighlighted = true;

				// привязка к маршруту обследования
				new AddSurveyRouteRibCommand(SurveyRoute, rib) { UseColor = UseSurveyRouteColor }
					.Execute()
					.Register();
			}
		}
		
		/// <summary>
		/// Вызывается при нажатии клавиши.
		/// </summary>
		/// <param name="e">Параметры события нажатия клавиши.</param>
		/// <returns>True, если был нажат Enter; иначе - результат базовой обработки.</returns>
		public override bool OnKeyDown(AlgorithmKeyEventArgs e)
		{
			if (e.Key == Key.Return)
			{
				Finish();
				
				return true;
			}

			return base.OnKeyDown(e);
		}
	}
}
