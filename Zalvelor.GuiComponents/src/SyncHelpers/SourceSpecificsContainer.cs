/*
 * Indexes the registered source specifics by their SourceType so callers can fetch the one for a
 * given source. Registration happens once, in the constructor, and a second entry with the same
 * type is rejected.
 */
using System.Collections.Generic;
using Zalvelor.Globals;

namespace Zalvelor.GuiComponents.SyncHelpers
{
    public class SourceSpecificsContainer : ISourceSpecificsContainer
    {
        private readonly IDictionary<SourceType, BaseSourceSpecific> sourceSpecificsDictionary;

        public SourceSpecificsContainer(BaseSourceSpecific[] sourceSpecifics)
        {
            sourceSpecificsDictionary = new Dictionary<SourceType, BaseSourceSpecific>();
            foreach (BaseSourceSpecific sourceSpecific in sourceSpecifics)
            {
                SourceType sourceType = sourceSpecific.SourceType;
                if (sourceSpecificsDictionary.ContainsKey(sourceType))
                {
                    throw new ZalvelorApplicationException("Source with of such type is already registered: " + sourceType);
                }
                sourceSpecificsDictionary.Add(sourceType, sourceSpecific);
            }
        }

        public BaseSourceSpecific this[SourceType sourceType]
        {
            // A type with no registered entry throws KeyNotFoundException from the dictionary.
            get { return sourceSpecificsDictionary[sourceType]; }
        }

        public IEnumerable<BaseSourceSpecific> SourceSpecifics
        {
            // A live view of the dictionary's values, in no guaranteed order.
            get { return sourceSpecificsDictionary.Values; }
        }
    }
}
