/*
 * Lets MVC bind comma-separated values: for each model type it returns a new
 * CommaSeparatedArrayModelBinder when that binder supports the type, and null otherwise so the
 * other providers are tried.
 */
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System;

namespace Pelrobex.InternalServices.FileOperations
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
                return null;
            }

            return new CommaSeparatedArrayModelBinder();
        }
    }
}
