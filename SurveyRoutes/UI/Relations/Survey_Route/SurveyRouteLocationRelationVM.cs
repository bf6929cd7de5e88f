/*
 * View model for a rib-to-route link backed by a SurveyRouteRib record. Deleting it runs a
 * RemoveSurveyRouteRibCommand, and its label says whether the link is colored.
 */
using System;
using System.Windows;
using SurveyRoutes.Object_Properties;
using SurveyRoutes.Scene.Commands.Remove;
using ERP.MineSoftShell.Common;

namespace SurveyRoutes.UI.Relations.Survey_Route
{
	public class SurveyRouteLocationRelationVM : RibSurveyRouteRelationVM
	{
		#region fields
		#endregion fields


		#region public properties

		public SurveyRouteRib Link { get; private set; }

		#endregion public properties


		#region protected properties
		#endregion protected properties


		#region constructors

		public SurveyRouteLocationRelationVM(Modes currentMode, IRib rib, INode surveyRoute, SurveyRouteRib link)
			: base(currentMode, rib, surveyRoute)
		{
			Link = link ?? throw new ArgumentNullException("link");
		}

		#endregion constructors

		#region protected methods

		protected override void DeleteLinkInternal()
		{
			// The removal is built from the link's own route and rib id, not from the base class's
			// SurveyRoute and Rib; Register is called on the result of Execute.
			new RemoveSurveyRouteRibCommand(Link.SurveyRoute, Link.RibId).Execute().Register();
		}

		public override string LinkDisplayName
		{
			get { return Link.HasColor ? (IoC.LanguageIsEnglish ? "Colored" : "С закраской") : (IoC.LanguageIsEnglish ? "Not colored" : "Без закраски"); }
		}
		#endregion protected methods


		#region fields
		#endregion fields
	}
}
