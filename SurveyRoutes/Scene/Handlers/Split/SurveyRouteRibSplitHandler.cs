/*
 * When a rib is split, every survey route linked to the old rib also gets a link to the new rib
 * with the same HasColor flag; the old link stays. Restore does nothing.
 */
using System;
using System.Linq;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Services;

namespace SurveyRoutes.Scene.Handlers.Split
{
    internal class SurveyRouteRibSplitHandler : IRibSplitHandler
    {
        public void Split(IRib oldRib, IRib newRib)
        {
            if (oldRib == null)
                throw new ArgumentNullException(nameof(oldRib));

            if (newRib == null)
                throw new ArgumentNullException(nameof(newRib));

            // Both the route list and each route's links are copied with ToList before AddRib
            // changes them.
            foreach (var link in SurveyRouteService.Default.Routes.ToList()
                .SelectMany(s => SurveyRouteProperties.Ribs(s).ToList(), (s, l) => new {s, l}).Where(a =>
                    a.l.RibId == oldRib.Id)
                .Select(a => new {SurveyRoute = a.s, a.l.HasColor}))
            {
                SurveyRouteProperties.AddRib(link.SurveyRoute, newRib, link.HasColor);
            }
        }

        public void Restore()
        {
        }

        public IRibSplitHandler CreateNew() => new SurveyRouteRibSplitHandler();
    }
}
