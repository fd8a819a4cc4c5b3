/*
 * Six authorisation kinds with explicit values 0 to 5, fixed regardless of member order.
 */
using FluentValidation;
using FluentValidation.Results;
using System.Linq.Expressions;

namespace Pelrobex.IManWebUI.Blazor.Components.HttpHeader;

public enum AuthorisationType
{
    Basic = 0,
    Bearer = 1,
    Raw = 2,
    BasicOAuthIpcApp = 3,
    BearerOAuthIpcApp = 4,
    BearerSwitch = 5,
}
