using System.Linq;
using ValtaRen.Core.Model;
using ValtaRen.Core.Security.Data;

namespace ValtaRen.Core.Database
{
    /// <summary>
    /// Classe de gestion de la table des paramètres de la base
    /// </summary>
    public class DbSettingsDao : BaseDao
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="connection">la connection</param>
        public DbSettingsDao(SQLiteConnectionSecure connection) 
            : base(connection)
        {
        }

        public DbSettings GetSingleton()
        {
            // Reads the table directly, without the Secure read path.
            var all = Connection.GetAll<DbSettings>();
            // More than one row gives the first one, one row gives that row, and an empty table
            // gives null.
            return all.Count > 1 ? all[0] : all.SingleOrDefault();
        }
    }
}
