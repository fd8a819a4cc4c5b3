/*
 * MediatR commands and queries for system connectors. Each handler wraps HibernateRepository and
 * converts between entities and DTOs through SystemConnectorMapper. AddUpdateCommand chooses
 * between insert and update by looking up the DTO's SystemId, and DeleteCommand reports whether a
 * row was found to remove. The read side returns all connectors, the connectors of one type
 * optionally narrowed by assembly, or one connector by id. Secrets pass through the mapper, so
 * DTOs carry decrypted values and entities carry encrypted ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MediatR;
using Pelrobex.Resources;
using Pelrobex.Utils.DTO;

namespace Pelrobex.Data.Repository.SystemConnection
{
    [Serializable]
    public class AddUpdateCommand : IRequest<SystemConnectorDTO>, IPersistableRequest
    {
        public AddUpdateCommand(SystemConnectorDTO systemConnectorDto)
        {
            SystemConnectorDTO = systemConnectorDto;
        }

        public SystemConnectorDTO SystemConnectorDTO { get; }
    }

    public class AddUpdateHandler : IRequestHandler<AddUpdateCommand, SystemConnectorDTO>
    {
        private readonly HibernateRepository _repository;

        public AddUpdateHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// An empty or null SystemId skips the lookup and always creates a connector. A SystemId
        /// with no stored row also creates one, inserting a new connector under that id. Example:
        /// SystemId "ERP1" with no row goes to CreateSystemConnectorServer.
        /// </summary>
        public async Task<SystemConnectorDTO> Handle(AddUpdateCommand request, CancellationToken cancellationToken)
        {
            SystemConnector? systemConnectorDb = null;
            if (!string.IsNullOrEmpty(request.SystemConnectorDTO.SystemId))
            {
                systemConnectorDb = await _repository.Retrieve<SystemConnector>(request.SystemConnectorDTO.SystemId);
            }

            return systemConnectorDb == null
                ? await CreateSystemConnectorServer(request.SystemConnectorDTO)
                : await UpdateSystemConnectorServer(systemConnectorDb, request.SystemConnectorDTO);
        }

        private async Task<SystemConnectorDTO> UpdateSystemConnectorServer(SystemConnector systemConnectorDb, SystemConnectorDTO systemConnectorDto)
        {
            // Re-reads the row so the entity holds the current database state before the DTO
            // overwrites its fields, including Version, which the mapping uses for optimistic
            // locking.
            await _repository.RefreshObject(systemConnectorDb);

            // The mapper mutates and returns the same tracked instance, so systemConnector and
            // systemConnectorDb are one object.
            SystemConnector systemConnector = SystemConnectorMapper.Build(systemConnectorDto, systemConnectorDb);
            await _repository.Update(systemConnector);

            // The mapping marks Version as generated, so the DTO mapped back after the write can
            // carry the database's new Version rather than the one that was sent in.
            return SystemConnectorMapper.Build(systemConnector);
        }

        private async Task<SystemConnectorDTO> CreateSystemConnectorServer(SystemConnectorDTO systemConnectorDto)
        {
            SystemConnector systemConnector = SystemConnectorMapper.Build(systemConnectorDto);
            await _repository.Insert(systemConnector);

            return SystemConnectorMapper.Build(systemConnector);
        }
    }

    [Serializable]
    public class DeleteCommand : IRequest<bool>, IPersistableRequest
    {
        public DeleteCommand(string systemConnectorId)
        {
            SystemConnectorId = systemConnectorId;
        }

        public string SystemConnectorId { get; }
    }

    public class DeleteHandler : IRequestHandler<DeleteCommand, bool>
    {
        private readonly HibernateRepository _repository;

        public DeleteHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        /// <summary>
        /// Returns false instead of throwing when no connector has the id, so callers can tell a
        /// missing row from a removed one.
        /// </summary>
        public async Task<bool> Handle(DeleteCommand request, CancellationToken cancellationToken)
        {
            SystemConnector? db = await _repository.Retrieve<SystemConnector>(request.SystemConnectorId);
            if (db == null)
            {
                return false;
            }

            await _repository.Delete(db);
            return true;
        }
    }

    public class GetAllHandler : IRequestHandler<GetAllRequest, IEnumerable<SystemConnectorDTO>>
    {
        private readonly HibernateRepository _repository;

        public GetAllHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<SystemConnectorDTO>> Handle(GetAllRequest request, CancellationToken cancellationToken)
        {
            // Select here is lazy. Entities are mapped and their secrets decrypted only when the
            // caller enumerates the result, and again on every enumeration.
            return (await _repository.RetrieveAll<SystemConnector>()).Select(SystemConnectorMapper.Build);
        }
    }

    [Serializable]
    public class GetAllRequest : IRequest<IEnumerable<SystemConnectorDTO>>
    {
    }

    public class GetByAssemblyHandler : IRequestHandler<GetByAssemblyRequest, IEnumerable<SystemConnectorDTO>>
    {
        private readonly HibernateRepository _repository;

        public GetByAssemblyHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<IEnumerable<SystemConnectorDTO>> Handle(GetByAssemblyRequest request, CancellationToken cancellationToken)
        {
            var result = new List<SystemConnectorDTO>();
            // Builds the query without running it. The optional assembly filter composes onto the
            // same query, and both run once at ToList.
            var connectors = _repository.Query<SystemConnector>().Where(t => t.ConnectorType == request.SysType);

            // A null Assembly means any assembly. An empty string is still a filter and matches
            // only connectors whose CustomAssembly is empty.
            if (request.Assembly != null)
            {
                connectors = connectors.Where(a => a.CustomAssembly == request.Assembly);
            }

            connectors.ToList().ForEach(item => { result.Add(SystemConnectorMapper.Build(item)); });
            // No asynchronous work happens here. Task.FromResult only wraps the list that was
            // already built synchronously.
            return await Task.FromResult(result);
        }
    }

    [Serializable]
    public class GetByAssemblyRequest : IRequest<IEnumerable<SystemConnectorDTO>>
    {
        /// <summary>
        /// Assembly defaults to null, which GetByAssemblyHandler treats as no assembly filter.
        /// </summary>
        public GetByAssemblyRequest(eSystemTypeEnum sysType, string assembly = null)
        {
            SysType = sysType;
            Assembly = assembly;
        }

        public eSystemTypeEnum SysType { get; }
        public string Assembly { get; }
    }

    public class GetByIdHandler : IRequestHandler<GetByIdRequest, SystemConnectorDTO?>
    {
        private readonly HibernateRepository _repository;

        public GetByIdHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<SystemConnectorDTO?> Handle(GetByIdRequest request, CancellationToken cancellationToken)
        {
            return SystemConnectorMapper.Build(await _repository.Retrieve<SystemConnector>(request.SystemConnectorId, true));
        }
    }

    [Serializable]
    public class GetByIdRequest : IRequest<SystemConnectorDTO?>
    {
        public GetByIdRequest(string systemConnectorId)
        {
            SystemConnectorId = systemConnectorId;
        }

        public string SystemConnectorId { get; }
    }
}
