/*
 * Saves an FTP server DTO. A non-empty FTPId that finds a stored server updates that server in
 * place; otherwise a new server is built and inserted. Either way, the saved entity is mapped back
 * to a DTO with its secrets decrypted before it returns to the caller.
 */
using FluentValidation;
using MediatR;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.Ftp
{
    public class AddUpdateHandler : IRequestHandler<AddUpdateCommand, Model.Ftp.FtpDto>
    {
        private readonly HibernateRepository _repository;

        public AddUpdateHandler(HibernateRepository repository)
        {
            _repository = repository;
        }

        public async Task<Model.Ftp.FtpDto> Handle(AddUpdateCommand request, CancellationToken cancellationToken)
        {
            FTPServer ftpServer = null;
            if (!string.IsNullOrEmpty(request.FtpDto.FTPId))
            {
                ftpServer = await _repository.Retrieve<FTPServer>(request.FtpDto.FTPId);
            }

            if (ftpServer == null)
            {
                return await CreateFtpServer(request.FtpDto);
            }
            return await UpdateFtpServer(ftpServer, request.FtpDto);
        }

        private async Task<Model.Ftp.FtpDto> UpdateFtpServer(FTPServer ftpServerDb, Model.Ftp.FtpDto ftpServerDto)
        {
            // The loaded server is refreshed before the DTO is copied onto it, so the overwrite
            // applies to its reloaded state.
            await _repository.RefreshObject(ftpServerDb);
            // The mapper overwrites every mapped field and re-encrypts the secrets. It returns the
            // same instance it was given, so Update persists the loaded entity.
            var ftpServer = FtpServerMapper.Build(ftpServerDto, ftpServerDb);
            await _repository.Update(ftpServer);
            return FtpServerMapper.Build(ftpServer);
        }

        private async Task<Model.Ftp.FtpDto> CreateFtpServer(Model.Ftp.FtpDto ftpServerDto)
        {
            var ftpServer = FtpServerMapper.Build(ftpServerDto);
            await _repository.Insert(ftpServer);
            return FtpServerMapper.Build(ftpServer);
        }


    }
}
