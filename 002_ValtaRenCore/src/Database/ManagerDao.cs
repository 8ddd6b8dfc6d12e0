/*
 * Reads manager records through the secure connection: the whole table, or a single manager by id.
 */
using ValtaRen.Core.Model;
using SQLite;
using System.Collections.Generic;
using System.Linq;
using ValtaRen.Core.Security.Data;

namespace ValtaRen.Core.Database
{
    /// <summary>
    /// Classe de gestion de la table des gestionnaires
    /// </summary>
    public class ManagerDao : BaseDao
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="connection">la connection</param>
        public ManagerDao(SQLiteConnectionSecure connection) 
            : base(connection)
        {
        }

        public List<Manager> GetAll()
        {
            var all = Connection.SecureGetAll<Manager>();
            // Returns rows in the order the connection supplies them, with no sorting applied.
            return all.ToList();
        }

        public Manager GetManager(int idManager)
        {
            string query = string.Format("select * from {0} where Id= ?", typeof(Manager).Name);

            // The id is bound as a parameter, and the result is null when no manager matches.
            return Connection.FindWithQuery<Manager>(query, idManager);
        }

    }
}
