using System.Collections;
using System.Collections.Generic;
using System.Xml;

using Pelrobex.Utils;
using Pelrobex.Resources;

namespace Pelrobex.JobDefinition
{
    /// <summary>
    /// The annotations of a job, held under one ANNOTATIONS node in the job XML.
    /// </summary>
    public class Annotations : IEnumerable<Annotation>
    {
        #region Constants
        internal const string ANNOTATIONS_NODE = "ANNOTATIONS";
        internal const string ANNOTATION_NODE = "ANNOTATION";
        #endregion

        #region Private NonPublic
        private JobDefinition _jobDef;
        #endregion

        #region Public Properties
        public XmlNode AnnotationOuter { get; private set; }
        #endregion

        #region Internal Construction
        internal Annotations(JobDefinition jobDef)
        {
            _jobDef = jobDef;
            // The node is looked up under the job detail root.
            AnnotationOuter = _jobDef.XmlHelper.GetNode(GlobalResources.XML_JOB_DETAIL_GRANDEST_PARENT + "/" + ANNOTATIONS_NODE);

            // Create a new one if it is not there
            if (AnnotationOuter == null)
            {
                // A new node is generated here, but this constructor does not insert it into the
                // document.
                AnnotationOuter = CreateAnnotationsNode();
            }
        }
        #endregion

        #region Public Interface

        /// <summary>
        /// Creates a new annotation and adds it to collection. 
        /// The hash code must be unique
        /// </summary>
        /// <param name="hashCode">the unique hashcode </param>
        /// <returns></returns>
        public Annotation Create(string hashCode)
        {
            // Nothing checks that the hash code is unique. Because lookup uses a single-node
            // query, a duplicate may be hidden behind an earlier annotation.
            var newNode = _jobDef.XmlHelper.GenerateNode(ANNOTATION_NODE);

            XmlHelper.InsertNode(newNode, AnnotationOuter);

            return new Annotation(newNode, hashCode);
        }

        /// <summary>
        /// Retrieves an annotation, given a hashCode.
        /// </summary>
        /// <param name="hashCode">the field hashCode</param>
        /// <returns>an annotation instance or null if it does not exist</returns>
        public Annotation this[string hashCode]
        {
            get
            {
                XmlNode node = GetAnnotationNode(hashCode);

                if (node == null)
                    return null;

                // A new wrapper is returned on each access; all wrappers share the same node.
                return new Annotation(node);
            }
        }

        /// <summary>
        /// Removes an annotation with a given hashcode
        /// </summary>
        /// <param name="hashCode">The field hashCode</param>
        public void Remove(string hashCode)
        {
            XmlNode node = GetAnnotationNode(hashCode);
            // Removing a hash code that does not exist does nothing.
            if (node == null)
                return;
            
            XmlHelper.DeleteNode(node);
        }
        #endregion

        #region IEnumerable Members
        IEnumerator<Annotation> IEnumerable<Annotation>.GetEnumerator()
        {
            // Every child node is wrapped, whatever its name.
            foreach (XmlNode node in AnnotationOuter)
            {
                yield return new Annotation(node);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            foreach (XmlNode node in AnnotationOuter)
            {
                yield return new Annotation(node);
            }
        }
        #endregion

        #region Private members

        private XmlNode GetAnnotationNode(string hashCode)
        {
            // The hash code is placed directly inside an XPath literal, so a value that contains a
            // single quote breaks the query.
            return XmlHelper.GetNode(string.Format("{0}[@{1}='{2}']", ANNOTATION_NODE, "hashcode", hashCode), AnnotationOuter);
        }

        private XmlNode CreateAnnotationsNode()
        {
            return _jobDef.XmlHelper.GenerateNode(ANNOTATIONS_NODE);
        }

        #endregion
    }
}
