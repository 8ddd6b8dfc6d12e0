using ValtaRen.Core.Model;
using SQLite;
using System.Collections.Generic;

namespace ValtaRen.Core.Database
{
    /// <summary>
    /// Classe de gestion des métiers
    /// </summary>
    public class JobHPDao
    {
        /// <summary>
        /// la connection base de données
        /// </summary>
        private SQLiteConnection connection;

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="connection">la connection</param>
        public JobHPDao(SQLiteConnection connection)
        {
            // This DAO takes a plain SQLiteConnection rather than the secure one that BaseDao
            // uses.
            this.connection = connection;
        }

        /// <summary>
        /// Remplace les métiers en base de données
        /// </summary>
        /// <param name="jobsHP">les métiers à charger</param>
        public void ReloadJobHP(IEnumerable<JobHP> jobsHP)
        {
            // The delete runs as raw SQL, so all job rows are removed before the insert.
            connection.Query<JobHP>(
                string.Format("delete from {0}", typeof(JobHP).Name));
            // Inserts the new rows in a single transaction.
            connection.InsertAll(jobsHP, true);
        }

        /// <summary>
        ///Retourne une liste de métiers sans le numero de profession
        /// </summary>
        /// <returns>la liste</returns>
        public List<JobHP> GetDistinctsLabel()
        {
            // Only JobLabel is selected, so DISTINCT gives each label once; the other properties
            // keep their default values.
            return connection.Query<JobHP>(
                string.Format("select distinct JobLabel from {0}",
                    typeof(JobHP).Name));
        }

        /// <summary>
        /// Recherche de la liste par code garantie
        /// </summary>
        /// <param name="codeGaranty">Code garantie</param>
        /// <returns></returns>
        public List<JobHP> GetListByCodeGaranty(string codeGaranty)
        {
            // The guarantee code is bound as a parameter. An empty result gives an empty list.
            string query = string.Format("select * from {0} where GarantyCode = ?",
                typeof(JobHP).Name);
            return connection.Query<JobHP>(query, codeGaranty);
        }

        /// <summary>
        /// Recherche de la liste de code professions par label job
        /// </summary>
        /// <param name="labelJob">Label job</param>
        /// <returns></returns>
        public List<JobHP> GetDinstinctCodesByLabelJob(string labelJob)
        {
            // Only these three columns are filled in the returned objects. Every other property
            // keeps its default value.
            string query = string.Format("select distinct SpecialityCode, CategoryCode, CodeLibelleProfession from {0} where JobLabel = ?",
                typeof(JobHP).Name);
            return connection.Query<JobHP>(query, labelJob);
        }

        /// <summary>
        /// Retourne tous les metiers
        /// </summary>
        /// <returns>La liste de tous</returns>
        public List<JobHP> GetAll()
        {
            // Reads every job row in the stored order.
            string query = string.Format("select * from {0}", typeof(JobHP).Name);
            return connection.Query<JobHP>(query);
        }
    }
}
