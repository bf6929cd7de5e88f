// Stand-in for the host shell's service locator (another program), for this project's code to run.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Ninject;

namespace ERP.MineSoftShell.Common
{
    /// <summary>
    /// The host's services. Reset starts them afresh: a new kernel, an empty scene and undo stack.
    /// </summary>
    public static class IoC
    {
        /// <summary>
        /// Per quantity: its unit in English and Russian, and the digits shown after the point.
        /// Values are shown in the unit they are kept in.
        /// </summary>
        private static readonly Dictionary<Guid, (string English, string Russian, int Digits)> Units =
            new Dictionary<Guid, (string English, string Russian, int Digits)>
            {
                [RibLengthQuantity.IdValue] = ("m", "м", 1),
                [ElevationQuantity.IdValue] = ("m", "м", 2),
                [TimeQuantity.IdValue] = ("s", "с", 1),
            };

        private static ShellMessageBox _messageBox;
        private static RenderCache _renderCache;

        static IoC()
        {
            Reset();
        }

        public static void Reset()
        {
            var kernel = new StandardKernel();
            kernel.Bind<INode>().To<Node>();
            kernel.Bind<IUITextModule>().To<CommonUITextModule>();
            Default = kernel;
            Scene = new VisualScene();
            UndoStack = new UndoStack();
            Algorithm = new AlgorithmHost();
            Navigator = new SceneNavigator();
            StatusBar = new StatusBarService();
            Shell = new ShellService();
            Notification = new NotificationService();
            Geolocation = new GeolocationService();
            Language = new LanguageService();
            LanguageId = EnglishUILanguage.IdValue;
            _messageBox = null;
            _renderCache = null;
        }

        public static IKernel Default { get; private set; }

        public static VisualScene Scene { get; private set; }

        public static UndoStack UndoStack { get; private set; }

        public static AlgorithmHost Algorithm { get; private set; }

        public static SceneNavigator Navigator { get; private set; }

        public static StatusBarService StatusBar { get; private set; }

        public static ShellService Shell { get; private set; }

        public static NotificationService Notification { get; private set; }

        public static GeolocationService Geolocation { get; private set; }

        public static ShellMessageBox MessageBox => _messageBox ?? (_messageBox = new ShellMessageBox());

        public static RenderCache RenderCache => _renderCache ?? (_renderCache = new RenderCache());

        public static LanguageService Language { get; private set; }

        /// <summary>
        /// EnglishUILanguage.IdValue or RussianUILanguage.IdValue.
        /// </summary>
        public static Guid LanguageId { get; set; }

        public static bool LanguageIsEnglish => LanguageId == EnglishUILanguage.IdValue;

        #region Units

        private static (string English, string Russian, int Digits) Unit(Guid quantityId)
        {
            if (!Units.TryGetValue(quantityId, out var unit))
                throw new ArgumentException($"Unknown quantity {quantityId}.", nameof(quantityId));
            return unit;
        }

        public static string UnitStr(Guid quantityId)
        {
            var unit = Unit(quantityId);
            return LanguageIsEnglish ? unit.English : unit.Russian;
        }

        public static int DigitsAfterComma(Guid quantityId)
        {
            return Unit(quantityId).Digits;
        }

        /// <summary>
        /// round rounds to the quantity's digits.
        /// </summary>
        public static double? UnitDisplayValue(Guid quantityId, double? value, bool round)
        {
            if (value == null)
                return null;
            return round ? Math.Round(value.Value, DigitsAfterComma(quantityId), MidpointRounding.AwayFromZero) : value;
        }

        public static double? UnitInternalValue(Guid quantityId, double? value, bool round)
        {
            return UnitDisplayValue(quantityId, value, round);
        }

        /// <summary>
        /// The value with the quantity's digits (invariant culture); a null value gives an empty string.
        /// </summary>
        public static string UnitDisplayValueStr(Guid quantityId, double? value, bool round, bool withUnit = false)
        {
            var displayValue = UnitDisplayValue(quantityId, value, round);
            if (displayValue == null)
                return string.Empty;
            return round
                ? displayValue.Value.ToString("F" + DigitsAfterComma(quantityId), CultureInfo.InvariantCulture)
                : displayValue.Value.ToString(CultureInfo.InvariantCulture);
        }

        #endregion
    }

    /// <summary>
    /// UI texts from the kernel's IUITextModules, in the current language.
    /// </summary>
    public class LanguageService
    {
        /// <summary>
        /// Null when no module has the text.
        /// </summary>
        public string Text(Guid textId)
        {
            var module = IoC.Default.GetAll<IUITextModule>().FirstOrDefault(m => m.TextIds.Contains(textId));
            return module?.Text(textId, IoC.LanguageId);
        }
    }

    public class RibLengthQuantity
    {
        public static readonly Guid IdValue = new Guid("6c2d1f7e-8a4b-4e0c-b3d5-91f2a7e6c401");
    }

    public class ElevationQuantity
    {
        public static readonly Guid IdValue = new Guid("0e9b4c3a-2d7f-4a61-8c5e-7b1d3f9a2e02");
    }

    public class TimeQuantity
    {
        public static readonly Guid IdValue = new Guid("a47f2e91-5b3c-4d8e-9f06-2c8b1e4d7a03");
    }
}
