/*
 * Plain settable record for a named stock group of a center, holding query text in three fields, a
 * maximum stock value and creator details.
 */
using System;

namespace AldeRix.FFBusinessEntity
{
    public class StockGroup
    {
        public int ID { get; set; }
        public string Name { get; set; }
        public int CenterID { get; set; }
        public string Query { get; set; }
        public string WhereClause { get; set; }
        public string QueryJson { get; set; }
        public int MaxStockValue { get; set; }
        public int CreatedBy { get; set; }
        public DateTime CreatedDate { get; set; }
    }
}
