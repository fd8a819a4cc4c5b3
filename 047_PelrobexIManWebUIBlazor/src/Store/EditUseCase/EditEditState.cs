/*
 * Keeps an in-memory lookup store: a tree of key definitions linked through Parent, and a list of
 * key records that each point at one definition. Both are held in static fields, so every instance
 * shares them and changes last for the life of the process. SearchForNextKeys walks the definition
 * tree down from a given parent. GetKeys picks records by the precedence implied by the context
 * length. UpdateKeys uses GetKeys to find a tier, deletes the records the batch leaves out, then
 * updates or appends the rest. Definition changes all go through UpdateDefinition, which edits a
 * stored match by Id or appends the definition with a new Id.
 */
using Pelrobex.Data.Model.Lookups;

namespace Pelrobex.IManWebUI.Blazor.Store.EditUseCase;

/// <summary>
/// Has no instance state of its own; every method reads or writes the static fields, so two
/// instances see and change the same data.
/// </summary>
public class EditEditState
{
    /// <summary>
    /// Root of the definition tree, with Parent null; SearchForNextKeys starts here when the
    /// request names no parent.
    /// </summary>
    private static LookupKeyDefinitionDto Entry = new LookupKeyDefinitionDto()
    {
        Id = 1, Description = "Entry", IsLookupValue = false, LookupKeyType = LookupKeyType.FixedLookup,
        Precedence = 1, Parent = null
    };

    /// <summary>
    /// Value1 and Value2 are the only seeded definitions with IsLookupValue true, so they are what
    /// GetDefinitions returns, and each one heads its own chain.
    /// </summary>
    private static LookupKeyDefinitionDto Value1 = new LookupKeyDefinitionDto()
    {
        Id = 2, Description = "Value1", IsLookupValue = true, LookupKeyType = LookupKeyType.FixedLookup,
        Precedence = 1, Parent = Entry
    };

    private static LookupKeyDefinitionDto Value2 = new LookupKeyDefinitionDto()
    {
        Id = 3, Description = "Value2", IsLookupValue = true, LookupKeyType = LookupKeyType.FixedLookup,
        Precedence = 2, Parent = Entry
    };

    /// <summary>
    /// First chain under Value1: 4 → 5 → 6 → 7, with each node the only child of the one before and
    /// Precedence rising from 2 to 5.
    /// </summary>
    private static LookupKeyDefinitionDto FixedLookupKeyDefinition = new LookupKeyDefinitionDto()
    {
        Id = 4, Description = "Fixed Lookup", IsLookupValue = false, LookupKeyType = LookupKeyType.FixedLookup,
        Precedence = 2, Parent = Value1
    };

    private static LookupKeyDefinitionDto EditRangeLookupKeyDefinition = new LookupKeyDefinitionDto()
    {
        Id = 5, Description = "Edit Range Lookup", IsLookupValue = false,
        LookupKeyType = LookupKeyType.EditLookupRange, Precedence = 3, Parent = FixedLookupKeyDefinition
    };

    private static LookupKeyDefinitionDto Edit2RangeLookupKeyDefinition = new LookupKeyDefinitionDto()
    {
        Id = 6, Description = "Edit2 Range Lookup", IsLookupValue = false,
        LookupKeyType = LookupKeyType.Edit2LookupRange, Precedence = 4, Parent = EditRangeLookupKeyDefinition
    };

    private static LookupKeyDefinitionDto MultiValueLookupKeyDefinition = new LookupKeyDefinitionDto()
    {
        Id = 7, Description = "Multi-Value Lookup", IsLookupValue = false,
        LookupKeyType = LookupKeyType.MultiValueLookup, Precedence = 5, Parent = Edit2RangeLookupKeyDefinition
    };

    /// <summary>
    /// Second chain under Value2: 8 → 9 → 10, with Precedence 2 to 4 and no multi-value level.
    /// </summary>
    private static LookupKeyDefinitionDto FixedLookupKeyDefinition2 = new LookupKeyDefinitionDto()
    {
        Id = 8, Description = "Fixed Lookup 2", IsLookupValue = false, LookupKeyType = LookupKeyType.FixedLookup,
        Precedence = 2, Parent = Value2
    };

    private static LookupKeyDefinitionDto EditRangeLookupKeyDefinition2 = new LookupKeyDefinitionDto()
    {
        Id = 9, Description = "Edit Range Lookup 2", IsLookupValue = false,
        LookupKeyType = LookupKeyType.EditLookupRange, Precedence = 3, Parent = FixedLookupKeyDefinition2
    };

    private static LookupKeyDefinitionDto Edit2RangeLookupKeyDefinition2 = new LookupKeyDefinitionDto()
    {
        Id = 10, Description = "Edit2 Range Lookup 2", IsLookupValue = false,
        LookupKeyType = LookupKeyType.Edit2LookupRange, Precedence = 4, Parent = EditRangeLookupKeyDefinition2
    };


    /// <summary>
    /// Every definition, searched by SearchForNextKeys and UpdateDefinition and appended to by
    /// UpdateDefinition; nothing in this class removes from it.
    /// </summary>
    private static List<LookupKeyDefinitionDto> Definitions = new List<LookupKeyDefinitionDto>()
    {
        Entry,
        Value1,
        Value2,
        FixedLookupKeyDefinition,
        EditRangeLookupKeyDefinition,
        Edit2RangeLookupKeyDefinition,
        MultiValueLookupKeyDefinition,
        FixedLookupKeyDefinition2,
        EditRangeLookupKeyDefinition2,
        Edit2RangeLookupKeyDefinition2
    };

    /// <summary>
    /// Seed records; a record's tier in GetKeys is the Precedence of its LookupKeyDefinition, so
    /// record 1 (Fixed Lookup 2) is tier 2 and record 5 (Multi-Value Lookup) is tier 5. Records 7
    /// and 8 hold the same keys and definition under different Ids.
    /// </summary>
    private static List<LookupKeyDto> LookupRecords = new List<LookupKeyDto>
    {
        new LookupKeyDto()
        {
            // In every seed record only the Key1 and Key2 columns carry values; Key3 to Key6 are
            // null.
            Id = 1, Key1Min = "A100", Key1Max = null, Key1MultiKey = true, Key2Min = null, Key2Max = null,
            Key2MultiKey = null, Key3Min = null, Key3Max = null, Key3MultiKey = null, Key4Min = null, Key4Max = null,
            Key4MultiKey = null, Key5Min = null, Key5Max = null, Key5MultiKey = null, Key6Min = null, Key6Max = null,
            Key6MultiKey = null,
            LookupKeyDefinition = FixedLookupKeyDefinition2
        },
        new LookupKeyDto()
        {
            Id = 2, Key1Min = "A1001", Key1Max = null, Key1MultiKey = true, Key2Min = null, Key2Max = null,
            Key2MultiKey = null, Key3Min = null, Key3Max = null, Key3MultiKey = null, Key4Min = null, Key4Max = null,
            Key4MultiKey = null, Key5Min = null, Key5Max = null, Key5MultiKey = null, Key6Min = null, Key6Max = null,
            Key6MultiKey = null,
            LookupKeyDefinition = EditRangeLookupKeyDefinition2
        },
        new LookupKeyDto()
        {
            Id = 3, Key1Min = "A2005", Key1Max = null, Key1MultiKey = false, Key2Min = "A2007", Key2Max = null,
            Key2MultiKey = null, Key3Min = null, Key3Max = null, Key3MultiKey = null, Key4Min = null, Key4Max = null,
            Key4MultiKey = null, Key5Min = null, Key5Max = null, Key5MultiKey = null, Key6Min = null, Key6Max = null,
            Key6MultiKey = null,
            LookupKeyDefinition = EditRangeLookupKeyDefinition2
        },
        new LookupKeyDto()
        {
            Id = 4, Key1Min = "C1007", Key1Max = "C1010", Key1MultiKey = false, Key2Min = "Edit", Key2Max = "Edit 2",
            Key2MultiKey = false, Key3Min = null, Key3Max = null, Key3MultiKey = null, Key4Min = null, Key4Max = null,
            Key4MultiKey = null, Key5Min = null, Key5Max = null, Key5MultiKey = null, Key6Min = null, Key6Max = null,
            Key6MultiKey = null,
            LookupKeyDefinition = Edit2RangeLookupKeyDefinition2
        },
        new LookupKeyDto()
        {
            Id = 5, Key1Min = "A300", Key1Max = null, Key1MultiKey = true, Key2Min = null, Key2Max = null,
            Key2MultiKey = null, Key3Min = null, Key3Max = null, Key3MultiKey = null, Key4Min = null, Key4Max = null,
            Key4MultiKey = null, Key5Min = null, Key5Max = null, Key5MultiKey = null, Key6Min = null, Key6Max = null,
            Key6MultiKey = null,
            LookupKeyDefinition = MultiValueLookupKeyDefinition
        },
        new LookupKeyDto()
        {
            Id = 6, Key1Min = "A7000", Key1Max = null, Key1MultiKey = true, Key2Min = null, Key2Max = null,
            Key2MultiKey = null, Key3Min = null, Key3Max = null, Key3MultiKey = null, Key4Min = null, Key4Max = null,
            Key4MultiKey = null, Key5Min = null, Key5Max = null, Key5MultiKey = null, Key6Min = null, Key6Max = null,
            Key6MultiKey = null,
            LookupKeyDefinition = FixedLookupKeyDefinition
        },
        new LookupKeyDto()
        {
            Id = 7, Key1Min = "A7000", Key1Max = "A7001", Key1MultiKey = false, Key2Min = null, Key2Max = null,
            Key2MultiKey = null, Key3Min = null, Key3Max = null, Key3MultiKey = null, Key4Min = null, Key4Max = null,
            Key4MultiKey = null, Key5Min = null, Key5Max = null, Key5MultiKey = null, Key6Min = null, Key6Max = null,
            Key6MultiKey = null,
            LookupKeyDefinition = EditRangeLookupKeyDefinition
        },
        new LookupKeyDto()
        {
            Id = 8, Key1Min = "A7000", Key1Max = "A7001", Key1MultiKey = false, Key2Min = null, Key2Max = null,
            Key2MultiKey = null, Key3Min = null, Key3Max = null, Key3MultiKey = null, Key4Min = null, Key4Max = null,
            Key4MultiKey = null, Key5Min = null, Key5Max = null, Key5MultiKey = null, Key6Min = null, Key6Max = null,
            Key6MultiKey = null,
            LookupKeyDefinition = EditRangeLookupKeyDefinition
        },
        new LookupKeyDto()
        {
            Id = 9, Key1Min = "A7000", Key1Max = null, Key1MultiKey = false, Key2Min = "Edit1", Key2Max = "Edit2",
            Key2MultiKey = false, Key3Min = null, Key3Max = null, Key3MultiKey = null, Key4Min = null, Key4Max = null,
            Key4MultiKey = null, Key5Min = null, Key5Max = null, Key5MultiKey = null, Key6Min = null, Key6Max = null,
            Key6MultiKey = null,
            LookupKeyDefinition = Edit2RangeLookupKeyDefinition
        },
        new LookupKeyDto()
        {
            Id = 10, Key1Min = "Apple Bottle Top", Key1Max = null, Key1MultiKey = false, Key2Min = null, Key2Max = null,
            Key2MultiKey = null, Key3Min = null, Key3Max = null, Key3MultiKey = null, Key4Min = null, Key4Max = null,
            Key4MultiKey = null, Key5Min = null, Key5Max = null, Key5MultiKey = null, Key6Min = null, Key6Max = null,
            Key6MultiKey = null,
            LookupKeyDefinition = Edit2RangeLookupKeyDefinition
        },
        new LookupKeyDto()
        {
            Id = 11, Key1Min = "Dummy String", Key1Max = "Dummy String2", Key1MultiKey = true, Key2Min = null,
            Key2Max = null, Key2MultiKey = null, Key3Min = null, Key3Max = null, Key3MultiKey = null, Key4Min = null,
            Key4Max = null, Key4MultiKey = null, Key5Min = null, Key5Max = null, Key5MultiKey = null, Key6Min = null,
            Key6Max = null, Key6MultiKey = null,
            LookupKeyDefinition = FixedLookupKeyDefinition
        }
    };


    /// <summary>
    /// Filters the shared list on each call, so a definition later stored with IsLookupValue true
    /// is returned too; the list is new, but its items are the stored objects.
    /// </summary>
    public async Task<List<LookupKeyDefinitionDto>> GetDefinitions()
    {
        return await Task.FromResult(Definitions.Where(x => x.IsLookupValue).ToList());
    }

    /// <summary>
    /// Only the context's Length is read, never its contents. Traced on the seed data: length 2
    /// gives records 1, 6 and 11; length 3 gives 2, 3, 7 and 8; length 4 gives 4, 9 and 10; length
    /// 5 gives 5; length 6 or more gives none, as no definition has Precedence 6.
    /// </summary>
    public static async Task<List<LookupKeyDto>> GetKeys(int lookupId, string[] lookupKeyContext)
    {
        // At most one filter runs, so a context of length n keeps only records whose definition
        // has precedence n (6 for longer contexts). An empty context skips every filter and
        // returns all records. A null context throws on Length. Records with no definition must
        // not be present once any filter runs, since the null-forgiving access would throw.
        return await Task.FromResult(LookupRecords
            .If(lookupKeyContext.Length == 1, x => x.Where(y => y.LookupKeyDefinition!.Precedence == 1))
            .If(lookupKeyContext.Length == 2, x => x.Where(y => y.LookupKeyDefinition!.Precedence == 2))
            .If(lookupKeyContext.Length == 3, x => x.Where(y => y.LookupKeyDefinition!.Precedence == 3))
            .If(lookupKeyContext.Length == 4, x => x.Where(y => y.LookupKeyDefinition!.Precedence == 4))
            .If(lookupKeyContext.Length == 5, x => x.Where(y => y.LookupKeyDefinition!.Precedence == 5))
            .If(lookupKeyContext.Length > 5, x => x.Where(y => y.LookupKeyDefinition!.Precedence == 6))
            .ToList());
    }

    /// <summary>
    /// Returns the choices below a parent when it has several children, and otherwise the chain of
    /// single descendants down to a leaf.
    /// </summary>
    public async Task<GetNextKeysResult> SearchForNextKeys(GetNextKeyRequest request)
    {
        // Nothing is awaited that can pause, so the whole method runs synchronously.
        await Task.CompletedTask;

        // Copies the list only; the items are still the shared definition objects.
        List<LookupKeyDefinitionDto> definitions = new List<LookupKeyDefinitionDto>(Definitions);

        // With no parent given the search starts at Entry, which yields Value1 and Value2 as
        // choices.
        LookupKeyDefinitionDto requestParent = request.ParentDefintion ?? Entry;

        // Children are matched by comparing Parent with ==. The query is deferred and runs again
        // for Count, ToList and FirstOrDefault.
        var filteredList = definitions
            .Where(x => x.Parent == requestParent);

        // Several children are offered as choices without going deeper; IsLookupValueResult is
        // true only on this path. For example, Entry returns [Value1, Value2].
        if (filteredList.Count() > 1) //there are many options
        {
            return new GetNextKeysResult()
                { ParentDefinition = requestParent, IsLookupValueResult = true, LookupKeyDefinitions = filteredList.ToList() };
        }

        List<LookupKeyDefinitionDto> definitionList = new List<LookupKeyDefinitionDto>();

        var firstItem = filteredList.FirstOrDefault();

        // A leaf parent has no children, so the result carries an empty list.
        if (firstItem == null)
        {
            return new GetNextKeysResult()
                { ParentDefinition = requestParent, IsLookupValueResult = false, LookupKeyDefinitions = new List<LookupKeyDefinitionDto>() };
        }

        definitionList.Add(firstItem);

        // Follows the first child at each level until a node has none, so where a level has
        // several children only the first in list order is taken. Parent Value1 yields [4, 5, 6,
        // 7] and Value2 yields [8, 9, 10]. The Parent links must not form a cycle, or the loop
        // never ends.
        do
        {
            requestParent = firstItem;

            if (requestParent.LookupKeyType == LookupKeyType.MultiValueLookup)
            {
                firstItem = definitions.Where(x => x.Parent == requestParent).FirstOrDefault();
            }
            else
            {
                firstItem = definitions.Where(x => x.Parent == requestParent).FirstOrDefault();
            }

            if (firstItem != null)
            {
                definitionList.Add(firstItem);
            }
        } while (firstItem != null);

        // ParentDefinition here is the last node reached, the deepest in the chain (Multi-Value
        // Lookup in the Value1 example). The two earlier returns give the parent the search
        // started from instead.
        return new GetNextKeysResult()
            { ParentDefinition = requestParent, IsLookupValueResult = false, LookupKeyDefinitions = definitionList.ToList() };
    }


    /// <summary>
    /// Makes the tier chosen by the context length match the batch: tier records whose Id is absent
    /// are deleted, records with a matching Id are overwritten, and entries with no match are
    /// appended.
    /// </summary>
    public async Task<List<LookupKeyDto>> UpdateKeys(UpdateLookupKeysRequest updateRequest)
    {
        List<LookupKeyDto> keys = await GetKeys(updateRequest.LookupId, updateRequest.LookupKeyContext);

        // Example: a context of length 3 gives the tier {2, 3, 7, 8}; a batch holding Ids {2, 7}
        // removes records 3 and 8. Deleting runs before appending, so a freed top Id can be given
        // out again. Removing record 11 and then appending one entry gives the new record Id 11.
        foreach (var itemToDelete in keys.Where(x => !updateRequest.LookupKeyBatchEntries.Select(x => x.Id).Contains(x.Id)).ToList())
        {
            var itemToRemove = LookupRecords.Find(x => x.Id == itemToDelete.Id);

            LookupRecords.Remove(itemToRemove);
        }

        List<LookupKeyDto> result = new List<LookupKeyDto>();

        // The batch is projected into new objects, keeping each entry's definition so that an
        // appended key stays in its tier. Because of that, the Id assigned to an appended entry
        // goes to the stored copy, and the request entry keeps the Id it was sent with.
        foreach (var newUpdateItem in updateRequest.LookupKeyBatchEntries.Select(x => new LookupKeyDto
                 {
                     Id = x.Id,
                     Key1Min = x.Key1Min,
                     Key1Max = x.Key1Max,
                     Key1MultiKey = x.Key1MultiKey,
                     Key2Min = x.Key2Min,
                     Key2Max = x.Key2Max,
                     Key2MultiKey = x.Key2MultiKey,
                     Key3Min = x.Key3Min,
                     Key3Max = x.Key3Max,
                     Key3MultiKey = x.Key3MultiKey,
                     Key4Min = x.Key4Min,
                     Key4Max = x.Key4Max,
                     Key4MultiKey = x.Key4MultiKey,
                     Key5Min = x.Key5Min,
                     Key5Max = x.Key5Max,
                     Key5MultiKey = x.Key5MultiKey,
                     Key6Min = x.Key6Min,
                     Key6Max = x.Key6Max,
                     Key6MultiKey = x.Key6MultiKey,
                     LookupKeyDefinition = x.LookupKeyDefinition
                 }))
        {
            // Searches all records, not just the tier, so an entry whose Id belongs to a record in
            // another tier updates that record.
            var result2 = LookupRecords.FirstOrDefault(x => x.Id == newUpdateItem.Id);

            if (result2 != null)
            {
                // Only the key columns are copied; the stored record keeps its own
                // LookupKeyDefinition and Id.
                result2.Key1Min = newUpdateItem.Key1Min;
                result2.Key1Max = newUpdateItem.Key1Max;
                result2.Key1MultiKey = newUpdateItem.Key1MultiKey;
                result2.Key2Min = newUpdateItem.Key2Min;
                result2.Key2Max = newUpdateItem.Key2Max;
                result2.Key2MultiKey = newUpdateItem.Key2MultiKey;
                result2.Key3Min = newUpdateItem.Key3Min;
                result2.Key3Max = newUpdateItem.Key3Max;
                result2.Key3MultiKey = newUpdateItem.Key3MultiKey;
                result2.Key4Min = newUpdateItem.Key4Min;
                result2.Key4Max = newUpdateItem.Key4Max;
                result2.Key4MultiKey = newUpdateItem.Key4MultiKey;
                result2.Key5Min = newUpdateItem.Key5Min;
                result2.Key5Max = newUpdateItem.Key5Max;
                result2.Key5MultiKey = newUpdateItem.Key5MultiKey;
                result2.Key6Min = newUpdateItem.Key6Min;
                result2.Key6Max = newUpdateItem.Key6Max;
                result2.Key6MultiKey = newUpdateItem.Key6MultiKey;
            }
            else
            {
                // The next Id is one past the current maximum. For example, with Ids up to 11 the
                // new record gets 12. With no records left the new record gets 1.
                var id = LookupRecords.Select(x => x.Id).DefaultIfEmpty(0).Max();

                // Each append raises the maximum, so two batch entries sent with the same unknown
                // Id, such as 0, are stored as 12 and then 13 when the highest Id is 11.
                newUpdateItem.Id = id + 1;

                LookupRecords.Add(newUpdateItem);
            }
        }

        // Builds the result from the request entries rather than the stored records, so the copies
        // carry no LookupKeyDefinition. An entry sent with Id 0 comes back with 0 even though it
        // was stored as 12.
        return updateRequest.LookupKeyBatchEntries.Select(x => new LookupKeyDto
        {
            Id = x.Id,
            Key1Min = x.Key1Min,
            Key1Max = x.Key1Max,
            Key1MultiKey = x.Key1MultiKey,
            Key2Min = x.Key2Min,
            Key2Max = x.Key2Max,
            Key2MultiKey = x.Key2MultiKey,
            Key3Min = x.Key3Min,
            Key3Max = x.Key3Max,
            Key3MultiKey = x.Key3MultiKey,
            Key4Min = x.Key4Min,
            Key4Max = x.Key4Max,
            Key4MultiKey = x.Key4MultiKey,
            Key5Min = x.Key5Min,
            Key5Max = x.Key5Max,
            Key5MultiKey = x.Key5MultiKey,
            Key6Min = x.Key6Min,
            Key6Max = x.Key6Max,
            Key6MultiKey = x.Key6MultiKey
        }).ToList();
    }

    /// <summary>
    /// Finds a stored definition by Id and copies the fields into it, or else appends the argument
    /// with a new Id. The argument is returned in both cases, so after an update the caller gets
    /// its own object back and not the stored one.
    /// </summary>
    private static LookupKeyDefinitionDto UpdateDefinition(LookupKeyDefinitionDto arg)
    {
        var result = Definitions.FirstOrDefault(x => x.Id == arg.Id);

        if (result != null)
        {
            // Id is not copied, and the stored object is kept in place, so any Parent link that
            // already points at it still does.
            result.Description = arg.Description;
            result.Title = arg.Title;
            result.IsLookupValue = arg.IsLookupValue;
            result.Name = arg.Name;
            result.Precedence = arg.Precedence;
            result.DataType = arg.DataType;
            result.Parent2Id = arg.Parent2Id;
            result.Parent = arg.Parent;
            result.Parent2 = arg.Parent2;
            result.LookupKeyType = arg.LookupKeyType;
            result.Required = arg.Required;
            result.HideKeys = arg.HideKeys;
            result.Visible = arg.Visible;
        }
        else
        {
            // The next Id is one past the highest: with the ten seed definitions a new one gets
            // 11. Definitions is never emptied, so Max always has a value.
            var id = Definitions.Max(x => x.Id);

            arg.Id = id + 1;

            // The argument object itself is stored, so later changes the caller makes to it show
            // up in the store.
            Definitions.Add(arg);
        }

        return arg;
    }

    /// <summary>
    /// Gathers DeepestChild and all of its ancestors in root-first order, then stores or updates
    /// each one.
    /// </summary>
    public async Task<List<LookupKeyDefinitionDto>> UpdateDefinitions(UpdateNonValueLookupKeyDefinitionsRequest updateRequest)
    {
        var definitions = new List<LookupKeyDefinitionDto> { updateRequest.DeepestChild };

        var newNode = updateRequest.DeepestChild;

        // Insert(0) puts each ancestor in front of its descendants. For a new node under Edit2
        // Range Lookup 2 the list becomes [Entry, Value2, 8, 9, 10, new]. If two nodes are new,
        // the parent gets 11 and the child 12. The Parent links must not form a cycle, or the loop
        // never ends.
        while (newNode.Parent != null)
        {
            newNode = newNode.Parent;

            definitions.Insert(0, newNode);
        }

        // ToList forces every update to run now, in list order.
        return await Task.FromResult(definitions
            .Select(UpdateDefinition)
            .ToList());
    }

    /// <summary>
    /// Applies UpdateDefinition to each given definition in order, without walking up to its
    /// ancestors, so a parent is stored or updated only if it is in the list too.
    /// </summary>
    public async Task<List<LookupKeyDefinitionDto>> UpdateValueDefinitions(UpdateValueLookupKeyDefinitionsRequest updateRequest)
    {
        var definitions = updateRequest.LookupKeyDefinitions.ToList();

        return await Task.FromResult(definitions
            .Select(UpdateDefinition)
            .ToList());
    }
}
