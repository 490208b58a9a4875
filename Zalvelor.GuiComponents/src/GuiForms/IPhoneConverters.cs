/*
 * Wizard page for phone number rewriting: an optional replacement of leading text, an optional
 * appended prefix, and a flag to skip fax numbers.
 */
namespace Zalvelor.GuiComponents.GuiForms
{
    public interface IPhoneConverters : IBaseWizardPage
    {
        bool IsReplaceConverterEnabled { get; set; }
        string ReplaceFrom { get; set; }
        string ReplaceTo { get; set; }
        bool IsAppendConverterEnabled { get; set; }
        string AppendPrefix { get; set; }
        bool SkipFaxNumbers { get; set; }
    }
}
