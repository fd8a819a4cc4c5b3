/*
 * Moves through records and between parent and child levels, and reports a record count.
 */
namespace Pelrobex.Data.Transform;

public interface IHierarchichalDataIterator
{
    int RecordCount { get; }
    void MoveNextRecord();
    void MoveChild(string transactionId);
    void MoveParent();
}
