/*
 * Defines six shortcut commands, one for each primitive (cylinder, sphere, plane, torus, geosphere
 * and n-gon), whose shape comes from a semicolon-separated parameter string. Each command's
 * constructor sets its name, group, colour and parameter description, then appends the command to
 * shortCutObjectTools. BuildShortCutObjectParamsTools first puts that list into
 * arModelingShortcutTools and only then constructs the six commands, so they become reachable from
 * there as they are added. When a command runs, Execute hands creation to the matching
 * ModelDesigner CreateX_Params method and then runs the base command's Execute.
 */
namespace LanlaNor.AnimationDesign
{
    public partial class ModelDesigner : IVertexSelector
    {
        public partial class ShortCutToolManager
        {
            /// <summary>The parameter-driven object commands (the steps of the composite tools made from a primitive tool's settings).</summary>
            public System.Collections.ArrayList shortCutObjectTools = new System.Collections.ArrayList();

            // Parameter-driven primitive commands, as the P_ polygon commands: the format string lists
            // the fields (semicolon separated) in the order CreateCompositeToolFromSettings writes them,
            // and ModelDesigner reads them and creates the object.
            class ShortCutOpCreateCylinder_Params : ShortCutModelingOperation
            {
                /// <summary>
                /// Constructing a command also registers it, because every new instance appends
                /// itself to shortCutObjectTools, so building the same command twice lists it
                /// twice. modelDesigner.shortCutToolManager must already be set before
                /// construction, since both the group name and the list are read through it.
                /// </summary>
                public ShortCutOpCreateCylinder_Params(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    this.toolName = "P_Create Cylinder";
                    this.groupName = modelDesigner.shortCutToolManager.objectToolGroupName;
                    this.groupColor = ShortCutOperation.CommonGroupColor;
                    this.canbeUserDisable = true;
                    // The format has seven fields, each with its type in parentheses. The sample
                    // gives one value per field in the same order: Radius1 50, Radius2 50, Length
                    // 100, Slices 16, Stacks 1, Caps 1 and QuadCap false.
                    this.strInputParamFormat = "Radius1(float); Radius2(float); Length(float); Slices(int); Stacks(int); Caps(int); QuadCap(bool)";
                    this.strInputParamSample = "50;             50;             100;           16;         1;           1;         false";
                    modelDesigner.shortCutToolManager.shortCutObjectTools.Add(this);
                }

                public override void Execute()
                {
                    // Creation comes first, and base.Execute runs only after it returns. An
                    // exception thrown while creating skips the base step.
                    modelDesigner.CreateCylinder_Params();
                    base.Execute();
                }
            }

            class ShortCutOpCreateSphere_Params : ShortCutModelingOperation
            {
                public ShortCutOpCreateSphere_Params(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    this.toolName = "P_Create Sphere";
                    this.groupName = modelDesigner.shortCutToolManager.objectToolGroupName;
                    this.groupColor = ShortCutOperation.CommonGroupColor;
                    this.canbeUserDisable = true;
                    // The format has four fields. The sample gives Radius 50, Slices 16, Stacks 8
                    // and QuadCap false.
                    this.strInputParamFormat = "Radius(float); Slices(int); Stacks(int); QuadCap(bool)";
                    this.strInputParamSample = "50;           16;         8;           false";
                    modelDesigner.shortCutToolManager.shortCutObjectTools.Add(this);
                }

                public override void Execute()
                {
                    modelDesigner.CreateSphere_Params();
                    base.Execute();
                }
            }

            class ShortCutOpCreatePlane_Params : ShortCutModelingOperation
            {
                public ShortCutOpCreatePlane_Params(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    this.toolName = "P_Create Plane";
                    this.groupName = modelDesigner.shortCutToolManager.objectToolGroupName;
                    this.groupColor = ShortCutOperation.CommonGroupColor;
                    this.canbeUserDisable = true;
                    // The format has two float sizes followed by two integer segment counts. The
                    // sample gives Width 100 and Length 100 with one segment each way.
                    this.strInputParamFormat = "Width(float); Length(float); WidthSegs(int); LengthSegs(int)";
                    this.strInputParamSample = "100;         100;           1;                1";
                    modelDesigner.shortCutToolManager.shortCutObjectTools.Add(this);
                }

                public override void Execute()
                {
                    modelDesigner.CreatePlane_Params();
                    base.Execute();
                }
            }

            class ShortCutOpCreateTorus_Params : ShortCutModelingOperation
            {
                public ShortCutOpCreateTorus_Params(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    this.toolName = "P_Create Torus";
                    this.groupName = modelDesigner.shortCutToolManager.objectToolGroupName;
                    this.groupColor = ShortCutOperation.CommonGroupColor;
                    this.canbeUserDisable = true;
                    // The field names stand as written: Radius1, Radius2, Slides and Rings. The
                    // sample gives Radius1 20, Radius2 50, Slides 16 and Rings 8.
                    this.strInputParamFormat = "Radius1(float); Radius2(float); Slides(int); Rings(int)";
                    this.strInputParamSample = "20;              50;             16;         8";
                    modelDesigner.shortCutToolManager.shortCutObjectTools.Add(this);
                }

                public override void Execute()
                {
                    modelDesigner.CreateTorus_Params();
                    base.Execute();
                }
            }

            class ShortCutOpCreateGeoSphere_Params : ShortCutModelingOperation
            {
                public ShortCutOpCreateGeoSphere_Params(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    this.toolName = "P_Create GeoSphere";
                    this.groupName = modelDesigner.shortCutToolManager.objectToolGroupName;
                    this.groupColor = ShortCutOperation.CommonGroupColor;
                    this.canbeUserDisable = true;
                    // Three bool flags follow the radius and level. In the sample, Level is 2 and
                    // only Icosa is true.
                    this.strInputParamFormat = "Radius(float); Level(int); Icosa(bool); Octa(bool); Tetra(bool)";
                    this.strInputParamSample = "50;             2;         true;          false;       false";
                    modelDesigner.shortCutToolManager.shortCutObjectTools.Add(this);
                }

                public override void Execute()
                {
                    modelDesigner.CreateGeoSphere_Params();
                    base.Execute();
                }
            }

            class ShortCutOpCreateNGon_Params : ShortCutModelingOperation
            {
                public ShortCutOpCreateNGon_Params(ModelDesigner modelDesigner) : base(modelDesigner)
                {
                    this.toolName = "P_Create NGon";
                    this.groupName = modelDesigner.shortCutToolManager.objectToolGroupName;
                    this.groupColor = ShortCutOperation.CommonGroupColor;
                    this.canbeUserDisable = true;
                    // This is the shortest format, with two radii and a side count. The sample
                    // gives both radii 50 and Sides 6.
                    this.strInputParamFormat = "Radius1(float); Radius2(float); Sides(int)";
                    this.strInputParamSample = "50;             50;             6";
                    modelDesigner.shortCutToolManager.shortCutObjectTools.Add(this);
                }

                public override void Execute()
                {
                    modelDesigner.CreateNGon_Params();
                    base.Execute();
                }
            }

            /// <summary>Builds the parameter-driven object commands, with no default key.</summary>
            private void BuildShortCutObjectParamsTools()
            {
                // The list is added while it is still empty. Because an ArrayList is a reference
                // type, every command the constructors below append is also visible through
                // arModelingShortcutTools.
                arModelingShortcutTools.Add(shortCutObjectTools);
                // No local variable keeps these instances. Each stays reachable through the list
                // its constructor added it to, and all six get the same InitializeHotKeys
                // arguments.
                new ShortCutOpCreateCylinder_Params(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutOpCreateSphere_Params(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutOpCreatePlane_Params(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutOpCreateTorus_Params(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutOpCreateGeoSphere_Params(modelDesigner).InitializeHotKeys(true, false);
                new ShortCutOpCreateNGon_Params(modelDesigner).InitializeHotKeys(true, false);
            }
        }
    }
}
