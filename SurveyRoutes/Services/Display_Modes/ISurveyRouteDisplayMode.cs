/*
 * Describes a selectable survey route display mode: its ids, display name, description and
 * category.
 */
using System;

namespace SurveyRoutes.Services.Display_Modes
{
    public interface ISurveyRouteDisplayMode
    {
        Guid Id { get; }
        
        Guid ExclusiveTokenId { get; }
        
        string DisplayName { get; }
        
        string Description { get; }
        
        string CategoryName { get; }
    }
}
