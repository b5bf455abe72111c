namespace LanlaNor.AnimationDesign
{
    public partial class AnimationDesignGraphicWindow
    {
        /// <summary>Number of colour schemes; the user tool window export keeps images for each (Image0..Image3).</summary>
        public const int numPreferenceColorScheme = 4;

        /// <summary>The colour scheme in use, 0 to numPreferenceColorScheme - 1; saved with the preferences.</summary>
        public static int preferenceColorScheme = 0;

        /// <summary>The user tool window colours-and-fonts file of the current colour scheme.</summary>
        public static string GetUserButtonToolSettingsFileName_ColorsFonts()
        {
            return GetUserButtonToolSettingsFileName_ColorsFonts(preferenceColorScheme);
        }

        /// <summary>The user tool window colours-and-fonts file of one colour scheme (one file per scheme).</summary>
        public static string GetUserButtonToolSettingsFileName_ColorsFonts(int colorScheme)
        {
            return AnimationDesignForm.GetCustomSettinsFolderPath() + @"\UserButtonToolSettings_ColorsFonts" + colorScheme + ".xml";
        }
    }
}
