/*
 * Gives MVC a CommaSeparatedArrayModelBinder for each model type that binder reports as supported,
 * and leaves all other types to other providers.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System;

namespace Pelrobex.InternalServices.EntityPersistence
{
        public class CommaSeparatedArrayModelBinderProvider : IModelBinderProvider
        {
            public IModelBinder GetBinder(ModelBinderProviderContext context)
            {
                if (context == null)
                {
                    throw new ArgumentNullException(nameof(context));
                }
                if (!CommaSeparatedArrayModelBinder.IsSupportedModelType(context.Metadata.ModelType))
                {
                    // Returning null tells MVC to try the next provider in its list.
                    return null;
                }

                return new CommaSeparatedArrayModelBinder();
            }
        }

}
