using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Scene;
using SurveyRoutes.Scene.Commands.Add;

namespace SurveyRoutes.Shell_Commands
{
  /// <summary>
  /// Добавление выработок к маршруту обследования
  /// </summary>
  internal class SelectSurveyRouteForRibsShellCommand : ShellCommandBase
  {
    #region Properties

    /// <summary>
    /// Идентификатор команды
    /// </summary>
    public static readonly Guid IdValue = new Guid("CB102648-6AC7-4AF3-A905-16587CD71161");

    /// <summary>
    /// Идентификатор команды
    /// </summary>
		public override Guid Id { get { return IdValue; } }

    /// <summary>
    /// Имя команды
    /// </summary>
		public override string DisplayName
    {
      get { return IoC.LanguageIsEnglish ? "Add airways to the survey route" : "Добавление выработок к маршруту обследования"; }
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
		/// Выполнить добавление выработок к маршруту обследования
		/// </summary>
		/// <param name="args">Параметры</param>
    public override void Execute(object args)
    {
      // The selection is captured now because picking a route in the scene changes the current
      // selection.
      List<IRib> selectedRibs = SelectedRibs.ToList();

      // Both main routes (9674) and route copies (9675) can be picked.
      SelectNodeAlgorithm selectAlgorithm = new SelectNodeAlgorithm
      {
        NodeSelector = node => node.IsSurveyRouteOrCopy()
      };
      // Runs when the interactive pick ends; cancelling or picking nothing adds no ribs and
      // registers no command.
      selectAlgorithm.FinishedOrCancelled += (o, e) => 
      {
        if (selectAlgorithm.IsCancelled) return;
        INode selectedSurveyRoute = selectAlgorithm.SelectedNode;
        if (selectedSurveyRoute == null) return;

        // All selected ribs are added to the route in a single undo step.
        ContainerCommand command = new ContainerCommand();
        foreach (IRib selectedRib in selectedRibs)
          command.Add(new AddSurveyRouteRibCommand(selectedSurveyRoute, selectedRib));
        command.Execute().Register();
      };
      IoC.Algorithm.Current = selectAlgorithm;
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
      // These are the same keys as in SelectSurveyRouteRibsShellCommand.
      yield return new KeyboardShortcut { FirstKey = Key.F6, ShellCommandId = IdValue };
      yield return new KeyboardShortcut { FirstKey = Key.E, SecondKey = Key.R, ShellCommandId = IdValue };
    }
    #endregion
  }
}
