using System;
using System.Collections;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace LanlaNor
{
    /// <summary>
    /// Shared 3D, UI and text helpers. This part holds the user-interface scale settings, the
    /// snapping tolerances, and the name, file and unit text helpers.
    /// </summary>
    public static partial class My3DUtil
    {
        #region UI scale settings

        /// <summary>The user's overall interface scale (preference "OverallScale").</summary>
        public static float OverallScale = 1f;
        /// <summary>Extra scale of text fonts on top of the interface scale.</summary>
        public static float TextFontScale = 1f;
        public static float ToolbarScale = 1f;
        public static float HiddenDockPanelCaptionScale = 1f;
        public static float viewPortBtnScaleSet = 1f;
        public static float menuItemScaleSet = 1f;
        public static float treeViewItemScaleSet = 1f;
        public static float tooltipScaleSet = 1f;
        /// <summary>Selection radius around the cursor in pixels, before interface scaling.</summary>
        public static float mouseSelectionAllowanceSet = 8f;
        /// <summary>Decimal places used when values are shown as text.</summary>
        public static int DefaultPresentDecimalPlaces = 3;
        /// <summary>When true, saved window and panel positions are restored at start.</summary>
        public static bool DynamicControlStartPosEnabled = true;
        /// <summary>When true, numeric up-downs get a typed twin control.</summary>
        public static bool CanAddMyNudControl = true;
        public static string defaultFontFamilyName = "Tahoma";
        public static float defaultFontSize = 8.25f;
        /// <summary>Depth used for things drawn behind the scene, at the far end of the view.</summary>
        public static float ViewPortFarEndRenderPosition = 0.9999f;

        private static float guiScaleOriginal = -1f;
        private static Font guiScaledFont;
        private static float guiScaledFontScale = -1f;

        /// <summary>The scale of the screen against 96 dpi.</summary>
        public static float GUIScale_Original
        {
            get
            {
                if (guiScaleOriginal < 0)
                {
                    guiScaleOriginal = 1f;
                    try
                    {
                        using (Graphics g = Graphics.FromHwnd(IntPtr.Zero))
                        {
                            guiScaleOriginal = Math.Max(1f, g.DpiX / 96f);
                        }
                    }
                    catch (Exception)
                    {
                    }
                }
                return guiScaleOriginal;
            }
        }

        /// <summary>The interface scale: screen scale times the user's overall scale.</summary>
        public static float GUIScale
        {
            get { return GUIScale_Original * OverallScale; }
        }

        public static float viewPortBtnScale { get { return GUIScale * viewPortBtnScaleSet; } }
        public static float menuItemScale { get { return GUIScale * menuItemScaleSet; } }
        public static float treeViewItemScale { get { return GUIScale * treeViewItemScaleSet; } }
        public static float tooltipScale { get { return GUIScale * tooltipScaleSet; } }
        public static float mouseSelectionAllowance { get { return GUIScale * mouseSelectionAllowanceSet; } }
        public static float ViewportLineScale { get { return GUIScale; } }
        public static float ViewportDetectScale { get { return GUIScale; } }

        public static bool IsTooltipScaleScale_One
        {
            get { return Math.Abs(tooltipScale - 1f) < 0.001f; }
        }

        /// <summary>
        /// The default font scaled by the interface and text scales, or null when both are one.
        /// </summary>
        public static Font GUIScaledFont
        {
            get
            {
                float scale = GUIScale * TextFontScale;
                if (Math.Abs(scale - 1f) < 0.001f)
                    return null;
                if (guiScaledFont == null || guiScaledFontScale != scale)
                {
                    guiScaledFont = new Font(defaultFontFamilyName, defaultFontSize * scale);
                    guiScaledFontScale = scale;
                }
                return guiScaledFont;
            }
        }

        #endregion UI scale settings

        #region snapping tolerances

        /// <summary>Angle under which two directions count as the same (0.5 degree).</summary>
        public static float snapRangeAngleRadian = 0.5f * (float)Math.PI / 180f;
        /// <summary>Cosine of snapRangeAngleRadian: a dot product of unit vectors above it means aligned.</summary>
        public static float SnapRangeAngleDot = (float)Math.Cos(0.5f * Math.PI / 180.0);
        /// <summary>General distance under which two positions count as the same.</summary>
        public static float generalSnapRange = 0.0001f;
        /// <summary>Fixed snap distance for objects whose size is unknown.</summary>
        public static float VolumeScaleSnapRange = 0.00001f;
        /// <summary>Fine detection uses this fraction of the normal snap range.</summary>
        public static float FineSnapRangeScale = 0.1f;
        /// <summary>Screen distance in pixels under which retopology points count as touching.</summary>
        public static float RetopoScrZDistTolerance = 4f;

        /// <summary>Single-bit masks 1, 2, 4 ... 2^31 (smoothing group flags).</summary>
        public static readonly int[] BitInts = CreateBitInts();

        private static int[] CreateBitInts()
        {
            int[] bits = new int[32];
            for (int i = 0; i < 32; i++)
                bits[i] = 1 << i;
            return bits;
        }

        /// <summary>Snap distance of an object of the given bounding radius.</summary>
        public static float GetSnapRange(float boundingRadius)
        {
            return Math.Max(VolumeScaleSnapRange, 0.00001f * Math.Abs(boundingRadius));
        }

        /// <summary>Fine snap distance of an object of the given bounding radius.</summary>
        public static float GetSnapRange_Fine(float boundingRadius)
        {
            return FineSnapRangeScale * GetSnapRange(boundingRadius);
        }

        #endregion snapping tolerances

        #region names and files

        private static bool NameTaken(IEnumerable names, string name, bool ignoreCase)
        {
            if (names == null)
                return false;
            foreach (object o in names)
            {
                object value = o is DictionaryEntry ? ((DictionaryEntry)o).Key : o;
                if (value == null)
                    continue;
                if (string.Compare(value.ToString(), name, ignoreCase) == 0)
                    return true;
            }
            return false;
        }

        private static string GetUniqueNameCore(IEnumerable names, string name, bool ignoreCase)
        {
            if (name == null)
                name = string.Empty;
            if (!NameTaken(names, name, ignoreCase))
                return name;
            // "Box12" continues as "Box13", "Box14" ...; "Box" as "Box1", "Box2" ...
            int end = name.Length;
            while (end > 0 && char.IsDigit(name[end - 1]))
                end--;
            string body = name.Substring(0, end);
            int number = 1;
            if (end < name.Length)
                int.TryParse(name.Substring(end), out number);
            string candidate;
            do
            {
                number++;
                candidate = body + number.ToString(CultureInfo.InvariantCulture);
            }
            while (NameTaken(names, candidate, ignoreCase));
            return candidate;
        }

        /// <summary>Returns name, or name with a number appended, so that it is not in names.</summary>
        public static string GetUniqueName(IEnumerable names, string name)
        {
            return GetUniqueNameCore(names, name, false);
        }

        /// <summary>Like GetUniqueName, after white space in the name is replaced by underscores.</summary>
        public static string GetUniqueNoWhiteSpaceName(string name, IEnumerable names)
        {
            return GetUniqueNameCore(names, RemoveWhiteSpaceInName(name), false);
        }

        /// <summary>Makes a new name from a given one by appending the current date and time.</summary>
        public static string CreateUniqueName(string name)
        {
            string body = RemoveInvalidTextCharactersInName(name == null ? string.Empty : name.Trim());
            if (body.Length == 0)
                body = "Untitled";
            return body + "_" + DateTime.Now.ToString("yyyyMMdd_HHmmss", CultureInfo.InvariantCulture);
        }

        /// <summary>Replaces every white-space character in the name by an underscore.</summary>
        public static string RemoveWhiteSpaceInName(string name)
        {
            if (name == null)
                return null;
            StringBuilder sb = new StringBuilder(name.Length);
            foreach (char c in name)
                sb.Append(char.IsWhiteSpace(c) ? '_' : c);
            return sb.ToString();
        }

        /// <summary>Replaces characters not allowed in names of files or exported objects by underscores.</summary>
        public static string RemoveInvalidTextCharactersInName(string name)
        {
            if (name == null)
                return null;
            char[] invalid = Path.GetInvalidFileNameChars();
            StringBuilder sb = new StringBuilder(name.Length);
            foreach (char c in name)
            {
                if (Array.IndexOf(invalid, c) >= 0 || c == '"' || c == '\'' || c == '<' || c == '>' || c == '&' || char.IsControl(c))
                    sb.Append('_');
                else
                    sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Returns fileName, or fileName with a number before its extension, so that it is not
        /// among the existing names (compared without case). exceptionFileName may be kept as is.
        /// </summary>
        public static string GetUniqueFileName(string fileName, IEnumerable existingFileNames, string exceptionFileName)
        {
            if (fileName == null)
                return null;
            if (exceptionFileName != null && string.Compare(fileName, exceptionFileName, true) == 0)
                return fileName;
            if (!NameTaken(existingFileNames, fileName, true))
                return fileName;
            string body = string.Empty, extension = string.Empty;
            GetFileBodyAndFileExtensionFromFileName(fileName, ref body, ref extension);
            for (int n = 2; ; n++)
            {
                string candidate = body + n.ToString(CultureInfo.InvariantCulture) + extension;
                if (!NameTaken(existingFileNames, candidate, true))
                    return candidate;
            }
        }

        /// <summary>Splits "name.ext" into "name" and ".ext" (the extension keeps its dot, or is empty).</summary>
        public static void GetFileBodyAndFileExtensionFromFileName(string fileName, ref string fileNameNoExtension, ref string fileExtension)
        {
            if (fileName == null)
            {
                fileNameNoExtension = string.Empty;
                fileExtension = string.Empty;
                return;
            }
            int dot = fileName.LastIndexOf('.');
            int slash = Math.Max(fileName.LastIndexOf('\\'), fileName.LastIndexOf('/'));
            if (dot > slash && dot >= 0)
            {
                fileNameNoExtension = fileName.Substring(0, dot);
                fileExtension = fileName.Substring(dot);
            }
            else
            {
                fileNameNoExtension = fileName;
                fileExtension = string.Empty;
            }
        }

        /// <summary>
        /// All files under the folder and its subfolders: key the FileInfo, value its DirectoryInfo.
        /// </summary>
        public static Hashtable GetAllFiles(DirectoryInfo dirRoot)
        {
            Hashtable table = new Hashtable();
            if (dirRoot == null || !dirRoot.Exists)
                return table;
            Stack folders = new Stack();
            folders.Push(dirRoot);
            while (folders.Count > 0)
            {
                DirectoryInfo folder = (DirectoryInfo)folders.Pop();
                try
                {
                    foreach (FileInfo file in folder.GetFiles())
                        table[file] = folder;
                    foreach (DirectoryInfo sub in folder.GetDirectories())
                        folders.Push(sub);
                }
                catch (UnauthorizedAccessException)
                {
                }
                catch (IOException)
                {
                }
            }
            return table;
        }

        #endregion names and files
    }
}
