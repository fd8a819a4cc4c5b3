using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Chilkat;
using Pelrobex.Resources;

namespace Pelrobex.Utils.Mail
{
    /// <summary>
    /// A collection of attachments.
    /// </summary>
    public class Attachments : ICollection<Attachment>
    {
        /// <summary>
        /// The CID identifier of embedded email content. This format conforms to the MIME standard.
        /// </summary>
        public const string MIME_IDENTIFIER_PFX = "cid:";

        /// <summary>
        /// This collection keeps no state of its own. Every member reads or changes the wrapped
        /// message, so results reflect the message at the time of the call.
        /// </summary>
        private readonly Chilkat.Email _mail;

        public Attachments(Chilkat.Email mail)
        {
            _mail = mail; 
        }



        #region ICollection<Attachment> Members

        /// <summary>
        /// Gets the attachment at the given index location.
        /// </summary>
        public Attachment this[int id]
        {
            get 
            {
                if (id >= Count)
                {
                    throw new ArgumentOutOfRangeException("id");
                }
                // A new Attachment is built on each access, so changing the returned object does
                // not change the message.
                return new Attachment {Name = _mail.GetAttachmentFilename(id), Data = _mail.GetAttachmentData(id)}; 
            }
        }

        /// <summary>
        /// Returns the first attachment whose name matches exactly, including case. Throws
        /// ArgumentException when there is none, whereas Contains returns false.
        /// </summary>
        public Attachment this[string fileName]
        {
            get 
            {
                foreach(Attachment attach in this)
                {
                    if(attach.Name == fileName)
                    {
                        return attach;
                    }
                }
                throw new ArgumentException(string.Format(UtilsRsrc.ATTACHMENTS_INVALID_FILE, fileName));
            }
        }

        /// <summary>
        /// Adds an item of embedded content as an attachment.
        /// </summary>
        /// <param name="item">The item to add.</param>
        /// <returns>A string to reference the content in the email body.</returns>
        public string AddEmbeddedContent(Attachment item)
        {
            // Prefixes the content id returned for the related part with "cid:" so it can be used
            // directly as an src value, e.g. id "abc" gives "cid:abc".
            return MIME_IDENTIFIER_PFX + _mail.AddRelatedData(item.Name, item.Data);
        }

        /// <summary>
        /// Adds an attachment to an email.
        /// </summary>
        /// <param name="item"></param>
        public void Add(Attachment item)
        {
            _mail.AddDataAttachment(item.Name, item.Data);
        }

        /// <summary>
        /// Removes all attachments from the email email.
        /// </summary>
        public void Clear()
        {
            _mail.DropAttachments();
        }

        /// <summary>
        /// Determins if the given attachment same as the atachment in anny location in the list of attachments.
        /// </summary>
        /// <param name="item">The attachment to serach for.</param>
        /// <returns>True if the same attachment was in the list of attachments.</returns>
        public bool Contains(Attachment item)
        {
            // Attachments match by file name only; the data is not compared.
            for(var loop = 0; loop < _mail.NumAttachments; loop++)
            {
                if(_mail.GetAttachmentFilename(loop) == item.Name)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Copies an array of attachments to the list of email attachments.
        /// </summary>
        /// <param name="array">The array of attachments.</param>
        /// <param name="arrayIndex">The destination start location.</param>
        public void CopyTo(Attachment[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }
            if (array.GetLowerBound(0) != 0)
            {
                throw new ArgumentOutOfRangeException("array");
            }
            // For example, Count 3, array length 5 and arrayIndex 3 leaves room for 2, so this
            // throws.
            if (this.Count > (array.Length - arrayIndex))
            {
                throw new ArgumentException(UtilsRsrc.ATTACHMENTS_COPY_TO_ARRAY_TOO_SMALL);
            }
            for (int loop = 0; loop < Count; loop++)
            {
                array[loop + arrayIndex] = this[loop];
            }
        }

        /// <summary>
        /// Gets the number of attachments in the list of attachments.
        /// </summary>
        public int Count
        {
            get { return _mail.NumAttachments; }
        }

        /// <summary>
        /// Always returns false. 
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes the specified attachment from the email
        /// </summary>
        /// <param name="item">The item to remove.</param>
        /// <returns></returns>
        public bool Remove(Attachment item)
        {
            // Only the first attachment with a matching name is dropped; others with the same name
            // remain.
            for (var loop = 0; loop < _mail.NumAttachments; loop++)
            {
                if (_mail.GetAttachmentFilename(loop) == item.Name)
                {
                    _mail.DropSingleAttachment(loop);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get an enumerator.
        /// </summary>
        public IEnumerator<Attachment> GetEnumerator()
        {
            return new AttachmentEnumerator(_mail);
        }

        /// <summary>
        /// Gets an enumerator value.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Nested Classes

        /// <summary>
        /// This class an attachment enumerator class.
        /// </summary>
        private class AttachmentEnumerator : IEnumerator<Attachment>
        {
            private readonly Chilkat.Email _mail;
            private int index;

            public AttachmentEnumerator(Chilkat.Email mail)
            {
                _mail = mail;
                // Starts before the first item, so Current is valid only after MoveNext has
                // returned true.
                this.index = -1;
            }

            #region IEnumerator<Attachment> Members

            public void Reset()
            {
                this.index = -1;
            }

            public bool MoveNext()
            {
                this.index++;
                // The count is read again on each step, so attachments added or dropped during
                // enumeration change what is visited.
                return this.index < _mail.NumAttachments;
            }

            public Attachment Current
            {
                get { 
                    return new Attachment {Name = _mail.GetAttachmentFilename(index), Data = _mail.GetAttachmentData(index)}; 
                }
            }

            #endregion

            #region IEnumerator Members

            object IEnumerator.Current
            {
                get { return this.Current; }
            }

            #endregion

            #region IDisposable Members

            public void Dispose()
            {
            }

            #endregion
        }

        #endregion
    }
}
