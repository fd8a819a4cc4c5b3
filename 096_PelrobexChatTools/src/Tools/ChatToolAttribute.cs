namespace Pelrobex.Chat.Tools.Tools;

/// <summary>How much of a tool's call the chat trace records.</summary>
public enum ChatToolTracing
{
    None,
    Verbose
}

/// <summary>Marks a public method as a chat tool, with the description the model reads.</summary>
[AttributeUsage(AttributeTargets.Method)]
public sealed class ChatToolAttribute : Attribute
{
    public ChatToolAttribute(string description, ChatToolTracing tracing)
    {
        Description = description;
        Tracing = tracing;
    }

    public string Description { get; }

    public ChatToolTracing Tracing { get; }
}

/// <summary>Describes one argument of a chat tool to the model.</summary>
[AttributeUsage(AttributeTargets.Parameter)]
public sealed class ChatToolArgAttribute : Attribute
{
    public ChatToolArgAttribute(string description)
    {
        Description = description;
    }

    public string Description { get; }
}
