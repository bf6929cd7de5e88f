/*
 * Base view model for one row that links a rib to a survey route node. It exposes commands that
 * pan the scene to either end, toggle highlighting, or delete the link. Derived classes supply the
 * actual removal through DeleteLinkInternal and the row label through LinkDisplayName. DeleteLink
 * wraps that removal with a confirmation prompt, clears highlights, re-renders the rib and raises
 * LinkWasDeleted. Display properties read the rib and route on every get. Selecting the row
 * navigates to the rib or to the route, depending on the mode given at construction.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Linq;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using System.Windows.Media;
using System.Collections.Generic;
using SurveyRoutes.Scene.Commands;

namespace SurveyRoutes.UI.Relations
{
	public abstract class RibSurveyRouteRelationVM : ViewModelBase
	{
		#region fields

		/// <summary>
		/// A new Guid is made per instance in the constructor, so two view models for the same rib
		/// and route still have distinct Ids.
		/// </summary>
		private Guid _id;

		#endregion fields


		#region public properties

		public Guid Id
		{
			get { return _id; }
		}

		protected INode SurveyRoute { get; private set; }
		public IRib Rib { get { return _rib; } }

		public ICommand DeleteLinkCommand
		{
			// Each command is created on first access and cached in its backing field, so bindings
			// get the same instance on every read; the command argument is ignored.
			get { return _deleteLinkCommand ?? (_deleteLinkCommand = new RelayCommand(args => { DeleteLink(); })); }
		}

		public ICommand GoToSurveyRouteCommand
		{
			get { return _goToSurveyRouteCommand ?? (_goToSurveyRouteCommand = new RelayCommand(args => { GoToSurveyRoute(); })); }
		}

		public ICommand HighlightSurveyRouteCommand
		{
			get { return _highlightSurveyRouteCommand ?? (_highlightSurveyRouteCommand = new RelayCommand(args => { HighlightSurveyRoute(); })); }
		}

		public ICommand UnhighlightSurveyRouteCommand
		{
			get { return _unhighlightSurveyRouteCommand ?? (_unhighlightSurveyRouteCommand = new RelayCommand(args => { UnhighlightSurveyRoute();
			})); }
		}

		public ICommand GoToRibCommand
		{
			get { return _goToRibCommand ?? (_goToRibCommand = new RelayCommand(args => { GoToRib(); })); }
		}

		public ICommand HighlightRibCommand
		{
			get { return _highlightRibCommand ?? (_highlightRibCommand = new RelayCommand(args => { HighlightRib(); })); }
		}

		public ICommand UnhighlightRibCommand
		{
			get { return _unhighlightRibCommand ?? (_unhighlightRibCommand = new RelayCommand(args => { UnhighlightRib(); })); }
		}

		public string SurveyRouteNumber
		{
			get { return SurveyRouteProperties.Number(SurveyRoute); }
		}

		public Guid SurveyRouteId
		{
			get { return SurveyRoute.Id; }
		}

		public string RibDisplayName
		{
			get { return _rib.Name; }
			set
			{
				// The value must not be null, since Trim is called on it; the rib is re-rendered
				// so the scene shows the new name.
				_rib.Name = value.Trim();
				_rib.Render();
			}
		}

		/// <summary>
		/// Must be assigned before RibDisplayRemoveFunction is read, because that getter enumerates
		/// it.
		/// </summary>
		public List<IRib> SurveyRouteRibs { get; set; }

		public Visibility RibDisplayRemoveFunction
		{
			get
			{
				// Ids of the other ribs meeting this rib at each end node, with this rib itself
				// excluded.
				var fromNodeRibIds = _rib.FromNode.AdjacentRibs.Where(w => !w.Id.Equals(_rib.Id)).Select(s => s.Id).ToList();

				var toNodeRibIds = _rib.ToNode.AdjacentRibs.Where(w => !w.Id.Equals(_rib.Id)).Select(s => s.Id).ToList();

				// Visible only when both ends touch another rib of the route. Example: the from
				// node's other ribs are {A}, the to node's are {C}, and the route's ribs are {A,
				// B}; the to side has no match, so Hidden is returned. An end node with no other
				// ribs also gives Hidden.
				if (
					!fromNodeRibIds.Any(a => SurveyRouteRibs.Select(s => s.Id).Contains(a)) ||
					!toNodeRibIds.Any(a => SurveyRouteRibs.Select(s => s.Id).Contains(a)))
				{
					return Visibility.Hidden;
				}

				return Visibility.Visible;
			}
		}

		public string RibLengthStr
		{
			get
			{
				// The real length is formatted in the current display unit for RibLengthQuantity,
				// then the unit label is appended after a space.
				var val = IoC.UnitDisplayValueStr(RibLengthQuantity.IdValue, _rib.RealLength(), true);
				var unit = IoC.UnitStr(RibLengthQuantity.IdValue);

				return String.Format("{0} {1}", val, unit);
			}
		}

		public Boolean MenuIsOpen
		{
			get { return _menuIsOpen; }
			set
			{
				// Returning early when the value is unchanged means PropertyChanged fires only on
				// real changes.
				if (_menuIsOpen == value)
					return;

				_menuIsOpen = value;

				RaisePropertyChanged("MenuIsOpen");
			}
		}

		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (_isSelected == value)
					return;

				_isSelected = value;

				// Only selecting moves the camera, not deselecting. The target follows the mode
				// fixed in the constructor, and both GoTo methods also close the menu.
				if (value)
					switch (_currentMode)
					{
						case Modes.Ribs:
							GoToRib();
							break;

						case Modes.SurveyRoutes:
							GoToSurveyRoute();
							break;
					}

				RaisePropertyChanged("IsSelected");
			}
		}

		/// <summary>
		/// Raised last in DeleteLink, after the derived removal and the rib re-render; it is not
		/// raised when the user declines the prompt.
		/// </summary>
		public event EventHandler LinkWasDeleted;

		#endregion public properties


		#region protected properties

		#endregion protected properties


		#region constructors

		/// <summary>
		/// The rib and survey route are required; the mode is only read by IsSelected.
		/// </summary>
		protected RibSurveyRouteRelationVM(Modes currentMode, IRib rib, INode surveyRoute)
		{
			_currentMode = currentMode;
			_rib = rib ?? throw new ArgumentNullException("rib");
			SurveyRoute = surveyRoute ?? throw new ArgumentNullException("surveyRoute");
			_id = Guid.NewGuid();
		}

		#endregion constructors


		#region public methods
		#endregion public methods


		#region protected methods

		/// <summary>
		/// Called by DeleteLink only after the user confirms and highlights are cleared; overrides
		/// perform the model change.
		/// </summary>
		protected abstract void DeleteLinkInternal();
		public abstract string LinkDisplayName { get; }

		#endregion protected methods


		#region private methods

		private void GoToSurveyRoute()
		{
			IoC.Scene.MoveToLocation(SurveyRoute.Location);
			MenuIsOpen = false;
		}

		/// <summary>
		/// Static so other code can highlight a route node together with each of its copies from
		/// SurveyRouteProperties.Copies; each node is rendered right after its flag changes.
		/// </summary>
		public static void HighlightSurveyRoute(INode surveyRoute)
		{
			if (surveyRoute == null)
			{
				throw new ArgumentNullException("surveyRoute");
			}

			surveyRoute.IsHighlighted = true;
			surveyRoute.Render();

			foreach (var copy in SurveyRouteProperties.Copies(surveyRoute))
			{
				copy.IsHighlighted = true;
				copy.Render();
			}
		}

		private void HighlightSurveyRoute()
		{
			HighlightSurveyRoute(SurveyRoute);
		}

		public static void UnhighlightSurveyRoute(INode surveyRoute)
		{
			if (surveyRoute == null)
			{
				throw new ArgumentNullException("surveyRoute");
			}

			surveyRoute.IsHighlighted = false;
			surveyRoute.Render();

			foreach (var copy in SurveyRouteProperties.Copies(surveyRoute))
			{
				copy.IsHighlighted = false;
				copy.Render();
			}
		}

		private void UnhighlightSurveyRoute()
		{
			UnhighlightSurveyRoute(SurveyRoute);
		}

		private void GoToRib()
		{
			var p1 = _rib.FromNode.Location;
			var p2 = _rib.ToNode.Location;
			// Pans to the midpoint of the rib: a rib from (0,0) to (10,4) centers the view on
			// (5,2).
			IoC.Scene.MoveToLocation(new Point((p1.X + p2.X) / 2, (p1.Y + p2.Y) / 2));
			MenuIsOpen = false;
		}

		private void HighlightRib()
		{
			_rib.IsHighlighted = true;
			_rib.Render();
		}

		private void UnhighlightRib()
		{
			_rib.IsHighlighted = false;
			_rib.Render();
		}

		private void DeleteLink()
		{
			// The route name from SurveyRouteProperties.Name fills the {0} placeholder of the
			// prompt text.
			var message = String.Format(IoC.LanguageIsEnglish ? "Remove the link to the survey route?" : "Удалить связь с маршрутом обследования '{0}'?", SurveyRouteProperties.Name(SurveyRoute));

			if (IoC.MessageBox.ShowAskMessage(message) != MessageBoxResult.Yes)
				return;

			// Highlights are cleared before removal so the rib and route are not left highlighted
			// after the row goes away; the rib is rendered again after removal to show the changed
			// link.
			UnhighlightRib();
			UnhighlightSurveyRoute();

			DeleteLinkInternal();
			_rib.Render();

			LinkWasDeleted?.Invoke(this, EventArgs.Empty);
		}

		#endregion private methods


		#region indexators
		#endregion indexators


		#region event handlers
		#endregion event handlers

		/// <summary>
		/// Gray when the route's main route (SurveyRouteProperties.Main) has the Dual border type,
		/// white otherwise; FontWeight uses the same test to choose bold.
		/// </summary>
		public Brush BorderBrush2
		{
			get
			{
				var mainSurveyRoute = SurveyRouteProperties.Main(SurveyRoute);
				return SurveyRouteProperties.BorderType(mainSurveyRoute) == SurveyRouteBorderTypes.Dual ? Brushes.Gray : Brushes.White;
			}
		}

		public FontWeight FontWeight
		{
			get
			{
				var mainSurveyRoute = SurveyRouteProperties.Main(SurveyRoute);

				var boldFont = SurveyRouteProperties.BorderType(mainSurveyRoute) == SurveyRouteBorderTypes.Dual;
				return boldFont ? FontWeights.Bold : FontWeights.Normal;
			}
		}

		#region fields

		/// <summary>
		/// Chooses whether selecting a row navigates to the rib or to the survey route.
		/// </summary>
		public enum Modes { Ribs, SurveyRoutes }

		private readonly IRib _rib;
		private Boolean _isSelected;
		private Modes _currentMode;
		private RelayCommand _deleteLinkCommand;
		private RelayCommand _goToSurveyRouteCommand;
		private RelayCommand _highlightSurveyRouteCommand;
		private RelayCommand _unhighlightSurveyRouteCommand;
		private RelayCommand _goToRibCommand;
		private RelayCommand _highlightRibCommand;
		private RelayCommand _unhighlightRibCommand;
		private Boolean _menuIsOpen;

		#endregion fields
	}
}
