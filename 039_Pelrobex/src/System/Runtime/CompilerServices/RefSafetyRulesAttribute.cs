/*
 * Defines a module-only attribute whose constructor stores one version number in Version;
 * missing-documentation warning 1591 is silenced.
 */
#pragma warning disable 1591

using System;

namespace System.Runtime.CompilerServices;

[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
internal sealed class RefSafetyRulesAttribute : Attribute
{
    public readonly int Version;

    public RefSafetyRulesAttribute(int d) => this.Version = d;
}
