namespace SurveyRoutes.Object_Properties
{
    using System;
    using System.Linq;
    using ERP.MineSoftShell.Common;

    /// <summary>
    /// Class <c>RibProperties</c> provide access to survey route properties of ribs.
    /// </summary>
    public static class RibProperties
    {
        /// <summary>
        /// Get survey route painting specified rib.
        /// </summary>
        /// <param name="rib">Selected rib.</param>
        /// <returns>Survey route node or null.</returns>
        public static INode PaintingSurveyRoute(this IRib rib)
        {
            if (rib == null)
            {
                throw new ArgumentNullException("rib");
            }

            // The attached property caches the lookup result. A cached null also counts as
            // present, so a segment without a route is not searched again until the property is
            // removed.
            if (rib.HasAttachedProperty(SurveyRouteProperties.PaintingSurveyRouteField))
            {
                // The cached value is a SurveyRouteRib entry or null, and null gives a null route.
                return (rib[SurveyRouteProperties.PaintingSurveyRouteField] as SurveyRouteRib)?.SurveyRoute;
            }
            else
            {
                var surveyRoutes = SurveyRoutes.Services.SurveyRouteService.Default.Routes;
                // A route that paints this segment in colour wins, else the first route in service
                // order that contains it. Its entry is cached, so later changes to the routes are
                // not seen through the cache.
                foreach (var surveyRoute in surveyRoutes.OrderByDescending(r => SurveyRouteProperties.Rib(r, rib.Id)?.HasColor == true))
                {
                    var surveyRouteRib = SurveyRouteProperties.Rib(surveyRoute, rib.Id);
                    if (surveyRouteRib != null)
                    {
                        rib[SurveyRouteProperties.PaintingSurveyRouteField] = surveyRouteRib;
                        return surveyRouteRib.SurveyRoute;
                    }
                }

                // The miss is cached as null so that repeated calls skip scanning every route.
                rib[SurveyRouteProperties.PaintingSurveyRouteField] = null;
                return null;
            }
        }
    }

    public interface ISurveyRouteRib
    {
        bool HasColor { get; }
    }

    /// <summary>
    /// Links one airway segment (by RibId) to the survey route that contains it. HasColor records
    /// whether that link carries a colour.
    /// </summary>
    public class SurveyRouteRib : ISurveyRouteRib
    {
        public INode SurveyRoute
        {
            get;
            set;
        }

        public Guid RibId
        {
            get;
            set;
        }

        public bool HasColor 
        { 
            get; 
            set; 
        }
    }
}
