using System;
using System.Collections.Generic;
using System.Windows.Input;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Scene.Algorithms;
using SurveyRoutes.UI.Ribbon;

namespace SurveyRoutes.Shell_Commands
{
  /// <summary>
  /// Задать маршрут обследования
  /// </summary>
  internal class SelectSurveyRouteRibsShellCommand : ShellCommandBase
  {
    #region Properties

    /// <summary>
    /// Идентификатор команды
    /// </summary>
    public static readonly Guid IdValue = new Guid("3023E363-FA43-41FF-A386-F02FA61F16B0");

    /// <summary>
    /// Идентификатор команды
    /// </summary>
		public override Guid Id { get { return IdValue; } }

    /// <summary>
    /// Имя команды
    /// </summary>
		public override string DisplayName
    {
      get { return IoC.LanguageIsEnglish ? "Select survey route airways" : "Задать маршрут обследования"; }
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
		/// Выполнить выбор выработок маршрута обследования
		/// </summary>
		/// <param name="args">Параметры</param>
    public override void Execute(object args)
    {
      INode surveyRoute = RibbonSurveyRouteTabVM.SelectedSurveyRoute();
      if (surveyRoute == null) return;
      // Hands control to an interactive algorithm that picks airways for this route.
      IoC.Algorithm.Current = new SelectSurveyRouteRibsAlgorithm(surveyRoute, true);
      base.Execute(args);
    }

    /// <summary>
    /// Доступна ли команда автоматического повтора
    /// </summary>
    public override bool CanBeAutoRepeated { get { return true; } }

    /// <summary>
    /// Применяемые по умолчанию ускорители
    /// </summary>
    public override IEnumerable<KeyboardShortcut> DefaultShortcuts()
    {
      // These are the same keys as in SelectSurveyRouteForRibsShellCommand.
      yield return new KeyboardShortcut { FirstKey = Key.F6, ShellCommandId = IdValue };
      yield return new KeyboardShortcut { FirstKey = Key.E, SecondKey = Key.R, ShellCommandId = IdValue };
    }
    #endregion
  }
}
