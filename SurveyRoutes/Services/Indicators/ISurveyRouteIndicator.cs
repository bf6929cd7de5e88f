/*
 * Contract for a per-route indicator: its identity, captions, sort position, an applicability
 * flag, and ValueStr, which renders a route node's value as text.
 */
using System;
using ERP.MineSoftShell.Common;

namespace SurveyRoutes.Services.Indicators
{
    public interface ISurveyRouteIndicator
    {
        Guid Id { get; }
        
        string DisplayName { get; }
        
        string ColumnHeader { get; }
        
        double OrderIndex { get; }

        bool IsApplicable { get; }

        string ValueStr(INode surveyRoute);
    }
}
