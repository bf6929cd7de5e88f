/*
 * Places copies of survey routes on the scene as a ribbon shell command. Execute copies either the
 * node passed as the argument or every route selected on the ribbon. For each source,
 * CopyOneSurveyRoute builds a copy node through the container, links it to the source's main route
 * and places it at a random offset near the source. It then adds and renders the copy and
 * registers an add command.
 */
using Ninject;
using Ninject.Parameters;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Scene;
using SurveyRoutes.Scene.Commands.Add;
using SurveyRoutes.UI.Ribbon;
using System;
using System.Linq;
using SurveyRoutes.Scene.Templates.Node;

namespace SurveyRoutes.Shell_Commands
{
  /// <summary>
  /// Добавление копии маршрута обследования
  /// </summary>
  internal class CreateSurveyRouteCopyShellCommand : ShellCommandBase
  {
    /// <summary>
    /// One instance is shared by every command instance and call, so successive copies draw new
    /// offsets from a single sequence.
    /// </summary>
    private static readonly Random _random = new Random();

    #region Properties

    /// <summary>
    /// Идентификатор команды
    /// </summary>
    public static readonly Guid IdValue = new Guid("4FCF8C1F-C258-4EEC-816B-13E08E434C3C");

    /// <summary>
    /// Идентификатор команды
    /// </summary>
		public override Guid Id { get { return IdValue; } }

    /// <summary>
    /// Имя команды
    /// </summary>
		public override string DisplayName
    {
      get { return IoC.LanguageIsEnglish ? "Create a survey route's copy" : "Добавление копии маршрута обследования"; }
    }

		/// <summary>
		/// Имя категории команды
		/// </summary>
		public override string CategoryName { get { return IoC.Language.Text(CommonUITextModule.EmergencyPlanId); } }

		#endregion

    #region Command Implementation

    /// <summary>
		/// Операция доступна
		/// </summary>
    /// <param name="args">Параметры</param>
    /// <returns>Результат проверки доступности команды</returns>
    public override bool CanExecute(object args)
    {
      return RibbonSurveyRouteTabVM.SelectedSurveyRoute() != null;
    }

		/// <summary>
		/// Выполнить добавление копии маршрута обследования
		/// </summary>
		/// <param name="args">Параметры</param>
    public override void Execute(object args)
    {
      // A node passed directly takes priority, and the ribbon selection is then ignored.
      var surveyRoute = args as INode;
      if (surveyRoute != null)
      {
        CopyOneSurveyRoute(surveyRoute);
        base.Execute(args);
        return;
      }

      // The null-conditional handles a null selection, and ToArray enumerates the selection once.
      var surveyRoutes = RibbonSurveyRouteTabVM.SelectedSurveyRoutes()?.ToArray();
      if (surveyRoutes != null && surveyRoutes.Any())
      {
        foreach (INode selectedSurveyRoute in surveyRoutes)
          CopyOneSurveyRoute(selectedSurveyRoute);
      }
      base.Execute(args);
    }

    private void CopyOneSurveyRoute(INode surveyRoute)
    {
      if (surveyRoute == null) return;

      IoC.Scene.EnableDisplayMode(Scene.Display_Modes.DisplaySurveyRouteCopiesMode.ModeId, false);

      INode surveyRouteCopy = IoC.Default.Get<INode>(new ConstructorArgument("itemCode", VisualSurveyRouteCopy.CodeValue));
      surveyRouteCopy.RefreshTemplate();
      // The copy stores the Id of whatever Main returns for the source, not the source's own Id.
      INode surveyRouteMain = SurveyRouteProperties.Main(surveyRoute);
      SurveyRouteProperties.SetMainId(surveyRouteCopy, surveyRouteMain.Id);
      // Each axis gets an offset of 100·(0.5 − r), with r from NextDouble in [0, 1), so it lies in
      // (−50, 50]. For example, r = 0.2 moves the copy +30 along that axis.
      surveyRouteCopy.Location = new System.Windows.Point(surveyRoute.Location.X + 100 * (0.5 - _random.NextDouble()), surveyRoute.Location.Y + 100 * (0.5 - _random.NextDouble()));
      // Only the position gets jitter; the elevation matches the source.
      surveyRouteCopy.Elevation = surveyRoute.Elevation;
      IoC.Scene.AddVisualObject(surveyRouteCopy);
      surveyRouteCopy.Render(false);
      // The copy is already added and rendered above, so the command is only registered here, not
      // executed.
      new AddSurveyRouteCopyCommand(surveyRouteCopy).Register();
    }

    /// <summary>
    /// Доступна ли команда автоматического повтора
    /// </summary>
    public override bool CanBeAutoRepeated { get { return true; } }

    #endregion
  }
}
