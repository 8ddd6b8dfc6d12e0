using SQLite;
using ValtaRen.Core.Security.Data;

namespace ValtaRen.Core.Database
{
    /// <summary>
    /// Classe de base DAO (Data Access Object)
    /// Cette classe permet de regrouper le peu de méthodes qui sont
    /// communes à tous les DAO de l'application.
    /// </summary>
    public abstract class BaseDao
    {
        /// <summary>
        /// Connection à la base de donnée
        /// </summary>
        public readonly SQLiteConnectionSecure Connection;

        /// <summary>
        /// Constructeur qui prend la connection
        /// </summary>
        /// <param name="connection">la connection</param>
        public BaseDao(SQLiteConnectionSecure connection)
        {
            // Every DAO built on this base reads and writes through this one shared connection.
            Connection = connection;
        }
    }
}
