/// <summary>
/// Sales order line kinds, numbered 1 to 4, from standard through comment.
/// </summary>
internal enum SOPOrderLineType
{
    OrderLineTypeStandard = 1,
    OrderLineTypeFreeText = 2,
    OrderLineTypeAddCharge = 3,
    OrderLineTypeComment = 4
}
