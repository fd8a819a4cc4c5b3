/*
 * Exception for transform failures that can carry a job id and a transform hash code, and keeps
 * both through runtime serialization: GetObjectData writes them and the protected constructor
 * reads them back.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.DataService.Model
{
	[Serializable]
	public class TransformProcessException : Exception, ISerializable
	{
		/// <summary>
		/// Both key names must match in GetObjectData and the serialization constructor, or the
		/// values cannot be read back.
		/// </summary>
		private const string SERIALIZE_JOBID_KEY = "serializejobid";
		private const string SERIALIZE_TFM_HASH_KEY = "serializetfmhash";

		public string JobId
		{
			get;
		}

		public string TransformHashCode
		{
			get;
		}

		/// <summary>
		/// The constructors without a job id leave JobId and TransformHashCode null.
		/// </summary>
		public TransformProcessException(string message) : base(message)
		{
		}

		public TransformProcessException(string message, Exception inner) : base(message, inner)
		{
		}

		public TransformProcessException(string jobId, string transformHashCode, string message) : base(message)
		{
			JobId = jobId;
			TransformHashCode = transformHashCode;
		}

		public TransformProcessException(string jobId, string transformHashCode, string message, Exception inner) : base(message, inner)
		{
			JobId = jobId;
			TransformHashCode = transformHashCode;
		}

		protected TransformProcessException(SerializationInfo info, StreamingContext context) : 
			base(info, context)
		{
			JobId = info.GetString(SERIALIZE_JOBID_KEY);
			TransformHashCode = info.GetString(SERIALIZE_TFM_HASH_KEY);
		}

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			// The base call writes the message and inner exception before the two added values.
			base.GetObjectData(info, context);
			info.AddValue(SERIALIZE_TFM_HASH_KEY, TransformHashCode);
			info.AddValue(SERIALIZE_JOBID_KEY, JobId);
		}
	}
}
