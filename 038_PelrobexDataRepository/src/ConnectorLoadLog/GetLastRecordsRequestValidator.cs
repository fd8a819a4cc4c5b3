/*
 * Validates GetLastRecordsRequest: NumberOfRecords must be from 1 to 500, and Assembly must be
 * null or empty.
 */
using FluentValidation;
using Pelrobex.Data.Model.Counters;
using System;

namespace Pelrobex.Data.Repository.ConnectorLoadLog {
    public class GetLastRecordsRequestValidator :AbstractValidator<GetLastRecordsRequest>
    {
        public const int  MAX_NUMBER_OF_RECORDS = 500;
        public GetLastRecordsRequestValidator() {
            // Stop ends each rule at its first failure, so NumberOfRecords 0 reports only the
            // greater-than-0 message.
            RuleLevelCascadeMode = CascadeMode.Stop;

            RuleFor(x => x.NumberOfRecords).GreaterThan(0).WithMessage("NumberOfRecords must be greater than 0")
                .LessThanOrEqualTo(MAX_NUMBER_OF_RECORDS).WithMessage($"NumberOfRecords must be {MAX_NUMBER_OF_RECORDS} or less");

            RuleFor(x => x.Assembly).Must((x) => { return String.IsNullOrEmpty(x); }).WithMessage("Assembly filtering is not implemented");
        }
    }
}
