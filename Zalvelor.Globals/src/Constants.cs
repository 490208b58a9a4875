using System.Diagnostics.CodeAnalysis;
using System.Globalization;


namespace Zalvelor.Globals
{
	/// <summary>
	/// Zalvelor application wide constants
	/// </summary>
	public static class Constants
	{
		/// <summary>
		/// Application log name for Event Viewer logs
		/// </summary>
		public const string GuiLog = "PublicLog";

		/// <summary>
		/// Command line parameter that specifies that the Zalvelor GUI Application should automaticaly start the sync
		/// </summary>
		public const string AutoStartCommandLine = "autostart";

		/// <summary>
		/// Format provider that should be used for converting amounts and dates to string to log
		/// </summary>
		[SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes")]
		public static readonly CultureInfo LogFormatProvider = CultureInfo.InvariantCulture;
	}
}
