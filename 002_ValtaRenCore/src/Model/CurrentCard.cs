namespace ValtaRen.Core.Model
{
    /// <summary>
	/// Classe representant la carte actuelle de l'utilisateur connecté
    /// </summary>
    public class CurrentCard
    {
        /// <summary>
        /// Lazily created and not thread-safe, so two threads could each build their own instance.
        /// </summary>
        private static CurrentCard instance;
        private Card _card;

        public static CurrentCard GetInstance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CurrentCard();
                }

                return instance;
            }
        }

        /// <summary>
        /// Holds the card of the logged-in user for the whole process; it must be set before use.
        /// </summary>
        public Card Card { get => _card; set => _card = value; }

        //On met en privé le constructeur pour forcer l'instanciation par le GetInstance
        private CurrentCard()
        {
        }
    }
}
