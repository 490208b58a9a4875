namespace Zalvelor.GuiComponents
{
    /// <summary>
    /// Marks a phone number converter setting: ReplaceConverterSetting or AppendConverterSetting.
    /// </summary>
    public interface IConverterSetting
    {
    }
}
