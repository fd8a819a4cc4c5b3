/*
 * Marker attribute with no members, for classes or methods; ToolsController carries it.
 */
using System;

namespace Pelrobex.Data.Transform.HttpListener.Authentication.Attributes
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
    public class StaticCredentialsAttribute : Attribute
    {
    }
}
