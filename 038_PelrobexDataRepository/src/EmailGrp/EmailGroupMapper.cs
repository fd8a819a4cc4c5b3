/*
 * Converts between EmailGroup entities and the two email group DTOs. Build with an entity and a
 * repository produces the full EmailGroupDto, resolving the SMTP server through a second lookup.
 * BuildSimple produces a SimpleEmailGroupDto that carries only the server id and needs no
 * repository. The two DTO-to-entity overloads copy every simple field, one into a new entity and
 * one onto an existing entity.
 */
using System.Threading.Tasks;
using Pelrobex.Data.Model.EmailGrp;
using Pelrobex.Data.Model.Smtp;
using Pelrobex.Data.Repository.Smtp;

namespace Pelrobex.Data.Repository.EmailGrp
{
    public static class EmailGroupMapper
    {
        public static async Task<EmailGroupDto> Build(EmailGroup emailGroup, HibernateRepository repository)
        {
            return new EmailGroupDto
            {
                Id = emailGroup.Id,
                Description = emailGroup.Description,
                Server = string.IsNullOrEmpty(emailGroup.MailServerId) ? null : await GetSmtpDto(emailGroup, repository),
                FromAddress = emailGroup.FromAddress,
                ToAddress = emailGroup.ToAddress,
                CCAddress = emailGroup.CCAddress,
                BCCAddress = emailGroup.BCCAddress
            };
        }

        public static SimpleEmailGroupDto BuildSimple(EmailGroup emailGroup)
        {
            return new SimpleEmailGroupDto
            {
                Id = emailGroup.Id,
                Description = emailGroup.Description,
                SmtpServerId = emailGroup.MailServerId,
                FromAddress = emailGroup.FromAddress,
                ToAddress = emailGroup.ToAddress,
                CCAddress = emailGroup.CCAddress,
                BCCAddress = emailGroup.BCCAddress
            };
        }

        /// <summary>
        /// Produces a new entity whose Version is null, which the mapping treats as unsaved.
        /// </summary>
        public static EmailGroup Build(HibernateRepository repository, SimpleEmailGroupDto emailGroup)
        {
            return new EmailGroup
            {
                Id = emailGroup.Id,
                Description = emailGroup.Description,
                MailServerId = emailGroup.SmtpServerId,
                FromAddress = emailGroup.FromAddress,
                ToAddress = emailGroup.ToAddress,
                CCAddress = emailGroup.CCAddress,
                BCCAddress = emailGroup.BCCAddress
            };
        }

        /// <summary>
        /// Copies every field, Id included, onto the given entity and returns that same instance.
        /// </summary>
        public static EmailGroup Build(HibernateRepository repository, SimpleEmailGroupDto emailGroup, EmailGroup emailGroupDb)
        {
            emailGroupDb.Id = emailGroup.Id;
            emailGroupDb.Description = emailGroup.Description;
            emailGroupDb.MailServerId = emailGroup.SmtpServerId;
            emailGroupDb.FromAddress = emailGroup.FromAddress;
            emailGroupDb.ToAddress = emailGroup.ToAddress;
            emailGroupDb.CCAddress = emailGroup.CCAddress;
            emailGroupDb.BCCAddress = emailGroup.BCCAddress;
            return emailGroupDb;
        }

        /// <summary>
        /// Returns null for a null entity, an empty MailServerId or a server the lookup does not
        /// find; otherwise it maps the MailServer with SmtpMapper.
        /// </summary>
        private static async Task<SmtpDto> GetSmtpDto(EmailGroup emailGroupEntity, HibernateRepository repository)
        {
            if (emailGroupEntity == null || string.IsNullOrEmpty(emailGroupEntity.MailServerId))
            {
                return null;
            }

            var smtpServerEntity = await repository.Retrieve<MailServer>(emailGroupEntity.MailServerId);
            if (smtpServerEntity == null)
            {
                return null;
            }

            return SmtpMapper.Build(smtpServerEntity);
        }
    }
}
