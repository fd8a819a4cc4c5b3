/// <summary>
/// Numbered sales order line kinds: standard, free text, additional charge and comment.
/// </summary>
enum SOPOrderLineType
{
    OrderLineTypeStandard = 1,
    OrderLineTypeFreeText = 2,
    OrderLineTypeAddCharge = 3,
    OrderLineTypeComment = 4
}
