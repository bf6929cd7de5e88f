/*
 * A single shared service for mine survey routes. It sums the length and walking time of the ribs
 * in a route, grading each rib segment by its dip. It also keeps the set of enabled display modes
 * and saves it to and loads it from XML. It can describe a route as rib names in airflow order:
 * GenerateOrderedPathsDescription fills _surveyRouteRibs, PathsByAirflow picks start nodes into
 * _startEndNodes, and PathsFromStartNode walks downstream while marking _viewedRibs. Those three
 * dictionaries are shared fields, so the steps must run in that order and each call overwrites the
 * previous call's state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using ERP.AirflowProperties;
using ERP.MineSoftShell.Common;
using ERP.ProductLicensingServer.Messages;
using Ninject;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Options;
using SurveyRoutes.Services.Display_Modes;
using SurveyRoutes.Services.Templates;
using RibProperties = ERP.AirflowProperties.RibProperties;

namespace SurveyRoutes.Services
{
    public class SurveyRouteService : DataDocumentService, ISurveyRouteService
    {
        /// <summary>
        /// Максимальное значение угла для горизонтальной выработки.
        /// </summary>
        public const double MaxHorizontalDip = 10;

        /// <summary>
        /// Максимальное значение угла для наклонной выработки.
        /// </summary>
        public const double MaxInclinedDip = 70;

        /// <summary>
        /// Максимальное значение угла для вертикальной выработки.
        /// </summary>
        public const double MaxVerticalDip = 90;

        /// <summary>
        /// Максимальная скорость движения по горизонтальной выработке.
        /// </summary>
        public const double MaxHorizontalVelocity = 0.9;

        /// <summary>
        /// Минимальная скорость движения по горизонтальной выработке.
        /// </summary>
        public const double MinHorizontalVelocity = 0.73;

        /// <summary>
        /// Минимальная скорость движения по наклонной выработке.
        /// </summary>
        public const double MinInclinedVelocity = 0.1194;

        /// <summary>
        /// Минимальная скорость движения по вертикальной выработке.
        /// </summary>
        public const double MinVerticalVelocity = 0.117;

        /// <summary>
        /// Element names used by WriteXml and ReadXml; the id attribute holds each enabled mode's
        /// Guid as text.
        /// </summary>
        public const string XmlNode = "surveyRouteService";
        public const string DisplayModeList = "displayModes";
        public const string DisplayModeXmlNode = "displayMode";

        public const string IdAttribute = "id";

        /// <summary>
        /// Created on the first read of Default and kept for the life of the process.
        /// </summary>
        private static SurveyRouteService _default;

        private IDictionary<Guid, ISurveyRouteDisplayMode> _displayModes;
        private IList<ISurveyRouteRenderTemplate> _templates;

        private readonly HashSet<Guid> _enabledDisplayModes = new HashSet<Guid>();

        private INode _shownSurveyRoute;

        /// <summary>
        /// Private, so Default is the only way to get an instance.
        /// </summary>
        private SurveyRouteService()
        {
        }

        public static SurveyRouteService Default => _default ?? (_default = new SurveyRouteService());

        /// <summary>
        /// Все маршруты замера.
        /// </summary>
        public IEnumerable<INode> Routes => IoC.Scene.Nodes((int) ObjectType.SurveyRoute);

        /// <summary>
        /// Отображаемый маршрут замера.
        /// </summary>
        public INode ShownSurveyRoute
        {
            get => _shownSurveyRoute;
            set
            {
                // Routes are compared by Id, not by reference, so assigning another object with
                // the same Id is ignored, and so is null over null.
                if (_shownSurveyRoute?.Id == value?.Id)
                    return;
                _shownSurveyRoute = value;
                // The event is raised only when a route is shown; setting null clears the field
                // silently, which ClearAll relies on.
                if (value != null)
                    RaiseShownSurveyRouteChanged();
            }
        }

        public event EventHandler ShownSurveyRouteChanged;

        private void RaiseShownSurveyRouteChanged()
        {
            ShownSurveyRouteChanged?.Invoke(this, EventArgs.Empty);
        }

        #region Display Modes & Templates

        /// <summary>
        /// Built once from every ISurveyRouteDisplayMode the container returns and then cached, so
        /// modes bound later are not seen; Add throws if two modes share an Id.
        /// </summary>
        public IDictionary<Guid, ISurveyRouteDisplayMode> DisplayModes()
        {
            if (_displayModes != null)
                return _displayModes;
            _displayModes = new Dictionary<Guid, ISurveyRouteDisplayMode>();
            foreach (var mode in IoC.Default.GetAll<ISurveyRouteDisplayMode>())
            {
                _displayModes.Add(mode.Id, mode);
            }
            return _displayModes;
        }

        public IList<ISurveyRouteRenderTemplate> Templates()
        {
            // Cached as an array on first call, like DisplayModes.
            return _templates ?? (_templates = IoC.Default.GetAll<ISurveyRouteRenderTemplate>().ToArray());
        }

        public bool HasDisplayModeEnabled(Guid displayModeId)
        {
            return _enabledDisplayModes.Contains(displayModeId);
        }

        /// <summary>
        /// The id is stored even if no mode has it, so an unknown id can still be saved; the
        /// exclusivity step below then has nothing to compare against and is skipped.
        /// </summary>
        public void EnableDisplayMode(Guid displayModeId)
        {
            if (!_enabledDisplayModes.Contains(displayModeId))
            {
                _enabledDisplayModes.Add(displayModeId);
            }
            var displayModes = DisplayModes();
            var currentMode = displayModes.ContainsKey(displayModeId) ? displayModes[displayModeId] : null; // Текущий режим

            if (currentMode == null)
                return;

            // Выключение режимов с тем же тегом, только с разными областями применения
            foreach (var mode in displayModes.Values.Where(
                m => m.ExclusiveTokenId == currentMode.ExclusiveTokenId && m.Id != currentMode.Id).ToList()
                )
            {
                // Example: modes A and B share an ExclusiveTokenId; enabling B removes A from the
                // enabled set, so at most one mode per token stays on through this method.
                DisableDisplayMode(mode.Id);
            }
        }

        /// <summary>
        /// Removing an id that is not enabled does nothing and does not throw.
        /// </summary>
        public void DisableDisplayMode(Guid displayModeId)
        {
            if (_enabledDisplayModes.Contains(displayModeId))
            {
                _enabledDisplayModes.Remove(displayModeId);
            }
        }

        #endregion

        #region Survey Route

        /// <summary>
        /// Выработки, входящие в замер.
        /// </summary>
        public IEnumerable<IRib> SurveyRouteRibs(INode surveyRoute)
        {
            // Keyed by Id so route entries can be resolved in one lookup; ToDictionary throws if
            // two scene ribs share an Id.
            var ribs = IoC.Scene.AllRibs().ToDictionary(r => r.Id);
            // Entries whose RibId is not in the scene are dropped, and a rib listed more than once
            // in the route is returned once.
            return SurveyRouteProperties.Ribs(surveyRoute)
                .Select(l => ribs.ContainsKey(l.RibId) ? ribs[l.RibId] : null).Where(r => r != null).Distinct().ToArray();
        }

        /// <summary>
        /// No type filter, so every segment of every route rib counts; unlike SurveyRouteRibs, a
        /// rib listed twice in the route adds its length twice here.
        /// </summary>
        public double CalculateTotalRibsLength(INode surveyRoute)
        {
            return CalculateRibsLength(surveyRoute);
        }

        public double CalculateHorizontalRibsLength(INode surveyRoute)
        {
            // Segments are graded by dip through SurveyRouteRibSegmentType, not by the rib as a
            // whole, so one rib can add to more than one of these totals.
            return CalculateRibsLength(surveyRoute, SurveyRouteRibTypes.Horizontal);
        }

        /// <summary>
        /// Суммарная протяженность наклонных выработок, входящих в замер.
        /// </summary>
        public double CalculateInclinedRibsLength(INode surveyRoute)
        {
            return CalculateRibsLength(surveyRoute, SurveyRouteRibTypes.Inclined);
        }

        /// <summary>
        /// Суммарная протяженность вертикальных выработок, входящих в замер.
        /// </summary>
        public double CalculateVerticalRibsLength(INode surveyRoute)
        {
            return CalculateRibsLength(surveyRoute, SurveyRouteRibTypes.Vertical);
        }

        /// <summary>
        /// Суммарное время обхода выработок.
        /// </summary>
        public double CalculateRibsTime(INode surveyRoute)
        {
            // The time is the sum over segments of RealLength divided by the speed from
            // SurveyRouteRibSegmentVelocity. Example: a flat segment 90 long moves at 0.9 and adds
            // 100.
            if (surveyRoute == null)
                throw new ArgumentNullException(nameof(surveyRoute));
           
            var ribs = IoC.Scene.AllRibs().ToDictionary(r => r.Id);

            double tripTime = 0; // минут

            foreach (var surveyRibInfo in SurveyRouteProperties.Ribs(surveyRoute))
            {
                // Route entries that point at ribs missing from the scene add no time.
                if (ribs.ContainsKey(surveyRibInfo.RibId))
                {
                    foreach (var ribSegment in ribs[surveyRibInfo.RibId].Segments)
                    {
                        var segmentVelocity = SurveyRouteRibSegmentVelocity(ribSegment);
                        tripTime += (ribSegment.RealLength() / segmentVelocity);
                    }
                }
            }
            return tripTime;
        }

        #region Private methods

        /// <summary>
        /// A null ribType sums all segments; otherwise only segments of that grade count.
        /// </summary>
        private double CalculateRibsLength(INode surveyRoute, SurveyRouteRibTypes? ribType = null)
        {
            if (surveyRoute == null)
                throw new ArgumentNullException(nameof(surveyRoute));

            double length = 0;
            var ribs = IoC.Scene.AllRibs().ToDictionary(r => r.Id);
            foreach (var surveyRibInfo in SurveyRouteProperties.Ribs(surveyRoute))
            {
                if (ribs.ContainsKey(surveyRibInfo.RibId))
                {
                    foreach (var ribSegment in ribs[surveyRibInfo.RibId].Segments)
                    {
                        // Comparing the enum with the nullable works only for a non-null ribType,
                        // hence the null check first.
                        if (ribType != null && SurveyRouteRibSegmentType(ribSegment) != ribType)
                            continue;
                        length += ribSegment.RealLength();
                    }
                }
            }
            return length;
        }

        /// <summary>
        /// Тип сегмента выработки, входящей в замер.
        /// </summary>
        /// <param name="ribSegment">Сегмент выработки.</param>
        private SurveyRouteRibTypes SurveyRouteRibSegmentType(IRibSegment ribSegment)
        {
            // Dip below 10 is horizontal, 10 up to but not including 70 is inclined, and 70 or
            // more is vertical. For example 9.9 is horizontal, 10 inclined and 70 vertical. A
            // negative dip is also below 10 and grades as horizontal.
            if (ribSegment.Dip >= MaxHorizontalDip)
                return ribSegment.Dip < MaxInclinedDip ? SurveyRouteRibTypes.Inclined : SurveyRouteRibTypes.Vertical;
            return SurveyRouteRibTypes.Horizontal;
        }

        /// <summary>
        /// Скорость прохождения сегмента выработки.
        /// Используется интерполяция Лагранжа — если между сегментами с максимальной и минимальной скоростями находится сегмент с нужными параметрами.
        /// https://ru.wikipedia.org/wiki/Интерполяционный_многочлен_Лагранжа
        /// </summary>
        /// <param name="ribSegment">Сегмент выработки.</param>
        private double SurveyRouteRibSegmentVelocity(IRibSegment ribSegment)
        {
            var dip = ribSegment.Dip;

            // A dip of exactly zero gets the top horizontal speed 0.9 whether or not interpolation
            // is on. Without interpolation, a dip of 0.5 gets 0.73, so zero is the only dip that
            // reaches 0.9 in that mode.
            if (dip.CompareTo(0) == 0)
                return MaxHorizontalVelocity;

            var ribType = SurveyRouteRibSegmentType(ribSegment);
            // The option read here is global, so changing it changes every later time calculation.
            if (SurveyRouteOptions.Default.UseInterpolation)
            {
                switch (ribType)
                {
                    case SurveyRouteRibTypes.Horizontal:
                        // Each band receives the speeds at its two dip bounds. The bands chain:
                        // horizontal runs from 0.9 at dip 0 to 0.73 at dip 10, inclined from 0.73
                        // at 10 to 0.1194 at 70, and vertical from 0.1194 at 70 to 0.117 at 90.
                        return CommonUtils.InterpolateLinearly(MaxHorizontalVelocity, MinHorizontalVelocity, 0, MaxHorizontalDip, dip);
                    case SurveyRouteRibTypes.Inclined:
                        return CommonUtils.InterpolateLinearly(MinHorizontalVelocity, MinInclinedVelocity, MaxHorizontalDip, MaxInclinedDip, dip);
                    default:
                        return CommonUtils.InterpolateLinearly(MinInclinedVelocity, MinVerticalVelocity, MaxInclinedDip, MaxVerticalDip, dip);
                }
            }
            else
            {
                // Without interpolation, each grade uses the lowest speed of its band, which is
                // the speed at the band's steeper bound.
                double velocity;
                switch (ribType)
                {
                    case SurveyRouteRibTypes.Horizontal:
                        velocity = MinHorizontalVelocity;
                        break;
                    case SurveyRouteRibTypes.Inclined:
                        velocity = MinInclinedVelocity;
                        break;
                    default:
                        velocity = MinVerticalVelocity;
                        break;
                }

                return velocity;
            }
        }

        #endregion

        /// <summary>
        /// Cached display modes and templates survive; only the enabled set and the shown route are
        /// reset. Because the setter stays silent for null, ShownSurveyRouteChanged is not raised
        /// here.
        /// </summary>
        public override void ClearAll()
        {
            _enabledDisplayModes.Clear();
            ShownSurveyRoute = null;
        }

        /// <summary>
        /// Only the displayModes child is read; any other child element of the service node is
        /// passed to the helper with no handler.
        /// </summary>
        public override void ReadXml(XmlReader reader)
        {
            if (reader == null)
                throw new ArgumentNullException(nameof(reader));

            XmlHelper.ReadXmlTag(reader, null, () =>
            {
                if (reader.LocalName == DisplayModeList)
                {
                    XmlHelper.ReadXmlTag(reader, null, () =>
                    {
                        // Each displayMode element is re-enabled through EnableDisplayMode. A
                        // saved mode that is exclusive with a later one can therefore end up
                        // switched off after loading.
                        while (reader.LocalName == DisplayModeXmlNode)
                        {
                            XmlHelper.ReadXmlTag(reader, () =>
                            {
                                // The attribute is read as required before .Value is taken, so
                                // every displayMode element must carry an id.
                                var id = XmlHelper.ReadGuidAttribute(reader, IdAttribute, true);
                                EnableDisplayMode(id.Value);
                            }, null);
                        }
                    });
                }
            });
        }

        /// <summary>
        /// With nothing enabled, only the outer surveyRouteService element is written and the
        /// displayModes list is left out.
        /// </summary>
        public override void WriteXml(XmlWriter writer)
        {
            if (writer == null)
                throw new ArgumentNullException(nameof(writer));
            XmlHelper.WriteXmlTag(writer, XmlNode, () =>
            {
                if (_enabledDisplayModes.Count > 0)
                {
                    XmlHelper.WriteXmlTag(writer, DisplayModeList, () =>
                    {
                        // HashSet enumeration order is not defined, so the order of saved modes,
                        // and with it which of two exclusive modes survives loading, can vary.
                        foreach (var modeId in _enabledDisplayModes)
                        {
                            XmlHelper.WriteXmlTag(writer, DisplayModeXmlNode, () =>
                            {
                                writer.WriteAttributeString(IdAttribute, modeId.ToString());
                            });
                        }
                    });
                }
            });

        }

        /// <summary>
        /// The document is stored uncompressed.
        /// </summary>
        protected override bool UseCompression => false;

        public override string DocumentName => "SurveyRoutes.DataDocument";

        #region Ordered Paths Description

        /// <summary>
        /// Список выработок для описания путей от атмосферы.
        /// </summary>
        private readonly IDictionary<Guid, IRib> _surveyRouteRibs = new Dictionary<Guid, IRib>();

        /// <summary>
        /// Выработки, для которых был установлен путь от атмосферы.
        /// </summary>
        private readonly IDictionary<Guid, bool> _viewedRibs = new Dictionary<Guid, bool>();

        /// <summary>
        /// Начальные узлы, с которых проходит основной вентиляционный путь.
        /// </summary>
        private readonly IDictionary<Guid, IRibEndNode> _startEndNodes = new Dictionary<Guid, IRibEndNode>();

        /// <summary>
        /// The fields are readonly, so the route's ribs are copied into the shared
        /// _surveyRouteRibs, replacing the last call's ribs, before the path search reads them.
        /// </summary>
        public string GenerateOrderedPathsDescription(INode surveyRoute)
        {
            var surveyRouteRibs = SurveyRouteRibs(surveyRoute).ToDictionary(r => r.Id);
            _surveyRouteRibs.Clear();
            foreach (var ribInfo in surveyRouteRibs)
            {
                _surveyRouteRibs.Add(ribInfo.Key, ribInfo.Value);
            }
            return OrderedPathsDescription();
        }


        /// <summary>
        /// Merges all found paths into one comma-separated list in which each name appears once,
        /// then appends route ribs the walk never reached.
        /// </summary>
        private string OrderedPathsDescription()
        {
            var pathDescription = new StringBuilder();
            var pathNames = new Dictionary<string, bool>();

            var (paths, missingRibs) = PathsByAirflow();

            // Paths with more distinct non-empty names go first, and the sort is stable, so tied
            // paths keep the order they were found. Example: paths [C, D, E] and [A, B, D] give
            // "C, D, E, A, B".
            foreach (var path in paths.ToList().OrderByDescending(p => p.Distinct().Count(n => !string.IsNullOrEmpty(n))))
            {
                foreach (var name in path)
                {
                    // Empty names and names already written are skipped, which also removes
                    // repeats shared between overlapping paths.
                    if (string.IsNullOrEmpty(name) || pathNames.ContainsKey(name))
                        continue;
                    pathNames.Add(name, true);
                    if (pathDescription.Length > 0)
                        pathDescription.Append(", ");
                    pathDescription.Append(name);
                }
            }

            // Unreached ribs come after all path names, already sorted and deduplicated by
            // PathsByAirflow.
            if (!missingRibs.Any())
                return pathDescription.ToString();

            if (pathDescription.Length > 0)
                pathDescription.Append(", ");
            pathDescription.Append(string.Join(", ", missingRibs));
            return pathDescription.ToString();
        }

        /// <summary>
        /// Пути на поверхность от начальных узлов исследуемых выработок.
        /// </summary>
        private (IEnumerable<IList<string>>, IList<string>) PathsByAirflow()
        {
            // Start nodes and visited ribs are reset on each call; they are filled by
            // AddIfStartEndNode and PathsFromStartNode.
            _viewedRibs.Clear();
            _startEndNodes.Clear();

            // Both ends of each route rib are tested, because air may enter the route at either
            // end.
            foreach (var rib in _surveyRouteRibs.Values)
            {
                AddIfStartEndNode(rib.FromNode, rib.Id);
                AddIfStartEndNode(rib.ToNode, rib.Id);
            }

            var paths = new List<List<string>>();

            // A walk starts only along route ribs whose airflow leaves the start node. A positive
            // TgdQ counts as flow from FromNode to ToNode and a negative one as flow from ToNode
            // to FromNode, so a zero TgdQ starts no walk.
            foreach (var endNode in _startEndNodes.Values)
            {
                foreach (var rib in endNode.AdjacentRibs)
                {
                    if (_surveyRouteRibs.ContainsKey(rib.Id))
                    {
                        var tgdQ = RibProperties.TgdQ(rib);
                        if ((rib.FromNode.Id == endNode.Id && tgdQ > 0) ||
                            (rib.ToNode.Id == endNode.Id && tgdQ < 0))
                        {
                            var startPaths = PathsFromStartNode(endNode, rib);
                            if (startPaths.Any())
                            {
                                paths.AddRange(startPaths);
                            }
                        }
                    }
                }
            }

            // Route ribs that no walk reached, with names trimmed, empty names dropped, then
            // sorted and deduplicated.
            var missingRibs = _surveyRouteRibs.Values.Where(r => !_viewedRibs.ContainsKey(r.Id))
                .Select(r => r.Name.Trim())
                .Where(n => !string.IsNullOrEmpty(n))
                .OrderBy(n => n).Distinct().ToList();

            // Distinct on lists of names compares them by reference, so paths with equal names can
            // both remain; OrderedPathsDescription removes the repeated names.
            return (paths.Distinct(), missingRibs);
        }

        /// <summary>
        /// A node is a start if a rib outside the route, other than the rib being checked, carries
        /// air into it, or if it has atmosphere. The ContainsKey checks keep Add from throwing when
        /// a node is reached from several ribs or sides.
        /// </summary>
        private void AddIfStartEndNode(IRibEndNode endNode, Guid ribId)
        {
            foreach (var rib in endNode.AdjacentRibs)
            {
                if (rib.Id != ribId && !_surveyRouteRibs.ContainsKey(rib.Id) && !_startEndNodes.ContainsKey(endNode.Id))
                {
                    var tgdQ = RibProperties.TgdQ(rib);
                    // Inflow is the reverse of the test in PathsByAirflow: positive TgdQ ending at
                    // this node, or negative TgdQ starting at it.
                    if ((tgdQ.CompareTo(0) > 0 && rib.ToNode.Id == endNode.Id) || tgdQ.CompareTo(0) < 0 && rib.FromNode.Id == endNode.Id)
                    {
                        _startEndNodes.Add(endNode.Id, endNode);
                    }
                }
            }
            if (!_startEndNodes.ContainsKey(endNode.Id) && endNode.HasAtmosphere)
            {
                _startEndNodes.Add(endNode.Id, endNode);
            }
        }

        /// <summary>
        /// Пути проветривания от стартового узла.
        /// </summary>
        /// <param name="endNode">Начальный узел выработки.</param>
        /// <param name="rib">Выработка от исследуемого пути.</param>
        private IList<List<string>> PathsFromStartNode(IRibEndNode endNode, IRib rib)
        {
            // Depth-first search using two stacks that are always pushed and popped together, so
            // each popped rib comes with the path that led to it. Branches pushed last are
            // explored first.
            var paths = new List<List<string>>();
            var path = new Stack<List<IRib>>();
            var stack = new Stack<(IRib rib, Guid adjacentEndNodeId)>();

            stack.Push((rib, endNode.Id));
            path.Push(new List<IRib> { rib });

            while (stack.Any())
            {
                // entryNodeId is the node through which the walk reached this rib.
                var (stackRib, entryNodeId) = stack.Pop();
                var currentPath = path.Pop();

                // Marks are kept across calls for the whole PathsByAirflow run, so a rib reached
                // from any start node is not reported as unreached.
                if (!_viewedRibs.ContainsKey(stackRib.Id))
                {
                    _viewedRibs.Add(stackRib.Id, true);
                }
                if (currentPath.Contains(stackRib) && currentPath.IndexOf(stackRib) < (currentPath.Count - 1))
                {
                    paths.Add(currentPath.Select(r => r.Name.Trim()).ToList());
                    continue;
                }
                // The segment is entered at entryNodeId, so the walk continues from its
                // opposite end.
                var exitNode = stackRib.FromNode.Id == entryNodeId ? stackRib.ToNode : stackRib.FromNode;

                // Stays false when no downstream route rib continues the walk, which makes the
                // current path complete.
                var pathExtended = false;
                foreach (var stackAdjacentRib in exitNode.AdjacentRibs)
                {
                    // Only route ribs are followed, never the rib just walked, and never a rib
                    // already on this path, so a walk cannot loop around a cycle.
                    if (stackAdjacentRib.Id != stackRib.Id && _surveyRouteRibs.ContainsKey(stackAdjacentRib.Id) && !currentPath.Contains(stackAdjacentRib))
                    {
                        var tgdQ = RibProperties.TgdQ(stackAdjacentRib);
                        // The same airflow test as in PathsByAirflow, applied at the exit node.
                        // Example: at node M, a rib from M with positive TgdQ and a rib into M
                        // with negative TgdQ both continue, each on its own copied path.
                        if ((stackAdjacentRib.FromNode.Id == exitNode.Id && tgdQ > 0) || (stackAdjacentRib.ToNode.Id == exitNode.Id && tgdQ < 0))
                        {
                            stack.Push((stackAdjacentRib, exitNode.Id));
                            var newPath = new List<IRib>(currentPath) { stackAdjacentRib };
                            path.Push(newPath);
                            pathExtended = true;
                        }
                    }
                }

                // A dead end records the whole path as trimmed rib names; each branch that ends
                // yields its own path.
                if (!pathExtended)
                {
                    paths.Add(currentPath.Select(r => r.Name.Trim()).ToList());
                }
            }
            return paths;
        }

        #endregion

        #endregion
    }
}
