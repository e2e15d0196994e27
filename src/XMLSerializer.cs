using UnityEngine;
using System.Collections;
using System.Collections.Generic;

// =============================================================================
// Serializer (the rest of the partial class in DataDB.ShopRowsAndTableLoader.cs)
// =============================================================================

public partial class XMLSerializer<T> where T:new()
{
	/// <summary>
	/// Builds one T per element named recordName under child. Each attribute "@x" of the element is
	/// handed to the property "XML_x" through SetProperty, in attribute-name order, so a row fills
	/// the same way every time. An attribute with no such property is skipped and logged once. A
	/// table without rows gives an empty list.
	/// </summary>
	void Serialize(XMLNode child, string recordName)
	{
		m_ResultObjects = new List<T>();

		XMLNodeList rows = child.GetNodeList(recordName);
		if (rows == null)
			return;

		List<string> missingProperties = new List<string>();
		foreach (XMLNode row in rows)
		{
			T newObject = new T();

			List<string> attributes = new List<string>();
			foreach (string key in row.Keys)
			{
				if (key.StartsWith("@"))
					attributes.Add(key);
			}
			attributes.Sort(string.CompareOrdinal);

			foreach (string attribute in attributes)
			{
				string propertyName = "XML_" + attribute.Substring(1);
				System.Reflection.PropertyInfo info;
				if (m_Properties.TryGetValue(propertyName, out info))
				{
					SetProperty(newObject, info, (string)row[attribute]);
				}
				else if (!missingProperties.Contains(propertyName))
				{
					missingProperties.Add(propertyName);
					Debug.Log(typeof(T).Name + " has no " + propertyName + "; the field is skipped.");
				}
			}

			m_ResultObjects.Add(newObject);
		}
	}
}
