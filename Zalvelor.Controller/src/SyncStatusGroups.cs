/*
 * A Success status whose Count is the group count at construction; a null list throws before the
 * body runs.
 */
using System.Collections.Generic;

namespace Zalvelor.Controller
{
    public class SyncStatusGroups : SyncStatus
    {
        private readonly IList<string> groups;

        public SyncStatusGroups(IList<string> groups) : base(groups.Count)
        {
            this.groups = groups;
        }

        public IList<string> Groups { get { return groups; } }
    }
}
