/*
 * Parses the library_controllers part of a Collada document from an XmlTextReader into an object
 * tree: Library_controllers collects Controller objects, and each Controller keeps a Skin whose
 * reading is handed to Skin.Read. Each Read is called with the reader on its own start element. It
 * reads that element's attributes, then consumes child elements until its matching end element,
 * leaving the reader there for the caller. Elements with other names go to DummyRead. A mismatched
 * end tag or input that runs out throws Exception.
 */
using System.Collections;
using System;
using SlimDX;
using SlimDX.Direct3D9;
using System.Xml;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// 3D CG形式のモデルをBasicD3Dでインポートするためのコンバーターです.
    /// </summary>
    // These Collada pieces belong to the one Collada class of ModelDesigner.ModelFormatConverterTopLayer
    // (its readers are in the ModelDesigner pieces); ModelFormatConverter derives from that converter.
    public partial class ModelDesigner { public partial class ModelFormatConverterTopLayer
    {
        partial class Collada
        {
            #region library_controllersタグ


			partial class Library_controllers
			{
				public void Read(XmlTextReader reader)
				{
					// Name and IsEmptyElement are captured before the attribute loop, because
					// MoveToNextAttribute moves the reader onto attribute nodes, after which Name
					// gives an attribute's name.
					string endName = reader.Name;
					bool empty = reader.IsEmptyElement;

					#region attribute
					while (reader.MoveToNextAttribute())
					{
						if (reader.Name == "name") name = reader.Value;
						else if (reader.Name == "id") id = reader.Value;
						else { }
					}
					#endregion

					// A self-closing element such as <library_controllers id="a"/> has no end tag,
					// so returning here keeps the loop from reading on into the parent's content.
					if (empty) return;
					while (reader.Read())
					{
						switch (reader.NodeType)
						{
							case XmlNodeType.Element:

								switch (reader.Name)
								{
									#region controller
									case "controller":
										Controller ctrl = new Controller();
										// The controller is added before it is read, so it is
										// already in ar_controller even if its Read throws
										// partway.
										ar_controller.Add(ctrl);
										ctrl.Read(reader);
										break;
									#endregion
									#region
									default:
										DummyRead(reader);
										break;
									#endregion
								}
								break;
							case XmlNodeType.EndElement:
								// Child elements consume their own end tags inside their Read
								// calls, so the first EndElement seen here should be this
								// element's own; any other name throws.
								if (reader.Name != endName) throw new Exception();
								return;
						}
					}

					// Reaching here means the input ended before the closing tag.
					throw new Exception();
				}

				public ArrayList ar_controller = new ArrayList();
			}

			#endregion

			#region controllerタグ


			class Controller
			{
				string name;
				public string id;

				public Skin skin;


				public void Read(XmlTextReader reader)
				{
					string endName = reader.Name;
					bool empty = reader.IsEmptyElement;

					#region attribute
					while (reader.MoveToNextAttribute())
					{
						if (reader.Name == "name") name = reader.Value;
						else if (reader.Name == "id") id = reader.Value;
						else { }
					}
					#endregion

					if (empty) return;
					while (reader.Read())
					{
						switch (reader.NodeType)
						{
							case XmlNodeType.Element:

								switch (reader.Name)
								{
									#region skin
									case "skin":
										// A second skin child replaces the first, so only the last
										// one is kept.
										skin = new Skin();
										skin.Read(reader);
										break;
									#endregion
									#region
									default:
										DummyRead(reader);
										break;
									#endregion
								}
								break;
							case XmlNodeType.EndElement:
								if (reader.Name != endName) throw new Exception();
								return;
						}
					}

					throw new Exception();
				}
			}

			#endregion

            #region skinタグ


			partial class Skin
			{
				public string source;
				public Geometry geometry;

				Joints joints;
				Vertex_weights vertex_weights;

				#region join,vertex_weightsタグ 

				#endregion
			}

			#endregion
			
			#region library_nodesタグ

			#endregion

			#region library_geometriesタグ


			#endregion

			#region geometryタグ


			#endregion

			#region meshタグ



			#endregion
        }
    }
}
}
