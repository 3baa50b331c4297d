/*
 * Holds the service category list and the selected category; nothing here fills or checks them.
 */
using System.Collections.Generic;
using Member.Base.Api.Models.Serialize.ServiceCategory;

namespace Member.Base.Api
{
    public class ServiceCategories
    {
        public List<Index> All { get; set; }
        public Index Current { get; set; }
    }
}
