using System;

namespace ValtaRen.Core.Security.Model
{
    /// <summary>
    /// Marks a property that SQLiteConnectionSecure stores encrypted (string properties only).
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class SecureAttribute : Attribute
    {
    }
}
