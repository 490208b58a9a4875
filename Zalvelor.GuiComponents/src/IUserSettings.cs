namespace Zalvelor.GuiComponents
{
    /// <summary>
    /// Marks a settings class that UserSettingsManager saves to the file its UserSettingsAttribute
    /// names.
    /// </summary>
    public interface IUserSettings
    {
    }
}
