/*
 * Builds a System.Text.Json type-info modifier that makes baseType and its subtypes polymorphic.
 * For the type being resolved, it registers each listed derived type assignable to it, using the
 * type's full name as the "$type" discriminator.
 */
using Pelrobex.Resources;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Serialization.Metadata;
using System.Text.Json.Serialization;

namespace Pelrobex.Data.Repository.Converters
{
    public class JsonSerializerExtensions
    {
        const string TYPE_DISCRIMINATOR_PROP_NAME = "$type";

        public static Action<JsonTypeInfo> AddDerivedTypes(Type baseType, IEnumerable<Type> derivedTypes)
        {
            return (typeInfo) =>
            {
                // Only object contracts carry polymorphism options, so collections, dictionaries
                // and primitives pass through unchanged.
                if (typeInfo.Kind != JsonTypeInfoKind.Object)
                {
                    return;
                }

                if (baseType.IsAssignableFrom(typeInfo.Type))
                {
                    // The open-generic check runs when a matching type is first resolved, not when
                    // AddDerivedTypes is called.
                    Utils.ExceptionExtensions.Check<JsonSerializerExtensionsException>(!baseType.IsGenericTypeDefinition, RepositoryRsrc.JSON_CONVERTER_OPEN_GENERIC_TYPES_NOT_SUPPORTED);
                    var derivedTypesFiltered = derivedTypes.Where(t => typeInfo.Type.IsAssignableFrom(t));
                    var firstIteration = true;
                    foreach (var type in derivedTypesFiltered)
                    {
                        // Options are created only when a matching derived type exists, so a type
                        // with no listed subtypes keeps its plain contract. Unknown discriminators
                        // are ignored on reading, while serializing an unlisted runtime subtype
                        // fails.
                        if (firstIteration) {
                            typeInfo.PolymorphismOptions = new JsonPolymorphismOptions
                            {
                                TypeDiscriminatorPropertyName = TYPE_DISCRIMINATOR_PROP_NAME,
                                IgnoreUnrecognizedTypeDiscriminators = true,
                                UnknownDerivedTypeHandling = JsonUnknownDerivedTypeHandling.FailSerialization
                            };
                        }
                        firstIteration = false;
                        // A full name that is already registered is skipped, so a duplicate in
                        // derivedTypes is added only once.
                        if (!typeInfo.PolymorphismOptions.DerivedTypes.Any(d => d.TypeDiscriminator.ToString() == type.FullName))
                        {
                            typeInfo.PolymorphismOptions.DerivedTypes.Add(new JsonDerivedType(type, type.FullName));
                        }
                    }
                }
            };
        }
    }
}
