/*
 * Stores and reads survey route settings as text in custom fields, reading and writing them on the
 * main node that Main reaches by following MainId links, so copies share the main's values.
 * Setters go through SetValue or SetBackground, which skip unchanged values and otherwise tell the
 * main and the copies found by Copies to redraw. Linked ribs are kept as serialized text in the
 * Ribs field and cached as a parsed dictionary in the node's indexer under the same key. Every
 * write to that text clears the cache, so the next Ribs call parses it again. AddRib and RemoveRib
 * also keep, on the rib itself, a record of which route paints it.
 */
using ERP.MineSoftShell.Common;
using System;
using SurveyRoutes.Scene.Templates.Node;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Media;

namespace SurveyRoutes.Object_Properties
{
    internal static class SurveyRouteProperties
    {
        
        /// <summary>
        /// Keys of the CustomFields entries that hold the route settings as text; a saved value is
        /// found again only through the same key string.
        /// </summary>
        public const string NumberField = "SurveyRoute.Number";

        public const string NameField = "SurveyRoute.Name";

        public const string BorderTypeField = "SurveyRoute.BorderType";

        public const string BackgroundField = "SurveyRoute.BackgroundColor";

        public const string BorderColorField = "SurveyRoute.BorderColor";

        public const string RadiusField = "SurveyRoute.Radius";

        public const string FontFamilyField = "SurveyRoute.FontFamily";

        public const string MainIdField = "SurveyRoute.MainId";

        /// <summary>
        /// Used twice: as the CustomFields key of the serialized rib list, text like
        /// guid#True;guid#False, and as the node indexer key of its parsed Dictionary cache.
        /// </summary>
        public const string RibsField = "SurveyRoute.Ribs"; 

        /// <summary>
        /// Key of the attached property on a rib that holds a SurveyRouteRib naming the route that
        /// paints it.
        /// </summary>
        public const string PaintingSurveyRouteField = "PaintingSurveyRoute";

        /// <summary>
        /// Writes to the main node rather than the given one, so a value set through a copy lands
        /// where every copy reads it. An equal stored value returns early with no render notice,
        /// and updateNeedRendering decides whether the main and its copies are told to redraw.
        /// </summary>
        private static void SetValue(INode node, string fieldName, string value, bool updateNeedRendering = false)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));
            var main = node.Main();
            if (main.CustomFields[fieldName] == value)
                return;
            main.CustomFields[fieldName] = value;
            if (!updateNeedRendering)
                return;
            UpdateNeedRendering(main);
        }

        private static void UpdateNeedRendering(INode mainNode)
        {
            mainNode.NotifyNeedRendering();
            foreach (var copy in mainNode.Copies())
                copy.NotifyNeedRendering();
        }

        public static List<INode> Copies(this INode node)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));
            // Scans the scene nodes with the copy template code and keeps those whose Main chain
            // ends at this node's Id; Main always ends at a node without a resolvable MainId, so a
            // node that is itself a copy gets an empty list.
            return IoC.Scene.Nodes(VisualSurveyRouteCopy.CodeValue)
              .Where(p => p.Main().Id == node.Id).ToList();
        }

        public static string Number(this INode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            // Only null falls back to A1; a stored empty string is returned as it is.
            return node.Main().CustomFields[NumberField] ?? "A1"; 
        }

        public static void SetNumber(this INode node, string value)
        {
            SetValue(node, NumberField, value, true);
        }

        public static string Name(this INode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            return node.Main().CustomFields[NameField] ?? ""; 
        }

        public static void SetName(this INode node, string value)
        {
            SetValue(node, NameField, value, true);
        }

        public static string RouteDisplayName(this INode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }
            
            // The trimmed parts choose the form: number A1 and name North give A1 (North), an
            // empty name gives just A1, and an empty number gives just North.
            string number = node.Number().Trim();
            string name = node.Name().Trim();
            string displayName;
            
            if (string.IsNullOrEmpty(name))
            {
                displayName = number;
            }
            else if (string.IsNullOrEmpty(number))
            {
                displayName = name;
            }
            else 
            {
                displayName = $"{number} ({name})";
            }
            
            // Both parts blank, for example a number saved as spaces and no name, falls back to
            // the display name of this node's own template.
            if (string.IsNullOrEmpty(displayName)) 
            {
                displayName = node.Template.DisplayName;
            }
            
            return displayName;
        }

        public static SurveyRouteBorderTypes BorderType(this INode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            var borderType = node.Main().CustomFields[BorderTypeField];
            
            // SetBorderType stores the enum's integer as text, which Enum.Parse accepts, so 2
            // parses to Dual; null or empty means Single.
            if (!string.IsNullOrEmpty(borderType))
                return (SurveyRouteBorderTypes) Enum.Parse(typeof(SurveyRouteBorderTypes), borderType);
            return SurveyRouteBorderTypes.Single;
        }

        public static void SetBorderType(this INode node, SurveyRouteBorderTypes type)
        {
            SetValue(node, BorderTypeField, ((int) type).ToString(System.Globalization.CultureInfo.InvariantCulture), true);
        }

        public static Color Background(this INode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            var main = node.Main();
            
            // A value is parsed as the integer ARGB text that SetBackground writes. When it is
            // absent, the default colour is written back to the main node, so the first call of
            // this getter also sends render notices to the main and its copies.
            if (main.CustomFields[BackgroundField] is string colorStr && !string.IsNullOrEmpty(colorStr))
                return ColorExtensions.FromArgb(int.Parse(colorStr));
            Color defaultColor = VisualSurveyRoute.DefaultColor();
            SetBackground(main, defaultColor);
            return defaultColor;
        }

        /// <summary>
        /// Does the same compare-then-write as SetValue with rendering, so setting an unchanged
        /// colour causes no redraw.
        /// </summary>
        public static void SetBackground(this INode node, Color value)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));
            var main = node.Main();
            var originColor = main.CustomFields[BackgroundField];
            var newColor = value.ToArgb().ToString(System.Globalization.CultureInfo.InvariantCulture);
            if (originColor == newColor)
                return;
            main.CustomFields[BackgroundField] = newColor;
            UpdateNeedRendering(main);
        }

        public static Color BorderColor(this INode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            var borderColor = node.Main().CustomFields[BorderColorField];
            
            // Unlike Background, a missing border colour is not stored; Black is returned on each
            // call.
            if (!string.IsNullOrEmpty(borderColor))
                return ColorExtensions.FromArgb(int.Parse(borderColor));
            return Colors.Black;
        }

        public static void SetBorderColor(this INode node, Color value)
        {
            SetValue(node, BorderColorField, value.ToArgb().ToString(System.Globalization.CultureInfo.InvariantCulture), true);
        }
        
        public static double Radius(this INode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            var main = node.Main();
            
            if (main.CustomFields[RadiusField] is string str && !string.IsNullOrEmpty(str))
                return Conversions.ToDouble(str, 0);
            
            // A missing radius is filled with the default and stored through SetRadius, as
            // Background does with its colour.
            double defaultRadius = VisualSurveyRoute.DefaultRadius;
            SetRadius(main, defaultRadius);
            return defaultRadius;
        }

        public static void SetRadius(this INode node, double value)
        {
            // Zero or negative radii are ignored without error and the stored value stays as it
            // was; a null node throws only once a positive value reaches SetValue.
            if (value <= 0)
                return;
            // The invariant culture keeps a dot as the decimal separator, so 2.5 is stored as 2.5
            // in any locale.
            SetValue(node, RadiusField, value.ToString(System.Globalization.CultureInfo.InvariantCulture), true);
        }

        public static string FontFamily(this INode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            var fontFamily = node.Main().CustomFields[FontFamilyField];
            
            // An empty or missing value falls back to a fixed font name, which is never stored.
            if (!string.IsNullOrEmpty(fontFamily))
                return fontFamily;
            return "GOST type A";
        }
        
        public static void SetFontFamily(this INode node, string fontFamily)
        {
            SetValue(node, FontFamilyField, fontFamily, true);
        }

        public static Guid? MainId(this INode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            // Read from the node itself, not from its main, because this is the link Main follows;
            // stored text that is not a valid Guid makes Guid.Parse throw.
            return node.CustomFields.HasField(MainIdField) 
                ? Guid.Parse(node.CustomFields[MainIdField])
                : default(Guid?);
        }

        public static void SetMainId(this INode node, Guid mainSurveyRouteId)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            node.CustomFields[MainIdField] = mainSurveyRouteId.ToString();
        }

        // Получаем основной профиль выработки по идентификатору профиля выработки
        public static INode Main(this INode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            // Follows MainId hops until a node has none or the id is not found in the scene, and
            // then the last node reached counts as the main; a node without MainId is its own
            // main.
            INode surveyRoute = node;
            while (true)
            {
                var mainId = surveyRoute.MainId();
                if (!mainId.HasValue)
                    break;
                var main = IoC.Scene.Node(mainId.Value);
                if (main == null)
                    break;
                surveyRoute = main;
            }

            return surveyRoute;
        }

        public static IEnumerable<SurveyRouteRib> Ribs(this INode node)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));

            var main = node.Main();
            
            
            // A non-null indexer entry is the parsed cache. It can be taken as current because
            // every write to the serialized text sets it back to null.
            if (main[RibsField] != null)
                return ((Dictionary<Guid, SurveyRouteRib>)main[RibsField]).Values;
            
            var links = new Dictionary<Guid, SurveyRouteRib>();
            if (!string.IsNullOrEmpty(main.CustomFields[RibsField]))
            {
                // Entries without a # part are skipped, and a repeated rib id keeps its first
                // entry; a part that is not Guid or bool text makes Parse throw.
                foreach (var item in main.CustomFields[RibsField].Split(';'))
                {
                    var parts = item.Split('#');
                    if (parts.Length < 2)
                        continue;
                    var guid = Guid.Parse(parts[0]);
                    if (links.ContainsKey(guid))
                        continue;
                    SurveyRouteRib routeRibLink = new SurveyRouteRib
                    {
                        SurveyRoute = main, 
                        RibId = guid, 
                        HasColor = bool.Parse(parts[1])
                    };
                    links.Add(guid, routeRibLink);
                }                
            }
            
            // The cache is stored even when empty, so later calls skip parsing until a write
            // clears it.
            main[RibsField] = links;
            return links.Values;
        }

        public static SurveyRouteRib Rib(this INode node, Guid ribId)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));
            var main = node.Main();
            // With the cache present a dictionary lookup answers directly; otherwise Ribs parses
            // and caches the list, which is then searched.
            if (main[RibsField] != null)
            {
                var links = (Dictionary<Guid, SurveyRouteRib>) main[RibsField];
                if (links.ContainsKey(ribId))
                    return links[ribId];
                return null;
            }

            return main.Ribs().FirstOrDefault(l => l.RibId == ribId);
        }


        private static void RemovePaintingFromRib(this INode node, Guid ribId)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));
            
            var main = node.Main();
            var oldLinks = main.Ribs().ToList();
            
            // At most one link matches, since Ribs keeps one per rib id. The whole list is rebuilt
            // from the parsed links with that rib's HasColor false and the others unchanged, so
            // the link stays but no longer paints; the cache is then cleared.
            foreach (var link in oldLinks.Where(link => link.RibId == ribId && link.HasColor))
            {
                var newValue = new System.Text.StringBuilder();
                foreach (var l in oldLinks)
                {
                    if (newValue.Length != 0)
                        newValue.Append(';');
                    newValue.Append(l.RibId);      
                    newValue.Append('#');
                    newValue.Append(l.RibId != link.RibId && l.HasColor);
                }
                main.CustomFields[RibsField] = newValue.ToString();
                main[RibsField] = null;
            }
        }

        /// <param name="node">Выработка/геом. след выработки</param>
        /// <param name="rib">Ссылаемое ребро</param>
        /// <param name="withColor">Ребро для раскраски (true) или ребро с привязкой</param>
        public static void AddRib(this INode node, IRib rib, bool withColor = true)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));
            if (rib == null)
                throw new ArgumentNullException(nameof(rib));
            
            var main = node.Main();
            // An existing link for this rib ends the call even when withColor differs from the
            // stored flag, so a link's kind changes only after RemoveRib.
            if (main.Ribs()
                .ToList()
                .Any(l => l.RibId == rib.Id))
                return;
            if (withColor)
            {
                // Before a coloured link is added, each route the service lists loses colour on
                // this rib, so among those routes only the new link paints it.
                foreach (var routeNode in Services.SurveyRouteService.Default
                    .Routes
                    .ToList())
                {
                    routeNode.RemovePaintingFromRib(rib.Id);
                }
            }
            
            // The rib itself remembers its painting route through an attached property, which
            // RemoveRib of that route clears. A link without colour leaves a route that paints
            // the rib in colour as its painting route.
            if (withColor || rib.PaintingSurveyRoute()?.Rib(rib.Id)?.HasColor != true)
            {
                rib[PaintingSurveyRouteField] = new SurveyRouteRib
                {
                    SurveyRoute = main,
                    HasColor = withColor,
                    RibId = rib.Id
                };
            }
            
            // Appended to the raw text rather than rebuilt through SerializeRibs, so the other
            // entries stay as they were, and null text starts empty; for example guidA#True
            // becomes guidA#True;guidB#False.
            string newData = main.CustomFields[RibsField] ?? string.Empty;
            if (newData != string.Empty)
                newData += ";";
            newData += $"{rib.Id}#{withColor}";

            main.CustomFields[RibsField] = newData;
            // Clearing the cache makes the next Ribs call include the new link.
            main[RibsField] = null;
        }

        /// <summary>
        /// Writes the same guid#bool;guid#bool text that Ribs parses; bool prints as True or False,
        /// which bool.Parse reads back.
        /// </summary>
        private static string SerializeRibs(IEnumerable<SurveyRouteRib> links)
        {
            var serialized = new System.Text.StringBuilder();
            foreach (var item in links)
            {
                if (serialized.Length != 0)
                    serialized.Append(';');
                serialized.Append(item.RibId);
                serialized.Append('#');
                serialized.Append(item.HasColor);
            }

            return serialized.ToString();
        }

        public static void RemoveRib(this INode node, Guid ribId)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));
            
            var main = node.Main();
            var oldLinks = main.Ribs().ToList();

            var targetLink = oldLinks.FirstOrDefault(l => l.RibId == ribId);
            if (targetLink == null)
                return;

            // The cache is still current here, so the second Ribs call returns the same links; the
            // text is rebuilt without the target and the cache is then cleared.
            main.CustomFields[RibsField] = SerializeRibs(main.Ribs().Where(l => l.RibId != targetLink.RibId));
            main[RibsField] = null;
            
            var rib = IoC.Scene.Rib(targetLink.RibId);
            // Only this route's record is cleared; a route that took the painting over keeps it.
            var painting = (rib?[PaintingSurveyRouteField] as SurveyRouteRib)?.SurveyRoute;
            // A rib with no record is also cleared, and when the scene has no rib with this id
            // nothing is touched.
            if (painting == null || painting == main)
                rib?.RemoveAttachedProperty(PaintingSurveyRouteField);
        }

        /// <summary>
        /// Renders the node and the copies that Copies finds for it; called on a copy, only that
        /// copy is rendered, since its own Copies list is empty.
        /// </summary>
        public static void RenderWithCopies(this INode node)
        {
            if (node == null)
                throw new ArgumentNullException(nameof(node));

            node.Render(false);
            foreach (var route in node.Copies())
                route.Render(false);
        }
    }

    /// <summary>
    /// SetBorderType stores these integers, so changing a number changes what saved routes read
    /// back; 0 has no member here.
    /// </summary>
    public enum SurveyRouteBorderTypes
    {
        Single = 1,
        Dual = 2
    }

    public enum SurveyRouteRibTypes
    {
        Horizontal = 0,
        Inclined = 1,
        Vertical = 2
    }
}
