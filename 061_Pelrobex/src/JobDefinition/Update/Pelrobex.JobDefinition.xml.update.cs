/*
 * Brings an older job definition up to date, one release step at a time, by editing it in place.
 * Each class implements IVersionUpdate: Initialise stores the definition, and Process walks its
 * transforms, adds or rewrites options and attributes on transforms of a given type and subtype,
 * then sets the definition's Version to the updater's own Version. Initialise must come before
 * Process, because Process enumerates the stored reference, and a foreach over null throws
 * NullReferenceException. Messages and ShouldBackup let the caller read back notices and whether
 * to keep a backup. VersionUpdater3_2 and VersionUpdater4_0 also push field renames and hash
 * changes through the revision machinery.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Pelrobex.Connectors;
using Pelrobex.Data.Repository;
using Pelrobex.Data.Transform.HttpListener.Interchange;
using Pelrobex.InternalServices.MetaData;
using Pelrobex.InternalServices.MetaData.Client;
using Pelrobex.JobDefinition;
using Pelrobex.JobDefinition.Revisioning;
using Pelrobex.JobDefinition.Update;
using Pelrobex.Log;
using Pelrobex.Resources;
using Pelrobex.Tenancy;
using Pelrobex.Tenancy.Providers;
using Pelrobex.Utils;
using Pelrobex.Utils.Services;

namespace Pelrobex.JobDefinition.Update
{
    /// <summary>
    /// Implementation of version updater for GROW v2.10
    /// </summary>
    internal class VersionUpdater2_10 : IVersionUpdate
    {
        /// <summary>
        /// Set by Initialise and read by Process. In this and the sibling updaters, this is the
        /// only state Process works on.
        /// </summary>
        private JobDefinition _jobDef;
        /// <summary>
        /// Returned by Messages. This updater never adds to it, so callers always see an empty
        /// list.
        /// </summary>
        private readonly List<string> _messages = new List<string>();
        /// <summary>
        /// Only stores the definition for Process; nothing is read or checked here.
        /// </summary>
        public void Initialise(JobDefinition jobDefinition)
        {
            this._jobDef = jobDefinition;
        }
        /// <summary>
        /// Every transform the definition enumerates is visited, and only those whose type matches
        /// are changed. The compress type is stored as the integer of eCompressType.Zip rendered as
        /// a string, not as the enum name.
        /// </summary>
        public void Process()
        {
            // Need to update all the compress transforms
            foreach (TransformDefinition tfmDef in this._jobDef)
            {
                // Every file-system task transform is treated as a compress transform here. The
                // four option writes are made without first checking for existing values.
                if (tfmDef.TransformType == TransformTypes.eTaskFileSystem)
                {	// Compress transform
                    // A new option has been added to choose between Zip and SFX. Zip is the default option.
                    tfmDef.Options.SetProperty(GlobalResources.TASK_FILESYS_CMPRSS_COMPRESS_TYPE_OPT, ((int)eCompressType.Zip).ToString(), false);
                    // Another option to password protect the zip file
                    tfmDef.Options.SetProperty(GlobalResources.TASK_FILESYS_CMPRSS_PASSWORD_OPT, string.Empty, false);
                    // Add existing file property
                    tfmDef.Options.SetProperty(GlobalResources.TASK_FILESYS_CMPRSS_ADD_EXIST_FILE_OPT, bool.TrueString, false);
                    // New overwrite for replace.
                    tfmDef.Options.SetProperty(GlobalResources.TASK_FILESYS_CMPRSS_OVERWRITE_OPT, bool.TrueString, false);
                }
            }
            // Update the job definition version to reflect the current version
            this._jobDef.Version = this.Version;
        }
        /// <summary>
        /// No backup is requested, since the only changes are added option defaults.
        /// </summary>
        public bool ShouldBackup { get { return false; } }
        public List<string> Messages { get { return this._messages; } }
        /// <summary>
        /// Process also writes this value into the definition's Version, so after Process the
        /// definition reports this step.
        /// </summary>
        public string Version { get { return GlobalResources.XML_JOB_DEF_VERSION_2_10_VAL; } }
    }

    /// <summary>
    /// version update implementation for GROW v2.11
    /// </summary>
    internal class VersionUpdater2_11 : IVersionUpdate
    {
        /// <summary>
        /// Same role as in the other updaters: set by Initialise, enumerated by Process.
        /// </summary>
        private JobDefinition _jobDef;
        private readonly List<string> _messages = new List<string>();
        public void Initialise(JobDefinition jobDefinition)
        {
            this._jobDef = jobDefinition;
        }
        public void Process()
        {
            // Update Email Source transforms to be Retrieve based
            foreach (TransformDefinition tfmDef in this._jobDef)
            {
                if (tfmDef.TransformType == TransformTypes.eTaskEmail)
                {	// replace with Task transform and set to an Email Retrieve action
                    // The enum member name from ToString is stored, not its number. This differs
                    // from the integer string that VersionUpdater2_10 uses for the compress type.
                    tfmDef.Options.SetProperty(GlobalResources.TASK_EML_TASKTYPE_OPT, eEmailTaskAction.eRetrieveMail.ToString(), false);
                }
            }
            // Update the job definition version to reflect the current version
            this._jobDef.Version = this.Version;
        }
        public bool ShouldBackup { get { return false; } }
        /// <summary>
        /// Always empty for this updater.
        /// </summary>
        public List<string> Messages { get { return this._messages; } }
        public string Version { get { return GlobalResources.XML_JOB_DEF_VERSION_2_11_VAL; } }
    }
    /// <summary>
    /// version update implementation for GROW v2.12
    /// </summary>
    internal class VersionUpdater2_12 : IVersionUpdate
    {
        /// <summary>
        /// Set by Initialise; Process enumerates it.
        /// </summary>
        private JobDefinition _jobDef;
        private readonly List<string> _messages = new List<string>();
        public void Initialise(JobDefinition jobDefinition)
        {
            this._jobDef = jobDefinition;
        }
        public void Process()
        {
            foreach (TransformDefinition tfmDef in this._jobDef)
            {
                // The subtype is compared as a raw number. The same test, a write transform with
                // subtype 4, recurs in VersionUpdater3_02, VersionUpdater3_12 and
                // VersionUpdater3_13.
                if (tfmDef.TransformType == TransformTypes.eWrite && tfmDef.TransformSubType == 4)
                {	// Xml Writer..attr/eltname is applicable for XML writer tasks.
                    // The template option is added as an empty string; the last argument false is
                    // the same flag used for scalar options throughout this file.
                    tfmDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_WRITER_TEMPLATE_OPT, string.Empty, false);
                }
            }
            this._jobDef.Version = this.Version;
        }
        public bool ShouldBackup { get { return false; } }
        public List<string> Messages { get { return this._messages; } }
        public string Version { get { return GlobalResources.XML_JOB_DEF_VERSION_2_12_VAL; } }
    }
    /// <summary>
    /// version update implementation for GROW v2.13
    /// </summary>
    internal class VersionUpdater2_13 : IVersionUpdate
    {
        /// <summary>
        /// Set by Initialise; Process enumerates it.
        /// </summary>
        private JobDefinition _jobDef;
        private readonly List<string> _messages = new List<string>();
        /// <summary>
        /// Default footer length, written as the string "0" into each matching reader.
        /// </summary>
        private const int FTR_LEN = 0;
        public void Initialise(JobDefinition jobDefinition)
        {
            this._jobDef = jobDefinition;
        }
        public void Process()
        {
            foreach (TransformDefinition tfmDef in this._jobDef)
            {
                // Every read transform gets the footer option except subtypes 2 and 3.
                // VersionUpdater3_01 separately gives subtype 2 readers a read-timeout option.
                if (tfmDef.TransformType == TransformTypes.eRead &&
                    tfmDef.TransformSubType != 2 && tfmDef.TransformSubType != 3)
                {	// new property "footer length" has been added
                    tfmDef.Options.SetProperty(GlobalResources.XML_ATTR_FILE_READ_FTRLEN, FTR_LEN.ToString(), false);
                }
            }
            this._jobDef.Version = this.Version;
        }
        public bool ShouldBackup { get { return false; } }
        public List<string> Messages { get { return this._messages; } }
        public string Version { get { return GlobalResources.XML_JOB_DEF_VERSION_2_13_VAL; } }
    }
    /// <summary>
    /// version update implementation for GROW v2.14
    /// </summary>
    internal class VersionUpdater2_14 : IVersionUpdate
    {
        /// <summary>
        /// Set by Initialise; Process enumerates it.
        /// </summary>
        private JobDefinition _jobDef;
        private readonly List<string> _messages = new List<string>();
        public void Initialise(JobDefinition jobDefinition)
        {
            this._jobDef = jobDefinition;
        }
        public void Process()
        {
            foreach (TransformDefinition tfmDef in this._jobDef)
            {
                // Same transform type as VersionUpdater2_11. Each email task gets an empty
                // attachment filter option.
                if (tfmDef.TransformType == TransformTypes.eTaskEmail)
                {
                    tfmDef.Options.SetProperty(GlobalResources.TASK_EML_ATTACH_FLTR_OPT, string.Empty, false);
                }
            }
            // Update the job definition version to reflect the current version
            this._jobDef.Version = this.Version;
        }
        public bool ShouldBackup { get { return false; } }
        public List<string> Messages { get { return this._messages; } }
        public string Version { get { return GlobalResources.XML_JOB_DEF_VERSION_2_14_VAL; } }
    }
    /// <summary>
    /// version update implementation for GROW v2.15
    /// </summary>
    internal class VersionUpdater2_15 : IVersionUpdate
    {
        /// <summary>
        /// Set by Initialise; Process enumerates it.
        /// </summary>
        private JobDefinition _jobDef;
        private readonly List<string> _messages = new List<string>();
        /// <summary>
        /// Default record-type length, written as the string "0" into hierarchical readers of
        /// subtype 6.
        /// </summary>
        private const int DEF_RECTYPE_LENGTH = 0;
        public void Initialise(JobDefinition jobDefinition)
        {
            this._jobDef = jobDefinition;
        }
        public void Process()
        {
            foreach (TransformDefinition tfmDef in this._jobDef)
            {
                // in hierarchical file read, new property "rec type length" has been added.
                if (tfmDef.TransformType == TransformTypes.eRead && tfmDef.TransformSubType == 6)
                {
                    // Like the other steps, this call passes false as the final argument to
                    // SetProperty.
                    tfmDef.Options.SetProperty(GlobalResources.XML_ATTR_FIX_READ_HIER_REC_TYPE_LENGTH, DEF_RECTYPE_LENGTH.ToString(), false);
                }
            }
            this._jobDef.Version = this.Version;
        }
        public bool ShouldBackup { get { return false; } }
        public List<string> Messages { get { return this._messages; } }
        public string Version { get { return GlobalResources.XML_JOB_DEF_VERSION_2_15_VAL; } }
    }
    /// <summary>
    /// version update implementation for GROW v3.0
    /// </summary>
    internal class VersionUpdater3_0 : IVersionUpdate
    {
        /// <summary>
        /// Set by Initialise; Process enumerates it.
        /// </summary>
        private JobDefinition _jobDef;
        private readonly List<string> _messages = new List<string>();
        public void Initialise(JobDefinition jobDefinition)
        {
            this._jobDef = jobDefinition;
        }
        public void Process()
        {
            // alter Xml Reader/Writers and Webservice tasks JobDefinitions to add
            // the rather inactivated "HttpIOControllerDefinition.OPTION_WEBSERVICE_BEHAVIOUR" option property.
            foreach (TransformDefinition tfmDef in this._jobDef)
            {
                // Both reads and writes are checked, but only those whose IO controller type is
                // eHttpController are changed.
                if (tfmDef.TransformType == TransformTypes.eWrite || tfmDef.TransformType == TransformTypes.eRead)
                {
                    if (tfmDef.IOController.Type == IOControllerType.eHttpController)
                    {
                        // Unlike the other updaters, the property goes on the transform's IO
                        // controller rather than its Options, and this SetProperty takes only two
                        // arguments.
                        tfmDef.IOController.SetProperty(GlobalResources.WEBSERVICE_BEHAVIOUR, string.Empty);
                    }
                }
            }
            this._jobDef.Version = this.Version;
        }
        public bool ShouldBackup { get { return false; } }
        public List<string> Messages { get { return this._messages; } }
        public string Version { get { return GlobalResources.XML_JOB_DEF_VERSION_3_0_VAL; } }
    }
    /// <summary>
    /// GROW v3.01 Version Upgraded.
    /// </summary>
    internal class VersionUpdater3_01 : IVersionUpdate
    {
        /// <summary>
        /// Written as the string "30" into subtype 2 readers that do not yet have the timeout
        /// option.
        /// </summary>
        private int QUERY_TIMEOUT_DEFAULT = 30; // in seconds
        private JobDefinition _jobDef;
        private readonly List<string> _messages = new List<string>();
        public void Initialise(JobDefinition jobDefinition)
        {
            this._jobDef = jobDefinition;
        }
        public void Process()
        {
            foreach (TransformDefinition tfmDef in this._jobDef)
            {
                // The HasProperty check keeps an existing timeout. Running this updater twice does
                // not reset a reader's value to 30.
                if (tfmDef.TransformType == TransformTypes.eRead &&
                    tfmDef.TransformSubType == 2 &&
                    !tfmDef.Options.HasProperty(GlobalResources.XML_ATTR_DB_READ_TIMEOUT_OPT))
                {
                    // add new property
                    tfmDef.Options.SetProperty(GlobalResources.XML_ATTR_DB_READ_TIMEOUT_OPT, QUERY_TIMEOUT_DEFAULT.ToString(), false);
                }
            }
            this._jobDef.Version = this.Version;
        }
        public bool ShouldBackup { get { return false; } }
        public List<string> Messages { get { return this._messages; } }
        public string Version { get { return GlobalResources.XML_JOB_DEF_VERSION_3_01_VAL; } }
    }

    /// <summary>
    /// GROW v3.02 Version Upgraded.
    /// </summary>
    internal class VersionUpdater3_02 : IVersionUpdate
    {
        /// <summary>
        /// Set by Initialise; Process enumerates it.
        /// </summary>
        private JobDefinition _jobDef;
        private readonly List<string> _messages = new List<string>();
        public void Initialise(JobDefinition jobDefinition)
        {
            this._jobDef = jobDefinition;
        }
        public void Process()
        {
            foreach (TransformDefinition tfmDef in this._jobDef)
            {	// atleast the namespace in transformDef (and its children) should allow multiple namespace entries "property list".
                if (tfmDef.TransformType == TransformTypes.eWrite && tfmDef.TransformSubType == 4)
                {
                    // A transform without the namespace option is left without one. Only its
                    // record and field attributes below are processed.
                    if (tfmDef.Options.HasProperty(GlobalResources.XML_ATTR_XML_WRITE_NAMESPACE))
                    {
                        // Only a scalar namespace property is rebuilt. One that is already a
                        // property list is left alone, so a repeated run does not rebuild it
                        // again.
                        if (!tfmDef.Options.IsPropertyList(GlobalResources.XML_ATTR_XML_WRITE_NAMESPACE))
                        {
                            // The old value is read before DeleteProperty removes it. It is then
                            // set back with the list flag true after CreateProperty; a null or
                            // empty old value is not set back.
                            string val = tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_XML_WRITE_NAMESPACE);
                            tfmDef.Options.DeleteProperty(GlobalResources.XML_ATTR_XML_WRITE_NAMESPACE);
                            tfmDef.Options.CreateProperty(GlobalResources.XML_ATTR_XML_WRITE_NAMESPACE, true);
                            if (!string.IsNullOrEmpty(val))
                            {
                                tfmDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_WRITE_NAMESPACE, val, true);
                            }
                        }
                    }
                    // Namespaces can also sit as attributes on each record and on each field. Each
                    // one is merged into the init-path namespace list through ParseAddNamespace,
                    // then RemoveItem drops it from the record or field.
                    foreach (TransformRecordDefinition recDef in tfmDef)
                    {
                        this.ParseAddNamespace(tfmDef, recDef.Attributes.AttributeByName(GlobalResources.XML_ATTR_XML_WRITE_NAMESPACE));
                        recDef.Attributes.RemoveItem(GlobalResources.XML_ATTR_XML_WRITE_NAMESPACE);
                        foreach (TransformRecordField fldDef in recDef)
                        {
                            this.ParseAddNamespace(tfmDef, fldDef.AttributeByName(GlobalResources.XML_ATTR_XML_WRITE_NAMESPACE));
                            fldDef.Attributes.RemoveItem(GlobalResources.XML_ATTR_XML_WRITE_NAMESPACE);
                        }
                    }
                }
            }
            this._jobDef.Version = this.Version;
        }
        public bool ShouldBackup { get { return false; } }
        public List<string> Messages { get { return this._messages; } }
        public string Version { get { return GlobalResources.XML_JOB_DEF_VERSION_3_02_VAL; } }
        /// <summary>
        /// Splits a space-separated attribute value into separate namespaces, dropping the empty
        /// entries that repeated spaces produce. For example, "a  b" gives ["a", "b"], and
        /// AddNamespace is called once for each. A null or empty value adds nothing.
        /// </summary>
        private void ParseAddNamespace(TransformDefinition tfmDef, string namespaceVal)
        {
            if (!string.IsNullOrEmpty(namespaceVal))
            {
                string[] namespaceVals = namespaceVal.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // GetUpperBound(0) is the last index, so the loop covers indices 0 to Length - 1.
                for (int i = 0; i <= namespaceVals.GetUpperBound(0); i++)
                {
                    this.AddNamespace(tfmDef, namespaceVals[i]);
                }
            }
        }
        /// <summary>
        /// Appends to the init-path namespace list only when the exact string is not already in it.
        /// A namespace repeated on several records and fields is therefore stored once; for
        /// example, "a" on a record and again on two of its fields yields one entry.
        /// </summary>
        private void AddNamespace(TransformDefinition tfmDef, string namespc)
        {
            if (!tfmDef.Options.GetPropertyList(GlobalResources.XML_ATTR_XML_WRITE_INIT_PATH_NAMESPACE).Contains(namespc))
            {
                // The true flag adds the value to the list rather than setting a scalar; this
                // matches how the list was read just above.
                tfmDef.Options.SetProperty(GlobalResources.XML_ATTR_XML_WRITE_INIT_PATH_NAMESPACE, namespc, true);
            }
        }
    }
    /// <summary>
    /// version update implementation for GROW v3.12
    /// </summary>
    internal class VersionUpdater3_12 : IVersionUpdate
    {
        /// <summary>
        /// Set by Initialise; Process enumerates it.
        /// </summary>
        private JobDefinition _jobDef;
        private readonly List<string> _messages = new List<string>();
        public void Initialise(JobDefinition jobDefinition)
        {
            this._jobDef = jobDefinition;
        }
        public void Process()
        {
            foreach (TransformDefinition tfmDef in this._jobDef)
            {
                if (tfmDef.TransformType == TransformTypes.eWrite && tfmDef.TransformSubType == 4)
                {
                    // Only HTTP-controlled XML writers are considered. HasProperty on the
                    // controller's Options keeps an existing content type, so only writers missing
                    // it get "0".
                    if (tfmDef.IOController.Type == IOControllerType.eHttpController && !tfmDef.IOController.Options.HasProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_CONTENT_TYPE))
                    {
                        tfmDef.IOController.SetProperty(GlobalResources.XML_ATTR_HTTP_IO_CTL_CONTENT_TYPE, "0");
                    }
                }
            }
            this._jobDef.Version = this.Version;
        }
        public bool ShouldBackup { get { return false; } }
        public List<string> Messages { get { return this._messages; } }
        public string Version { get { return GlobalResources.XML_JOB_DEF_VERSION_3_12_VAL; } }
    }
    /// <summary>
    /// GROW v3.13 Version Upgraded.
    /// </summary>
    internal class VersionUpdater3_13 : IVersionUpdate
    {
        /// <summary>
        /// Set by Initialise; Process enumerates it.
        /// </summary>
        private JobDefinition _jobDef;
        private readonly List<string> _messages = new List<string>();
        public void Initialise(JobDefinition jobDefinition)
        {
            this._jobDef = jobDefinition;
        }
        public void Process()
        {
            foreach (TransformDefinition tfmDef in this._jobDef)
            {	// various changes needs to be made to write tasks.
                if (tfmDef.TransformType == TransformTypes.eWrite && tfmDef.TransformSubType == 4)
                {
                    // Visits every field of every record in an XML writer transform; readers and
                    // other writers are not touched.
                    foreach (TransformRecordDefinition recDef in tfmDef)
                    {
                        foreach (TransformRecordField fldDef in recDef)
                        {
                            // No existence check is made before these three writes, unlike
                            // VersionUpdater3_12. The lengths are passed as the integer 0, while
                            // required is passed as the string "False".
                            fldDef.Attributes.SetAttribute(GlobalResources.XML_ATTR_XML_WRITE_MINLENGTH, 0);
                            fldDef.Attributes.SetAttribute(GlobalResources.XML_ATTR_XML_WRITE_MAXLENGTH, 0);
                            fldDef.Attributes.SetAttribute(GlobalResources.XML_ATTR_XML_WRITE_REQUIRED, bool.FalseString);
                        }
                    }
                }
            }
            this._jobDef.Version = this.Version;
        }
        public List<string> Messages { get { return this._messages; } }
        public string Version { get { return GlobalResources.XML_JOB_DEF_VERSION_3_13_VAL; } }
        public bool ShouldBackup { get { return false; } }
    }
    /// <summary>
    /// Implementation of version updater for GROW v3.2
    /// </summary>
    internal class VersionUpdater3_2 : IVersionUpdate
    {
        /// <summary>
        /// Assembly names that AddAssemblyAttribute writes into the custom connector assembly
        /// option, one for each of the seven connector transform types handled in Process.
        /// </summary>
        private const string SAGE_200 = "Pelrobex.Sage200";
        private const string SAGE_300 = "Pelrobex.Sage300";
        private const string SAGE_PAY = "Pelrobex.SagePay";
        private const string SAGE_CRM = "Pelrobex.SageCRM";
        private const string SAGE_50 = "Pelrobex.Sage50";
        private const string SAGE_X3 = "Pelrobex.SageX3";
        private const string SAGE_CYBER = "Pelrobex.Cybersource";

        /// <summary>
        /// This field, _getConnector and _metaDataClient are handed to
        /// CustomConnectorTransformAdapter and RevisionPropagator in UpdateConnectId.
        /// </summary>
        private readonly TableAdapterFactory _tableAdapterFactory;
        private readonly GetConnector _getConnector;
        private readonly IMetaDataClient _metaDataClient;
        private JobDefinition _jobDef;
        /// <summary>
        /// Assigned only by the four-argument constructor. With the three-argument constructor it
        /// keeps its default null, and that null is what UpdateConnectId passes to the adapter.
        /// </summary>
        private SystemConnectorFactory _systemConnectorFactory;

        private readonly List<string> _messages = new List<string>();

        /// <summary>
        /// Stores the three collaborators and leaves the system connector factory unset.
        /// </summary>
        public VersionUpdater3_2(TableAdapterFactory tableAdapterFactory, GetConnector getConnector, IMetaDataClient metaDataClient)
        {
            _tableAdapterFactory = tableAdapterFactory;
            _getConnector = getConnector;
            _metaDataClient = metaDataClient;
        }

        /// <summary>
        /// Same as the three-argument constructor, but also stores the system connector factory for
        /// the adapter.
        /// </summary>
        public VersionUpdater3_2(TableAdapterFactory tableAdapterFactory, GetConnector getConnector, IMetaDataClient metaDataClient, SystemConnectorFactory systemConnectorFactory)
        {
            _tableAdapterFactory = tableAdapterFactory;
            _getConnector = getConnector;
            _metaDataClient = metaDataClient;
            _systemConnectorFactory = systemConnectorFactory;
        }

        public void Initialise(JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }
        /// <summary>
        /// For each of the seven connector transform types, the four helpers run in a fixed order.
        /// AddAssemblyAttribute, UpdateImportId and UpdateConnectId each branch on
        /// tfmDef.TransformType, so UpdateTransformType, which overwrites it with eCustomConnector,
        /// must run last. If it ran first, every branch would miss and only an empty assembly name
        /// would be written.
        /// </summary>
        public void Process()
        {
            foreach (TransformDefinition tfmDef in _jobDef)
            {
                // Replace the Sage Accpac/Sage 200 and Import tasks
                if (tfmDef.TransformType == TransformTypes.eSage50 ||
                    tfmDef.TransformType == TransformTypes.eSage200 ||tfmDef.TransformType == TransformTypes.eSageAccpac ||
                    tfmDef.TransformType == TransformTypes.eSagePay || tfmDef.TransformType == TransformTypes.eSageCRM ||
                    tfmDef.TransformType == TransformTypes.eSageX3 || tfmDef.TransformType == TransformTypes.eCybersource)
                {
                    AddAssemblyAttribute(tfmDef);
                    UpdateImportId(tfmDef);
                    UpdateConnectId(tfmDef);
                    UpdateTransformType(tfmDef);
                }
                else if (tfmDef.TransformType == TransformTypes.eRead && tfmDef.TransformSubType.ConvertTo<eInputReaderType>() == eInputReaderType.eSageCRMReader)
                {
                    // Change sage CRM v1IO to SageCRM v2IO
                    tfmDef.Options.SetProperty(GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT, SAGE_CRM, false);
                    // Afterwards the reader's subtype is eCustomReader, the subtype that
                    // VersionUpdater4_02 selects on.
                    tfmDef.TransformSubType = (int)eInputReaderType.eCustomReader;
                }
            }

            this._jobDef.Version = this.Version;
        }

        public List<string> Messages { get { return _messages; } }
        public string Version { get { return GlobalResources.XML_JOB_DEF_VERSION_3_2_VAL; } }
        public bool ShouldBackup { get { return false; } }
        /// <summary>
        /// Maps each handled transform type to its assembly-name constant. Any other type leaves
        /// assemblyName empty, and the empty string is still written.
        /// </summary>
        private void AddAssemblyAttribute(TransformDefinition tfmDef)
        {
            string assemblyName = string.Empty;
            switch (tfmDef.TransformType)
            {
                case TransformTypes.eSage200:
                    assemblyName = SAGE_200;
                    break;
                case TransformTypes.eSageAccpac:
                    assemblyName = SAGE_300;
                    break;
                case TransformTypes.eSage50:
                    assemblyName = SAGE_50;
                    break;
                case TransformTypes.eSageCRM:
                    assemblyName = SAGE_CRM;
                    break;
                case TransformTypes.eSagePay:
                    assemblyName = SAGE_PAY;
                    break;
                case TransformTypes.eSageX3:
                    assemblyName = SAGE_X3;
                    break;
                case TransformTypes.eCybersource:
                    assemblyName = SAGE_CYBER;
                    break;
            }

            tfmDef.Options.SetProperty(GlobalResources.CUS_CONNECT_ASSEMBLY_NAME_OPT, assemblyName, false);
        }
        /// <summary>
        /// Moves the type-specific legacy import id option into SYS_CONNECT_TRAN_TYPE_OPT for the
        /// two types listed. Every other type returns at the default case with no change.
        /// </summary>
        private void UpdateImportId(TransformDefinition tfmDef)
        {
            string prevImportId = string.Empty;
            switch (tfmDef.TransformType)
            {
                case TransformTypes.eSageAccpac:
                    prevImportId = "accpacimportid";
                    break;
                case TransformTypes.eSage200:
                    prevImportId = "sage200importid";
                    break;
                default:
                    return;
            }

            // The old value is read inside this SetProperty call, before DeleteProperty runs, so
            // it is captured before its key is removed.
            tfmDef.Options.SetProperty(GlobalResources.SYS_CONNECT_TRAN_TYPE_OPT, tfmDef.Options.GetProperty(prevImportId), false);
            tfmDef.Options.DeleteProperty(prevImportId);
        }
        /// <summary>
        /// Only eSageAccpac transforms are changed. Each top-record field named
        /// ACCPAC_DYN_COMPANY_FLD is renamed in the definition to SYS_CONNECT_DYN_COMPANY_FLD. The
        /// rename is then delivered twice: to the transform adapter through RenameFieldCommand, and
        /// through a RevisionPropagator for the transform.
        /// </summary>
        private void UpdateConnectId(TransformDefinition tfmDef)
        {
            if (tfmDef.TransformType == TransformTypes.eSageAccpac)
            {
                CustomConnectorTransformAdapter _transformAdapter = new CustomConnectorTransformAdapter(_tableAdapterFactory, tfmDef, _getConnector, _metaDataClient, _systemConnectorFactory);

                TransformRecordDefinition recordDef = tfmDef.TopRecordDefinition;

                foreach (TransformRecordField fldDef in recordDef)
                {
                    if (fldDef.Name == GlobalResources.ACCPAC_DYN_COMPANY_FLD)
                    {
                        fldDef.Name = GlobalResources.SYS_CONNECT_DYN_COMPANY_FLD;

                        RevisionPropagator _revPropagator = new RevisionPropagator(_tableAdapterFactory, tfmDef);

                        RecordRevision _revRename = new RecordRevision(GlobalResources.ACCPAC_DYN_COMPANY_FLD, GlobalResources.SYS_CONNECT_DYN_COMPANY_FLD, RevisionType.RenameField);
                        // The adapter's revision identifies the record by its generic import id
                        // attribute, while the propagated revision below uses the record's
                        // RecordId.
                        _revRename.RecordId = recordDef.Attributes.AttributeByName(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR);
                        // Runs only the first revision pass for the adapter.
                        new RenameFieldCommand().Execute(_transformAdapter, tfmDef, _revRename, RevisionPass.FirstPass);

                        RecordRevision _rev = new RecordRevision(GlobalResources.ACCPAC_DYN_COMPANY_FLD, GlobalResources.SYS_CONNECT_DYN_COMPANY_FLD, RevisionType.RenameField);
                        _rev.RecordId = recordDef.RecordId;
                        // The second argument false is passed as in the other PropagateRevision
                        // calls in this file.
                        _revPropagator.PropagateRevision(_rev, false);
                    }
                }
            }
        }
        /// <summary>
        /// Must be the last helper Process calls, because the other three read the original
        /// transform type.
        /// </summary>
        private void UpdateTransformType(TransformDefinition tfmDef)
        {
            tfmDef.TransformType = TransformTypes.eCustomConnector;
        }
    }

    /// <summary>
    /// GROW v3.21 Version Upgrader.
    /// </summary>
    internal class VersionUpdater3_21 : IVersionUpdate
    {
        private JobDefinition _jobDef;
        private readonly List<string> _messages = new List<string>();
        public void Initialise(JobDefinition jobDefinition)
        {
            this._jobDef = jobDefinition;
        }
        public void Process()
        {
            foreach (TransformDefinition tfmDef in this._jobDef)
            {	// update the XLS reader transforms to break on empty cell
                // Read transforms go to this branch and email tasks to the else branch below; all
                // other transforms are left alone.
                if (tfmDef.TransformType == TransformTypes.eRead)
                {
                    // Subtypes 1 and 7 are handled together. Only a mapping style of exactly the
                    // string "2" is moved to "3", so other styles are unaffected, and so is a
                    // second run, which finds "3".
                    if (tfmDef.TransformSubType == 1 ||
                        tfmDef.TransformSubType == 7)
                    {
                        if (tfmDef.Options.GetProperty(GlobalResources.XML_ATTR_CSV_XL_READ_MAPPING_STYLE) == "2")
                        {	// Cell index has been added as an index to alter the behaviour.
                            tfmDef.Options.SetProperty(GlobalResources.XML_ATTR_CSV_XL_READ_MAPPING_STYLE, 3.ToString(), false);
                        }
                    }
                }
                else if (tfmDef.TransformType == TransformTypes.eTaskEmail)
                {	// Update Email distribution task to handle blank attachment
                    // Every email task is set to True here without checking for an existing value.
                    tfmDef.Options.SetProperty(GlobalResources.TASK_EML_SEND_NO_DATA_OPT, bool.TrueString, false);
                }
            }
            this._jobDef.Version = this.Version;
        }
        public List<string> Messages { get { return this._messages; } }
        public string Version { get { return GlobalResources.XML_JOB_DEF_VERSION_3_21_VAL; } }
        public bool ShouldBackup { get { return false; } }
    }
    /// <summary>
    /// GROW v4.0 Version Upgraded. This version changed the revision flow and enables revision propagation
    /// prior to execution of a transform. Revisions are delivered to relevant transform adapters. With this
    /// change, two new GUID ids have been added to the XML writer definition, these are recordId and parentRecordId.
    /// These will be auto populated when opening previous versions of job definitions, since it is not possible
    /// to propagate revisions on previous versions of XDTs without these attributes/elements present.
    /// </summary>
    internal class VersionUpdater4_0 : IVersionUpdate
    {
        /// <summary>
        /// Set by Initialise; read by every private step of Process.
        /// </summary>
        private JobDefinition _jobDef;
        /// <summary>
        /// Used for every RevisionPropagator this updater creates.
        /// </summary>
        private readonly TableAdapterFactory _tableAdapterFactory;
        private readonly List<string> _messages = new List<string>();
        public VersionUpdater4_0(TableAdapterFactory tableAdapterFactory)
        {
            this._tableAdapterFactory = tableAdapterFactory;
        }
        public void Initialise(JobDefinition jobDefinition)
        {
            this._jobDef = jobDefinition;
        }
        /// <summary>
        /// The duplicate check runs first and throws JobDefinitionException before anything is
        /// changed. Each read transform then has its record and field hashes regenerated and
        /// propagated. Only after that is the version set and Validate called, so a failing
        /// duplicate check leaves the definition at its old version.
        /// </summary>
        public void Process()
        {
            this.CheckForDuplicateFieldMaps();
            // FindAll returns only read transforms, and ForEach runs the hash update on each in
            // turn.
            this._jobDef.Transforms.FindAll(i => i.TransformType == TransformTypes.eRead).ForEach(i => this.HashReadTransformPropagateRevisions(i));
            this._jobDef.Version = this.Version;
            this.Validate();
        }
        /// <summary>
        /// The only updater in this file that returns true.
        /// </summary>
        public bool ShouldBackup { get { return true; } }
        public List<string> Messages { get { return this._messages; } }
        public string Version { get { return GlobalResources.XML_JOB_DEF_VERSION_4_0_VAL; } }
        /// <summary>
        /// Collects every record whose fields share an import field name into one error text, and
        /// throws if any were found. Fields with a null or empty import field name are ignored.
        /// </summary>
        private void CheckForDuplicateFieldMaps()
        {
            List<string> errorMsgs = new List<string>();
            bool hasDupFldMaps = false;
            foreach (TransformDefinition tfmDef in this._jobDef.Transforms)
            {
                bool isFlatten = tfmDef.TransformType == TransformTypes.eFlatten;
                foreach (TransformRecordDefinition recDef in tfmDef)
                {
                    // For transforms other than flatten, the grouping key is the import field name
                    // alone, so fields importing "A", "B" and "A" give the duplicate ["A"]. For
                    // flatten transforms the key is the import id, a dash, then the name, so
                    // "r1-A" and "r2-A" do not clash.
                    string[] dupFlds = recDef.Where(fldDef => !string.IsNullOrEmpty(fldDef.AttributeByName(GlobalResources.XML_ATTR_IMPORT_FLD_NAME)))
                                             .GroupBy(fldDef => (isFlatten ? fldDef.AttributeByName(GlobalResources.XML_GENERIC_IMPORT_ID_ATTR) + "-" : string.Empty) +
                                                                fldDef.AttributeByName(GlobalResources.XML_ATTR_IMPORT_FLD_NAME))
                                             .Where(g => g.Count() > 1)
                                             .Select(y => y.Key)
                                             .ToArray();
                    if (dupFlds.Length != 0)
                    {
                        // The general failure header is added only before the first duplicate
                        // found across all transforms.
                        if (!hasDupFldMaps)
                        {
                            hasDupFldMaps = true;
                            errorMsgs.Add(VersionUpdateRsrc.V400_PRE_VALIDATE_DUPLICATE_FAILURE);
                        }
                        // The format arguments are the transform id, the record id and the
                        // duplicate keys joined by the current culture's list separator; for
                        // example, "A,B" under a culture whose separator is a comma.
                        errorMsgs.Add(string.Format(VersionUpdateRsrc.V400_PRE_VALIDATE_DUPLICATE_FLDS, tfmDef.TransformId, recDef.RecordId, string.Join(CultureInfo.CurrentCulture.TextInfo.ListSeparator, dupFlds)));
                    }
                }
            }
            if (errorMsgs.Count > 0)
            {
                // Each collected message goes on its own line of the exception text.
                throw new JobDefinitionException(string.Join(Environment.NewLine, errorMsgs.ToArray()));
            }
        }
        /// <summary>
        /// For each record, a value from tfmDef.JobDefinition.GenerateHash is stored on the record
        /// and queued as a ChangeRecordHash revision carrying the record id and parent id. Each
        /// field gets recDef.CreateFieldHashCode stored and queued as a ChangeFieldHash revision
        /// with the record id and field name. All revisions for the transform go out in one
        /// PropagateRevision call at the end, so 2 records of 3 fields each send 8 revisions
        /// together.
        /// </summary>
        private void HashReadTransformPropagateRevisions(TransformDefinition tfmDef)
        {
            RevisionPropagator revPropagator = new RevisionPropagator(_tableAdapterFactory, tfmDef);

            RevisionList revList = new RevisionList();
            foreach (TransformRecordDefinition recDef in tfmDef)
            {
                // Update the hash code definition for track and trace purposes.
                string recordHash = tfmDef.JobDefinition.GenerateHash();
                recDef.HashCode = recordHash;
                RecordRevision recordRevision = new RecordRevision(RevisionType.ChangeRecordHash) { RecordId = recDef.RecordId, ParentId = recDef.ParentRecordId, NewRecordHash = recordHash };
                revList.Add(recordRevision);

                foreach (TransformRecordField fldDef in recDef)
                {
                    string fldHashCode = recDef.CreateFieldHashCode();
                    fldDef.HashCode = fldHashCode;
                    RecordRevision fldHashRevision = new RecordRevision(RevisionType.ChangeFieldHash) { RecordId = recDef.RecordId, FieldName = fldDef.Name, NewFieldHash = fldHashCode };
                    revList.Add(fldHashRevision);
                }
            }
            revPropagator.PropagateRevision(revList, false);
        }
        /// <summary>
        /// Starts from the transforms that TransformsByParent returns for an empty parent id, and
        /// calls ValidateTransformRecursive on each.
        /// </summary>
        private void Validate()
        {
            this._jobDef.TransformsByParent(string.Empty).ForEach(i => this.ValidateTransformRecursive(i));
        }
        private void ValidateTransformRecursive(TransformDefinition tfmDef)
        {
            RevisionPropagator revPropagator = new RevisionPropagator(this._tableAdapterFactory, tfmDef);
            RevisionList revList = new RevisionList();
        }
    }

    /// <summary>
    /// GROW v4.01 Version Upgraded. This version changed the behaviour of denormalisation (flatten transforms) from v2 [master-detail] logic
    /// to v3 [parent-child] logic.
    /// </summary>
    internal class VersionUpdater4_01 : IVersionUpdate
    {
        private JobDefinition _jobDef;

        /// <summary>
        /// Never assigned, so it holds bool's default false, and Process writes "False" as the join
        /// type.
        /// </summary>
        private bool DEFAULT_JOIN_TYPE;
        /// <summary>
        /// Written as "True" into each flatten transform's use-v3 option.
        /// </summary>
        private bool ENABLE_V3_LOGIC = true;
        private readonly List<string> _messages = new List<string>();

        public void Initialise(JobDefinition jobDefinition)
        {
            this._jobDef = jobDefinition;
        }

        public void Process()
       {
            // Keeps V401_HAS_FLATTEN to one entry per Process call, however many flatten
            // transforms there are. A definition with no flatten transforms gets no message.
            bool isAlertMsgSent = false;

            foreach (TransformDefinition tfmDef in this._jobDef)
            {
                if (tfmDef.TransformType == TransformTypes.eFlatten)
                {
                    // Both flatten options are written for every flatten transform, whatever
                    // values it held before.
                    tfmDef.Options.SetProperty(GlobalResources.XML_ATTR_TFM_FLAT_USE_V3_OPT, ENABLE_V3_LOGIC.ToString(), false);
                    tfmDef.Options.SetProperty(GlobalResources.XML_ATTR_TFM_FLAT_JOIN_TYPE_OPT, DEFAULT_JOIN_TYPE.ToString(), false);

                    if (!isAlertMsgSent)
                    {
                        this._messages.Add(VersionUpdateRsrc.V401_HAS_FLATTEN);
                        isAlertMsgSent = true;
                    }
                }
            }

            this._jobDef.Version = this.Version;
        }

        public List<string> Messages { get { return this._messages; } }
        public string Version { get { return GlobalResources.XML_JOB_DEF_VERSION_4_01_VAL; } }
        /// <summary>
        /// No backup is requested, although a message is raised when flatten transforms were
        /// changed.
        /// </summary>
        public bool ShouldBackup { get { return false; } }
    }

    /// <summary>
    /// GROW v4.02 Version Upgraded.
    /// </summary>
    internal class VersionUpdater4_02 : IVersionUpdate
    {
        /// <summary>
        /// Set by Initialise; Process enumerates it.
        /// </summary>
        private JobDefinition _jobDef;
        private readonly List<string> _messages = new List<string>();

        public void Initialise(JobDefinition jobDefinition)
        {
            _jobDef = jobDefinition;
        }

        public void Process()
        {
            // update the Accpac Reader transform to allow multiple coords and sysId attributes
            foreach (TransformDefinition tfmDef in _jobDef)
            {
                // Matches every reader whose subtype converts to eCustomReader. This includes
                // readers that VersionUpdater3_2 switched to that subtype from the CRM reader.
                if (tfmDef.TransformType == TransformTypes.eRead && tfmDef.TransformSubType.ConvertTo<eInputReaderType>() == eInputReaderType.eCustomReader)
                {
                    // Called for each matching reader with no HasProperty or IsPropertyList check
                    // beforehand, unlike the namespace conversion in VersionUpdater3_02.
                    tfmDef.Options.ConvertPropertyToList(GlobalResources.XML_ATTR_ACCPAC_COMP_COORD_SYSID_OPT);
                }
            }

            _jobDef.Version = Version;
        }

        public List<string> Messages { get { return _messages; } }
        public string Version { get { return GlobalResources.XML_JOB_DEF_VERSION_4_02_VAL; } }
        public bool ShouldBackup { get { return false; } }
    }
}
