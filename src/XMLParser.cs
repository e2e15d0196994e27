using System;
using System.Text;

/// <summary>
/// Turns an XML document into an XMLNode tree. Every element is an XMLNode holding "_name", its
/// trimmed text under "_text", each attribute under "@name", and for every child element name an
/// XMLNodeList of those children in document order. The returned root has an empty name and holds
/// the document element, so a table is read as root.GetNode("NativeData>0"). The shipped tables,
/// the saves (written unescaped) and the replay file hold elements, attributes and text only.
/// </summary>
public class XMLParser
{
	public XMLNode Parse(string content)
	{
		XMLNode rootNode = NewNode(string.Empty);
		XMLNodeList openNodes = new XMLNodeList();
		XMLNode currentNode = rootNode;
		StringBuilder text = new StringBuilder();
		int i = 0;

		while (i < content.Length)
		{
			if (content[i] != '<')
			{
				text.Append(content[i]);
				++i;
				continue;
			}

			if (string.CompareOrdinal(content, i, "</", 0, 2) == 0)
			{
				int end = content.IndexOf('>', i);
				if (end == -1)
					throw new FormatException("XMLParser: unterminated end tag at " + i);

				string name = content.Substring(i + 2, end - i - 2).Trim();
				if (openNodes.Count == 0 || name != (string)currentNode["_name"])
					throw new FormatException("XMLParser: unexpected </" + name + "> at " + i);

				CloseNode(currentNode, text);
				currentNode = openNodes.Pop();
				i = end + 1;
			}
			else
			{
				currentNode["_text"] = (string)currentNode["_text"] + text.ToString();
				text.Length = 0;

				i = ParseStartTag(content, i + 1, openNodes, ref currentNode);
			}
		}

		if (openNodes.Count != 0)
			throw new FormatException("XMLParser: <" + (string)currentNode["_name"] + "> is not closed");

		CloseNode(rootNode, text);
		return rootNode;
	}

	/// <summary>
	/// Reads a start tag (name, attributes, then "&gt;" or "/&gt;") from i, just after its opening
	/// bracket; adds the new node to the current node's list of that name and, unless it is
	/// self-closing, makes it the current node. Returns the index after the tag.
	/// </summary>
	int ParseStartTag(string content, int i, XMLNodeList openNodes, ref XMLNode currentNode)
	{
		int start = i;
		i = SkipName(content, i);

		string name = content.Substring(start, i - start);
		if (name.Length == 0)
			throw new FormatException("XMLParser: element without a name at " + start);

		XMLNode node = NewNode(name);
		XMLNodeList list = currentNode[name] as XMLNodeList;
		if (list == null)
		{
			list = new XMLNodeList();
			currentNode[name] = list;
		}
		list.Push(node);

		while (true)
		{
			while (i < content.Length && char.IsWhiteSpace(content[i]))
				++i;

			if (i >= content.Length)
				throw new FormatException("XMLParser: unterminated tag <" + name + ">");

			if (content[i] == '>')
			{
				openNodes.Push(currentNode);
				currentNode = node;
				return i + 1;
			}

			if (content[i] == '/')
			{
				if (i + 1 >= content.Length || content[i + 1] != '>')
					throw new FormatException("XMLParser: bad tag <" + name + ">");

				node["_text"] = string.Empty;
				return i + 2;
			}

			int attributeStart = i;
			i = SkipName(content, i);
			string attributeName = content.Substring(attributeStart, i - attributeStart);

			while (i < content.Length && char.IsWhiteSpace(content[i]))
				++i;

			if (attributeName.Length == 0 || i >= content.Length || content[i] != '=')
				throw new FormatException("XMLParser: attribute without a value in <" + name + ">");

			++i;
			while (i < content.Length && char.IsWhiteSpace(content[i]))
				++i;

			if (i >= content.Length || (content[i] != '"' && content[i] != '\''))
				throw new FormatException("XMLParser: unquoted value of " + attributeName + " in <" + name + ">");

			char quote = content[i];
			int valueEnd = content.IndexOf(quote, i + 1);
			if (valueEnd == -1)
				throw new FormatException("XMLParser: unterminated value of " + attributeName + " in <" + name + ">");

			node["@" + attributeName] = content.Substring(i + 1, valueEnd - i - 1);
			i = valueEnd + 1;
		}
	}

	static int SkipName(string content, int i)
	{
		while (i < content.Length && !char.IsWhiteSpace(content[i]) && content[i] != '>' && content[i] != '/' && content[i] != '=')
			++i;

		return i;
	}

	static XMLNode NewNode(string name)
	{
		XMLNode node = new XMLNode();
		node["_name"] = name;
		node["_text"] = string.Empty;
		return node;
	}

	static void CloseNode(XMLNode node, StringBuilder text)
	{
		node["_text"] = ((string)node["_text"] + text.ToString()).Trim();
		text.Length = 0;
	}
}
