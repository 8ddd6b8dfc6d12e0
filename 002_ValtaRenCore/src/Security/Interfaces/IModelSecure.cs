namespace ValtaRen.Core.Security.Interfaces
{
    /// <summary>
    /// A row whose [Secure] properties are encrypted with a key derived from its Salt.
    /// </summary>
    public interface IModelSecure
    {
        string Salt { get; set; }
    }
}
