/*
 * Declares a callback signature that takes one ControlCommand and returns nothing.
 */
using Pelrobex.Data.Transform.HttpListener.Interchange.Dto;

namespace Pelrobex.Data.Transform.HttpListener.Interchange.Control
{
    public delegate void DispatchCommandDelegate(ControlCommand command);
}
