/*
 * A serializable exception that carries only a message and an optional inner exception. Its
 * explicit GetObjectData adds no fields, so the protected constructor restores only the base
 * Exception state.
 */
using System.Runtime.Serialization;

namespace Pelrobex.Data.Repository;

[Serializable]
public class RepositoryDataException : Exception, ISerializable
{
    public RepositoryDataException(string message)
        : base(message)
    {
    }

    public RepositoryDataException(string message, Exception inner)
        : base(message, inner)
    {
    }

    protected RepositoryDataException(SerializationInfo info, StreamingContext context)
        : base(info, context)
    {
    }

    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
        base.GetObjectData(info, context);
    }
}
