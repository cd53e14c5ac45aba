/*
 * Converts object trees to and from a plist-like XML format. writeObject picks an element for each
 * runtime type (string, integer, real, true/false, date, color, dict, array, data) and recurses
 * into dictionaries and arrays. readObject maps each element name back to a value, recursing
 * through readDict, readSimpleDict and readArray. Types with no branch are written as nothing.
 * Elements with no branch, or whose text fails to parse, read back as null. Numbers and dates go
 * through ToString and TryParse under the current culture in both directions.
 */
using System;
using System.Xml;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Linq;
using System.Windows.Media;

namespace MightyBox.Configuration
{
	static public class PListSerializer
	{
		public static void serialize(object obj, string path)
		{
			// The file is written as UTF-16, indented one tab per nesting level.
			XmlTextWriter writer = new XmlTextWriter(path, System.Text.Encoding.Unicode);
			writer.Formatting = Formatting.Indented;
			writer.IndentChar = '\t';
			writer.Indentation = 1;
			XmlDocument doc = new XmlDocument();
			// Passing the document itself as the parent makes the top value the root element.
			writeObject(obj, doc, doc);
			doc.Save(writer);
			writer.Flush();
			writer.Close();
		}

		public static RType deserialize<RType>(StreamReader reader) {
			XmlDocument doc = new XmlDocument();
			// With no resolver, external DTDs and entities that the file references are not
			// fetched.
			doc.XmlResolver = null;
			doc.Load(reader);
			return (RType)readObject(doc.DocumentElement);
		}

		public static RType deserialize<RType>(string path) {
			using (StreamReader reader = File.OpenText(path)) {
				return deserialize<RType>(reader);
			}
		}

		/// <summary>
		/// Element names match case-insensitively. An integer, real or date whose text fails to
		/// parse falls through the remaining checks and returns null. So
		/// &lt;integer&gt;abc&lt;/integer&gt;, and an integer above int.MaxValue, both read as
		/// null.
		/// </summary>
		static object readObject(XmlNode node) {
			if (isTag(node, "string")) {
				return node.InnerText;
			}
			if (isTag(node, "integer")) {
				int num;
				if (int.TryParse(node.InnerText, out num)) {
					return num;
				}
			}
			if (isTag(node, "real")) {
				double num;
				if (double.TryParse(node.InnerText, out num)) {
					return num;
				}
			}
			if (isTag(node, "true")) {
				return true;
			}
			if (isTag(node, "false")) {
				return false;
			}
			if (isTag(node, "date")) {
				DateTime time;
				if (DateTime.TryParse(node.InnerText, out time)) {
					return time;
				}
			}
			if (isTag(node, "color")) {
				// Accepts the #AARRGGBB text that Color.ToString writes, as well as the color
				// names the converter knows.
				return ColorConverter.ConvertFromString(node.InnerText);
			}
			if (isTag(node, "dict")) {
				return readDict(node);
			}
			if (isTag(node, "sdict")) {
				return readSimpleDict(node);
			}
			if (isTag(node, "array")) {
				return readArray(node);
			}
			if (isTag(node, "data")) {
				MemoryStream stream = new MemoryStream(Convert.FromBase64String(node.InnerText));
				BinaryFormatter bf = new BinaryFormatter();
				// The binder checks every type named in the payload before the formatter creates
				// it.
				bf.Binder = new DataBinder();
				return bf.Deserialize(stream);
			}
			
			return null;
		}

		static object readArray(XmlNode node) {
			XmlNodeList children = node.ChildNodes;
			object[] arr = new object[children.Count];
			int index = 0;
			for(int i = 0; i < children.Count; i++) {
				if (children[i].NodeType == XmlNodeType.Element) {
					arr[index++] = readObject(children[i]);
				}
			}
			// Only element children are stored, so comments between items are skipped and the
			// buffer is shrunk to the number of elements found.
			if(index < children.Count) {
				Array.Resize<object>(ref arr, index);
			}
			// When there is at least one item and every item is a dictionary, the result is an
			// IDictionary<string, object>[]. Otherwise, including the empty case, it stays
			// object[].
			if (arr.Length > 0) {
				if (Array.TrueForAll(arr, delegate(object obj) {
					return (obj as IDictionary<string,object>) != null;
				})) {
					// Array covariance lets this typed array pass the object[] check in
					// writeObject, so it is written back as an array.
					return arr.Cast<IDictionary<string,object>>().ToArray();
				}
			}
			return arr;
		}

		static Dictionary<string, object> readDict(XmlNode node)
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			XmlNodeList children = node.ChildNodes;
			// Children are read as key/value pairs. A key followed by another key is dropped, and
			// a key that is the last child maps to null. Duplicate keys keep the later value.
			// Example: {"a": null, "b": 1} is written as
			// <key>a</key><key>b</key><integer>1</integer>, because null writes nothing, and it
			// reads back as {"b": 1}.
			for (int i = 0; i < children.Count; ++i) {
				if (isTag(children.Item(i), "key") && !isTag(children.Item(i + 1), "key")) {
					string key = children.Item(i).InnerText;
					object obj = readObject(children.Item(i + 1));
					// Steps past the value node so it is not examined as a key.
					++i;
					dict[key] = obj;
				}
			}

			return dict;
		}

		
		static Dictionary<string, object> readSimpleDict(XmlNode node)
		{
			Dictionary<string, object> dict = new Dictionary<string, object>();
			XmlNodeList children = node.ChildNodes;
			// Each child's element name is the key. A child whose first node is text yields that
			// text as a string. Otherwise its first child is read as a typed value, and an empty
			// child reads as null. Example:
			// <sdict><size><integer>3</integer></size><name>abc</name></sdict> gives {"size": 3,
			// "name": "abc"}.
			for (int i = 0; i < children.Count; ++i) {
				XmlNode childNode = children.Item(i);
				string key = childNode.Name;
				object obj = childNode.FirstChild is XmlText ? childNode.InnerText :
						                readObject(childNode.FirstChild);
				dict[key] = obj;
			}

			return dict;
		}

		static bool isTag(XmlNode node, string tagName) {
			// A missing node, such as the value after a dict's last key, matches no tag.
			return node != null && (string.Compare(node.Name, tagName, true) == 0);
		}

		/// <summary>
		/// Branches are tested in order and the first match wins. long, float and double are all
		/// written as real and read back as double.
		/// </summary>
		static void writeObject(object obj, XmlDocument doc, XmlNode parent) {
			if (obj is string) {
				writeTextElement("string", obj as string, doc, parent);
				return;
			}
			if (obj is int) {
				writeTextElement("integer", obj.ToString(), doc, parent);
				return;
			}
			if (obj is float || obj is double || obj is long) {
				writeTextElement("real", obj.ToString(), doc, parent);
				return;
			}
			if (obj is bool) {
				// bool.ToString gives True or False, so this writes an empty true or false
				// element.
				XmlElement boolElement = doc.CreateElement(obj.ToString().ToLower());
				parent.AppendChild(boolElement);
				return;
			}
			if (obj is DateTime) {
				writeTextElement("date", obj.ToString(), doc, parent);
				return;
			}
			if (obj is Color) {
				writeTextElement("color", ((Color)obj).ToString(), doc, parent);
				return;
			}
			if (obj is Dictionary<string, object>) {
				writeDict<object>(obj as Dictionary<string, object>, doc, parent);
				return;
			}

			if (obj is object[]) {
				writeArray(obj as object[], doc, parent);
				return;
			}
		
			// Any other ISerializable value is stored as base64 of its BinaryFormatter bytes. It
			// only reads back if every type in it passes DataBinder.
			if (obj is System.Runtime.Serialization.ISerializable) {
				MemoryStream stream = new MemoryStream();
				BinaryFormatter bf = new BinaryFormatter();
				bf.Serialize(stream, obj);
				string arrayData = Convert.ToBase64String(stream.ToArray());
				writeTextElement("data", arrayData, doc, parent);
			}
		}

		static void writeArray(object[] arr, XmlDocument doc, XmlNode parent) {
			XmlElement arrayElement = doc.CreateElement("array");
			parent.AppendChild(arrayElement);
			foreach (object obj in arr) {
				writeObject(obj, doc, arrayElement);
			}
		}

		static void writeDict<TValue>(Dictionary<string, TValue> dict, XmlDocument doc, XmlNode parent) {
			XmlElement dictElement = doc.CreateElement("dict");
			parent.AppendChild(dictElement);
			// Each entry becomes a key element immediately followed by its value, which is the
			// adjacency readDict relies on.
			foreach (string key in dict.Keys) {
				writeTextElement("key", key, doc, dictElement);
				writeObject(dict[key], doc, dictElement);
			}
		}

		static void writeTextElement(string tag, string text, XmlDocument doc, XmlNode parent) {
			XmlElement element = doc.CreateElement(tag);
			// Content goes in as a text node, so markup characters are escaped when the document
			// is saved.
			element.AppendChild(doc.CreateTextNode(text));
			parent.AppendChild(element);
		}

		/// <summary>
		/// A data element may hold only primitives, strings, decimals, dates and the generic
		/// collections of them; any other type in it is refused, so a file from elsewhere can't
		/// make the formatter build objects that run code.
		/// </summary>
		class DataBinder : SerializationBinder
		{
			public override Type BindToType(string assemblyName, string typeName)
			{
				// A name that cannot be resolved to a loaded type is refused in the same way as a
				// disallowed one.
				Type type = Type.GetType(typeName + ", " + assemblyName);
				if (type == null || !isAllowed(type))
					throw new SerializationException("Type not allowed in a data element: " + typeName);
				return type;
			}

			static bool isAllowed(Type type)
			{
				// Arrays are judged by their element type, so int[][] passes. A
				// System.Collections.Generic type passes when each generic argument passes:
				// List<string> is allowed, but List<object> is not.
				if (type.IsArray)
					return isAllowed(type.GetElementType());
				if (type.IsPrimitive || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime))
					return true;
				return type.Namespace == "System.Collections.Generic" && type.GetGenericArguments().All(isAllowed);
			}
		}
	}
}
