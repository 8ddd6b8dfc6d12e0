/*
 * Supplies the database file path and key seed for SQLiteConnectionSecure.
 */
namespace ValtaRen.Core.Security.Interfaces
{
    public interface ISQLiteConnectionSecureConfiguration
    {
        string Dbfile { get; }
        string KeySeed { get; }
        string DbFileCopyPath { get; }
    }
}
