/*
 * Stores exactly one token by replacement and reads it back as a singleton.
 */
using System.Collections.Generic;
using System.Linq;
using ValtaRen.Core.Model;
using ValtaRen.Core.Security.Data;

namespace ValtaRen.Core.Database
{
    public class TokenDAO : BaseDao
    {
        public TokenDAO(SQLiteConnectionSecure connection)
            : base(connection)
        {
        }

        public void ReloadToken(Token token)
        {
            Connection.DeleteAll<Token>();
            Connection.SecureInsert(token);
        }

        public Token GetSingleton()
        {
            List<Token> all = Connection.SecureGetAll<Token>();
            // Several rows yield the first, one row yields itself and none yields null, so
            // SingleOrDefault never meets duplicates.
            return all.Count > 1 ? all[0] : all.SingleOrDefault();
        }
    }
}
