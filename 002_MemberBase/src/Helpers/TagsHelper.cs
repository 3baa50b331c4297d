/*
 * Filters tags by their category's English name or by category id, returning a list rather than
 * null.
 */
using System.Collections.Generic;
using Member.Base.Api.Models.Serialize.Tag;
using System.Linq;

namespace Member.Base.Helpers
{
    public class TagsHelper
    {
        public static List<Index> GetSpecificTags(IEnumerable<Index> allTags, string tagName)
        {
            var tags = new List<Index>();
            foreach (var tag in allTags)
            {
                // Only the "en" translation is checked, and tags whose category lacks it are
                // skipped. Names match case-insensitively through ToLower, so a null tagName
                // matches a null Name.
                tag.TagCategory.Translations.TryGetValue("en", out var translation);
                if (translation != null)
                {
                    if (translation.Name?.ToLower() == tagName?.ToLower())
                    {
                        tags.Add(tag);
                    }
                }
            }
            return tags;
        }

        public static List<Index> GetSpecificTagsByCategory(IEnumerable<Index> allTags, long categoryId)
        {
            // Tags with a null TagCategory never match, and a null allTags yields an empty list.
            var specificTags = allTags?.Where(x => x.TagCategory?.Id == categoryId).ToList();

            if (specificTags == null)
            {
                specificTags = new List<Index>();
            }

            return specificTags;
        }
    }
}
