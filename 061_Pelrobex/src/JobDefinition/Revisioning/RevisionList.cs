/*
 * List of record revisions that sorts itself by RevisionType each time it is enumerated, so
 * callers always iterate in enum order. The other IList members pass straight through to an inner
 * List. The destructive-revision properties first fold each delete-and-add field pair into a hash
 * change through RevisionPropagator.LowerRevisions, so a field swap is not reported as
 * destructive.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Pelrobex.JobDefinition.Revisioning;

[System.Serializable]
public class RevisionList : IList<RecordRevision>
{
    private readonly List<RecordRevision> _list;

    #region Constructors
    public RevisionList()
    {
        _list=new List<RecordRevision>();
    }
    public RevisionList(IEnumerable<RecordRevision> revisions)
    {
        _list = revisions.ToList();
    }
    #endregion
    #region Properies
    
    /// <summary>
    /// Example: a DeleteField with FieldHash H plus a NewField with NewFieldHash H lowers to one
    /// ChangeFieldHash, so this returns false; a lone DeleteField returns true.
    /// </summary>
    public bool HasDestructiveRevisions
    {
        get
        {
            return RevisionPropagator.LowerRevisions(this).Any(rev=>rev.RevisionType==RevisionType.DeleteField || rev.RevisionType==RevisionType.DeleteRecord);
        }
    }
    public RevisionList DestructiveRevisions
    {
        get
        {
            return new RevisionList(RevisionPropagator.LowerRevisions(this)
                .Where(rev => rev.RevisionType == RevisionType.DeleteField || rev.RevisionType==RevisionType.DeleteRecord));
        }
    }

    #endregion
    #region IList
    public int IndexOf(RecordRevision item)
    {
        return _list.IndexOf(item);
    }

    public void Insert(int index, RecordRevision item)
    {
        _list.Insert(index, item);
    }

    public void RemoveAt(int index)
    {
        _list.RemoveAt(index);
    }

    public RecordRevision this[int index]
    {
        get
        {
            return _list[index];
        }
        set
        {
            _list[index] = value;
        }
    }

    public void Add(RecordRevision item)
    {
        _list.Add(item);
    }

    public void Clear()
    {
        _list.Clear();
    }

    public bool Contains(RecordRevision item)
    {
        return _list.Contains(item);
    }

    public void CopyTo(RecordRevision[] array, int arrayIndex)
    {
        _list.CopyTo(array, arrayIndex);
    }

    public int Count
    {
        get { return _list.Count; }
    }

    public bool IsReadOnly
    {
        get { return false; }
    }

    public bool Remove(RecordRevision item)
    {
        return _list.Remove(item);
    }

    /// <summary>
    /// The sort happens in place, so an index read before enumerating can point at a different item
    /// afterwards.
    /// </summary>
    public IEnumerator<RecordRevision> GetEnumerator()
    {
        Sort();
        return _list.GetEnumerator();
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        Sort();
        return _list.GetEnumerator();
    }

    /// <summary>
    /// List.Sort is not stable, so revisions of the same type may change their order relative to
    /// each other.
    /// </summary>
    public void Sort()
    {
        //The list of revisions must be sorted with order of type

        _list.Sort((r1, r2) => r1.RevisionType.CompareTo(r2.RevisionType));
    }
    #endregion

    public void AddRange(IEnumerable<RecordRevision> collection)
    {
        foreach (RecordRevision item in collection)
        {
            Add(item);
        }
    }
}
