// Stand-in for the host shell's common UI texts, languages and shell event ids (another program), for this project's code to run.
using System;
using System.Collections.Generic;

namespace ERP.MineSoftShell.Common
{
    public interface IUITextModule
    {
        IEnumerable<Guid> TextIds { get; }
        string Text(Guid textId, Guid languageId);
    }

    /// <summary>
    /// The host's own texts; the host kernel binds it as an IUITextModule.
    /// </summary>
    public class CommonUITextModule : IUITextModule
    {
        public static readonly Guid NodesId = new Guid("d1c5a3e7-4b2f-4e8a-9c61-0f3b7d2e5a11");
        public static readonly Guid HomeId = new Guid("8e2f6b1d-3a7c-4d5e-b904-6c1a9f3e7b12");
        public static readonly Guid CommonId = new Guid("5a9d3c7e-1f4b-4a2d-8e63-b7c0d4f1a913");
        public static readonly Guid EmergencyPlanId = new Guid("f3b7e1a5-9c2d-4f6e-a158-4d8c2b6e0f14");

        private static readonly Dictionary<Guid, (string English, string Russian)> Texts =
            new Dictionary<Guid, (string English, string Russian)>
            {
                [NodesId] = ("Nodes", "Узлы"),
                [HomeId] = ("Home", "Главная"),
                [CommonId] = ("Common", "Общие"),
                [EmergencyPlanId] = ("Emergency response plan", "План ликвидации аварий"),
            };

        public IEnumerable<Guid> TextIds => Texts.Keys;

        public string Text(Guid textId, Guid languageId)
        {
            if (!Texts.TryGetValue(textId, out var text))
                return null;
            return languageId == EnglishUILanguage.IdValue ? text.English : text.Russian;
        }
    }

    public class EnglishUILanguage
    {
        public static readonly Guid IdValue = new Guid("0b6e4a2c-7d1f-4c3e-9a85-e2f1c6b3d421");
    }

    public class RussianUILanguage
    {
        public static readonly Guid IdValue = new Guid("7f3a9c1e-2b5d-4e7f-8c06-a4d2e9b1f522");
    }

    public static class ShellEvents
    {
        public static readonly Guid ChangeUnitEventId = new Guid("c2e8a4f6-1d3b-4a7c-9e52-8f0b6d4c2a31");
        public static readonly Guid ShowPropertiesPanelEventId = new Guid("4d1b7f3a-9e5c-4b2d-a6f8-1c3e5a7b9d32");
    }
}
