using System;
using System.Web;
using System.Xml;
using System.Drawing;
using System.Windows;
using System.Windows.Forms;
using System.Collections;
using System.Security;
using System.Security.Permissions;

using SlimDX;
using SlimDX.Direct3D9;

using Font=SlimDX.Direct3D9.Font;
using Matrix=SlimDX.Matrix;
using Vector2=SlimDX.Vector2;
using Vector3=SlimDX.Vector3;
using Vector4=SlimDX.Vector4;

using System.Runtime.InteropServices.ComTypes;







namespace LanlaNor.AnimationDesign
{
	//---------------class ModelFormatConverter-----------------
	//Interconvert Model Format, Export as Xml Character Model Format
	// These Collada pieces belong to the one Collada class of ModelDesigner.ModelFormatConverterTopLayer
	// (its readers are in the ModelDesigner pieces); ModelFormatConverter derives from that converter.
	public partial class ModelDesigner { public partial class ModelFormatConverterTopLayer
	{
		private partial class Collada
		{
	
	

			#region Collada Lights library



			#endregion
		}
	}

	
}
}
