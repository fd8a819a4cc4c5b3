namespace Pelrobex.InternalServices.EntityPersistence.Secrets;

/// <summary>
/// One maskable secret field the generic placeholder endpoint can reveal: the area, the table and column
/// holding the secret, and the DTO property that carries it.
/// The loader fetches the saved entity, so the secret always comes from the stored row — the client
/// never supplies a value to reveal.
/// </summary>
public sealed class SecretRevealTarget
{
    private readonly Func<MediatR.IMediator, string, Task<object?>> _load;
    private readonly Type _dtoType;

    public SecretRevealTarget(string area, string table, string field, string column, Type dtoType,
        Func<MediatR.IMediator, string, Task<object?>> load)
    {
        Area = area;
        Table = table;
        Field = field;
        Column = column;
        _dtoType = dtoType;
        _load = load;
    }

    public string Area { get; }
    public string Table { get; }
    public string Field { get; }
    public string Column { get; }

    public Task<object?> Load(MediatR.IMediator mediator, string id) => _load(mediator, id);

    public string? Read(object dto, string? key = null)
    {
        // Looked up by the Field name, public instance properties only. Registration never checks
        // this, so a DTO without the property throws on every read.
        var prop = _dtoType.GetProperty(Field, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public)
            ?? throw new InvalidOperationException($"DTO {_dtoType.Name} has no property {Field}.");
        var value = prop.GetValue(dto);
        // Without a key the whole field is returned, but only when it is a string. A
        // dictionary-valued property then yields null.
        if (string.IsNullOrEmpty(key))
            return value as string;
        // Dictionary keys match case-insensitively, and the first match wins. A missing key yields
        // null through the default pair.
        if (value is IDictionary<string, string> dictionary)
            return dictionary.FirstOrDefault(pair => string.Equals(pair.Key, key, StringComparison.OrdinalIgnoreCase)).Value;
        // A string field is parsed as header entries. A non-string value or an absent entry gives
        // null.
        return value is string entry && Pelrobex.Utils.Secrets.HttpHeaderSecrets.TryReadEntry(entry, key, out var header) ? header : null;
    }
}
