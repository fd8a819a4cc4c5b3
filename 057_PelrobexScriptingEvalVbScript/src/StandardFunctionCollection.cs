/*
 * Loads the built-in function list from an embedded XML resource, reading a name and a
 * comma-separated argument-count list from each function node. The list is loaded once, lazily,
 * and shared by every StandardFunctionCollection instance. Names are stored in lower case, so
 * lookups lower the query and compare exactly.
 */
using System;
using System.Linq;
using System.Xml;
using System.Reflection;
using System.Collections.Generic;
using Pelrobex.Utils;
using Pelrobex.Scripting.Common.Model;
using Pelrobex.Resources;

namespace Pelrobex.Scripting.Eval.VbScript
{
	public class StandardFunction : IFunction
	{
		public StandardFunction(string functionName, string argumentCountList)
		{
			this.Name = functionName;
			if (string.IsNullOrEmpty(argumentCountList))
			{
				// A missing or empty count list means the function takes no arguments.
				Arguments = new[] { 0 };
				return;
			}
			// Example: "1,2" gives Arguments 1 and 2; each piece is converted with
			// Converter.ConvertTo.
			string[] argumentCounts = argumentCountList.Split(',');
			Arguments = new int[argumentCounts.Length];
			for (int i = 0; i < argumentCounts.Length; i++)
			{
				Arguments[i] = Converter.ConvertTo<int>(argumentCounts[i]);
			}
		}

		public string Name
		{
			get;
		}

		public string Code
		{
			get;
			set;
		}

		public int[] Arguments
		{
			get;
		}
	}

	public class StandardFunctionCollection : IFunctionCollection
	{
		private const string RSRC_FUNCTION_HEADER = @"FunH.xml";

		private const string XML_ATTRIB_FUN_HDR_NAME = "name";
		private const string XML_ATTRIB_FUN_HDR_ARGUMENT_COUNT = "argcnt";

		static private Lazy<List<IFunction>> _functions = new Lazy<List<IFunction>>(() => LoadFunctions());

		public bool IsDynamic { get; }
		public DateTime LastUpdate => throw new NotSupportedException();

		public IFunction this[string functionName]
		{
			get
			{
				functionName = functionName.ToLowerInvariant();
				// Exact comparison works because LoadFunctions lowered every name; Find returns
				// null when nothing matches.
				return _functions.Value.Find(i => i.Name == functionName);
			}
		}

		public List<IFunction> Functions
		{
			// The shared list itself is returned, so a change made through one instance is seen by
			// all.
			get { return _functions.Value; }
		}

		private static List<IFunction> LoadFunctions()
		{
			List<IFunction> functions = new List<IFunction>();

			// Load XML file from resources into an XmlDocument object
			XmlDocument doc = new XmlDocument();
			doc.Load(ResourceHelper.GetEmbeddedResource(RSRC_FUNCTION_HEADER, typeof(StandardFunctionCollection).Assembly));

			string path = "/" + GlobalResources.VBWRAP_XML_FUNCTION_OUTER_NODE +
						  "/" + GlobalResources.VBWRAP_XML_FUNCTION_NODE;

			foreach (XmlNode node in doc.SelectNodes(path))
			{
				AttributeHelper attNodes = new AttributeHelper(node);
				string name = attNodes.AttributeByName(XML_ATTRIB_FUN_HDR_NAME).ToLowerInvariant();
				string argumentCounts = attNodes.AttributeByName(XML_ATTRIB_FUN_HDR_ARGUMENT_COUNT);
				functions.Add(new StandardFunction(name, argumentCounts));
			}
			
			return functions;
		}
	}
}
