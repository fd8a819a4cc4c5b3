namespace Pelrobex.Functions.Lookup
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using MediatR;
    using Pelrobex.Data.Model;
    using Pelrobex.Data.Model.Lookups;
    using Pelrobex.Data.Repository.Lookups;
    using Pelrobex.Utils;

    /*
     * Tiered lookups are  where the returned cell is based on more than one key,
     * so you may lookup by client_id and product_id to get the limit.
     * Within the lookup table there will be columns Key1Value, Key2Value and KeyResultValue
     * a tiered lookup will be define with Key1Value=product_id,Key2Value=client_id. The lookup will
     * try to match the first tier on product_id, and then move to the next tier and look for client_id
     * if client_id is not found then the value will be returned if the KeyDef has KeyValueType of '*' that is
     * catch all.
     */
    internal class TieredLookup
    {
        private readonly IMediator _mediator;
        public TieredLookup(IMediator mediator)
        {
            _mediator = mediator;
        }

        /// <summary>
        ///         Lookup a value in a table based on lookup keys and return the value.
        ///         where parent key Def matches Parent Id Null's
        ///         <para>while hasMoreTiers loop</para>
        ///         <para>key_def = lookup matching key_def where parent_key_def = Parent Id and matches values in position</para>
        ///         <para>add to definitions</para>
        ///         <para>hasMoreTiers = key_def.HasFurtherTier</para>
        ///         <para>end</para>
        /// </summary>
        public async Task<object> Lookup(string lookupId, string[] returnField, string[] lookupKeyNames, object[] whereVals,
            bool mustReturnValue)
        {
            // Parent id of the definition matched in the previous tier; null on the first pass, so
            // the first request asks for a root key definition.
            int? keyDefParent = null;
            int iteration = 0;
            // With key names, whereVals are matched to tiers by name; without them, by position,
            // so the first tier takes whereVals[0], the second whereVals[1], and so on.
            bool useLookupKeyNames = lookupKeyNames != null && lookupKeyNames.Length > 0;

            if (useLookupKeyNames)
            {
                ExceptionExtensions.Check<LookupException>(whereVals.Length == lookupKeyNames.Length,
                    FunctionsRsrc.TIER_LOOKUP_PARAMETER_COUNT_MISMATCH_BY_NAME, lookupId, whereVals.Length, lookupKeyNames.Length, string.Join(",", lookupKeyNames));
            }

            // Passed to the next definition request; it holds the query value only when the
            // previous tier was of type ResultValue or Tiered, otherwise empty.
            VariantObject lastResult = string.Empty;
            var definitions = new List<LookupKeyDefinitionDto>();
            var lookupKeyQueryParameters = new List<LookupKeyQueryParameter>();

            LookupKeyDefinitionDto lookupKeyDefinition;
            do
            {
                lookupKeyDefinition =
                    await _mediator.Send(new LookupKeyDefinitionByParentRequest(lookupId, keyDefParent, lastResult));

                if (lookupKeyDefinition == null)
                {
                    // The message names the failing tier as an ordinal ("2nd") and lists the where
                    // values consumed up to and including that tier.
                    throw new LookupException(string.Format(FunctionsRsrc.TIER_LOOKUP_NO_MATCHING_DEFINITION, lookupId, (iteration + 1).Ordinal(),
                        string.Join(",", ArrayUtils.ConvertToString(whereVals), 0, iteration + 1)));
                }

                definitions.Add(lookupKeyDefinition);

                var query = new LookupKeyQueryParameter
                {
                    LookupKeyType = lookupKeyDefinition.LookupKeyType,
                    LookupKeyValueType = lookupKeyDefinition.LookupKeyValueType,
                };

                if (useLookupKeyNames)
                {
                    var keyName = lookupKeyDefinition.KeyName;
                    var indexOf = Array.IndexOf(lookupKeyNames, keyName);
                    // A definition whose KeyName is not among the supplied names fails here rather
                    // than reading a wrong index.
                    ExceptionExtensions.Check<LookupException>(indexOf >= 0, FunctionsRsrc.TIER_LOOKUP_PARAMETER_COUNT_MISMATCH, lookupId,
                        keyName);

                    query.Value = new VariantObject(whereVals[indexOf]);
                }
                else
                {
                    // Positional mode needs at least one where value per tier; extra values are
                    // ignored.
                    ExceptionExtensions.Check<LookupException>(whereVals.Length > iteration, FunctionsRsrc.TIER_LOOKUP_PARAMETER_COUNT_MISMATCH, lookupId,
                        iteration + 1);

                    query.Value = new VariantObject(whereVals[iteration]);
                }

                lookupKeyQueryParameters.Add(query);
                // The value of a ResultValue tier, or of a Tiered one (whose values are the definitions
                // under it, as 038 makes and lists them), takes part in selecting the next tier's definition.
                lastResult = lookupKeyDefinition.LookupKeyType == LookupKeyType.ResultValue || lookupKeyDefinition.LookupKeyType == LookupKeyType.Tiered ? query.Value : (VariantObject)string.Empty;

                keyDefParent = new int?(lookupKeyDefinition.Id);
                iteration++;
            } while (lookupKeyDefinition.HasFurtherTier);

            // The exact query runs first; QueryLookupKey throws if more than one row matches, so
            // at most one result is ever returned.
            var results = await QueryLookupKey(lookupId, lookupKeyQueryParameters);
            var foundResults = results.Any();

            if (!foundResults)
            {
                //do a wildcard query.
                if (definitions.Any(d => d.AllowCatchAll))
                {
                    //do a special case where we have a * as the key - it could be a wildcard search or a final key
                    var allowAllKeys = KeyIndexWhichAllowMatchAll(definitions);
                    // Permutation 0 is all false, which is the exact query already run, so the
                    // loop starts at 1. With two catch-all keys the order is [F,T], [T,F], [T,T]:
                    // the last catch-all key is wildcarded first, then the earlier one, then both.
                    var catchAllPermutations = GeneratePermutationsForCatchAll(allowAllKeys.Length);
                    //we handled the 0 case above
                    //this handles the alias AllowAll case.
                    for (int permutationIdx = 1; permutationIdx < catchAllPermutations.Length; permutationIdx++)
                    {
                        var permutation = catchAllPermutations[permutationIdx];
                        // Each attempt works on fresh parameter objects, so a "*" set for one
                        // permutation does not carry into the next.
                        var parameters = CopyParameters(lookupKeyQueryParameters);

                        for (int i = 0; i < permutation.Length; i++)
                        {
                            if (permutation[i])
                            {
                                // allowAllKeys maps the permutation position to the tier index in
                                // the parameter list.
                                parameters[allowAllKeys[i]].Value = "*";
                            }
                        }

                        results = await QueryLookupKey(lookupId, parameters);
                        foundResults = results.Any();

                        if (foundResults)
                        {
                            break;
                        }
                    }
                }
            }

            // With no match, mustReturnValue chooses between throwing and returning an empty
            // string.
            if (mustReturnValue && !foundResults)
            {
                throw new LookupException(string.Format(FunctionsRsrc.TIER_LOOKUP_NO_RESULTS, lookupId));      
            }
            else if (!mustReturnValue && !foundResults)
            {
                return string.Empty;
            }

            return results.First().ResultValue.Value;
        }

        private async Task<IEnumerable<LookupKeyDto>> QueryLookupKey(string lookupId, List<LookupKeyQueryParameter> lookupKeyQueryParameters)
        {
            var queryCmd = new LookupKeyQueryRequest(lookupId, lookupKeyQueryParameters, true);
            var results = await _mediator.Send(queryCmd);

            // More than one matching row counts as an ambiguous table setup and is rejected rather
            // than picking one.
            if (results.Count() > 1)
            {
                throw new LookupException(string.Format(FunctionsRsrc.TIER_LOOKUP_TOO_MANY_RESULTS, lookupId));
            }

            return results;
        }

        private List<LookupKeyQueryParameter> CopyParameters(List<LookupKeyQueryParameter> lookupKeyQueryParameters)
        {
            //cannot use clone, we need to create a new instance otherwise both queries will share the values
            return lookupKeyQueryParameters.Select(i => new LookupKeyQueryParameter
            {
                LookupKeyType = i.LookupKeyType,
                LookupKeyValueType = i.LookupKeyValueType,
                Value = i.Value
            }).ToList();
        }

        private int[] KeyIndexWhichAllowMatchAll(List<LookupKeyDefinitionDto> definitions)
        {
            // Tier indexes of definitions that allow catch-all, in tier order; for example flags
            // [T,F,T] give [0,2].
            return definitions.Select((d, i) => d.AllowCatchAll ? i : -1).Where(i => i >= 0).ToArray();
        }

        /// <summary>
        /// Row i holds the bits of i with the highest bit first; size 2 gives
        /// [F,F],[F,T],[T,F],[T,T]. The row count is 2^size.
        /// </summary>
        private bool[][] GeneratePermutationsForCatchAll(int size)
        {
            //we are just using this process to generate all permutations of [0,1,0,1]
            return Enumerable.Range(0, (int) Math.Pow(2, size))
                .Select(i => Enumerable.Range(0, size).Reverse().Select((b) => (i & (1 << b)) > 0).ToArray()).ToArray();
        }
    }
}
