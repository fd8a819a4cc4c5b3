/*
 * Binds one-dimensional array parameters whose element type a type converter can read from a
 * string. Each incoming value is split on commas, so repeated and comma-joined query values both
 * fill the same array. An extension method registers the binder's provider ahead of the built-in
 * ones.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.ModelBinding;
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;

namespace Pelrobex.InternalServices.EntityPersistence
{
        /// <summary>
        /// Binds an array parameter from query values that may each hold several comma-separated items
        /// (lookupKeyContext=a,b as well as lookupKeyContext=a&amp;lookupKeyContext=b).
        /// </summary>
        public class CommaSeparatedArrayModelBinder : IModelBinder
        {
            public static bool IsSupportedModelType(Type modelType)
            {
                // Only single-rank arrays qualify (int[] does, int[,] does not), and the element
                // type's converter must accept strings, because BindModelAsync converts every
                // piece that way.
                return modelType.IsArray && modelType.GetArrayRank() == 1
                    && TypeDescriptor.GetConverter(modelType.GetElementType()).CanConvertFrom(typeof(string));
            }

            public Task BindModelAsync(ModelBindingContext bindingContext)
            {
                var values = bindingContext.ValueProvider.GetValue(bindingContext.ModelName);
                // When nothing is supplied under the model name, Result is left unset, so the
                // parameter counts as not bound rather than as an empty array.
                if (values == ValueProviderResult.None)
                {
                    return Task.CompletedTask;
                }

                var elementType = bindingContext.ModelType.GetElementType();
                var converter = TypeDescriptor.GetConverter(elementType);
                // For example, values "1, 2" and "3" give the pieces "1", "2" and "3". Empty
                // pieces, such as those from "1,,2" or a trailing comma, are dropped and spaces
                // are trimmed. An exception from the converter is not caught here.
                var items = values.Values
                    .SelectMany(v => (v ?? string.Empty).Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                    .Select(v => converter.ConvertFromInvariantString(v))
                    .ToArray();

                // items is an object[]. Copying it into an array created for the element type
                // gives the exact type the action expects, such as int[] rather than object[].
                var result = Array.CreateInstance(elementType, items.Length);
                Array.Copy(items, result, items.Length);
                bindingContext.Result = ModelBindingResult.Success(result);
                return Task.CompletedTask;
            }
        }

        public static class CommaSeparatedArrayModelBinderExtensions
        {
            /// <summary>Puts the comma-separated array binder ahead of MVC's own binders.</summary>
            public static void AddCommaSeparatedArrayModelBinderProvider(this MvcOptions options)
            {
                // MVC uses the first provider that returns a binder, so index 0 lets this one
                // claim array parameters before the built-in providers do.
                options.ModelBinderProviders.Insert(0, new CommaSeparatedArrayModelBinderProvider());
            }
        }
}
