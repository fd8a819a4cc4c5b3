/*
 * Bit flags for transposing transform, record and field options, each with an overwrite variant.
 * TransposeCopyAll combines the first six flags, 1+2+4+8+16+32 = 63, and leaves out the two
 * create-missing flags.
 */
using System;

namespace Pelrobex.JobDefinition
{
    [Flags]
    public enum TranspositionOptions
    {
        TransformOptions = 1,
        OverwriteOptions = 2,
        RecordAttributes = 4,
        OverwriteRecord = 8,
        FieldAttributes = 16,
        OverwriteField = 32,
        CreateMissingRecords = 64,
        CreateMissingFields = 128,
        TransposeCopyAll = TransformOptions | OverwriteOptions | RecordAttributes |
            OverwriteRecord | FieldAttributes | OverwriteField


    }
}
