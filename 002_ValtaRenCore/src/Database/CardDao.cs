/*
 * Reads card records through the secure connection inherited from BaseDao, along with related
 * user, login and guarantee tables. GetAll and GetCard query the database directly, and GetCards
 * also loads child relations. getCards instead returns the Cards list held on the instance. That
 * list and the other list properties are filled by the private GetData or by a caller's
 * assignment; until then they are null.
 */
using System.Collections.Generic;
using System.Linq;
using ValtaRen.Core.Model;
using ValtaRen.Core.Security.Data;
using SQLite;
using SQLiteNetExtensions.Extensions;

namespace ValtaRen.Core.Database
{
    /// <summary>
    /// Classe de gestion de la table des cartes
    /// </summary>
    public class CardDao : BaseDao
    {
        /// <summary>
        /// les cartes
        /// </summary>
        private List<Model.Card> _Card;

        /// <summary>
        /// le datamatrix
        /// </summary>
        private Datamatrix _datamatrix;

        /// <summary>
        /// les infos de connexion de l'utilisateur
        /// </summary>
        private List<UserLogin> _userLogin;

        /// <summary>
        /// les infos de l'utilisateur
        /// </summary>
        private List<UserInfo> _userInfo;

        /// <summary>
        /// les garanties
        /// </summary>
        private List<Garanty> _garanty;

        /// <summary>
        /// A second card list, separate from _Card; GetData fills both from the same table.
        /// </summary>
        private List<Model.Card> _cards;

        public List<Model.Card> Card
        {
            get { return _Card; }
            set { _Card = value; }
        }

        public Datamatrix Datamatrix
        {
            get { return _datamatrix; }
            set { _datamatrix = value; }
        }

        public List<UserLogin> UserLogin
        {
            get { return _userLogin; }
            set { _userLogin = value; }
        }

        public List<UserInfo> UserInfo
        {
            get { return _userInfo; }
            set { _userInfo = value; }
        }

        public List<Garanty> Garanty
        {
            get { return _garanty; }
            set { _garanty = value; }
        }

        public List<Model.Card> Cards
        {
            get { return _cards; }
            set { _cards = value; }
        }

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="connection">la connection</param>
        public CardDao(SQLiteConnectionSecure connection)
            : base(connection)
        {
        }

        /// <summary>
        /// retourne les cartes triées par année
        /// </summary>
        public List<Model.Card> GetAll()
        {
            var all = Connection.SecureGetAll<Model.Card>();
            // Cards are sorted by ascending Year; OrderBy is stable, so cards with the same year
            // keep the order the connection returned.
            var trie = all.OrderBy(c => c.Year);
            return trie.ToList();
        }
        public Model.Card GetCard(string idCard)
        {
            // Only the table name is formatted into the SQL, while the id is bound as a parameter.
            // FindWithQuery gives null when no row matches.
            string query = string.Format("select * from {0} where Id= ?", typeof(Model.Card).Name);

            return Connection.FindWithQuery<Model.Card>(query, idCard);
        }

        /// <summary>
        /// Recupération des données à la connexion
        /// </summary>
        private void GetData()
        {

            // Fills each held list in one pass; Card and Cards get two separate reads of the same
            // table.
            Card = Connection.SecureGetAll<Model.Card>();
            UserInfo = Connection.SecureGetAll<UserInfo>();
            UserLogin = Connection.SecureGetAll<UserLogin>();

            Garanty = Connection.SecureGetAll<Garanty>();
            Cards = Connection.SecureGetAll<Model.Card>();

            int cc = Cards.Count;
            int G = Garanty.Count;
        }

        public List<Model.Card> GetCards()
        {
            // Unlike GetAll, this loads related child objects and applies no ordering.
            return Connection.SecureGetAllWithChildren<Model.Card>();
            
        }

        public List<Model.Card> getCards()
        {
            // Returns the held list without querying the database, so the result reflects the last
            // GetData call or assignment.
            return this.Cards;
        }
    }
}
