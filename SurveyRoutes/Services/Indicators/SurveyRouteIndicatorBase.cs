/*
 * Base types for per-route indicators. Subclasses compute a nullable value for a route node, and
 * the quantity variant turns that value into text using the unit display of its QuantityId.
 */
using System;
using ERP.MineSoftShell.Common;

namespace SurveyRoutes.Services.Indicators
{
	public abstract class SurveyRouteIndicatorBase : ISurveyRouteIndicator
	{
		public abstract Guid Id { get; }
		public abstract string DisplayName { get; }
		public abstract string ColumnHeader { get; }
		public abstract double OrderIndex { get; }
		public abstract bool IsApplicable { get; }
		protected abstract double? Value(INode surveyRoute);

		public abstract string ValueStr(INode surveyRoute);
	}

	/// <summary>
	/// Formats the raw value with the display unit of the quantity named by QuantityId.
	/// </summary>
	public abstract class SurveyRouteQuantityIndicator : SurveyRouteIndicatorBase
	{
		protected abstract Guid QuantityId { get; }
		public override string ValueStr(INode surveyRoute)
		{
			// A null route is rejected, but a null Value is still passed on to the unit formatter.
			if (surveyRoute == null) throw new ArgumentNullException(nameof(surveyRoute));

			return IoC.UnitDisplayValueStr(QuantityId, Value(surveyRoute), true, false);
		}
	}
}
