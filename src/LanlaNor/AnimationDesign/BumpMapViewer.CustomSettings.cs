using System.Drawing;

namespace LanlaNor.AnimationDesign
{
    public partial class BumpMapViewer
    {
        /// <summary>
        /// The viewer's colours as read from the user settings (BumViewSceneColor,
        /// BumViewFirstLightColor, BumViewFirstLightColorSpecular).
        /// </summary>
        public static CustomSettings customSettings = new CustomSettings();

        public class CustomSettings
        {
            public Color sceneColor = Color.Gray;
            public Color firstLightColor = Color.White;
            public Color firstLightColorSpecular = Color.White;
        }
    }
}
