using System;
using System.Collections.Generic;
using System.Reflection;

/// <summary>
/// Saves one object's public fields as XML elements and reads them back. A field whose name ends in
/// "List" is read by ProcessList with that element's Item nodes, one ending in "Data" by
/// ProcessData with that element; any other field (but Version, which is an attribute) is one
/// element holding its value's text. ObjectToXML writes the elements.
/// </summary>
public abstract class XMLNodeSerializer
{
	protected object m_Target;
	protected Dictionary<string, FieldInfo> m_Fields;

	/// <summary>
	/// Takes the object to save or fill and collects its public instance fields by name.
	/// </summary>
	public void Init(object target)
	{
		m_Target = target;
		m_Fields = new Dictionary<string, FieldInfo>();

		foreach (FieldInfo field in target.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
			m_Fields.Add(field.Name, field);
	}

	/// <summary>
	/// Fills the target from the element that holds its fields. An empty element gives an empty
	/// string.
	/// </summary>
	public void Serialize(XMLNode node)
	{
		foreach (KeyValuePair<string, FieldInfo> pair in m_Fields)
		{
			if (pair.Key == "Version")
				continue;

			if (pair.Key.EndsWith("List"))
			{
				ProcessList(pair.Key, node.GetNodeList(pair.Key + ">0>Item"));
			}
			else if (pair.Key.EndsWith("Data"))
			{
				ProcessData(pair.Key, node.GetNode(pair.Key + ">0"));
			}
			else
			{
				string text = node.GetValue(pair.Key + ">0>_text");
				if (text == null)
					text = string.Empty;

				pair.Value.SetValue(m_Target, Convert.ChangeType(text, pair.Value.FieldType));
			}
		}
	}

	public abstract string ObjectToXML();

	public abstract void ProcessList(string key, XMLNodeList itemNodeList);

	public abstract void ProcessData(string key, XMLNode node);
}
