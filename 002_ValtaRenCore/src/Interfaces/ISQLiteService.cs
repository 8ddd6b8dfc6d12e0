using System.Threading.Tasks;
using ValtaRen.Core.Security.Data;

namespace ValtaRen.Core.Interfaces
{
    /// <summary>
    /// Service to manage BDD SQLLite
    /// </summary>
    public interface ISQLiteService
    {
        

        /// <summary>
        /// Init the DB if it doesn't exist, copy it in a local path ready to be used
        /// </summary>
        Task InitializeDB();

        /// <summary>
        /// Copy BDD with data for debug
        /// </summary>
        bool CopyBDDForDebug();

        /// <summary>
        /// Create and return a connection to the database
        /// </summary>
        SQLiteConnectionSecure CreateConnection();
    }
}
