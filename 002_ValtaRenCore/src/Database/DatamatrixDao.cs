/*
 * Replaces and looks up datamatrix entries by code, with an optional version, through the secure
 * connection.
 */
using System.Collections.Generic;
using System.Linq;
using ValtaRen.Core.Model;
using ValtaRen.Core.Security.Data;
using SQLite;

namespace ValtaRen.Core.Database
{
	/// <summary>
	/// Classe de gestion de la table datamatrix
	/// </summary>
	public class DatamatrixDao : BaseDao
	{
		/// <summary>
		/// Constructeur
		/// </summary>
		/// <param name="connection">la connection</param>
		public DatamatrixDao(SQLiteConnectionSecure connection)
			: base(connection)
		{
			
		}

		public void ReloadDatamatrix(IEnumerable<Datamatrix> allDataMatrix)
		{
			// The table is emptied first and rows are then inserted one at a time, so a failure
			// partway leaves only the rows inserted so far.
			Connection.DeleteAll<Datamatrix>();
			foreach (var datamatrix in allDataMatrix)
			{
				Connection.SecureInsert(datamatrix);
			}
		}

		public Datamatrix GetDatamatrix(string code)
		{
			// Reads every row and keeps the first matching code, so duplicate codes resolve to
			// whichever row comes first; null when none match.
			return Connection.SecureGetAll<Datamatrix>().FirstOrDefault(o => o.Code == code);
		}

        public Datamatrix GetDatamatrix(string code, int version)
        {
            return Connection.SecureGetAll<Datamatrix>().FirstOrDefault(o => o.Code == code && o.Version.Equals(version));
        }
    }
}
