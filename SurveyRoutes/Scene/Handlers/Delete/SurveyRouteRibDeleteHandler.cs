/*
 * Detaches a deleted airway rib from every survey route that links it, and relinks it on Restore.
 * Delete records each matching link, which carries its route and HasColor flag, so Restore can
 * re-add the same rib with the same color setting.
 */
using System;
using System.Collections.Generic;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Services;

namespace SurveyRoutes.Scene.Handlers.Delete
{
    internal class SurveyRouteRibDeleteHandler : IVisualObjectDeleteHandler
    {
        public double Priority => 1;

        public bool IsForInnerSelection => false;

        public bool IsApplicable(IVisualObject visualObject) => visualObject is IRib;

        public bool Delete(IVisualObject visualObject)
        {
            _rib = visualObject as IRib ?? throw new ArgumentNullException(nameof(visualObject));

            if (_rib == null)
                return false;

            var routes = SurveyRouteService.Default.Routes;

            // Cleared so that a reused instance restores only this deletion's links.
            _surveyRouteLinks.Clear();

            foreach (var route in routes)
            {
                foreach (var link in SurveyRouteProperties.Ribs(route))
                {
                    // Matches by Id and records every matching link; Restore calls AddRib once per
                    // record.
                    if (link.RibId != _rib.Id) continue;

                    _surveyRouteLinks.Add(link);

                    SurveyRouteProperties.RemoveRib(route, _rib.Id);
                }
            }

            return true;
        }

        public void Restore()
        {
            if (_rib == null)
                return;

            foreach (var link in _surveyRouteLinks)
            {
                SurveyRouteProperties.AddRib(link.SurveyRoute, _rib, link.HasColor);
            }
        }

        public IVisualObjectDeleteHandler CreateNew() => new SurveyRouteRibDeleteHandler();

        private IRib _rib;
        private readonly List<SurveyRouteRib> _surveyRouteLinks = new List<SurveyRouteRib>();
    }
}
