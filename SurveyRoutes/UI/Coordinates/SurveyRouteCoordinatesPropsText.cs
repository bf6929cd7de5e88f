/*
 * Supplies the label texts for the three coordinate boxes, keyed by fixed Guids. TextIds lists the
 * ids, and Text maps an id and a language to a label.
 */
using System;
using System.Collections.Generic;
using ERP.MineSoftShell.Common;

namespace SurveyRoutes.UI.Coordinates
{
    internal class SurveyRouteCoordinatesPropsText : IUITextModule
    {
        public static readonly Guid ElevationId = new Guid("b64fa9d0-5595-417a-90e1-58f6f6069c4a");
        public static readonly Guid CoordinateXId = new Guid("a40977e5-a60d-4e8a-9046-b71c96be49a2");
        public static readonly Guid CoordinateYId = new Guid("d06df409-8d40-4ae4-8995-1539c8b5734d");

        public IEnumerable<Guid> TextIds
        {
            get
            {
                // Yielded anew on each enumeration, in the order Z, X, Y.
                yield return ElevationId;
                yield return CoordinateXId;
                yield return CoordinateYId;
            }
        }

        public string Text(Guid textId, Guid languageId)
        {
            // Only EnglishUILanguage gets English; every other language id gets the Russian text.
            bool isEnglish = languageId == EnglishUILanguage.IdValue;

            if (textId == ElevationId) return isEnglish ? "Elevation Z:" : "Высотная отметка Z:";
            if (textId == CoordinateXId) return isEnglish ? "Coordinate X:" : "Координата X:";
            if (textId == CoordinateYId) return isEnglish ? "Coordinate Y:" : "Координата Y:";

            // An id that is not one of the three gives an empty string, not an exception.
            return "";
        }
    }
}
