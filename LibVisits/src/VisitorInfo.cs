/*
 * These are the nodes of the visitor-info tree: a group holds ordered child groups or topics, and
 * each node carries a title and an asset path.
 */
using System.Collections.Generic;

namespace LibVisits
{
    public class VisitorInfoBase
    {
        public string Title { get; set; }
        public string AssetName { get; set; }
    }

    public class VisitorInfoGroup : VisitorInfoBase
    {
        public List<VisitorInfoBase> Children = new List<VisitorInfoBase>();
    }

    public class VisitorInfoTopic : VisitorInfoBase
    {
    }
}
