/*
 * Keeps tag groups, each with a name, an image URL and its own tag list, plus the selected group.
 * All changes only through the virtual SetTags, which stores the list reference it is given.
 */
using System.Collections.Generic;
using Member.Base.Api.Models.Serialize.Tag;

namespace Member.Base.Api
{
    public class Tags
    {
        public List<CombinedTag> All { get; private set; }
        public CombinedTag Current { get; set; }

        public virtual void SetTags(List<CombinedTag> all)
        {
            All = all;
        }

        public class CombinedTag
        {
            public string Name { get; set; }
            public string TagImageUrl { get; set; }
            public List<Index> All { get; set; }
        }
    }
}
