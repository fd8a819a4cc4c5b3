/*
 * Outcome of a path check: a success flag and the exception as a string, not as an Exception
 * object.
 */
using System;

namespace Pelrobex.JobDefinition.Model.PathValidator
{
    public class ValidationResult
    {
        public bool IsSuccess
        {
            get;
            set;
        }

        public string Exception
        {
            get;
            set;
        }
    }
}
