/*
 * Carries a master page event's kind, an arbitrary tag object and a cancel flag, with custom
 * serialization. GetObjectData writes the three values under fixed keys, and the serialization
 * constructor reads them back under the same keys.
 */
using System;
using System.Runtime.Serialization;

namespace Pelrobex.IManWebUI
{
    [Serializable]
    public class MasterPageEventArgs : ISerializable
    {
        /// <summary>
        /// These key names must match between GetObjectData and the serialization constructor, or
        /// deserialization fails.
        /// </summary>
        private const String SERIALISE_EVENTTYPE_NAME = "eventtype";
        private const String SERIALISE_TAG_NAME = "eventtag";
        private const String SERIALISE_CANCEL_NAME = "cancel";

        public MasterPageEventArgs(MasterPageEventEnum evtType,Object tag)
        {
            EventType = evtType;
            Tag = tag;
        }

        public MasterPageEventArgs(SerializationInfo info, StreamingContext ctxt)
        {
            EventType = (MasterPageEventEnum) info.GetValue(SERIALISE_EVENTTYPE_NAME,typeof(MasterPageEventEnum));
            Tag = info.GetValue(SERIALISE_TAG_NAME,typeof(object));
            // Throws if the stored data has no cancel entry.
            Cancel = info.GetBoolean(SERIALISE_CANCEL_NAME);
        }

        public MasterPageEventEnum EventType
        {
            get; private set;
        }

        public Object Tag
        {
            get; private set;
        }

        /// <summary>
        /// The only property with a public setter, so whoever receives the event can change it.
        /// </summary>
        public bool Cancel
        {
            get; set;
        }

        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue(SERIALISE_EVENTTYPE_NAME, EventType);
            info.AddValue(SERIALISE_TAG_NAME, Tag);
            info.AddValue(SERIALISE_CANCEL_NAME,Cancel);
        }
    }
}
