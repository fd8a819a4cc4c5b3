/*
 * Maps a controller type to a new listener. Each eEmailController request returns a fresh
 * EmailListener, which the caller must initialise before use. Any other type throws
 * NotSupportedException naming the type.
 */
namespace Pelrobex.Data.Transform
{
    using System;

    using Pelrobex.Globalisation;
    using Pelrobex.Resources;

    public class ListenerFactory : IListenerFactory
    {        
        public IListener GetListener(IOControllerType controllerType)
        {
            switch (controllerType)
            {
                case IOControllerType.eEmailController:
                    return new EmailListener();

                default:
                    throw new NotSupportedException(string.Format(TransformRsrc.LISTENER_TYPE_NOT_SUPPORTED, ResourceEnumConverter.ConvertToString(controllerType)));                    
            }
        }
    }
}
