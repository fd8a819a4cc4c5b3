/*
 * Callback that turns a field's name, type and value into a string.
 */
using Pelrobex.Resources;

namespace Pelrobex.Data.Transform;

public delegate string FieldTranslationCallback(string fieldName, IntManFieldTypeEnum fieldType, object fieldValue);
