/*
 * Exception thrown when the security configuration can't be determined, for example when
 * components disagree on their user. The constructor that takes config and inner passes an empty
 * message to the base. Serialization defers to System.Exception.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.Utils.Configuration
{
	[Serializable()]
	public class SecurityConfigurationException : System.Exception, ISerializable
	{
		public SecurityConfigurationException(string message) : base(message) { }
        public SecurityConfigurationException(string config, Exception inner) : base(string.Empty, inner) { }

		protected SecurityConfigurationException(SerializationInfo info, StreamingContext context)
			: base(info, context) { }

		void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
		{
			base.GetObjectData(info, context);
		}
	}
}
