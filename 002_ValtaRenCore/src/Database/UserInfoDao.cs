using System.Collections.Generic;
using ValtaRen.Core.Model;
using ValtaRen.Core.Security.Data;
using SQLiteNetExtensions.Extensions;

namespace ValtaRen.Core.Database
{
    /// <summary>
    /// Classe de gestion de la table des infos utilisateur
    /// </summary>
    public class UserInfoDao : BaseDao
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="connection">la connection</param>
        public UserInfoDao(SQLiteConnectionSecure connection) : base(connection)
        {
        }

        /// <summary>
        /// retourne le nombre d'éléments chargés en base de données
        /// </summary>
        /// <param name="userInfos">la liste des infos utilisateur à charger en base de données</param>
        /// <returns>le nombre chargés</returns>
        public int ReloadUserInfo(IEnumerable<UserInfo> userInfos)
        {
            // The table is emptied, then the given rows are inserted in one transaction. The count
            // inserted is returned.
            Connection.DeleteAll<UserInfo>();
            return Connection.InsertAll(userInfos, true);
        }

        /// <summary>
        /// retourne la liste
        /// </summary>
        public List<UserInfo> GetUserInfo()
        {
            // Children are loaded with GetAllWithChildren, reading the table directly, without the
            // Secure read path.
            return Connection.GetAllWithChildren<UserInfo>();
        }
    }
}
