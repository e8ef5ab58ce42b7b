/*
 * Plain data row of thirteen properties describing a report: identifiers, title, query name and
 * integer QueryType, sort settings, author, version strings and a menu id; no key attribute is
 * declared.
 */
using System;

namespace EVMETOR.ESHOP5.Entity
{
    public class t_yun_report: BaseEntity
    {
        public string Id { get; set; }
        public string Title { get; set; }
        public string Code { get; set; }
        public string TypeNo { get; set; }
        public string QueryName { get; set; }
        public int QueryType { get; set; }
        public string DefaultSort { get; set; }
        public string SortOrder { get; set; }
        public string Desc { get; set; }
        public string Author { get; set; }
        public string Version { get; set; }
        public string RequiredVer { get; set; }
        public string MenuId { get; set; }
       
    }
}
