/*
 * Loads, saves and deletes the stored read position of one job and transform hash, sending each
 * request through MediatR and blocking until it completes. The identity is fixed at construction.
 * Each operation checks HasIdentity first and does nothing without it, so callers need no guard of
 * their own.
 */
using Pelrobex.Data.Model.EmailReadState;
using Pelrobex.Data.Repository.EmailReadState;
using Pelrobex.Utils.AsyncUtils;
using MediatR;
using System;

namespace Pelrobex.Utils.Mail
{
    public class ReadPositionStore
    {
        private readonly IMediator _mediator;
        private readonly string _jobId;
        private readonly string _tfmHash;

        /// <summary>
        /// Nothing is checked here; a missing part only turns every later call into a no-op.
        /// </summary>
        public ReadPositionStore(IMediator mediator, string jobId, string tfmHash)
        {
            _mediator = mediator;
            _jobId = jobId;
            _tfmHash = tfmHash;
        }

        /// <summary>
        /// Without a mediator, a job id and a transform hash no position is loaded, saved or deleted.
        /// </summary>
        public bool HasIdentity
        {
            get { return _mediator != null && !string.IsNullOrEmpty(_jobId) && !string.IsNullOrEmpty(_tfmHash); }
        }

        /// <summary>
        /// Null when there is no identity.
        /// </summary>
        public EmailReadStateDto Load()
        {
            if (!HasIdentity)
                return null;
            return AsyncHelpers.RunSync(async () => await _mediator.Send(new GetByIdRequest(_jobId, _tfmHash)));
        }

        public void Save(long lastUid, long uidValidity, string emailServerId, string folder)
        {
            if (!HasIdentity)
                return;
            // Server id and folder are saved with the UIDs so that a later run can tell whether
            // the position still belongs to the same mailbox.
            var position = new EmailReadStateDto()
            {
                JobId = _jobId,
                TfmHash = _tfmHash,
                LastUid = lastUid,
                UidValidity = uidValidity,
                EmailServerId = emailServerId,
                Folder = folder
            };
            AsyncHelpers.RunSync(async () => await _mediator.Send(new AddUpdateCommand(position)));
        }

        public void Delete()
        {
            if (!HasIdentity)
                return;
            AsyncHelpers.RunSync(async () => await _mediator.Send(new DeleteCommand(_jobId, _tfmHash)));
        }
    }
}
