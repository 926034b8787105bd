/*
 * Imports and exports an outline as an XML tree of nested Item elements with ID, Name, Page and
 * Open attributes. ReadOutline turns each top-level Item into an Outline added to the model, and
 * AddXmlNode recurses so the XML nesting becomes the outline nesting. WriteOutline goes the other
 * way under a BookmarkExport root, with WriteXmlNodes recursing depth first through each Outline's
 * children.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using Aga.Controls.Tree;

namespace HandyOutliner.IO
{
	internal class StduSource : OutlineSource
	{
		public override void ReadOutline(string fileName, OutlineModel model, params object[] args)
		{
			TraceOutput.Info(Res.GetString("S_StartImporting", "STDU"));
			TraceOutput.Info(Res.GetString("S_FileNamePref") + fileName);

			XmlDocument xmlDoc = new XmlDocument();
			xmlDoc.Load(fileName);

			XmlNode xmlRoot = xmlDoc.DocumentElement;
			
			if (xmlRoot != null)
			{
				// The root name is lowered before matching, so any letter case of either name is
				// accepted; any other root throws before a node is added to the model.
				switch (xmlRoot.Name.ToLower())
				{
					case "outlineroot":
					case "bookmarkexport":
					{
						foreach (XmlNode node in xmlRoot.SelectNodes("Item"))
						{
							Outline outline = new Outline();
							AddXmlNode(node, outline);
							model.Nodes.Add(outline);
						}
						break;
					}

					default:
						throw new Exception(Res.GetString("S_WrongStduRoot"));
				}
			}

			TraceOutput.Info(Res.GetString("S_BookmarksImported"));
		}

		private static void AddXmlNode(XmlNode xmlNode, Outline outline)
		{
			//<Item ID="2127" Name="Executive Summary" Page="4"  Open="0"/>

			if (xmlNode.Attributes != null)
			{
				int id;
				// TryParse makes ID and Page lenient: a non-numeric value leaves the Outline's
				// current Id or Page in place instead of failing the import.
				if (Int32.TryParse(xmlNode.Attributes["ID"].Value, out id))
					outline.Id = id;

				int page;
				if (Int32.TryParse(xmlNode.Attributes["Page"].Value, out page))
					outline.Page = page;

				outline.Text = xmlNode.Attributes["Name"].Value.Trim();
				// SrcPage copies Page as it stands after parsing.
				outline.SrcPage = outline.Page;
			}

			foreach (XmlNode node in xmlNode.SelectNodes("Item"))
			{
				Outline o = new Outline();
				AddXmlNode(node, o);
				outline.Nodes.Add(o);
			}
		}

		public override void WriteOutline(string fileName, OutlineModel model, params object[] args)
		{
			TraceOutput.Info(Res.GetString("S_StartWriting", "STDU"));
			TraceOutput.Info(Res.GetString("S_FileNamePref") + fileName);

			XmlDocument xmlDoc = new XmlDocument();
			XmlDeclaration xmlDecl = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);
			XmlElement xmlRoot = xmlDoc.CreateElement("BookmarkExport");

			// DocumentElement is still null here, so the declaration becomes the first child and
			// the root appended next follows it.
			xmlDoc.InsertBefore(xmlDecl, xmlDoc.DocumentElement);
			xmlDoc.AppendChild(xmlRoot);

			WriteXmlNodes(xmlDoc, xmlRoot, model.Nodes);

			xmlDoc.Save(fileName);
			TraceOutput.Info(Res.GetString("S_BookmarksWriten"));
		}


		private static void WriteXmlNodes(XmlDocument xmlDoc, XmlElement parentXmlNode, IEnumerable<Node> nodes)
		{
			// The foreach casts each Node to Outline, so a node of another type throws
			// InvalidCastException.
			foreach (Outline o in nodes)
			{
				XmlElement xmlItem = xmlDoc.CreateElement("Item");
				
				XmlAttribute idAttribute = xmlDoc.CreateAttribute("ID");
				idAttribute.Value = o.Id.ToString();
				xmlItem.Attributes.Append(idAttribute);

				XmlAttribute nameAttribute = xmlDoc.CreateAttribute("Name");
				nameAttribute.Value = o.Text;
				xmlItem.Attributes.Append(nameAttribute);
					
				XmlAttribute pageAttribute = xmlDoc.CreateAttribute("Page");
				pageAttribute.Value = o.Page.ToString();
				xmlItem.Attributes.Append(pageAttribute);
				
				XmlAttribute openAttribute = xmlDoc.CreateAttribute("Open");
				openAttribute.Value = "0";
				xmlItem.Attributes.Append(openAttribute);

				parentXmlNode.AppendChild(xmlItem);

				WriteXmlNodes(xmlDoc, xmlItem, o.Nodes);
			}
		}
	}
}
