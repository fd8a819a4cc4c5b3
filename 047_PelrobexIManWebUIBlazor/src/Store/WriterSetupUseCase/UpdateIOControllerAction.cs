/*
 * Read-only message carrying a transform hash, an int controller type and a string-to-string
 * property map for one transform's IO controller.
 */
using Pelrobex.IManWebUI.Blazor.Store;
using System.Collections.Generic;

namespace Pelrobex.IManWebUI.Blazor.Store.WriterSetupUseCase
{
    public class UpdateIOControllerAction
    {
        private readonly string _transformHash;
        private readonly int _controllerType;
        /// <summary>
        /// Held by reference, not copied, so any later change the sender makes to the dictionary
        /// shows through Properties.
        /// </summary>
        private readonly Dictionary<string, string> _properties;

        public UpdateIOControllerAction(string transformHash, int controllerType, Dictionary<string, string> properties)
        {
            _transformHash = transformHash;
            _controllerType = controllerType;
            _properties = properties;
        }

        public string TransformHash => _transformHash;
        public int ControllerType => _controllerType;
        public Dictionary<string, string> Properties => _properties;
    }
}
