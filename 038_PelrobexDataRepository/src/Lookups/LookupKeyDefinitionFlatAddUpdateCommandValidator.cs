/*
 * Validates a flat add-or-update command for lookup key definitions that share one parent within
 * one lookup. Simple rules check the lookup id and each item's value and name. Only if those pass
 * does a dependent async rule load the stored siblings under the command's parent through
 * NHibernate criteria. It then rejects values repeated among stored or submitted items, and items
 * whose parent differs from the request's parent. The helper checks record their own named
 * failures on the validation context and return booleans that the dependent rule combines.
 */
using FluentValidation;
using FluentValidation.Results;
using NHibernate;
using NHibernate.Criterion;
using Pelrobex.Data.Model.Lookups;
using Pelrobex.Utils.Model;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.Data.Repository.Lookups
{
    public sealed class LookupKeyDefinitionFlatAddUpdateCommandValidator : AbstractValidator<LookupKeyDefinitionFlatAddUpdateCommand>
    {
        public LookupKeyDefinitionFlatAddUpdateCommandValidator(HibernateRepository repository)
        {
            // Stop makes each rule chain halt at its first failing check, so a null LookupId
            // reports only the NotNull failure.
            RuleLevelCascadeMode = CascadeMode.Stop;

            RuleFor(x => x.LookupId)
                .NotNull()
                .NotEmpty();

            RuleForEach(x => x.LookupKeyDefinitions)
              .ChildRules(def =>
              {
                  def.RuleFor(x => x.LookupValue.ToString())
                    .NotEmpty()
                    .WithMessage(x => string.Format(RepositoryRsrc.LOOKUP_KEY_DEF_LOOKUP_VALUE_EMPTY, x.KeyName));

                  def.RuleFor(x => x.KeyName)
                    .NotNull()
                    .NotEmpty()
                    .WithMessage(x => string.Format(RepositoryRsrc.LOOKUP_KEY_DEF_NAME_EMPTY, x.LookupValue));

              })
              .DependentRules(() =>
              {
                  // As a dependent rule, this whole-command check runs only when every per-item
                  // rule above passed, so it never queries with a blank value or name.
                  RuleFor(x => x)
                  .MustAsync(async (prop, cmd, ctx, cancel) =>
                  {
                      // An empty list has nothing to compare, so the database query is skipped and
                      // the check passes.
                      if (!cmd.LookupKeyDefinitions.Any())
                      {
                          return true;
                      }

                      var requestParent = LookupKeyDefinitionMapper.Build(cmd.ParentDefinition);

                      var existingDefinitions =
                          await CreateCriteria(repository, cmd.LookupId, requestParent)
                          .ListAsync<LookupKeyDefinition>();

                      // The non-short-circuiting & makes both scans run, so duplicate and parent
                      // failures are both recorded; each All still stops at its first failing
                      // item.
                      var canAddChildren =
                          cmd.LookupKeyDefinitions.All(i => !HasDuplicateValue(existingDefinitions, i, ctx))
                          & cmd.LookupKeyDefinitions.All(i => HasSameParent(existingDefinitions, i, requestParent, ctx));

                      return canAddChildren;
                  })
                  .WithMessage(_ => "");

              });

        }

        private bool HasDuplicateValue(IList<LookupKeyDefinition> existingDefinitions, LookupKeyDefinitionDto lookupKeyDefinition, ValidationContext<LookupKeyDefinitionFlatAddUpdateCommand> ctx) 
        {
            // An item is a duplicate if a stored sibling with a different Id, or another submitted
            // item compared by reference, has the same LookupValue; an existing item keeping its
            // own value does not count against itself.
            var hasDuplicateValue = existingDefinitions.Any(i => i.Id != lookupKeyDefinition.Id && i.LookupValue == lookupKeyDefinition.LookupValue)
                || ctx.InstanceToValidate.LookupKeyDefinitions.Any(i => !ReferenceEquals(i, lookupKeyDefinition) && i.LookupValue == lookupKeyDefinition.LookupValue);

            if (hasDuplicateValue)
            {
                AddValidationFailure(ctx, "LookupValue", string.Format(RepositoryRsrc.LOOKUP_KEY_DEF_LOOKUP_VALUE_DUPLICATE, lookupKeyDefinition.LookupValue));
            }

            return hasDuplicateValue;

        }

        private bool HasSameParent(IList<LookupKeyDefinition> existingDefinitions, LookupKeyDefinitionDto lookupKeyDefinition, LookupKeyDefinition requestParent, ValidationContext<LookupKeyDefinitionFlatAddUpdateCommand> ctx) 
        {
            // New items (Id zero or less) must name the request's parent; existing items must
            // already be stored under that parent with the same parent Id, so one stored elsewhere
            // fails too.
            var hasSameParent = lookupKeyDefinition.Id <= 0
                ? requestParent.Id == lookupKeyDefinition.Parent.Id
                : existingDefinitions.Any(i => i.Id == lookupKeyDefinition.Id && i.Parent.Id == lookupKeyDefinition.Parent.Id);

            if (!hasSameParent)
            {
                AddValidationFailure(ctx, "Parent", string.Format(RepositoryRsrc.LOOKUP_KEY_DEF_PARENT_CHANGED, lookupKeyDefinition.LookupValue));
            }

            return hasSameParent;

        }

        private ICriteria CreateCriteria(HibernateRepository hibernateRepository, string lookupId, LookupKeyDefinition parentDefinition)
        {
            var criteria = hibernateRepository.CreateCriteria<LookupKeyDefinition>();
            
            // Limits the query to definitions of the given lookup whose Parent matches, the
            // sibling set the uniqueness check compares against.
            criteria.Add
                (Restrictions.And
                    (Restrictions.Eq("LookupId", lookupId)
                    , Restrictions.Eq("Parent", parentDefinition)
                    )
                );
            
            return criteria;
        }

        private static void AddValidationFailure(ValidationContext<LookupKeyDefinitionFlatAddUpdateCommand> ctx, string propertyName, string errorMessage) 
        {
            ctx.AddFailure(new ValidationFailure { PropertyName = propertyName, ErrorMessage = errorMessage });
        }

    }
}
