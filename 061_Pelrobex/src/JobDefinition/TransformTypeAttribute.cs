/*
 * Attribute that carries a TransformTypes value in its TransformType property.
 */
using Pelrobex.Resources;
using System;


namespace Pelrobex.JobDefinition
{
    public class TransformTypeAttribute : Attribute
    {
        public TransformTypes TransformType { get; set; }
    }
}
