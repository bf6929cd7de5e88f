/*
 * Holds the survey-route interpolation flag, reading it from the stored options on first get and
 * caching it in a nullable field. Later gets return the cached value, and a set updates both the
 * cache and the stored option.
 */
using ERP.MineSoftShell.Common;

namespace SurveyRoutes.Options
{
	/// <summary>
	/// Настройки маршрутов обследований
	/// </summary>
	public class SurveyRouteOptions : CommonOptions
	{
		#region Options In File

		private const string UseInterpolationField = "SurveyRoutes.UseInterpolation";

		private bool? _useInterpolation;
		/// <summary>
		/// Выполнять ли интерполяцию 
		/// </summary>
		public bool UseInterpolation
		{
			get
			{
				if (_useInterpolation != null)
					return _useInterpolation.Value;
				// A missing option counts as "False". Stored text other than true or false, in any
				// letter case, makes bool.Parse throw.
				_useInterpolation = bool.Parse(LoadOption(UseInterpolationField) ?? "False");
				return _useInterpolation.Value;
			}
			set
			{
				_useInterpolation = value;
				// Saved as "True" or "False", which bool.Parse reads back on a later load.
				SetOption(UseInterpolationField, value.ToString(System.Globalization.CultureInfo.InvariantCulture));
			}
		}
		#endregion

		#region Default

		/// <summary>
		/// По умолчанию
		/// </summary>
		public static readonly SurveyRouteOptions Default = new SurveyRouteOptions();

		#endregion
	}
}
