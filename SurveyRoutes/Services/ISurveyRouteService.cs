/*
 * Contract for the service that lists survey route nodes, supplies render templates and turns
 * display modes on or off by id; AddRib walks its Routes to strip colour from other routes.
 */
using System;
using System.Collections.Generic;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Services.Templates;

namespace SurveyRoutes.Services
{
    public interface ISurveyRouteService
    {
        /// <summary>
        /// Получаем выработки
        /// </summary>
        IEnumerable<INode> Routes { get; }
        
        IList<ISurveyRouteRenderTemplate> Templates();
        
        bool HasDisplayModeEnabled(Guid displayModeId);
        
        void EnableDisplayMode(Guid displayModeId);
        
        void DisableDisplayMode(Guid displayModeId);
    }
}
