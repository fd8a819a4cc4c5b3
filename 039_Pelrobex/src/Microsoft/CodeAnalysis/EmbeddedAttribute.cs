namespace Microsoft.CodeAnalysis;

/// <summary>
/// Declared locally so the compiler can use it in this project; it is internal and sealed so it
/// stays out of the public surface.
/// </summary>
internal sealed class EmbeddedAttribute : System.Attribute
{
    // ReSharper disable once UnusedMember.Local
    public EmbeddedAttribute() {}
}
