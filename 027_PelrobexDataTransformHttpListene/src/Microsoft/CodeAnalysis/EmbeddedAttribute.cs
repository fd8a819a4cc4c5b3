/*
 * Internal, sealed attribute with no members, so it serves only as a marker.
 */
using System;

namespace Microsoft.CodeAnalysis
{
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
