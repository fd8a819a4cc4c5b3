/*
 * Returns the lookup key definitions below a given parent within one lookup, together with the
 * distinct key names used by that lookup. The parent comes from the request, or is loaded when the
 * request has none. If the parent has several direct children, all of them are returned. If it has
 * exactly one, the handler follows a single chain of descendants level by level until a level has
 * no child, and returns that chain from the nearest level down.
 */
namespace Pelrobex.Data.Repository.Lookups
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using MediatR;
    using NHibernate;
    using NHibernate.Criterion;
    using Pelrobex.Data.Model.Lookups;

    internal class GetNextLookupKeyDefinitionsHandler : IRequestHandler<GetNextLookupKeyDefinitionsRequest, GetNextLookupKeyDefinitionsResult>
    {
        private readonly HibernateRepository _repository;

        public GetNextLookupKeyDefinitionsHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<GetNextLookupKeyDefinitionsResult> Handle(GetNextLookupKeyDefinitionsRequest request, CancellationToken cancellationToken)
        {
            // If parent details supplied, use them, otherwise retrieve parent lookup definition
            LookupKeyDefinition requestParent;
            // With no parent supplied, GetParent queries with a null Parent value.
            // UniqueResultAsync throws if that query matches more than one definition.
            if (request.ParentDefintion == null)
            {
                requestParent = await GetParent(request);
            }
            else
            {
                requestParent = LookupKeyDefinitionMapper.Build(request.ParentDefintion);
            }

            var distinctKeyNames = await GetDistinctKeyNames(request.LookupId, cancellationToken);

            var parentLookups = await CreateCriteria(request, requestParent).ListAsync<LookupKeyDefinition>();

            // Several children at this level are all returned, and IsLookupValueResult is set to
            // true whatever the parent's type.
            if (parentLookups.Count() > 1)
            {
                return new GetNextLookupKeyDefinitionsResult
                {
                    ParentDefinition = BuildLookupDefinition(requestParent),
                    IsLookupValueResult = true,
                    LookupKeyDefinitions = parentLookups.Select(x => BuildLookupDefinition(x)).ToList(),
                    DistinctKeyNames = distinctKeyNames
                };
            }

            var result  = new List<LookupKeyDefinitionDto>();

            var parent = parentLookups.FirstOrDefault();
            
            // With no children, the result is an empty list, and IsLookupValueResult follows
            // whether the parent is Tiered.
            if (parent == null)
            {
                return new GetNextLookupKeyDefinitionsResult()
                {
                    ParentDefinition = BuildLookupDefinition(requestParent),
                    IsLookupValueResult = requestParent.LookupKeyType == LookupKeyType.Tiered,
                    LookupKeyDefinitions = new List<LookupKeyDefinitionDto>(),
                    DistinctKeyNames = distinctKeyNames
                };
            }

            result.Add(BuildLookupDefinition(parent));

            // Drill down through hierarchy retrieving each child definition until the last level
            LookupKeyDefinition previousParent = null;
            // For example, parent P with one child A, where A has one child B and B has none,
            // gives [A, B]. Each level is read with UniqueResultAsync, so a deeper level with more
            // than one match throws instead of branching.
            do
            {
                previousParent = parent;

                // The branch is chosen by the request parent's type, not by the type of the level
                // being walked.
                if (requestParent.LookupKeyType == LookupKeyType.Tiered)
                {
                    // For a Tiered parent, the next level must also carry the same LookupValue as
                    // the level above it.
                    parent = await GetParentWithValue(request, previousParent);
                }
                else
                {
                    parent = await GetParent(request, previousParent);
                }

                if (parent != null)
                {
                    result.Add(BuildLookupDefinition(parent));
                }

            } while (parent != null);
            
            return new GetNextLookupKeyDefinitionsResult
            {
                ParentDefinition = BuildLookupDefinition(requestParent),
                IsLookupValueResult = requestParent.LookupKeyType == LookupKeyType.Tiered,
                LookupKeyDefinitions = result.ToList(),
                DistinctKeyNames = distinctKeyNames
            };
        }

        private LookupKeyDefinitionDto BuildLookupDefinition(LookupKeyDefinition lookupKeyDefinition)
        {
            return LookupKeyDefinitionMapper.Build(lookupKeyDefinition);
        }

        private async Task<LookupKeyDefinition> GetParent(GetNextLookupKeyDefinitionsRequest request, LookupKeyDefinition parentDefinition = null) => await CreateCriteria(request, parentDefinition).UniqueResultAsync<LookupKeyDefinition>();

        /// <summary>
        /// Calls LookupKeyDistinctDefinitionByNameHandler directly with the shared repository
        /// rather than sending a request through MediatR.
        /// </summary>
        private async Task<IEnumerable<string>> GetDistinctKeyNames(string lookupId, CancellationToken cancellationToken)
        {
            var handler = new LookupKeyDistinctDefinitionByNameHandler(_repository);
            var result = await handler.Handle(new LookupKeyDistinctDefinitionByNameRequest(lookupId), cancellationToken);
            return result.LookupKeyNames;
        }

        private async Task<LookupKeyDefinition> GetParentWithValue(GetNextLookupKeyDefinitionsRequest request, LookupKeyDefinition parentDefinition)
        {
            var criteria = CreateCriteria(request, parentDefinition);

            // This condition is added to the LookupId and parent conditions, so a child matches
            // only when its LookupValue equals the previous level's LookupValue.
            var valueCriterion = Restrictions.Eq("LookupValue", parentDefinition.LookupValue);
            criteria.Add(valueCriterion);

            return await criteria.UniqueResultAsync<LookupKeyDefinition>();
        }

        private ICriteria CreateCriteria(GetNextLookupKeyDefinitionsRequest request, LookupKeyDefinition parentDefinition)
        {
            var criteria = _repository.CreateCriteria<LookupKeyDefinition>();
            // Every query here is limited to one LookupId and one direct parent.
            criteria.Add(Restrictions.And(Restrictions.Eq("LookupId", request.LookupId),
                                            Restrictions.Eq("Parent", parentDefinition)));

            return criteria;
        }
    }
}
