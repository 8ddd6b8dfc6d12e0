/*
 * Holds the fixed strings the app reports to analytics: event categories, action names, labels,
 * readable error messages, event names and parameter keys. Each member is a static property whose
 * getter returns a literal and whose setter has an empty body. An assignment such as
 * GAConstantes.EVENT_LABEL_403 = "x" therefore compiles, but the next read still returns "403".
 * The type is a struct that declares only static members, so an instance carries no state and
 * nothing is gained by creating one.
 */
using System;
        
namespace ValtaRen.Core.Analytics
{
    public struct GAConstantes
    {
        /// <summary>
        /// Event categories. EVENT_TYPE_CONNECTION returns "Connexion", the same text as
        /// EVENT_ACTION_CONNEXION, so a report that records only the value cannot tell which of the
        /// two constants produced it.
        /// </summary>
        public static string EVENT_TYPE_ACTION { get { return "Action"; } set { } }
        public static string EVENT_TYPE_BUTTON { get { return "Bouton"; } set { } }
        public static string EVENT_TYPE_CONNECTION { get { return "Connexion"; } set { } }
        public static string EVENT_TYPE_LINK { get { return "Lien"; } set { } }

        /// <summary>
        /// Action names. Several come in pairs that split one flow in two, such as
        /// EVENT_ACTION_ASKFORREFUND and EVENT_ACTION_SENDASKFORREFUND, or EVENT_ACTION_CONNEXIONOK
        /// and EVENT_ACTION_CONNEXIONKO for a login that succeeds or fails.
        /// </summary>
        public static string EVENT_ACTION_PARTAGETP { get { return "PartageDroitsTP"; } set { } }
        public static string EVENT_ACTION_RECHERCHEPS { get { return "RecherchePS"; } set { } }
        public static string EVENT_ACTION_CONNEXION { get { return "Connexion"; } set { } }
        public static string EVENT_ACTION_TUTORIELLOGIN { get { return "TutorielLogin"; } set { } }
        public static string EVENT_ACTION_FORGOTTENPWD { get { return "MotDePasseOublie"; } set { } }
        public static string EVENT_ACTION_COMPLEMENTGARANTIE { get { return "ComplementGarantie"; } set { } }
        public static string EVENT_ACTION_CHANGEBENE { get { return "ChangementBeneficiaire"; } set { } }
        public static string EVENT_ACTION_CHANGECARDTP { get { return "CarteTP"; } set { } }
        public static string EVENT_ACTION_CONNEXIONOK { get { return "ConnexionOK"; } set { } }
        public static string EVENT_ACTION_CONNEXIONKO { get { return "ConnexionKO"; } set { } }
        public static string EVENT_ACTION_ASKFORREFUND { get { return "NouvelleDemandeRemboursement"; } set { } }
        public static string EVENT_ACTION_SENDASKFORREFUND { get { return "EnvoiDemandeRemboursement"; } set { } }
        public static string EVENT_ACTION_PECHOSPITALIZATION { get { return "NouvelleDemandePECHospitalisation"; } set { } }
        public static string EVENT_ACTION_SENDPECHOSPITALIZATION { get { return "EnvoiDemandePECHospitalisation"; } set { } }
        public static string EVENT_ACTION_LINKCGU { get { return "CGU"; } set { } }
        public static string EVENT_ACTION_LINKNEWS { get { return "ActualitePartenaire"; } set { } }

        /// <summary>
        /// Labels. The last three are status codes held as text rather than numbers, so they must
        /// be matched as strings, for example "404" and not 404.
        /// </summary>
        public static string EVENT_LABEL_LOGINPWD { get { return "Identifiant"; } set { } }
        public static string EVENT_LABEL_FINGERPRINT { get { return "EmpreinteDigitale"; } set { } }
        public static string EVENT_LABEL_OFFLINE { get { return "HorsLigne"; } set { } }
        public static string EVENT_LABEL_PARTENAIRE { get { return "Partenaire"; } set { } }
        public static string EVENT_LABEL_CODE_ERREUR { get { return "Code_erreur"; } set { } }
        public static string EVENT_LABEL_403 { get { return "403"; } set { } }
        public static string EVENT_LABEL_404 { get { return "404"; } set { } }
        public static string EVENT_LABEL_406 { get { return "406"; } set { } }

        /// <summary>
        /// Readable error messages. ERROR_404_MESS names both 403 and 404 in its text, so one
        /// message serves both codes, while the last two cover an unrecognised return code and an
        /// exception during login.
        /// </summary>
        public static string ERROR_301_MESS { get { return "Code 301 : Moved Permanently"; } set { } }
        public static string ERROR_401_MESS { get { return "Code 401 : Unauthorized"; } set { } }
        public static string ERROR_404_MESS { get { return "Code 403-404 : Serveur indisponible au login"; } set { } }
        public static string ERROR_500_MESS { get { return "Code 500 : Server Error"; } set { } }
        public static string ERROR_OTHER_CODE_LOGIN { get { return "Code retour non reconnu au login"; } set { } }
        public static string ERROR_EXCEPTION_LOGIN { get { return "Exception au login"; } set { } }

        /// <summary>
        /// Event names and the parameter keys "page", "action", "categorie" and "libelle". Changing
        /// a literal splits the analytics history under a new name.
        /// </summary>
        public static string EVENT_PAGEVUE { get { return "renvefen_pagevue"; } set { } }
        public static string EVENT_ACTION { get { return "renvefen_action"; } set { } }
        public static string EVENT_CONNEXIONKO { get { return "renvefen_connexionKO"; } set { } }
        public static string EVENT_CONNEXIONOK { get { return "renvefen_connexionOK"; } set { } }
        public static string EVENT_ERREUR { get { return "renvefen_erreur"; } set { } }
        /// <summary>
        /// The parameter keys are plain lower-case words without the "renvefen_" prefix that the
        /// event names above carry.
        /// </summary>
        public static string EVENT_KEY_PAGE { get { return "page"; } set { } }
        public static string EVENT_KEY_ACTION { get { return "action"; } set { } }
        public static string EVENT_KEY_CATEGORY { get { return "categorie"; } set { } }
        public static string EVENT_KEY_LABEL { get { return "libelle"; } set { } }


    }
}
