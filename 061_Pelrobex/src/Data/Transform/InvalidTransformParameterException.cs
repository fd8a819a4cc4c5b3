using System;
using System.Runtime.Serialization;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// // An (InvalidRequiredTransformParameter) exception.
    /// </summary>
    [Serializable]
    public class InvalidTransformParameterException : Exception, ISerializable
    {
        #region ~ Constants ... (State Constants)

        private const string SERIALIZE_CLASSID_KEY = "serializeclassid";

        #endregion

        #region ... Variables ...

        private readonly string _classId;

        #endregion

        #region ~ Ctor ... (Object Creation & Destruction)

        /// <summary>
        /// Initializes a new instance of the InvalidRequiredTransformParameterException class.
        /// </summary>
        /// <param name="classId">The fully qualified class id.</param>
        /// <param name="message">The string message of the exception.</param>
        public InvalidTransformParameterException(string classId, string message) : base(message)
        {
            this._classId = classId;
        }

        /// <summary>
        /// Initializes a new instance of the InvalidRequiredTransformParameterException class.
        /// </summary>
        /// <param name="classId">The fully qualified class id.</param>
        /// <param name="message">The string message of the exception.</param>
        /// <param name="inner">Inner exception message.</param>
        public InvalidTransformParameterException(string classId, string message, Exception inner) : base(message, inner)
        {
            this._classId = classId;
        }   

        /// <summary>
        /// Serialization constructor
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected InvalidTransformParameterException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Reads the class id back under the same key that GetObjectData writes.
            this._classId = info.GetString(SERIALIZE_CLASSID_KEY);
        }

        #endregion

        #region ~ Message ... (Exception)

        /// <summary>
        /// Creates and returns a string representation of the current exception
        /// </summary>
        public override string Message => $"{this._classId} - {base.Message}";

        #endregion

        #region ~ GetObjectData ... (ISerializable Implementation)

        /// <summary>
        /// Calls the base first so the standard exception fields are stored alongside the class id.
        /// </summary>
        void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue(SERIALIZE_CLASSID_KEY, _classId);
        }
        #endregion
    }
}
