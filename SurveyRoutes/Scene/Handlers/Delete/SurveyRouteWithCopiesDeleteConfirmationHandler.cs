/*
 * Decides whether deleting a selection needs an extra warning because survey routes in it have
 * copies that are not themselves selected, and asks the user about it. IsApplicableFor checks only
 * nodes carrying the survey route item code, skips routes with a selected reference mark, and
 * reports true at the first copy missing from the deleted set; ConfirmDeletion then shows a
 * localized yes/no question.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ERP.MineSoftShell.Common;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Scene.Templates.Node;
using IoC = ERP.MineSoftShell.Common.IoC;

namespace SurveyRoutes.Scene.Handlers.Delete
{
    internal class SurveyRouteWithCopiesDeleteConfirmationHandler : IDeleteConfirmationHandler
    {
        public bool IsApplicableFor(params IVisualObject[] deletedObjects)
        {
            // Keyed by Id for fast copy lookups; ToDictionary throws if two deleted objects share
            // an Id.
            Dictionary<Guid, IVisualObject> deletedObjectsDict = deletedObjects.ToDictionary(o => o.Id);

            foreach (INode surveyRoute in deletedObjectsDict.Values.Where(o => o is INode)
                                                            .Cast<INode>()
                                                            .Where(n => n.ItemCode == VisualSurveyRoute.CodeValue))
            {
                if (surveyRoute.RefMarks.Any(m => m.IsSelected))
                {
                    // This survey route is being deleted on its own without any dependencies.
                    continue;
                }

                IEnumerable<INode> copies = SurveyRouteProperties.Copies(surveyRoute);
                // ReSharper disable once LoopCanBeConvertedToQuery
                foreach (INode copy in copies)
                {
                    // Copies that are also in the selection are already expected to go, so only a
                    // copy outside the selection calls for the warning.
                    if (!deletedObjectsDict.ContainsKey(copy.Id))
                    {
                        // The survey route will be deleted so all of its copies will also be removed.
                        return true;
                    }
                }
            }
            // Also reached for an empty selection or one with no survey routes, so no confirmation
            // is requested.
            return false;
        }

        public bool ConfirmDeletion()
        {
            string msg = IoC.LanguageIsEnglish
                ? "Some of the selected survey routes have copies on the schema, which will also be deleted. Proceed and delete these copies too?"
                : "Среди выделенных объектов есть маршруты обследования, имеющие дубли. Однако вместе с самими маршрутами обследования будут удалены и все их дубли, даже те которые не попали в текущее выделение. Продолжить?";
            // Only an explicit Yes confirms; any other result counts as declining the deletion.
            return IoC.MessageBox.ShowAskMessage(msg, false) == System.Windows.MessageBoxResult.Yes;
        }
    }
}
