#nullable disable
namespace Pelrobex.JobDefinition.Model
{
    /// <summary>
    /// Request body for the systemconnector SetSystem write endpoint.
    /// Body shape: <c>{TransformHash, SystemId}</c>.
    /// </summary>
    public class SetSystemConnectorSystemRequest
    {
        /// <summary>
        /// SystemId is expected to be the Id of one of the options in
        /// SystemConnectorSetupDto.Systems.
        /// </summary>
        public string TransformHash { get; set; }
        public string SystemId { get; set; }
    }

    /// <summary>
    /// Request body for the systemconnector SetImport write endpoint.
    /// Body shape: <c>{TransformHash, ImportId}</c>.
    /// </summary>
    public class SetSystemConnectorImportRequest
    {
        /// <summary>
        /// ImportId is expected to be the Id of one of the options in
        /// SystemConnectorSetupDto.ImportTypes.
        /// </summary>
        public string TransformHash { get; set; }
        public string ImportId { get; set; }
    }

    /// <summary>
    /// Request body for the systemconnector UpdateOperation write
    /// endpoint. Body shape: <c>{TransformHash, UpdateOperation}</c>.
    /// </summary>
    public class UpdateSystemConnectorOperationRequest
    {
        public string TransformHash { get; set; }
        /// <summary>
        /// UpdateOperation is sent as a plain int. Its values correspond to Value in the
        /// SystemConnectorSetupDto.UpdateOperations pairs.
        /// </summary>
        public int    UpdateOperation { get; set; }
    }

    /// <summary>
    /// Request body for the systemconnector SetView write endpoint.
    /// Body shape: <c>{TransformHash, RecordHash, ViewId}</c>.
    /// TransformHash identifies the SystemConnector transform; RecordHash
    /// is the view record's hash code; ViewId names the view to select.
    /// </summary>
    public class SetSystemConnectorViewRequest
    {
        public string TransformHash { get; set; }
        /// <summary>
        /// RecordHash is needed because a connector can hold several child records, listed in
        /// SystemConnectorSetupDto.Records, and each of them selects its own view.
        /// </summary>
        public string RecordHash { get; set; }
        public string ViewId { get; set; }
    }

    /// <summary>
    /// This request carries only the transform hash. The refresh applies to the whole connector
    /// rather than to one record.
    /// </summary>
    public class RefreshSystemConnectorMetaDataRequest
    {
        public string TransformHash { get; set; }
    }

    /// <summary>
    /// Batched payload for the SystemConnector designer panel's
    /// initial paint — system metadata, current selections, child
    /// records with their view lists.
    /// </summary>
    public class SystemConnectorSetupDto
    {
        /// <summary>SystemConnector's transform hash — echoed for client correlation.</summary>
        public string TransformHash { get; set; }

        /// <summary>Currently-selected SystemTypeName (null when none).</summary>
        public string SystemTypeName { get; set; }

        /// <summary>Currently-selected SystemId.</summary>
        public string SystemId { get; set; }

        /// <summary>Currently-selected ImportId.</summary>
        public string ImportId { get; set; }

        /// <summary>Currently-selected UpdateOperation.</summary>
        public int UpdateOperation { get; set; }

        /// <summary>True when the SystemConnector has a child transform.</summary>
        public bool HasChildTransforms { get; set; }

        /// <summary>Error message when loading the setup failed.</summary>
        public string PresenterError { get; set; }

        /// <summary>True when the persisted SystemTypeName no longer resolves.</summary>
        public bool SystemMissing { get; set; }

        /// <summary>Dropdown options for the System column.</summary>
        public System.Collections.Generic.List<SystemConnectorOptionDto> Systems { get; set; } = new();

        /// <summary>Dropdown options for the Import column.</summary>
        public System.Collections.Generic.List<SystemConnectorOptionDto> ImportTypes { get; set; } = new();

        /// <summary>UpdateOperation value/name pairs.</summary>
        public System.Collections.Generic.List<SystemConnectorUpdateOperationDto> UpdateOperations { get; set; } = new();

        /// <summary>Per-child-record DTOs with their views list.</summary>
        public System.Collections.Generic.List<SystemConnectorRecordDto> Records { get; set; } = new();

        /// <summary>Visualisation nodes of the SystemConnector.</summary>
        public System.Collections.Generic.List<SystemConnectorVisualisationNodeDto> VisualisationNodes { get; set; } = new();
    }

    /// <summary>System / Import dropdown option.</summary>
    public class SystemConnectorOptionDto
    {
        /// <summary>
        /// Id is the value sent back in SetSystem or SetImport. Description is the label shown in
        /// the dropdown.
        /// </summary>
        public string Id { get; set; }
        public string Description { get; set; }
    }

    /// <summary>UpdateOperation enum-pair DTO.</summary>
    public class SystemConnectorUpdateOperationDto
    {
        /// <summary>
        /// Value is the int sent in UpdateSystemConnectorOperationRequest. Name is only the label
        /// shown for it.
        /// </summary>
        public int Value { get; set; }
        public string Name { get; set; }
    }
}
