/*
 * Pairs an enum value with a string as an immutable record.
 */
using System;

namespace Pelrobex.IManWebUI.Blazor;

public sealed record EnumOption<TEnum>(TEnum Key, string Value) where TEnum : struct, Enum;
