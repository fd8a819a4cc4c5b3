using System;
using System.Collections.Generic;
using System.Runtime.InteropServices.ComTypes;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition.Model
{
    /// <summary>
    /// The Transforms record
    /// </summary>
    public record Transforms
    {
        /// <summary>
        /// Gets/sets the transforms.
        /// </summary>
        /// <value>
        /// The transforms.
        /// </value>

        public List<Transform> EntryTfms { get; set; }
        /// <summary>
        /// Gets/sets the annotations.
        /// </summary>
        /// <value>
        /// The annotations.
        /// </value>
        public List<TransformAnnotation> Annotations { get; set; }
    }

    /// <summary>
    /// The transform record
    /// </summary>
    public record Transform
    {
        /// <summary>
        /// Gets/sets the hash code - transform id
        /// </summary>
        /// <value>
        /// The hash code.
        /// </value>
        public string HashCode { get; set; }
        /// <summary>
        /// Gets/sets the transform identifier.
        /// </summary>
        /// <value>
        /// The transform identifier.
        /// </value>
        public string TransformId { get; set; } 
        /// <summary>
        /// Gets/sets the type of the transform.
        /// </summary>
        /// <value>
        /// The type of the transform.
        /// </value>
        public TransformTypes TransformType { get; set; }
        /// <summary>
        /// Gets/sets the sub type.
        /// </summary>
        /// <value>
        /// The sub type.
        /// </value>
        public int SubType { get; set; }
        /// <summary>
        /// Gets/sets the assembly.
        /// </summary>
        /// <value>
        /// The assembly.
        /// </value>
        public string Assembly { get; set; }
        /// <summary>
        /// Gets/sets the comment.
        /// </summary>
        /// <value>
        /// The comment.
        /// </value>
        public string Comment { get; set; }
        /// <summary>
        /// Gets/sets the x.
        /// </summary>
        /// <value>
        /// The x.
        /// </value>
        public int X { get; set; }
        /// <summary>
        /// Gets/sets the y.
        /// </summary>
        /// <value>
        /// The y.
        /// </value>
        public int Y { get; set; }
        /// <summary>
        /// Gets/sets the maximum inbound connections.
        /// </summary>
        /// <value>
        /// The maximum inbound connections.
        /// </value>
        public int MaxInboundConnections { get; set; }
        /// <summary>
        /// Gets/sets the children.
        /// </summary>
        /// <value>
        /// The children.
        /// </value>
        public List<Transform> Children { get; set; }
    }

    /// <summary>
    /// The transform annotation record
    /// </summary>
    public record TransformAnnotation
    {
        /// <summary>
        /// Gets the hash code.
        /// </summary>
        /// <value>
        /// The hash code.
        /// </value>
        public string HashCode { get; set; }
        /// <summary>
        /// Gets/sets the content.
        /// </summary>
        /// <value>
        /// The content.
        /// </value>
        public string Content { get; set; }
        /// <summary>
        /// Gets/sets the x.
        /// </summary>
        /// <value>
        /// The x.
        /// </value>
        public int X { get; set; }
        /// <summary>
        /// Gets/sets the y.
        /// </summary>
        /// <value>
        /// The y.
        /// </value>
        public int Y { get; set; }
        /// <summary>
        /// Gets/sets the height.
        /// </summary>
        /// <value>
        /// The height.
        /// </value>
        public int Height { get; set; }
        /// <summary>
        /// Gets/sets the width.
        /// </summary>
        /// <value>
        /// The width.
        /// </value>
        public int Width { get; set; }
        /// <summary>
        /// Gets/sets the offset x.
        /// </summary>
        /// <value>
        /// The offset x.
        /// </value>
        public decimal OffsetX { get; set; }
        /// <summary>
        /// Gets/sets the offset y.
        /// </summary>
        /// <value>
        /// The offset y.
        /// </value>
        public decimal OffsetY { get; set; }
        /// <summary>
        /// Gets/sets the width of the content.
        /// </summary>
        /// <value>
        /// The width of the content.
        /// </value>
        public int ContentWidth { get; set; }
        /// <summary>
        /// Gets/sets the height of the content.
        /// </summary>
        /// <value>
        /// The height of the content.
        /// </value>
        public int ContentHeight { get; set; }
        /// <summary>
        /// Gets/sets the colour (used only when this annotation is a node)
        /// </summary>
        /// <value>
        /// The colour.
        /// </value>
        public string Colour { get; set; }
    }
}
