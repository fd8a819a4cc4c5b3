using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Pelrobex.Utils.Xml
{
    /// <summary>
    /// Builds and fills JSON trees along parsed JSON paths (see JSONParser).
    /// </summary>
    public static class JSONHelper
    {
        #region public methods
        /// <summary>
        /// The value of a property: the plain value of a JValue (null for JSON null), and for an
        /// object or array its JSON text when containerAsJson is set, else null. A null property
        /// gives null.
        /// </summary>
        public static object ValueFromProperty(JProperty property, bool containerAsJson = false)
        {
            if (property == null) return null;

            JValue value = property.Value as JValue;
            if (value != null) return value.Value;

            return containerAsJson ? property.Value.ToString(Formatting.None) : null;
        }

        /// <summary>
        /// Builds the empty tree a path describes, e.g. "a/b[]" gives {"a":{"b":[]}}, and "[]"
        /// gives []. No steps give null.
        /// </summary>
        public static JToken GenerateNodeTemplate(List<JSONNodeDefinition> nodeDefinitions)
        {
            if (nodeDefinitions == null || nodeDefinitions.Count == 0) return null;

            JSONNodeDefinition first = nodeDefinitions[0];
            JContainer root = string.IsNullOrEmpty(first.Name) && first.IsPredicate ? (JContainer)new JArray() : new JObject();
            JContainer current = root;

            foreach (JSONNodeDefinition node in nodeDefinitions)
            {
                if (node.IsParent || string.IsNullOrEmpty(node.Name)) continue;

                JObject parent = current as JObject;
                if (parent == null)
                {
                    parent = new JObject();
                    current.Add(parent);
                }

                JProperty property = NewProperty(node);
                parent.Add(property);
                current = (JContainer)property.Value;
            }

            return root;
        }

        /// <summary>
        /// Walks the steps from the container, creating each property that is missing (an array for
        /// a bracketed step, else an object), and returns the last step's JProperty; no steps give
        /// the container. Where a step goes on through an array, CreateNewOnAllLevels adds a new
        /// element object and the other actions reuse the last one.
        /// </summary>
        public static JContainer MergeNodeTokenPath(JContainer container, List<JSONNodeDefinition> nodeDefinitions, MergeNodeAction action)
        {
            JContainer current = container;

            foreach (JSONNodeDefinition node in nodeDefinitions)
            {
                if (node.IsParent)
                {
                    current = JSONParser.GetParent(current) as JContainer;
                    continue;
                }

                if (string.IsNullOrEmpty(node.Name)) continue;

                JObject parent = ObjectToWriteInto(current, action);
                JProperty property = parent.Property(node.Name);

                if (property == null)
                {
                    property = NewProperty(node);
                    parent.Add(property);
                }

                current = property;
            }

            return current;
        }

        /// <summary>
        /// Inserts a node: into an array (or a property holding one) as a new element; into an
        /// object (or a property holding one) a JProperty is added, and an object has its
        /// properties merged in, objects under the same name being merged in turn. A property that
        /// is already there takes the new value when overwrite is set, stays as it is for
        /// ReturnIfFoundAnywhere, and otherwise raises InvalidOperationException.
        /// </summary>
        public static void InsertNode(JContainer destination, JToken node, MergeNodeAction action, bool overwrite)
        {
            JProperty destinationProperty = destination as JProperty;
            JContainer target = destinationProperty != null ? destinationProperty.Value as JContainer : destination;

            if (target == null)
            {
                destinationProperty.Value = node;
                return;
            }

            if (target is JArray)
            {
                if (action == MergeNodeAction.InsertAtStart) target.AddFirst(node);
                else target.Add(node);
                return;
            }

            JObject targetObject = (JObject)target;

            if (node is JProperty)
            {
                MergeProperty(targetObject, (JProperty)node, action, overwrite);
            }
            else if (node is JObject)
            {
                // detached before they are added, so the caller's references stay in the tree
                foreach (JProperty property in ((JObject)node).Properties().ToList())
                {
                    property.Remove();
                    MergeProperty(targetObject, property, action, overwrite);
                }
            }
            else
            {
                targetObject.Add(node);
            }
        }
        #endregion

        #region private methods
        private static JProperty NewProperty(JSONNodeDefinition node)
        {
            return new JProperty(node.Name, node.IsPredicate ? (JToken)new JArray() : new JObject());
        }

        private static JObject ObjectToWriteInto(JToken token, MergeNodeAction action)
        {
            JProperty property = token as JProperty;
            JToken value = property != null ? property.Value : token;

            JArray array = value as JArray;
            if (array != null)
            {
                if (action != MergeNodeAction.CreateNewOnAllLevels && array.Last is JObject) return (JObject)array.Last;

                JObject element = new JObject();
                array.Add(element);
                return element;
            }

            if (!(value is JObject) && property != null)
            {
                property.Value = new JObject();
                value = property.Value;
            }

            return (JObject)value;
        }

        private static void MergeProperty(JObject target, JProperty property, MergeNodeAction action, bool overwrite)
        {
            JProperty existing = target.Property(property.Name);

            if (existing == null)
            {
                target.Add(property);
            }
            else if (existing.Value is JObject && property.Value is JObject)
            {
                InsertNode((JObject)existing.Value, property.Value, action, overwrite);
            }
            else if (overwrite)
            {
                existing.Value = property.Value;
            }
            else if (action != MergeNodeAction.ReturnIfFoundAnywhere)
            {
                throw new InvalidOperationException(XmlRsrc.JSON_INSERT_VALUE_ALREADY_SET_EXCEPTION);
            }
        }
        #endregion
    }
}
