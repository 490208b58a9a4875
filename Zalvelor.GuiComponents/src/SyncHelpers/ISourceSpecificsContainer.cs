/*
 * Indexer that returns the source-specific behavior for a given source type.
 */
namespace Zalvelor.GuiComponents.SyncHelpers
{
    public interface ISourceSpecificsContainer
    {
        BaseSourceSpecific this[SourceType sourceType] { get; }
    }
}
