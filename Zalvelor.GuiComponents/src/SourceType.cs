/*
 * Enumerates the contact source kinds that a connection can have.
 */
namespace Zalvelor.GuiComponents
{
    public enum SourceType
    {
        Zyb,
        Outlook,
        Gmail,
        Yahoo,
        Plaxo,
        Vodafone360,
        MemoToo,
    }
}
