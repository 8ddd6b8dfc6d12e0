/*
 * Reads guarantee records through the secure connection. Single lookups go by id, and list results
 * are sorted by Label.
 */
using ValtaRen.Core.Model;
using SQLite;
using System.Collections.Generic;
using System.Linq;
using ValtaRen.Core.Security.Data;

namespace ValtaRen.Core.Database
{
    /// <summary>
    /// Classe de gestion de la table des garanties
    /// </summary>
    public class GuarantyDao : BaseDao
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="connection">la connection</param>
        public GuarantyDao(SQLiteConnectionSecure connection)
            : base(connection)
        {
        }

        public List<Garanty> GetAll()
        {
            var all = Connection.SecureGetAll<Garanty>();
            var trie = all.OrderBy(o => o.Label);
            return trie.ToList();
        }
        
        public Garanty GetGuaranty(int idGuaranty)
        {
            string query = string.Format("select * from {0} where Id= ?", typeof(Garanty).Name);

            // Only the table name is formatted into the SQL; the id is bound as a parameter, and
            // the result is null when no row matches.
            return Connection.FindWithQuery<Garanty>(query, idGuaranty);
        }

        public List<Garanty> GetGuarantyByBeneficiary(int idBeneficiary)
        {
            // Filtering happens in memory after the whole table is read; the matches are then
            // ordered by Label ascending.
            var all =
                Connection.SecureGetAll<Garanty>().Where(
                    g => g.IdBeneficiary == idBeneficiary);
            var trie = all.OrderBy(o => o.Label);
            return trie.ToList();
        }

    }
}
