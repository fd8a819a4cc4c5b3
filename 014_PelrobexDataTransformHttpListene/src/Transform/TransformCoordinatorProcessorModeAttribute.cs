/*
 * Carries one design-mode flag, set through the constructor and read back through DesignMode.
 * Without AttributeUsage it fits any target.
 */
using System;

namespace Pelrobex.Data.Transform.HttpListener.Transform
{
    public class TransformCoordinatorProcessorModeAttribute : Attribute
    {
        public TransformCoordinatorProcessorModeAttribute(bool designMode)
        {
            DesignMode = designMode;
        }

        public bool DesignMode { get; }
    }

}
