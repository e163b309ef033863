/*
 * Wraps an XmlDocument under a name and registers each live wrapper in a static name-keyed
 * Hashtable, which the static LoadFromPath and LoadFromString check before creating a new one.
 * Loading, AddElement, GetElement and Save all work on the same document. Release unregisters the
 * name and sets the document to null, so it must be the last call on an instance.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Xml;

/// <summary>
/// 跨平台讀取XML
/// </summary>
public class MyXml
{
	private XmlDocument mXml;
	private string mName = string.Empty;
	public MyXml(string name)
	{
		mXml = new XmlDocument();
		mName = name;
		// A duplicate name only logs a warning; the new instance then replaces the old one in the
		// table.
		if(mHash.Contains(mName))
		{
			Debug.LogWarning(string.Format("*MyXml warning - name [ {0} ] is already use", name));
		}
		mHash[mName] = this;
	}

	private static Hashtable mHash = new Hashtable();

	/// <summary>
	/// 以路徑讀取XML
	/// </summary>
	public bool LoadFromPath(string path)
	{
		if(!string.IsNullOrEmpty(path))
		{
			try
			{
				// Load replaces the previous content; only IOException and XmlException become
				// false, and other exceptions reach the caller.
				mXml.Load(path);
				return true;
			}
			catch(IOException ex)
			{
				Debug.Log("*MyXml LoadFromPath exception : " + ex.Message);
				return false;
			}
			catch(XmlException ex)
			{
				Debug.Log("*MyXml LoadFromPath exception : " + ex.Message);
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// 以字串讀取XML
	/// </summary>
	public bool LoadFromString(string content)
	{
		if(!string.IsNullOrEmpty(content))
		{
			try
			{
				mXml.RemoveAll();
				mXml.LoadXml(content);
				return true;
			}
			catch(XmlException ex)
			{
				Debug.Log("*MyXml LoadFromString exception : " + ex.Message);
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// 在想要插入的節點下加入資料
	/// </summary>
	/// <param name="name">插入的節點名稱</param>
	/// <param name="innerText">改變文字冊數</param>
	/// <param name="attribute">要改變的屬性</param>
	public XmlElement AddElement(XmlNode node, string name, string innerText, params string[] attribute)
	{
		if(node == null)
		{
			// A null node means the document itself, so the element becomes the root; appending a
			// second root makes AppendChild throw InvalidOperationException.
			node = mXml;
		}
		XmlElement ele = mXml.CreateElement(name);
		node.AppendChild(ele);
		if(!string.IsNullOrEmpty(innerText))
		{
			ele.InnerText = innerText;
		}
		// attribute is a flat name/value list: ("id", "3", "lv", "1") sets id=3 and lv=1; an odd
		// count skips every attribute, but the element is still appended and returned.
		if(attribute == null || attribute.Length % 2 != 0)
		{
			Debug.Log("attribute count must be 2n");
			return ele;
		}
		for(int i = 0; i < attribute.Length; i += 2)
		{
			ele.SetAttribute(attribute[i], attribute[i + 1]);
		}
		return ele;
	}

	/// <summary>
	/// 取得其中一個節點
	/// </summary>
	/// <param name="name">節點名稱</param>
	/// <param name="attribute">共用屬性</param>
	public XmlElement GetElement(string name, params string[] attribute)
	{
		// name is an XPath evaluated from the document node, so a bare tag matches only the root
		// element; deeper nodes need a path such as "root/item".
		XmlNodeList nodes = mXml.SelectNodes(name);
		if(attribute == null || attribute.Length == 0 || attribute.Length % 2 != 0)
		{
			if(nodes != null && nodes.Count > 0)
			{
				return nodes[0] as XmlElement;
			}
			return null;
		}
		foreach(XmlNode node in nodes)
		{
			XmlElement ele = node as XmlElement;
			bool bCorrectAttribute = false;
			// Every pair must match: a missing attribute or a different value breaks out with
			// bCorrectAttribute false, and the node is skipped.
			for(int i = 0; i < attribute.Length; i += 2)
			{
				bCorrectAttribute = false;
				XmlAttribute att = ele.GetAttributeNode(attribute[i]);
				if(att == null)
				{
					break;
				}
				bCorrectAttribute = att.Value.Equals(attribute[i + 1]);
				if(!bCorrectAttribute)
				{
					break;
				}
			}
			if(bCorrectAttribute)
			{
				return ele;
			}
		}
		return null;
	}

	/// <summary>
	/// 儲存
	/// </summary>
	public void Save(string path)
	{
		mXml.Save(path);
	}

	/// <summary>
	/// 銷毀
	/// </summary>
	public void Release()
	{
		mHash.Remove(mName);
		mXml.RemoveAll();
		mXml = null;
		mName = string.Empty;
	}
	
	/// <summary>
	/// 取得或建立 MyXml 實體
	/// </summary>
	public static MyXml LoadFromPath(string name, string path)
	{
		// A missing key makes the Hashtable indexer return null, so a new wrapper is created and
		// registered; the load's bool result is discarded, and the wrapper is returned even when
		// loading failed.
		MyXml xml = mHash[name] as MyXml;
		if(xml == null)
		{
			xml = new MyXml(name);
		}
		xml.LoadFromPath(path);
		return xml;
	}

	/// <summary>
	/// 取得或建立 MyXml 實體
	/// </summary>
	public static MyXml LoadFromString(string name, string content)
	{
		MyXml xml = mHash[name] as MyXml;
		if(xml == null)
		{
			xml = new MyXml(name);
		}
		xml.LoadFromString(content);
		return xml;
	}
}
