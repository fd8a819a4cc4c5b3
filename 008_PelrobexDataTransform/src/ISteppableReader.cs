/*
 * Reader that returns an entry value list and steps to a source by record id.
 */
namespace Pelrobex.Data.Transform;

using System.Collections.Generic;

public interface ISteppableReader
{
    List<string> GetEntryValueList();

    void MoveNextSource(string recordId);
}
