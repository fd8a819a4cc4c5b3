using System;
using System.Collections.Generic;
using System.Xml;

using Pelrobex.Resources;
using Pelrobex.Tenancy.Model;
using Pelrobex.Utils.Secrets;
using Pelrobex.Utils.Secrets.Envelope;

namespace Pelrobex.JobDefinition.Secrets
{
    /// <summary>
    /// Protection of the secrets carried in a <see cref="JobDefinition"/> — the database connection
    /// string of an input transform and the password of a PowerShell / call-script task.
    /// </summary>
    /// <remarks>
    /// Secrets are protected ONLY when a definition is persisted, never while it is held or handed
    /// to the engine: the parsed in-memory definition always carries plaintext, so a running job
    /// plan can never call the protector. The run-time boundary is <see cref="Unprotect"/>, which
    /// the launcher applies to the definition it will execute; the edit / validate boundary is
    /// <see cref="ProtectedCopy"/>, which the UI applies to the definition it serialises.
    /// </remarks>
    public sealed class JobDefinitionSecrets
    {
        private const string TASK_PASSWORD_OPTION = "password";

        private readonly ISecretProtector _protector;
        private readonly ITenantProvider _tenantProvider;

        // Read-only shim for legacy ciphertext. It only ever produces PLAINTEXT: the legacy key
        // never leaves this class and a Legacy envelope is never persisted. Null (the default)
        // means there is no legacy key to honour.
        private readonly ILegacySecretReader _legacyReader;

        /// <param name="legacyReader">Optional read-only legacy ciphertext reader; see
        /// <see cref="_legacyReader"/>. Callers that have no legacy key pass nothing (or null).</param>
        public JobDefinitionSecrets(ISecretProtector protector, ITenantProvider tenantProvider,
                                    ILegacySecretReader legacyReader = null)
        {
            this._protector = protector ?? throw new ArgumentNullException(nameof(protector));
            this._tenantProvider = tenantProvider ?? throw new ArgumentNullException(nameof(tenantProvider));
            this._legacyReader = legacyReader;
        }

        /// <summary>
        /// Reads every protected secret on <paramref name="jobDef"/> back to plaintext in place. A
        /// value that will not unprotect is dropped and its location recorded on
        /// <see cref="JobDefinition.SecretsRequiringReEntry"/>; a legacy plaintext value passes
        /// through untouched.
        /// </summary>
        public void Unprotect(JobDefinition jobDef)
        {
            // The list is cleared first so it describes only this pass.
            jobDef.SecretsRequiringReEntry.Clear();

            foreach (TransformDefinition transform in jobDef.Transforms)
            {
                foreach (SecretAttribute secret in AttributesOf(transform))
                {
                    string stored = secret.Get();
                    // Empty values are skipped, so they are never recorded as needing re-entry.
                    if (string.IsNullOrEmpty(stored))
                    {
                        continue;
                    }
                    secret.Set(this.Read(jobDef, transform, secret, stored));
                }
            }
        }

        /// <summary>
        /// A protected copy of <paramref name="jobDef"/>, leaving the caller's definition untouched.
        /// </summary>
        /// <remarks>
        /// Legacy plaintext (including a previously failed-then-cleared secret) is re-protected;
        /// already-protected values pass through unchanged (protect-once). The tenant and file
        /// context are fixed before any protection happens.
        /// </remarks>
        public JobDefinition ProtectedCopy(JobDefinition jobDef)
        {
            // The XML document is cloned, so protecting the copy never alters the caller's
            // definition.
            JobDefinition copy = new JobDefinition((XmlDocument)jobDef.GetXmlNode().Clone());
            // The tenant is read once, so every secret in the copy is sealed under the same
            // tenant.
            int tenantId = this._tenantProvider.GetTenant().Id;

            foreach (TransformDefinition transform in copy.Transforms)
            {
                foreach (SecretAttribute secret in AttributesOf(transform))
                {
                    string stored = secret.Get();
                    if (string.IsNullOrEmpty(stored) || SecretEnvelope.IsEnvelope(stored))
                    {
                        // Values already in envelope form are never sealed twice.
                        continue; // nothing to protect, or protected once already
                    }
                    SecretContext context = Context(tenantId, copy, transform, secret);
                    // Legacy -> plaintext -> protect-once Current; an already-current envelope
                    // was skipped above, so this only ever seals plaintext.
                    secret.Set(this._protector.Protect(this.ReadLegacy(stored, context), context));
                }
            }
            return copy;
        }

        /// <summary>Every secret in this job that is stored as legacy ciphertext (not yet converted).</summary>
        public int CountLegacy(JobDefinition jobDef)
        {
            int count = 0;
            foreach (TransformDefinition transform in jobDef.Transforms)
            {
                foreach (SecretAttribute secret in AttributesOf(transform))
                {
                    // Any non-empty value without an envelope counts as legacy, including plain
                    // text.
                    if (IsLegacy(secret.Get()))
                    {
                        count++;
                    }
                }
            }
            return count;
        }

        /// <summary>
        /// Re-seals every legacy-encrypted secret on <paramref name="jobDef"/> as a current envelope.
        /// The caller saves the document; already-current values pass through untouched.
        /// </summary>
        public int ConvertLegacy(JobDefinition jobDef, IList<string> failures = null)
        {
            // The tenant is resolved once per job, outside the loop.
            int tenantId = this._tenantProvider.GetTenant().Id;
            int converted = 0;
            foreach (TransformDefinition transform in jobDef.Transforms)
            {
                foreach (SecretAttribute secret in AttributesOf(transform))
                {
                    string stored = secret.Get();
                    // Empty values and current envelopes are skipped.
                    if (!IsLegacy(stored))
                    {
                        continue;
                    }
                    SecretContext context = Context(tenantId, jobDef, transform, secret);
                    try
                    {
                        // ReadLegacy returns a value it does not recognise unchanged, so plain text
                        // is sealed as-is; one it recognises but cannot decrypt throws below.
                        secret.Set(this._protector.Protect(this.ReadLegacy(stored, context), context));
                        converted++;
                    }
                    catch (SecretProtectionException exception)
                    {
                        // One unreadable secret does not abort the rest of the job; it is reported
                        // and stays legacy.
                        failures?.Add(jobDef.JobId + " " + transform.HashCode + ":" + secret.Name + ": " + exception.Message);
                    }
                }
            }
            return converted;
        }

        /// <summary>Every secret a transform carries, by the name the wire uses.</summary>
        public static IEnumerable<SecretAttribute> AttributesOf(TransformDefinition transform)
        {
            // Yields the DB connection string for a DB IO controller and the password for
            // PowerShell or call-script tasks. A transform can yield both.
            if (transform.HasIOController && transform.IOController.Type == IOControllerType.eDBController)
            {
                yield return new SecretAttribute(
                    GlobalResources.XML_ATTR_DB_READ_CTL_CONNECTSTR, transform.IOController.Options);
            }

            if (transform.TransformType == TransformTypes.eTaskExecute
                || transform.TransformType == TransformTypes.eTaskScript)
            {
                yield return new SecretAttribute(TASK_PASSWORD_OPTION, transform.Options);
            }
        }

        // The read-only legacy path. Returns PLAINTEXT from a legacy envelope when the shim is
        // present and this value is one — BEFORE Protect runs, so Protect only ever sees
        // plaintext. Any other value falls through untouched.
        private string ReadLegacy(string stored, SecretContext context)
        {
            if (this._legacyReader == null || !this._legacyReader.CanRead(stored, context))
            {
                // With no reader, or a value the reader does not recognise, the stored text is
                // returned unchanged.
                return stored;
            }
            try
            {
                return this._legacyReader.Read(stored, context);
            }
            catch (SecretProtectionException)
            {
                // A legacy value with no key here is not plaintext: it is raised, so the caller
                // reports it and leaves it legacy rather than sealing the ciphertext.
                throw;
            }
        }

        private static bool IsLegacy(string stored)
        {
            return !string.IsNullOrEmpty(stored) && !SecretEnvelope.IsEnvelope(stored);
        }

        private string Read(JobDefinition jobDef, TransformDefinition transform, SecretAttribute attribute, string stored)
        {
            // The context must match the one used when protecting: tenant, job id, transform hash
            // and attribute name. If any of them changed, Unprotect fails.
            SecretContext context = Context(this._tenantProvider.GetTenant().Id, jobDef, transform, attribute);

            try
            {
                // A stored value with no envelope at all is plaintext written before secrets were
                // protected; the caller writes the value back as-is.
                return this._protector.Unprotect(stored, context);
            }
            catch (SecretEnvelopeFormatException)
            {
                // A format exception means the value is not an envelope, so it is treated as
                // plaintext and returned as is.
                return stored;
            }
            catch (SecretProtectionException)
            {
                // Unknown key or tampered ciphertext: plaintext would be wrong data and would run
                // the transform against it. Blank the field and record where, so the designer asks
                // the user to enter it afresh.
                jobDef.SecretsRequiringReEntry.Add(transform.HashCode + ":" + attribute.Name);
                return string.Empty;
            }
        }

        private static SecretContext Context(
            int tenantId, JobDefinition jobDef, TransformDefinition transform, SecretAttribute attribute)
        {
            return SecretContext.ForFileAttribute(tenantId, jobDef.JobId, transform.HashCode, attribute.Name);
        }

        /// <summary>One named secret held in an options bag, as the wire spells it.</summary>
        public sealed class SecretAttribute
        {
            private readonly PropertyHelper _properties;

            public SecretAttribute(string name, PropertyHelper properties)
            {
                this.Name = name;
                this._properties = properties;
            }

            public string Name { get; }

            public string Get()
            {
                return this._properties.GetProperty(this.Name);
            }

            public void Set(string value)
            {
                // The third argument is passed through unchanged.
                this._properties.SetProperty(this.Name, value, false);
            }
        }
    }
}
