/*
 * Mirrors the instance part of a parsed pdx.xml as a tree of PDXXmlInstanceElement objects. Create
 * takes the reader's root XmlElement, and SetRootInstanceElement recurses through it. Each call
 * creates a node linked to its parent, copies the attributes as name/value pairs, then recurses
 * into each child element and adds the result to the node's children. Text and other non-element
 * nodes are dropped, so the tree holds only element names, attributes and nesting. The recursion
 * depth equals the nesting depth of the document.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Xml;

using PDXplorer.DataAccess.XmlReader;

namespace PDXplorer.PdxXml
{
	public class PDXXmlInstance
	{
		private PDXXmlInstanceElement	rootInstanceElement;
        private XmlElement				rootXmlInstanceElement;
        
        private PDXXmlInstance ()
        {
        }

        
        public static PDXXmlInstance Create(PDXXmlReader pdxXmlReader)
		{
            DateTime startTime = DateTime.Now;
			PDXXmlInstance		pdxXmlInstance		= new PDXXmlInstance ();
			XmlElement			rootElement			= pdxXmlReader.RootXmlInstanceElement;

			PDXXmlInstanceElement	newElement		= pdxXmlInstance.SetRootInstanceElement (rootElement, null);
			pdxXmlInstance.rootInstanceElement		= newElement;

            DateTime endTime = DateTime.Now;
            TimeSpan timeSpan = endTime - startTime;
            Trace.WriteLine("PDXXmlInstance.Create " + timeSpan.TotalSeconds  );

			return pdxXmlInstance;
		}

		public PDXXmlInstanceElement RootInstanceElement
		{
			get	{ return this.rootInstanceElement; }
		}

        public XmlElement RootXmlInstanceElement
		{
			get	{ return this.rootXmlInstanceElement; }
		}

		/// <summary>
		/// Called with a null parent for the document root. Attributes are copied before children,
		/// and the finished node is returned for the caller to attach. For example, &lt;A
		/// x="1"&gt;&lt;B/&gt;text&lt;/A&gt; yields A with attribute x=1 and a single child B whose
		/// parent is A.
		/// </summary>
		private PDXXmlInstanceElement SetRootInstanceElement (XmlElement rootElement, PDXXmlInstanceElement parentElement)
		{
			string elementName								= rootElement.Name;
		
			PDXXmlInstanceElement	newInstanceElement		= new PDXXmlInstanceElement (elementName, parentElement);

			this.SetPDXXmlInstanceAttributes	(rootElement, newInstanceElement);
			this.SetPDXXmlChildInstanceElements (rootElement, newInstanceElement);

			return newInstanceElement;
		}

		private void SetPDXXmlInstanceAttributes(XmlElement xmlElement, PDXXmlInstanceElement instanceElement)
		{
			XmlAttributeCollection		attributes		= xmlElement.Attributes;
			if (attributes == null)
			{
				return;
			}

			// Replaces the empty collection made by the element constructor. Attributes keep their
			// document order.
			PDXXmlInstanceAttributes	newAttributes	= new PDXXmlInstanceAttributes ();
			
			// Loop through all of the current Attribute objects
			// of the attribute collection of the current node.
			IEnumerator myEnum		= attributes.GetEnumerator();
			while (myEnum.MoveNext())
			{
				XmlAttribute attribute	= (XmlAttribute) myEnum.Current;

				string name					= attribute.Name;
				string value				= attribute.Value;

				PDXXmlInstanceAttribute	newAttribute	= new PDXXmlInstanceAttribute  (name, value);

				newAttributes.Add (newAttribute);
			}

			instanceElement.PDXXmlInstanceAttributes		= newAttributes;
		}

		private void SetPDXXmlChildInstanceElements (XmlElement xmlElement, PDXXmlInstanceElement instanceElement)
		{
			XmlNodeList nodeList			= xmlElement.ChildNodes;
			if (nodeList == null)
			{
				return;
			}

			IEnumerator myEnum				= nodeList.GetEnumerator();
			while (myEnum.MoveNext())
			{
				// The <!Element> can contains either elements or text.
				// So, node may be XmlElement or XmlText
			
				Object o						= myEnum.Current;
				// The exact-type comparison keeps only nodes whose runtime type is XmlElement;
				// text, comments and other node kinds are skipped.
				Type oType						= typeof (System.Xml.XmlElement);
				if (o.GetType() == oType)
				{
					XmlElement	childElement	= (XmlElement) o;
					PDXXmlInstanceElement	newInstanceElement =
								this.SetRootInstanceElement (childElement, instanceElement);

					instanceElement.PDXXmlChildInstanceElements.Add (newInstanceElement);
				}
			}
		}
    }
}
