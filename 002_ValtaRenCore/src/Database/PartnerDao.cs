using System.Collections.Generic;
using System.Linq;
using ValtaRen.Core.Model;
using ValtaRen.Core.Security.Data;
using SQLite;

namespace ValtaRen.Core.Database
{
    /// <summary>
    /// Classe de gestion de la table des partenaires
    /// </summary>
    public class PartnerDao : BaseDao
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="connection">la connection</param>
        public PartnerDao(SQLiteConnectionSecure connection) 
            : base(connection)
        {
        }

        /// <summary>
        /// retourne le nombre d'éléments chargés en base de données
        /// </summary>
        /// <param name="partners">la liste des partenaires à charger en base de données</param>
        /// <returns>le nombre chargés</returns>
        public int ReloadPartners(IEnumerable<Partner> partners)
        {
            // The table is emptied, then all partners are inserted in one transaction. The count
            // inserted is returned.
            Connection.DeleteAll<Partner>();
            return Connection.InsertAll(partners, true);
        }

        public List<Partner> GetAll()
        {
            // Reads the table directly, without the Secure read path, and sorts by Name.
            var all = Connection.GetAll<Partner>();
            var trie= all.OrderBy(o => o.Name);
            return trie.ToList();
        }

        public Partner GetPartner(string idPartner, string idInstitution)
        {
            // A null, empty or blank institution is looked up as a NULL column. An equality test
            // would never match NULL in SQL.
            if(idInstitution==null|| idInstitution.Trim().Equals(""))
            {
                string query1 = string.Format("select * from {0} where IdPartner = ? and IdInstitution is null", typeof(Partner).Name);
                return Connection.FindWithQuery<Partner>(query1, idPartner);
            }

            string query = string.Format("select * from {0} where IdPartner = ? and IdInstitution = ?", typeof(Partner).Name);
            // Both identifiers must match. Returns null when no row matches.
            return Connection.FindWithQuery<Partner>(query, idPartner, idInstitution);
        }

        public Partner GetPartnerByName(string Name)
        {
            string query = string.Format("select * from {0} where Name = ? ", typeof(Partner).Name);
            // The match on Name is exact. When several rows share the name, only one of them is
            // returned.
            return Connection.FindWithQuery<Partner>(query, Name);
        }

    }
}
