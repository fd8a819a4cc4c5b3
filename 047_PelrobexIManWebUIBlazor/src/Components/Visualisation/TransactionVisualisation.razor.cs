/*
 * Renders a list of nodes as an HTML list styled as a tree, giving each node's depth and mapped
 * state as CSS classes. Nothing is rendered when the list is null or empty. Every element carries
 * the scope attribute so that the component's isolated stylesheet matches it.
 */
namespace Pelrobex.IManWebUI.Blazor.Components.Visualisation
{
    using Microsoft.AspNetCore.Components;
    using Microsoft.AspNetCore.Components.Rendering;
    using System.Collections.Generic;

    public class TransactionVisualisation : ComponentBase
    {
        /// <summary>
        /// Highest depth class emitted, so the stylesheet needs rules only up to depth-12.
        /// </summary>
        private const int MAX_DEPTH_CLASS = 12;
        private const string SCOPE = "b-tvud44kg4f";

        private IReadOnlyList<TransactionVisualisationNode>? nodes;
        private string? title;

        [Parameter]
        public IReadOnlyList<TransactionVisualisationNode>? Nodes { get => nodes; set => nodes = value; }

        [Parameter]
        public string? Title { get => title; set => title = value; }

        private static int DepthClass(TransactionVisualisationNode node)
        {
            // For example, Depth 3 gives depth-3, while Depth 20 is capped to depth-12.
            return node.Depth <= MAX_DEPTH_CLASS ? node.Depth : MAX_DEPTH_CLASS;
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // Returning early also skips the title, so an empty list leaves no heading behind.
            if (Nodes == null || Nodes.Count == 0)
            {
                return;
            }

            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", "transaction-visualisation");
            // The name-only overload adds a valueless attribute, which is the form the isolated
            // CSS selectors match.
            builder.AddAttribute(2, SCOPE);

            if (!string.IsNullOrEmpty(Title))
            {
                builder.OpenElement(3, "h6");
                builder.AddAttribute(4, "class", "transaction-visualisation-title");
                builder.AddAttribute(5, SCOPE);
                builder.AddContent(6, Title);
                builder.CloseElement();
            }

            builder.OpenElement(7, "ul");
            builder.AddAttribute(8, "class", "transaction-tree");
            builder.AddAttribute(9, SCOPE);

            // Sequence numbers 10 to 22 repeat on each pass because they identify source positions
            // rather than list items.
            foreach (var node in Nodes)
            {
                string mappedClass = node.Mapped ? "is-mapped" : "is-unmapped";

                builder.OpenElement(10, "li");
                builder.AddAttribute(11, "class", $"transaction-tree-node depth-{DepthClass(node)} {mappedClass}");
                builder.AddAttribute(12, SCOPE);

                builder.OpenElement(13, "span");
                builder.AddAttribute(14, "class", "transaction-tree-id");
                builder.AddAttribute(15, SCOPE);
                builder.AddContent(16, node.Label);
                builder.CloseElement();

                // A mapped node with a label shows the arrow and label, and a mapped node without
                // one shows only its own label. An unmapped node shows the arrow and a Not mapped
                // badge.
                bool showTarget = !node.Mapped || !string.IsNullOrEmpty(node.MappedLabel);
                if (showTarget)
                {
                    // Raw markup gets no attribute calls, so the scope attribute is written into
                    // the string itself.
                    builder.AddMarkupContent(17, "<span class=\"transaction-tree-arrow\" aria-hidden=\"true\" b-tvud44kg4f>&#8594;</span>");

                    if (node.Mapped)
                    {
                        builder.OpenElement(18, "span");
                        builder.AddAttribute(19, "class", "transaction-tree-mapped");
                        builder.AddAttribute(20, SCOPE);
                        builder.AddContent(21, node.MappedLabel);
                        builder.CloseElement();
                    }
                    else
                    {
                        builder.AddMarkupContent(22, "<span class=\"transaction-tree-badge\" b-tvud44kg4f>Not mapped</span>");
                    }
                }

                builder.CloseElement();
            }

            // These close the ul and then the outer div.
            builder.CloseElement();
            builder.CloseElement();
        }
    }
}
