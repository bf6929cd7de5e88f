using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Scene.Commands.Remove;
using SurveyRoutes.Scene.Templates.Node;

namespace SurveyRoutes.Shell_Commands
{
  /// <summary>
  /// Удаление выработки из маршрутов обследования
  /// </summary>
  internal class RemoveRibsSurveyRoutesShellCommand : ShellCommandBase
  {
    /// <summary>
    /// Field rather than local so the after-execution and after-undo handlers refresh the same set
    /// of routes later.
    /// </summary>
    private readonly List<INode> _changedSurveyRoutes = new List<INode>();

    #region Properties

    /// <summary>
    /// Идентификатор команды
    /// </summary>
    public static readonly Guid IdValue = new Guid("2505495C-FBC2-42BA-8EEC-04F1B0447F91");

    /// <summary>
    /// Идентификатор команды
    /// </summary>
		public override Guid Id { get { return IdValue; } }

    /// <summary>
    /// Имя команды
    /// </summary>
		public override string DisplayName
    {
      get { return IoC.LanguageIsEnglish ? "Delete the airway from survey routes" : "Удаление выработки из маршрутов обследования"; }
    }

		/// <summary>
		/// Имя категории команды
		/// </summary>
		public override string CategoryName { get { return IoC.Language.Text(CommonUITextModule.EmergencyPlanId); } }

    /// <summary>
    /// Выделенные выработки
    /// </summary>
    private IEnumerable<IRib> SelectedRibs { get { return IoC.Scene.SelectedObjects.OfType<IRib>(); } }

    #endregion

    #region Command Implementation

    /// <summary>
		/// Операция доступна
		/// </summary>
    /// <param name="args">Параметры</param>
    /// <returns>Результат проверки доступности команды</returns>
    public override bool CanExecute(object args)
    {
      return SelectedRibs.Any();
    }

		/// <summary>
		/// Выполнить удаление выработки из маршрутов обследования
		/// </summary>
		/// <param name="args">Параметры</param>
    public override void Execute(object args)
    {
      string question = IoC.LanguageIsEnglish ? "Delete the airways from survey routes?" : "Удалить выработку из маршрутов обследования?";
      if (IoC.MessageBox.ShowAskMessage(question, false) != System.Windows.MessageBoxResult.Yes) return;

      // Refilled on every run so a later undo of an earlier run refreshes the current route list.
      _changedSurveyRoutes.Clear();
      // Every route node in the scene is scanned, not just the selected ones.
      _changedSurveyRoutes.AddRange(IoC.Scene.Nodes(VisualSurveyRoute.CodeValue));

      // Per-object events are suppressed during the batch; the handlers raise one change
      // notification for all routes instead.
      ContainerCommand command = new ContainerCommand { SupressVisualObjectEvents = true };
      foreach (IRib selectedRib in SelectedRibs)
      {
        foreach (INode surveyRoute in _changedSurveyRoutes)
        {
          // A rib that appears in no route adds no step, and the container may end up empty.
          foreach (SurveyRouteRib rib in SurveyRouteProperties.Ribs(surveyRoute).Where(l => l.RibId == selectedRib.Id))
            command.Add(new RemoveSurveyRouteRibCommand(rib.SurveyRoute, rib.RibId));
        }
      }

      // The same refresh runs after undo so restored ribs redraw too.
      command.AfterExecution += AfterExecutionHandler;
      command.AfterUndo += AfterExecutionHandler;
      // Executed before registering so the undo stack only receives a command that has already
      // been applied.
      command.Execute();
      command.Register();
      base.Execute(args);
    }

    /// <summary>
    /// Обработчик события "После выполнения команды"
    /// </summary>
    /// <param name="sender">Источник вызова</param>
    /// <param name="e">Параметры</param>
    private void AfterExecutionHandler(object sender, EventArgs e)
    {
      IoC.Scene.RaiseVisualObjectChanged(_changedSurveyRoutes);
    }

    /// <summary>
    /// Доступна ли команда автоматического повтора
    /// </summary>
    public override bool CanBeAutoRepeated { get { return true; } }

    #endregion
  }
}
