/*
 * Removes a key definition and its whole subtree of child definitions for one lookup, after
 * adjusting the lookup keys that depend on it. Handle reloads the definition, derives its depth in
 * the tree and ExpandKey filters from its value-based ancestors, and then either deletes the
 * matching lookup keys or blanks their key tiers from that depth on. Next it clears the parent's
 * further-tier flag if this definition is the parent's only child. Finally it deletes the branch
 * bottom-up.
 */
using System.Collections.Generic;
using System.Reflection;
using MediatR;
using System.Threading;
using System.Threading.Tasks;
using NHibernate;
using NHibernate.Criterion;
using Pelrobex.Data.Model;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Resources;

namespace Pelrobex.Data.Repository.Lookups
{
    public class LookupKeyDefinitionDeleteFromParentHandler : IRequestHandler<LookupKeyDefinitionDeleteFromParentCommand, bool>
    {
        private readonly HibernateRepository _repository;
        public LookupKeyDefinitionDeleteFromParentHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Only ParentDefinition.Id is read from the DTO; the entity is reloaded so its Parent
        /// links can be walked.
        /// </summary>
        public async Task<bool> Handle(LookupKeyDefinitionDeleteFromParentCommand request, CancellationToken cancellationToken)
        {
            var definition = await _repository.Retrieve<LookupKeyDefinition>(request.ParentDefinition.Id);

            var depth = GetEditDepth(definition);
            var parameters = BuildParameters(definition);

            // For a value-based definition the matching lookup keys are deleted outright;
            // otherwise the keys are kept and only the tiers from this depth down are emptied.
            if (definition.ValueBasedLookup)
            {
                await DeleteKeysForValueDelete(request, parameters);
            }
            else
            {
                await ClearKeyPropertiesForNonValueDelete(request, parameters, depth);
            }

            // Clear the parent's further tier flag when this is its only child
            await SetParentDefinitionHasFurtherTier(request, definition);

            // Delete branch
            await DeleteByParent(request, definition);

            return true;
        }

        private async Task SetParentDefinitionHasFurtherTier(LookupKeyDefinitionDeleteFromParentCommand request, LookupKeyDefinition lookupKeyDefinition)
        {
            if (lookupKeyDefinition.Parent == null)
            {
                // This was line 0... There is nothing to do
                return;
            }

            var criteria = CreateQueryOnParentCriteria(request, lookupKeyDefinition.Parent);

            var parents = await criteria.ListAsync<LookupKeyDefinition>();

            // The count still includes the definition being removed, so a count of 1 means it is
            // the only child; this works only because Handle calls this method before
            // DeleteByParent.
            if (parents.Count == 1)
            {
                var parentDefinition = lookupKeyDefinition.Parent;
                parentDefinition.HasFurtherTier = false;
                await _repository.Update(parentDefinition);
            }
        }

        /// <summary>
        /// Post-order recursion deletes every child subtree before the definition itself, so a
        /// parent is never removed while a child still references it.
        /// </summary>
        private async Task DeleteByParent(LookupKeyDefinitionDeleteFromParentCommand request, LookupKeyDefinition parentDefinition)
        {
            var definitions = await CreateQueryOnParentCriteria(request, parentDefinition).ListAsync<LookupKeyDefinition>();

            foreach (var definition in definitions)
            {
                await DeleteByParent(request, definition);
            }

            await _repository.Delete(parentDefinition);
        }

        private async Task DeleteKeysForValueDelete(LookupKeyDefinitionDeleteFromParentCommand request, List<LookupKeyQueryParameter> parameters)
        {
            var query = LookupKeyQueryCriteriaBuilder.Build(_repository, request.LookupId, parameters);
            var lookupKeys = await query.ListAsync<LookupKey>();

            foreach (var lk in lookupKeys)
            {
                await _repository.Delete(lk);
            }
        }

        private async Task ClearKeyPropertiesForNonValueDelete(LookupKeyDefinitionDeleteFromParentCommand request, List<LookupKeyQueryParameter> parameters, int editDepth)
        {
            var query = LookupKeyQueryCriteriaBuilder.Build(_repository, request.LookupId, parameters);
            var lookupKeys = await query.ListAsync<LookupKey>();

            foreach (var lk in lookupKeys)
            {
                // Tiers run from editDepth to 6 inclusive. For example, a child of the root has
                // depth 2, so Key2 through Key6 get empty Min and Max values and a null MultiKey.
                for (int i = editDepth; i <= 6; i++)
                {
                    var minVal = string.Format("Key{0}Min", i);
                    var maxVal = string.Format("Key{0}Max", i);
                    var multiVal = string.Format("Key{0}MultiKey", i);

                    var minProperty = GetProperty(lk, minVal);
                    var maxProperty = GetProperty(lk, maxVal);
                    var multiProperty = GetProperty(lk, multiVal);

                    minProperty.SetValue(lk, new VariantObject(string.Empty));
                    maxProperty.SetValue(lk, new VariantObject(string.Empty));
                    multiProperty.SetValue(lk, null);
                }

                await _repository.Update<LookupKey>(lk);
            }
        }

        /// <summary>
        /// Looks up a public property by name, so LookupKey must expose Key1Min through
        /// Key6MultiKey under exactly these names.
        /// </summary>
        private static PropertyInfo GetProperty(LookupKey lookupKey, string keyName)
        {
            return lookupKey.GetType().GetProperty(keyName);
        }

        /// <summary>
        /// Selects the direct children of the given definition within the request's lookup.
        /// </summary>
        private ICriteria CreateQueryOnParentCriteria(LookupKeyDefinitionDeleteFromParentCommand request, LookupKeyDefinition parentDefinition)
        {
            var criteria = _repository.CreateCriteria<LookupKeyDefinition>();

            criteria.Add(Restrictions
                .And(Restrictions
                    .Eq("LookupId", request.LookupId), Restrictions.Eq("Parent", parentDefinition)));
            return criteria;
        }

        /// <summary>
        /// Walks up to the root and adds a string ExpandKey filter for each value-based definition
        /// that has a parent. Inserting at index 0 keeps the filters root-first. For root R,
        /// value-based child A and grandchild B, the result is A's value then B's, and R is skipped
        /// even if it is value-based.
        /// </summary>
        private static List<LookupKeyQueryParameter> BuildParameters(LookupKeyDefinition lookupKeyDefinition)
        {
            var parameters = new List<LookupKeyQueryParameter>();
            while (lookupKeyDefinition != null)
            {
                if ((lookupKeyDefinition.Parent != null) && lookupKeyDefinition.ValueBasedLookup)
                {
                    parameters.Insert(0,
                        new LookupKeyQueryParameter
                        {
                            LookupKeyType = LookupKeyType.ExpandKey,
                            LookupKeyValueType = IntManFieldTypeEnum.eString,
                            Value = lookupKeyDefinition.LookupValue
                        });
                }

                lookupKeyDefinition = lookupKeyDefinition.Parent;
            }

            return parameters;
        }

        /// <summary>
        /// Counts the definition plus all its ancestors, so a root has depth 1; this gives the
        /// first key tier to clear.
        /// </summary>
        private int GetEditDepth(LookupKeyDefinition lookupKeyDefinition)
        {
            var depth = 0;
            while (lookupKeyDefinition != null)
            {
                depth++;
                lookupKeyDefinition = lookupKeyDefinition.Parent;
            }

            return depth;
        }
    }
}
