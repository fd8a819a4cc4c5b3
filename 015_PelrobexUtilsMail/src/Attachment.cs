/*
 * Wraps a Chilkat.Email's attachment list as an ICollection<Attachment>. Attachments keeps no list
 * of its own: every count, add, remove and lookup goes straight to the wrapped message. Each
 * indexer or enumerator access builds a new Attachment by copying the content ID, filename and
 * bytes at that index. Contains, Remove and the string indexer match by filename only, and the
 * first match wins. AddEmbeddedContent adds the data as a related item rather than an attachment
 * and returns a cid: reference for use in HTML.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Chilkat;
using Pelrobex.Utils.Mail.Resources;

namespace Pelrobex.Utils.Mail
{
    public class Attachment
    {
        public Attachment()
        {
        }

        /// <summary>
        /// Filled only when an attachment is read back from the message; Add and AddEmbeddedContent
        /// use only Name and Data.
        /// </summary>
        public string ContentID { get; internal set; }
        public string Name { get; set; }
        public byte[] Data { get; set; }
        public Stream DataStream
        {
            // Each get wraps the current Data array in a new MemoryStream, so every read starts at
            // position zero.
            get { return new MemoryStream(Data); }
            // Reads the whole stream into Data through the ReadAllBytes extension.
            set { Data = value.ReadAllBytes(); }
        }

    }

    public class Attachments : ICollection<Attachment>
    {
        public const string MIME_IDENTIFIER_PFX = "cid:";
        private readonly Chilkat.Email _mail;

        public Attachments(Chilkat.Email mail)
        {
            _mail = mail;
        }

        public Attachment this[int id]
        {
            get
            {
                // Only the upper bound is checked here; for example, with 3 attachments an id of 3
                // throws.
                if (id >= Count)
                    throw new ArgumentOutOfRangeException(nameof(id));
                return new Attachment() { ContentID = _mail.GetAttachmentContentID(id), Name = _mail.GetAttachmentFilename(id), Data = _mail.GetAttachmentData(id) };
            }
        }

        public Attachment this[string fileName]
        {
            get
            {
                foreach (var item in this)
                {
                    if (item.Name == fileName)
                        return item;
                }
                // Thrown when no attachment has exactly this filename, compared case-sensitively.
                throw new ArgumentException(string.Format(UtilsRsrc.ATTACHMENTS_INVALID_FILE, fileName));
            }
        }

        public string AddEmbeddedContent(Attachment item)
        {
            // Prefixes the id returned by AddRelatedData with cid:, so the result can go straight
            // into an img src. Email.EmbedMime relies on this prefix to skip images that are
            // already embedded.
            return MIME_IDENTIFIER_PFX + _mail.AddRelatedData(item.Name,item.Data);
        }

        public void Add(Attachment item)
        {
            _mail.AddDataAttachment(item.Name, item.Data);
        }

        public void Clear()
        {
            _mail.DropAttachments();
        }

        public bool Contains(Attachment item)
        {
            for (int i = 0; i < _mail.NumAttachments; i++)
                if (_mail.GetAttachmentFilename(i) == item.Name)
                    return true;
            return false;
        }

        public void CopyTo(Attachment[] array, int arrayIndex)
        {
            if (array == null)
                throw new ArgumentNullException(nameof(array));
            if (array.GetLowerBound(0) != 0)
                throw new ArgumentOutOfRangeException(nameof(array));
            // For example, 3 attachments copied at arrayIndex 2 need an array of at least 5
            // elements.
            if (arrayIndex + Count > array.Length)
                throw new ArgumentException(UtilsRsrc.ATTACHMENTS_COPY_TO_ARRAY_TOO_SMALL);
            for (int i = 0; i < Count; i++)
                array[i + arrayIndex] = this[i];
        }

        public int Count
        {
            get { return _mail.NumAttachments; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(Attachment item)
        {
            for (int i = 0; i < _mail.NumAttachments; i++)
                if (_mail.GetAttachmentFilename(i) == item.Name)
                {
                    // Only the first attachment with a matching name is dropped; later duplicates
                    // stay.
                    _mail.DropSingleAttachment(i);
                    return true;
                }
            return false;
        }

        public IEnumerator<Attachment> GetEnumerator()
        {
            return new AttachmentEnumerator(_mail);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Reads the message live. MoveNext re-checks NumAttachments on each step, and Current
        /// builds a new Attachment on every read, so two reads of Current return two separate
        /// objects.
        /// </summary>
        private class AttachmentEnumerator : IEnumerator<Attachment>
        {
            private readonly Chilkat.Email _mail;
            private int index;

            public AttachmentEnumerator(Chilkat.Email mail)
            {
                _mail = mail;
                // Starts before the first item, so MoveNext must be called before Current.
                index = -1;
            }
            public void Reset()
            {
                index = -1;
            }

            public bool MoveNext()
            {
                index++;
                return index < _mail.NumAttachments;
            }

            public Attachment Current
            {
                get { return new Attachment() { ContentID = _mail.GetAttachmentContentID(index), Name = _mail.GetAttachmentFilename(index), Data = _mail.GetAttachmentData(index) }; }
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public void Dispose()
            {
            }
        }
    }
}
