using MSMQ.Messaging;
using System;
using System.IO;
using System.Text;
using System.Text.Json;
namespace Pelrobex.Utils.Messaging.Windows
{
    /// <summary>
    /// Classe interne et générique pour la sérialisation et la désérialisation en Json d'instance des messages MSMQ.
    /// </summary>
    /// <typeparam name="T">Type de l'objet sérialisé / désérialisé.</typeparam>
    internal class JsonMessageFormatter<T> : IMessageFormatter
    {
        private readonly JsonSerializerOptions _jsonSerializerOptions;
        /// <summary>
        /// Constructeur de la classe JsonMessageFormatter.
        /// </summary>
        /// <param name="jsonSerializerOptions">Options de sérialisation</param>
        public JsonMessageFormatter(JsonSerializerOptions jsonSerializerOptions = null)
        {
            // A null value leaves System.Text.Json on its default options for both writing and
            // reading.
            _jsonSerializerOptions = jsonSerializerOptions;
        }
        /// <summary>
        /// Permet de savoir si on peut lire un message.
        /// </summary>
        /// <param name="message">Message à lire</param>
        /// <returns>True s'il n'y a pas d'exception, sinon false.</returns>
        public bool CanRead(Message message)
        {
            // CanRead runs a full deserialization, so it costs as much as Read. Any failure,
            // including a null or unreadable body stream, is reported as false.
            try
            {
                this.Read(message);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Clone du formateur MSMQ.
        /// </summary>
        /// <returns>Clone du formateur MSMQ.</returns>
        public object Clone()
        {
            // The clone shares the same options instance rather than a copy.
            return new JsonMessageFormatter<T>(_jsonSerializerOptions);
        }
        /// <summary>
        /// The body stream must be present and readable, or InvalidOperationException is thrown.
        /// The stream is rewound afterwards, so the body can be read again.
        /// </summary>
        public object Read(Message message)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }
            if (message.BodyStream == null)
            {
                throw new InvalidOperationException("Message body stream is null.");
            }
            if (!message.BodyStream.CanRead)
            {
                throw new InvalidOperationException("Message body stream is not readable.");
            }
            //Le StreamReader ne doit pas fermer le stream.
            using (StreamReader reader = new StreamReader(message.BodyStream, Encoding.UTF8, true, 1024, true))
            {
                // The last constructor argument keeps the body stream open when the reader is
                // disposed. The private Read relies on this to reset its position.
                return this.Read(message, reader);
            }
        }
        /// <summary>
        /// Permet d'écrire un contenu dans un message MSMQ.
        /// </summary>
        /// <param name="message">Message à écrire</param>
        /// <param name="obj">Objet</param>
        public void Write(Message message, object obj)
        {
            if (message == null)
            {
                throw new ArgumentNullException(nameof(message));
            }
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }
            // Serializing with the runtime type rather than T keeps the members of derived types
            // in the JSON.
            Type objType = obj.GetType();
            //On sérialise directement vers un MemoryStream, plus efficace qu'une string intermédiaire.
            message.BodyStream = new MemoryStream(JsonSerializer.SerializeToUtf8Bytes(obj, objType, _jsonSerializerOptions));
            //MSMQ BodyType attend un code, pas un MIME.
            message.BodyType = 1;
        }
        /// <summary>
        /// Every deserialization failure, including an empty body, becomes an
        /// InvalidOperationException that carries the type name and the original exception text. A
        /// JSON "null" body yields default(T).
        /// </summary>
        private T Read(Message message, StreamReader reader)
        {
            try
            {
                string content = reader.ReadToEnd();
                //On désérialise directement depuis la string pour éviter le T:object intermédiaire.
                return JsonSerializer.Deserialize<T>(content, _jsonSerializerOptions);
            }
            catch (Exception ex)
            {
                throw new InvalidOperationException(string.Format(MessagingRsrc.DESERIALIZE_ERROR, typeof(T).Name, ex));
            }
            finally
            {
                //Repositionne le curseur à la position 0 du stream
                message.BodyStream.Position = 0;
            }
        }
    }
}
