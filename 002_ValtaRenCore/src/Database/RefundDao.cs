/*
 * Replaces the refund table in bulk and lists refunds sorted by CareDate.
 */
using ValtaRen.Core.Model;
using SQLite;
using System.Collections.Generic;
using System.Linq;
using ValtaRen.Core.Security.Data;

namespace ValtaRen.Core.Database
{
    public class RefundDao : BaseDao
    {
        public RefundDao(SQLiteConnectionSecure connection)
            : base(connection)
        {
        }

        public int ReloadRefunds(IEnumerable<Refund> refunds)
        {
            // Old rows are deleted before inserting, so the returned count covers only the new
            // rows.
            Connection.DeleteAll<Refund>();
            return Connection.InsertAll(refunds, true);
        }

        public List<Refund> GetAll()
        {
            var all = Connection.GetAll<Refund>();
            var trie = all.OrderBy(o => o.CareDate);
            return trie.ToList();
        }
    }
}
