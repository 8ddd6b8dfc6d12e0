using ValtaRen.Core.Model;
using SQLite;
using System.Collections.Generic;
using System.Linq;
using ValtaRen.Core.Security.Data;

namespace ValtaRen.Core.Database
{
    /// <summary>
    /// Classe de gestion de la table des bénéficiaires
    /// </summary>
    public class BeneficiaryDao : BaseDao
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="connection">la connection</param>
        public BeneficiaryDao(SQLiteConnectionSecure connection) 
            : base(connection)
        {
        }
        /// <summary>
        /// retourne le nombre d'éléments chargés en base de données
        /// </summary>
        /// <param name="beneficiaries">la liste des bénéficiaires à charger en base de données</param>
        /// <returns>le nombre chargés</returns>
        public int ReloadBeneficiary(IEnumerable<Beneficiary> beneficiaries)
        {
            // The table is emptied before the insert, so after this call it holds only the rows
            // passed in.
            Connection.DeleteAll<Beneficiary>();
            // The count returned is the number of rows inserted by InsertAll, run inside one
            // transaction.
            return Connection.InsertAll(beneficiaries, true);
        }

        public List<Beneficiary> GetAll()
        {
            // Rows come back through SecureGetAll and are then sorted in memory by Rank, lowest
            // first.
            var all = Connection.SecureGetAll<Beneficiary>();
            var trie= all.OrderBy(o => o.Rank);
            return trie.ToList();
        }

        public Beneficiary GetBeneficiary(int idBeneficiary)
        {
            // The table name comes from the type name, so renaming Beneficiary also renames the
            // table queried.
            string query = string.Format("select * from {0} where Id= ?", typeof(Beneficiary).Name);

            // Returns null when no row has this Id.
            return Connection.FindWithQuery<Beneficiary>(query, idBeneficiary);
        }

        public List<Beneficiary> GetBeneficiariesByCard(int idCard)
        {
            // Every beneficiary is read through SecureGetAll, then filtered in memory, so the cost
            // grows with the whole table.
            var all =
                Connection.SecureGetAll<Beneficiary>().Where(
                    b => b.IdCard == idCard);

            return all.ToList();
        }

        public List<Garanty> GetAllGuaranteesForBeneficiary(int idBeneficiary)
        {
            // Every guarantee is loaded, then filtered in memory on IdBeneficiary.
            var guaranties = Connection.SecureGetAll<Garanty>().Where(
                    b => b.IdBeneficiary == idBeneficiary);

            return guaranties.ToList();
        }

    }
}
