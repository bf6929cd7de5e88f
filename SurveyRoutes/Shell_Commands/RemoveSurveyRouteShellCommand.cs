using System;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Scene.Commands.Remove;
using SurveyRoutes.UI.Ribbon;

namespace SurveyRoutes.Shell_Commands
{
  /// <summary>
  /// Удаление маршрута обследования
  /// </summary>
  internal class RemoveSurveyRouteShellCommand : ShellCommandBase
  {
    /// <summary>
    /// The route of the current run; each undo step keeps its own (see Execute).
    /// </summary>
    private INode _surveyRoute;

    #region Properties

    /// <summary>
    /// Идентификатор команды
    /// </summary>
    public static readonly Guid IdValue = new Guid("40B4E1B4-4F00-42CD-A4DB-31592E3B1DF1");

    /// <summary>
    /// Идентификатор команды
    /// </summary>
		public override Guid Id { get { return IdValue; } }

    /// <summary>
    /// Имя команды
    /// </summary>
		public override string DisplayName
    {
      get { return IoC.LanguageIsEnglish ? "Delete the survey roure airways" : "Удаление маршрута обследования"; }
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
		/// Выполнить удаление маршрута обследования
		/// </summary>
		/// <param name="args">Параметры</param>
    public override void Execute(object args)
    {
      _surveyRoute = RibbonSurveyRouteTabVM.SelectedSurveyRoute();
      // The route can be deselected between CanExecute and Execute, so it is checked again here.
      if (_surveyRoute == null) return;

      string question = IoC.LanguageIsEnglish ? "Delete the survey route airways?" : "Удалить маршрут обследования?";
      if (IoC.MessageBox.ShowAskMessage(question, false) != System.Windows.MessageBoxResult.Yes) return;

      // Removes every rib from the route as one undo step; the route node itself stays in the
      // scene.
      ContainerCommand command = new ContainerCommand { SupressVisualObjectEvents = true };
      foreach (SurveyRouteRib rib in SurveyRouteProperties.Ribs(_surveyRoute))
        command.Add(new RemoveSurveyRouteRibCommand(rib.SurveyRoute, rib.RibId));

      // The same refresh runs after undo so the route redraws with its ribs restored. The route
      // is kept with this undo step, since the shell command runs again for other routes.
      var surveyRoute = _surveyRoute;
      EventHandler afterExecutionHandler = (a, e) => IoC.Scene.RaiseVisualObjectChanged(surveyRoute);
      command.AfterExecution += afterExecutionHandler;
      command.AfterUndo += afterExecutionHandler;
      // Executed before registering so the undo stack only receives a command that has already
      // been applied.
      command.Execute();
      command.Register();
      base.Execute(args);
    }

    /// <summary>
    /// Доступна ли команда автоматического повтора
    /// </summary>
    public override bool CanBeAutoRepeated { get { return true; } }

    #endregion
  }
}
