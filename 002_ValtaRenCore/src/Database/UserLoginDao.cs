using System.Linq;
using ValtaRen.Core.Model;
using ValtaRen.Core.Security.Data;
using SQLite;

namespace ValtaRen.Core.Database
{
    /// <summary>
    /// Classe de gestion de la table des identifiants de connexion
    /// </summary>
    public class UserLoginDao : BaseDao
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="connection">la connection</param>
        public UserLoginDao(SQLiteConnectionSecure connection)
            : base(connection)
        {
        }

        /// <summary>
        /// Retourne true si un utilisateur s'est déjà connecté
        /// </summary>
        /// <returns></returns>
        public bool HasBeenConnected()
        {
            // Counts the rows whose Login is not null, so a row without a login does not count as
            // a past connection.
            var sql = string.Format("select count(*) from {0} where {1} is not null", typeof(UserLogin).Name, "Login");
            return Connection.ExecuteScalar<int>(sql) > 0;
        }

        /// <summary>
        /// Returns the stored row whose institution, partner, login and password all equal those
        /// given. Returns null when none matches or when the argument is null.
        /// </summary>
        public UserLogin FindByLoginPassword(UserLogin searched)
        {
            if (searched == null)
                return null;
            // Every login row is read, then compared in memory.
            var check = Connection.SecureGetAll<UserLogin>();

            foreach (var currentElement in check)
            {
                // The strings are compared exactly, so case and spaces count.
                if (searched.IdInstitution == currentElement.IdInstitution && searched.IdPartner == currentElement.IdPartner && searched.Login == currentElement.Login && searched.Password == currentElement.Password)
                    return currentElement;
            }

            return null;
        }
    }
}
