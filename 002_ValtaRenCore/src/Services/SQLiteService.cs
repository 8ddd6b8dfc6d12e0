using ValtaRen.Core.Interfaces;
using ValtaRen.Core.Model;
using ValtaRen.Core.Security.Data;
using ValtaRen.Core.Security.Interfaces;
using FreshEssentials;
using MvvmCross.Platform;
using MvvmCross.Plugins.File;
using System;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace ValtaRen.Core.Services
{
    /// <summary>
    /// Opens SQLite connections over the secure configuration and brings the schema up to
    /// databaseUserVersion the first time a connection is requested.
    /// </summary>
    public class SQLiteService : ISQLiteService
    {
        private readonly ISQLiteConnectionSecureConfiguration configuration;
        private const int databaseUserVersion = 5;
        private bool _isInitialized;
        private readonly object initializationLock = new object();

        public SQLiteService(ISQLiteConnectionSecureConfiguration config)
        {
            configuration = config;
        }

        public SQLiteConnectionSecure CreateConnection()
        {
            // The upgrade runs only once per service instance, and the first call waits for it:
            // a concurrent call waits on the lock. Every later call goes straight to opening a
            // connection.
            lock (initializationLock)
            {
                if (!_isInitialized)
                {
                    Task.Run(() => InitializeDB()).GetAwaiter().GetResult();
                }
            }
            return new SQLiteConnectionSecure(configuration);
        }

        /// <summary>
        /// Uses its own connection and disposes it before the flag is set. The flag is set only
        /// when the upgrade completes without throwing.
        /// </summary>
        public async Task InitializeDB()
        {
            using (var connection = new SQLiteConnectionSecure(configuration))
            {
                Console.WriteLine("Démarrage de l'initialisation de la BDD");
                await UpgradeDatabaseToLatest(connection);
                Console.WriteLine("Initialisation de la BDD OK");
            }
            // Set after the upgrade, so a failed upgrade is attempted again on the next
            // CreateConnection.
            _isInitialized = true;
        }


        #region Description des différentes versions de la Base de donnée SQLite.
        /// <summary>
        ///     Version 0 : Version de démarrage, aucune table créé (pas de version)
        ///     Version 1 : Création des tables de base Beneficiary, Card, Datamatrix, DbSettings, Garanty, Manager, Partner, PartnerDetails, UserInfo, UserLogin, etc. (v1.5)
        ///     Version 2 : Création des tables JobHP, Mise en base du resultat de la recherche des Professants de santé (v1.6)
        ///     Version 3 : Suppression du contenu des tables UserLogin et DbSettings pour forcer la reconnexion apres la mise a jour. (v1.7)
        ///     Version 4 : Création des tables Refund et Token    
        ///     Version 5 : DBSetting 
        /// </summary>
        /// 
        /// ************ PROCEDURE BUG Copie database ios pour test avec simulateur ios ******************************
        ///    
        /// recupérer le fichier depuis le container de l'application :
        /// 
        /// xcrun simctl get_app_container <device> <binary identifier> data
        /// remplacer <device> par le nom du simulateur
        /// remplacer <binary identifier> par ValtaRen.iOS
        /// 
        /// OU recuperer le fichier depuis le container copie par "ios download container"
        ///
        /// copier le fichier de la base de donné :
        /// cp ~/Library/Developer/CoreSimulator/Devices"path to your device"/data/Containers/Data/Application/"guid of your app"/Library/ValtaRen_SQLITE_IOS.db3 ~/Downloads/
        /// 
        ///
        /// installer le container :
        /// ios install --bundle container
        ///
        /// copier le fichier dans le container ("path to your device" étant le path jusqu'à "data")
        ///   $    cp ~/Downloads/ValtaRen_SQLITE_IOS.db3 "path to your device"/data/Containers/Data/Application/"guid of your app"/Library/ValtaRen_SQLITE_IOS.db3
        ///
        /// NB : à utiliser dans la methode  ISQLiteConnectionSecureConfiguration.Secret sinon elle sera généré au push vers apple même si on a stubbé IsSimulator pour ce test.
        ///


        /// <summary>
        /// Copie la base de donnée dans répertoire specifique pour le debug pour accéder au fichier plus simplement (via le finder)
        /// Utilise pour le pussage vers service du cloud Microsoft "VisualStudio App Center".
        /// prendre: files/copy_BDD_sqlite_for_debug.bat
        /// </summary>
        /// <returns>Resultat de la coppie de la base de donnee</returns>
        public bool CopyBDDForDebug()
        {
            // The third argument allows overwriting an earlier copy at the destination path.
            return Mvx.Resolve<IMvxFileStore>().TryCopy(configuration.Dbfile, configuration.DbFileCopyPath, true);
        }


        /// <summary>
        /// Récupère la version actuelle de la base de donnée SQLite
        /// </summary>
        /// <returns>La version de la base de donnée</returns>
        private int GetDatabaseUserVersion(SQLiteConnectionSecure connection)
        {
            // A database file that has never been versioned reports 0, which is the starting point
            // for the upgrade chain.
            return connection.CreateCommand("PRAGMA user_version;").ExecuteScalar<int>();
        }

        /// <summary>
        /// Modifie la version de la base de donnée SQLite
        /// </summary>
        /// <param name="userVersion">Version a enregistrer dans la table</param>
        private void UpdateDatabaseUserVersion(SQLiteConnectionSecure connection, int userVersion)
        {
            connection.CreateCommand("PRAGMA user_version = " + userVersion + ";").ExecuteNonQuery();
        }

        /// <summary>
        /// Upgrade DB vers v1
        /// </summary>
        private async Task UpgradeDatabaseToV1(SQLiteConnectionSecure connection)
        {
            // creation des tables dans le await 
            await Task.Run(() => { 

            // passer tout dans la meme transaction
                connection.RunInTransaction(() =>
            {
                // Creation des tables
                connection.CreateTable<Beneficiary>();
                connection.CreateTable<Card>();
                connection.CreateTable<Datamatrix>();
                connection.CreateTable<DbSettings>();
                connection.CreateTable<Garanty>();
                connection.CreateTable<Manager>();
                connection.CreateTable<Partner>();
                connection.CreateTable<PartnerDetail>();
                connection.CreateTable<UserInfo>();
                connection.CreateTable<UserLogin>();

                // Mise a jour de la version de la base de donnée
                UpdateDatabaseUserVersion(connection, 1);

                // Pour cette version, on ajoute une entree dans la table DbSettings
                connection.Insert(new DbSettings { TutorialWasShown = false, FingerprintEnabled = true });
            });
            });
        }

        /// <summary>
        /// Upgrade DB vers v2: création de la table JobHP et ajout des données
        /// </summary>
        private async Task UpgradeDatabaseToV2(SQLiteConnectionSecure connection)
        {
            // creation des tables dans le await 
            await Task.Run(() => { 

            // passer tout dans la meme transaction
            connection.RunInTransaction(() =>
                {
                // Creation de la nouvelle table JobHP
                connection.CreateTable<JobHP>();

                // Mise a jour de la version de la base de donnée
                UpdateDatabaseUserVersion(connection, 2);
                });
            });
        }
        /// <summary>
        /// Upgrade DB vers v3: suppression des données des tables UserLogin/DbSettings
        /// </summary>
        private async Task UpgradeDatabaseToV3(SQLiteConnectionSecure connection)
        {
            // upgrade DB dans le await 
            await Task.Run(() => { 

            // passer tout dans la meme transaction
            connection.RunInTransaction(() =>
                {
                // Suppression des données des tables UserLogin/DbSettings
                connection.DeleteAll<DbSettings>();
                // Emptying UserLogin together with DbSettings forces a new login after the
                // upgrade. The fresh DbSettings row inserted below keeps exactly one settings row.
                connection.DeleteAll<UserLogin>();

                // Mise a jour de la version de la base de donnée
                UpdateDatabaseUserVersion(connection, 3);

                // Pour cette version, on ajoute une entree dans la table DbSettings
                connection.Insert(new DbSettings { TutorialWasShown = false, FingerprintEnabled = false });
                });
            });
        }

        /// <summary>
        /// Upgrade DB vers v4: création des tables Token et Refund
        /// </summary>
        private async Task UpgradeDatabaseToV4(SQLiteConnectionSecure connection)
        {
            // creation des tables dans le await 
            await Task.Run(() => { 

            // passer tout dans la meme transaction
            connection.RunInTransaction(() =>
                {
                // Creation des tables
                connection.CreateTable<Token>();
                connection.CreateTable<Refund>();

                // Mise a jour de la version de la base de donnée
                UpdateDatabaseUserVersion(connection, 4);
                });
            });
        }


        /// <summary>
        /// Upgrade DB vers v5: reinitialisation DBSettings
        /// </summary>
        private async Task UpgradeDatabaseToV5(SQLiteConnectionSecure connection)
        {
            // upgrade DB dans le await 
            await Task.Run(() => {

                // passer tout dans la meme transaction
                connection.RunInTransaction(() =>
                    {
                    // Suppression des données des tables UserLogin/DbSettings
                    connection.DeleteAll<DbSettings>();
                    // Same reset as v3: the stored login is removed and DbSettings goes back to a
                    // single row, with FirebaseCookiesEnabled false.
                    connection.DeleteAll<UserLogin>();

                    // Mise a jour de la version de la base de donnée
                    UpdateDatabaseUserVersion(connection, 5);

                    // reinitialisation de la table DbSettings
                    connection.Insert(new DbSettings { FirebaseCookiesEnabled = false});
                });
            });
        }



        /// <summary>
        /// Drops every table and resets user_version to 0, all inside one transaction. Either the
        /// whole schema is gone or nothing changes.
        /// </summary>
        private void ReInitializeDataBase(SQLiteConnectionSecure connection)
        {
            connection.RunInTransaction(() =>
            {
                // Tables are dropped in the reverse order of their creation in the upgrade steps.
                connection.DropTable<Refund>();
                connection.DropTable<Token>();
                connection.DropTable<JobHP>();
                connection.DropTable<UserLogin>();
                connection.DropTable<UserInfo>();
                connection.DropTable<PartnerDetail>();
                connection.DropTable<Partner>();
                connection.DropTable<Manager>();
                connection.DropTable<Garanty>();
                connection.DropTable<DbSettings>();
                connection.DropTable<Datamatrix>();
                connection.DropTable<Card>();
                connection.DropTable<Beneficiary>();
                // With version 0 written, the chain in UpgradeDatabaseToLatest rebuilds from V1.
                UpdateDatabaseUserVersion(connection, 0);
            });
        }

        /// <summary>
        /// Effectue l'upgrade de la DB dans la version demandée (databaseUserVersion)
        /// </summary>
        private async Task UpgradeDatabaseToLatest(SQLiteConnectionSecure connection)
        {
            // Récupère la version de la BDD actuelle
            int currentVersion = GetDatabaseUserVersion(connection);

            // Si la base n'a pas la version cible, on l'upgrade
            if (databaseUserVersion != currentVersion)
            {
                // Attention : si la version actuelle est supérieure à la version cible, c'est de cause qu'on a
                // changé le numéro de la version cible pour faire une minor version (< major.minor.build) suite à une livraison bugguée
                // ATTENTION !!! SI NOUS SUPPRIMONS LA TABLE SANS MIGRATION, IL FAUT AUSSI SUPPRIMER TOUS LES FICHIER DE CETTE TABLE !!!
                if (databaseUserVersion < currentVersion)
                {
                    // Pour le moment on kaboom l'application
                    throw new Exception("[DATABASE] La base de donnée trouvée est dans une version plus récente (v" + currentVersion + ") que celle gérée par cette application (v" + databaseUserVersion + "). La descente de version n'est pas gérée.");
                }
                else
                {
                    //Reinitialisation applicative prealable.
                    //Afin de reinitialiser tous la base 
                    ReInitializeDataBase(connection);
                    // Read back after the reset. It is 0 here, so every step from V1 to the target
                    // runs in sequence.
                    currentVersion = GetDatabaseUserVersion(connection);
                    
                    // La base de donnée doit être upgradée, on démarre à la version actuelle...
                    if (currentVersion == 0 && databaseUserVersion > currentVersion)
                    {
                        // Each step checks the version the previous step reached, so they must
                        // stay in ascending order. Each one increments currentVersion once, e.g. 0
                        // becomes 5 after five steps.
                        await UpgradeDatabaseToV1(connection); // ... et on transforme la BDD en version 1
                        ++currentVersion;
                    }

                    if (currentVersion == 1 && databaseUserVersion > currentVersion)
                    {
                        await UpgradeDatabaseToV2(connection); // ... et on transforme la BDD en version 2
                        ++currentVersion;
                    }

                    if (currentVersion == 2 && databaseUserVersion > currentVersion)
                    {
                        await UpgradeDatabaseToV3(connection); // ... et on transforme la BDD en version 3
                        ++currentVersion;
                    }

                    if (currentVersion == 3 && databaseUserVersion > currentVersion)
                    {
                        await UpgradeDatabaseToV4(connection); // ... et on transforme la BDD en version 4
                        ++currentVersion;
                    }
                    
                    // Last step for target 5. A new version needs another block after this one,
                    // checking currentVersion == 5.
                    if (currentVersion == 4 && databaseUserVersion > currentVersion)
                    {
                        //Modification dbSettings :  FirebaseCookiesEnabled - reset DB
                        await UpgradeDatabaseToV5(connection); // ... et on transforme la BDD en version 5
                        ++currentVersion;
                    }
                }
            }

        }
        #endregion
    }
}
