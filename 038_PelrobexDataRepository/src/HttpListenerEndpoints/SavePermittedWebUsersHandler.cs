using MediatR;
using Pelrobex.Data.Model.HttpListenerEndpoints;
using Pelrobex.Data.Repository.CustomProperties;
using Pelrobex.Data.Repository.WebUsers;
using Pelrobex.Resources;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Pelrobex.Data.Repository.HttpListenerEndpoints
{
    /// <summary>
    /// Replaces the set of web users allowed to call one HTTP listener endpoint, then adds custom
    /// property values for users that gained access and removes them for users that lost it.
    /// </summary>
    public class SavePermittedWebUsersHandler : IRequestHandler<SavePermittedWebUsersCommand, bool>
    {
        private readonly HibernateRepository _repository;
        private readonly CustomPropertyHelper _customPropertyHelper;

        public SavePermittedWebUsersHandler(HibernateRepository repository, CustomPropertyHelper customPropertyHelper)
        {
            _repository = repository;
            _customPropertyHelper = customPropertyHelper;
        }

        public async Task<bool> Handle(SavePermittedWebUsersCommand request, CancellationToken cancellationToken)
        {
            var endpoint = await _repository.Retrieve<HttpListenerEndpoint>(request.HttpEndpointId);
            //Make a backup of the existing users before clearing down, this allows us to compare the differences after the source records have changed.
            var backupUsers = endpoint.WebUsers.ToList();

            //Clear down the users and replace will all the new ones.
            endpoint.WebUsers.Clear();

            foreach (var permittedWebUser in request.PermittedWebUsers)
            {
                var user = await _repository.Retrieve<WebUser>(permittedWebUser.UserId);
                endpoint.WebUsers.Add(user);
            }

            // The endpoint is saved before the differences are worked out, so property values are
            // only touched once the new user set has been persisted.
            await _repository.Update(endpoint);

            // Users present before the request but absent from it. Example: before {A, B}, request
            // {B, C} gives removed {A} and new {C}; B keeps its property values.
            var removedUsers = backupUsers.Except(endpoint.WebUsers);
            //Select the new users (A list of users present in the after endpoint state which does not exist in the initial endpoint state)
            var newUsers  = endpoint.WebUsers.Except(backupUsers);

            // Except is lazy, so both differences are evaluated here against the saved WebUsers
            // collection, not when they were declared.
            foreach (var newUser in newUsers)
            {
                //Update values for user
                await _customPropertyHelper.AddPropertyValuesForUserAndEndPoint(newUser, endpoint);
            }

            foreach (var removedUser in removedUsers)
            {
                //Remove property values for the removed user.
                await _customPropertyHelper.RemovePropertyValuesForUserAndEndPoint(removedUser, endpoint);
            }

            return true;
        }
    }
}
