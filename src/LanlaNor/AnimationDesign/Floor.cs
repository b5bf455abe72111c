/*
 * Draws a square line grid that serves either as the scene floor or as a workplane, and also holds
 * registry checks that decode stored values and publish the results as static state on
 * AbstractGraphicWindow. Grid size, spacing, alpha and colors all come from static settings,
 * picked by the isWorkplane flag fixed at construction, while the scale comes from the window's
 * VolumeScale. Render and RenderWorkPlane first compare the cached settings with the current ones
 * and rerun ComputeSize on any change. They then report the grid geometry through out parameters
 * and draw through RenderInWireFrame. SetTexture opens a modal dialog whose handlers change the
 * floor live, and on cancel it restores a snapshot taken before the dialog opened.
 * CheckCharacterStatesInfo must run before CheckCharacterStates3, because the latter only reads
 * the flags the former sets.
 */
namespace LanlaNor.AnimationDesign
{
    using SlimDX;
    using SlimDX.Direct3D9;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// One instance draws one grid. Every dimension and color is read through properties that
    /// choose between the floor statics and the workplane statics using isWorkplane.
    /// </summary>
    public class Floor
    {
        /// <summary>
        /// Stays false until the first Render that is not suppressed. That pass runs the default
        /// texture lookup once and then sets this flag true.
        /// </summary>
        public bool textureInitialized;
        public bool textureHasAlpha;
        private BaseGraphicWindow graphicWindow;
        /// <summary>
        /// Shared by every floor instance. The alphaValue property returns this for floors, so
        /// changing it changes the alpha of all floor grids at once.
        /// </summary>
        public static int FloorGridAlpha = 150;
        public static int WorkplaneGridAlpha = 150;
        /// <summary>
        /// Spacing between adjacent floor lines before scaling. With the defaults the floor side
        /// length is 25 * (5 * 10) = 1250 units.
        /// </summary>
        public static float FloorGridInterval = 25f;
        /// <summary>
        /// Every tenth line counted from the center line is drawn as a major line. NumMajorStride
        /// times this value gives the total interval count, which is 50 with the defaults.
        /// </summary>
        public static int NumIntervalsPerMajorStride = 10;
        public static int NumMajorStride = 5;
        /// <summary>
        /// Workplane counterparts of the floor settings above. They are read only when isWorkplane
        /// is true.
        /// </summary>
        public static float GridIntervalWorkplane = 25f;
        public static int NumIntervalsPerMajorStrideWorkplane = 10;
        public static int NumMajorStrideWorkplane = 5;
        private bool isWorkplane;
        /// <summary>
        /// The textureCharacterID setter stores its value here. The getter of that property does
        /// not read this field.
        /// </summary>
        public int textureCharacterIDInternal = -1;
        public int textureMeshID = -1;
        /// <summary>
        /// Starting alpha for the material. The dialog's ResetOpacity also reads it.
        /// </summary>
        private int defaultAlphaValue = 150;
        /// <summary>
        /// Non-null only while the texture dialog is open. The dialog's Closed handler sets it back
        /// to null, and CloseDialogForm uses it to close an open dialog.
        /// </summary>
        private FloorTextureSelectionFormDerived setTextureForm;
        public TextureContainerCharacter.TexturePack texturePack;
        /// <summary>
        /// Its diffuse alpha follows SetMaterialTransparency. Its colors stay white.
        /// </summary>
        private SlimDX.Direct3D9.Material material;
        public bool visible = true;
        public bool drawInWireFrame;
        public bool isNormalMap = true;
        /// <summary>
        /// Tile count handed to the texture dialog. SetTexture restores it on cancel and rebuilds
        /// only when it differs.
        /// </summary>
        public int tile = 10;
        /// <summary>
        /// This field and the next one hold the values ComputeSize last used. Render compares them
        /// with the live statics to detect setting changes.
        /// </summary>
        private int numIntervalsPerMajorStrideCurrent;
        private int numMajorStrideCurrent;
        /// <summary>
        /// Placeholder size. The constructor replaces it right away through ComputeSize with a
        /// square sized from the grid settings.
        /// </summary>
        public System.Drawing.SizeF meshSize = new System.Drawing.Size(0x3e8, 0x3e8);
        private SlimDX.Direct3D9.VertexBuffer vb;
        private SlimDX.Direct3D9.IndexBuffer ib;
        private CustomVertex.PositionNormalTextured[] verts;
        private short[] indices;
        private SlimDX.Direct3D9.VertexBuffer vb2;
        private CustomVertex.PositionNormalTextured[] verts2;
        /// <summary>
        /// Interval width at the last ComputeSize. Render compares it with gridBaseWidth using a
        /// 1E-07 tolerance.
        /// </summary>
        private float gridBaseWidthCurrent;
        private float sizeTarget = 1000f;
        private int numRows = 10;
        private int numColumns = 10;
        private SlimDX.Direct3D9.Effect effect;
        private SlimDX.Direct3D9.EffectHandle effectHandle;
        public bool leaveSpaceForAxisRendering2;
        public bool renderToBack;
        /// <summary>
        /// Candidate texture pack found during the current selection.
        /// AnimationStorer.FindTexturePack fills it through an out parameter.
        /// </summary>
        private TextureContainerCharacter.TexturePack txPackNew;
        /// <summary>
        /// Together with isNewTxPack, this tells SetTexture and OnTextureSelected what to undo when
        /// a candidate is discarded. A new container is disposed, while a new pack inside an
        /// existing container is removed.
        /// </summary>
        private bool isNewTxContainer;
        private bool isNewTxPack;

        /// <summary>
        /// Builds a floor grid, not a workplane.
        /// </summary>
        public Floor(BaseGraphicWindow graphicWindow) : this(graphicWindow, false)
        {
        }

        public Floor(BaseGraphicWindow graphicWindow, bool isWorkplane)
        {
            this.graphicWindow = graphicWindow;
            this.isWorkplane = isWorkplane;
            // alphaValue reads the static alpha for this grid kind, so the diffuse alpha set below
            // comes from FloorGridAlpha or WorkplaneGridAlpha.
            this.alphaValue = this.defaultAlphaValue;
            this.material = new SlimDX.Direct3D9.Material();
            this.material.Diffuse = Color.FromArgb(this.alphaValue, Color.White);
            this.material.Ambient = Color.White;
            // Brings meshSize and the cached stride values in line with the statics, so the first
            // Render finds nothing to recompute.
            this.ComputeSize();
        }

        /// <summary>
        /// Sets the grid to a square whose side is interval width times interval count. For
        /// example, 25 * 50 gives 1250 x 1250. It also snapshots the inputs used, so that Render
        /// can tell when a static setting has changed.
        /// </summary>
        private void ComputeSize()
        {
            double num2 = this.gridBaseWidth;
            float sizeTarget = (float) (this.numIntervals * num2);
            this.meshSize = new System.Drawing.SizeF(sizeTarget, sizeTarget);
            this.gridBaseWidthCurrent = this.gridBaseWidth;
            this.numIntervalsPerMajorStrideCurrent = this.numIntervalsPerMajorStride;
            this.numMajorStrideCurrent = this.numMajorStride;
        }

        /// <summary>
        /// Resets both Rocket3D flags to false first, so they stay false if any step below fails or
        /// throws. When showDateCheckMsg is set, the stored date must decode the same way from both
        /// halves and lie before the current time. After that, several registry values are decoded,
        /// and the decoded Frame value is split into pieces that must match the other decoded
        /// values before the static license fields are set.
        /// </summary>
        public void CheckCharacterStatesInfo(string prodName, string version, bool showDateCheckMsg)
        {
            AbstractGraphicWindow.Rocket3DState1 = false;
            AbstractGraphicWindow.Rocket3DState2 = false;
            // The subkey path is relative to HKEY_CURRENT_USER and is built from prodName and
            // version.
            string name = "LanlaNors\\" + prodName + "\\v " + version + @"\Design";
            Microsoft.Win32.RegistryKey key = null;
            try
            {
                // OpenSubKey returns null when the subkey is missing. The next GetValue call then
                // throws, and the catch below leaves both flags false.
                key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(name);
                bool flag = true;
                // When no date check is asked for, flag starts true and the decoding below runs
                // unconditionally.
                if (showDateCheckMsg)
                {
                    flag = false;
                    string str2 = (string) key.GetValue("PC2");
                    // The first two characters are the code letters for the two halves, and they
                    // are stripped before the split.
                    char code = str2[0];
                    char ch2 = str2[1];
                    int posOffSet = 0;
                    int num2 = 0;
                    str2 = str2.Substring(2, str2.Length - 2);
                    // Halves the remaining text, giving the first half the shorter part. For
                    // example, 20 characters split 10/10, while 21 split 10/11, and an odd length
                    // can never decode to two equal strings.
                    string strSource = str2.Substring(0, str2.Length / 2);
                    string str4 = str2.Substring(strSource.Length, str2.Length - strSource.Length);
                    // With reverse set, GetNormlizedString3 derives its shift from the code letter
                    // and overwrites posOffSet, so the zero passed in is not used.
                    string strA = this.GetNormlizedString3(strSource, true, 0, ref code, ref posOffSet);
                    if (strA == this.GetNormlizedString3(str4, true, 0, ref ch2, ref num2))
                    {
                        DateTime now = DateTime.Parse(strA);
                        // A positive difference means the stored date is strictly earlier than the
                        // current time. Otherwise the user is asked to fix the PC clock and flag
                        // stays false.
                        if ((DateTime.Now - now).TotalDays > 0.0)
                        {
                            flag = true;
                        }
                        else
                        {
                            MessageBox.Show("Please set correct Date and Time on your PC!");
                        }
                    }
                }
                if (flag)
                {
                    char code = 'a';
                    int num3 = 0;
                    // The shift comes from the first character of PC. In reverse mode ChangeChar
                    // never changes code, so decoding Mining has no effect on how Digging decodes.
                    code = ((string) key.GetValue("PC"))[0];
                    this.GetNormlizedString((string) key.GetValue("Mining"), true, 0, ref code, ref num3);
                    string strA = this.GetNormlizedString((string) key.GetValue("Digging"), true, 0, ref code, ref num3);
                    // Frame2 and Frame3 each carry their own code letter as the first character,
                    // which is stripped before decoding.
                    string strSource = (string) key.GetValue("Frame2");
                    char ch3 = strSource[0];
                    int posOffSet = 0;
                    strSource = strSource.Substring(1, strSource.Length - 1);
                    string str6 = this.GetNormlizedString3(strSource, true, 0, ref ch3, ref posOffSet);
                    string str7 = (string) key.GetValue("Frame3");
                    char ch4 = str7[0];
                    int num5 = 0;
                    str7 = str7.Substring(1, str7.Length - 1);
                    string str8 = this.GetNormlizedString3(str7, true, 0, ref ch4, ref num5);
                    string str9 = (string) key.GetValue("Frame");
                    string s = (string) key.GetValue("PGK");
                    char ch5 = str9[0];
                    str9 = str9.Substring(1, str9.Length - 1);
                    // The -1 is overwritten with the shift derived from ch5 before any character
                    // is decoded.
                    int num6 = -1;
                    string byteString = this.GetNormlizedString3(str9, true, 0, ref ch5, ref num6);
                    // Consumes the decoded Frame from left to right. The pieces are a segment as
                    // long as decoded Frame2, one as long as decoded Frame3, one as long as
                    // decoded Digging, then four characters, and the rest is a date. For example,
                    // lengths 3, 4 and 10 split a 31-character string into 3+4+10+4+10. A shorter
                    // string makes Substring throw.
                    string str11 = byteString.Substring(0, str6.Length);
                    byteString = byteString.Substring(str6.Length, byteString.Length - str6.Length);
                    string str12 = byteString.Substring(0, str8.Length);
                    byteString = byteString.Substring(str8.Length, byteString.Length - str8.Length);
                    // Keeps everything after the Frame2 and Frame3 pieces. Decoded PGK must equal
                    // this exactly.
                    string str13 = byteString;
                    string str14 = byteString.Substring(0, strA.Length);
                    byteString = byteString.Substring(strA.Length, byteString.Length - strA.Length);
                    string str15 = byteString.Substring(0, 4);
                    byteString = byteString.Substring(4, byteString.Length - 4);
                    char ch6 = s[0];
                    s = s.Substring(1, s.Length - 1);
                    int num7 = -1;
                    string str16 = this.GetNormlizedString3(s, true, 0, ref ch6, ref num7);
                    // All four conditions must hold. The Frame and PGK code letters must differ,
                    // decoded PGK must equal the remainder, and the leading pieces must repeat
                    // decoded Frame2 and Frame3.
                    if (((ch5 != ch6) && (str13 == str16)) && ((str6 == str11) && (str8 == str12)))
                    {
                        // Positive when the trailing date lies in the future. DateTime.Parse
                        // throws on text it cannot read, and the catch below then handles it.
                        TimeSpan span = DateTime.Parse(byteString) - DateTime.Now;
                        string str17 = Environment.OSVersion.ToString();
                        if ((str17 == null) || (str17 == string.Empty))
                        {
                            str17 = "Unkown";
                        }
                        // Becomes true only when the four-character piece is exactly "True".
                        AbstractGraphicWindow.Rocket3DState1 = str15 == "True";
                        // Needs the OS version string to equal both the Digging-sized piece and
                        // decoded Digging, and the trailing date to lie in the future.
                        AbstractGraphicWindow.Rocket3DState2 = (str17 == str14) && ((str17 == strA) && (span.TotalDays > 0.0));
                        // The two state flags are already set at this point. If either int.Parse
                        // throws, plan_id, user_id, strDate and daysLeft keep their earlier
                        // values.
                        AbstractGraphicWindow.plan_id = int.Parse(str6);
                        AbstractGraphicWindow.user_id = int.Parse(str8);
                        AbstractGraphicWindow.strDate = byteString;
                        // Clamped so that an expired date reports zero days rather than a negative
                        // count.
                        AbstractGraphicWindow.daysLeft = Math.Max(0.0, span.TotalDays);
                    }
                }
            }
            catch (Exception exception)
            {
                // Every failure is swallowed. Its text is shown only when DebugingStatic is set.
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(exception.ToString());
                }
            }
            // key is assigned only by OpenSubKey, so it is null when the subkey could not be
            // opened.
            if (key != null)
            {
                key.Close();
            }
        }

        /// <summary>
        /// Opens the same subkey as CheckCharacterStatesInfo and decodes both halves of PC2 with
        /// GetNormlizedString, discarding the results. Its only visible effect is an exception
        /// message when DebugingStatic is set.
        /// </summary>
        public void CheckCharacterStatesInfo2(string prodName, string version)
        {
            string name = "LanlaNors\\" + prodName + "\\v " + version + @"\Design";
            Microsoft.Win32.RegistryKey key = null;
            try
            {
                char code = 'a';
                int posOffSet = 0;
                char ch2 = 'a';
                int num2 = 0;
                key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(name);
                string str = (string) key.GetValue("PC2");
                code = str[0];
                ch2 = str[2];
                str = str.Substring(2, str.Length - 2);
                string strSource = str.Substring(0, str.Length / 2);
                string str3 = str.Substring(strSource.Length, str.Length - strSource.Length);
                this.GetNormlizedString(strSource, true, 0, ref code, ref posOffSet);
                this.GetNormlizedString(str3, true, 0, ref ch2, ref num2);
            }
            catch (Exception exception)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(exception.ToString());
                }
            }
            if (key != null)
            {
                key.Close();
            }
        }

        /// <summary>
        /// Returns true at once for IsSteam and defers to CheckCharacterStates3 for IsRocket3D.
        /// Otherwise the result is true only when decoded Digging equals the OS version string and,
        /// if strHD is set, decoded Frame equals strHD. Any exception yields false.
        /// </summary>
        public bool CheckCharacterStates(string prodName, string version)
        {
            if (AbstractGraphicWindow.IsSteam)
            {
                return true;
            }
            if (AbstractGraphicWindow.IsRocket3D)
            {
                return this.CheckCharacterStates3(prodName, version);
            }
            bool flag2 = false;
            string name = "LanlaNors\\" + prodName + "\\v " + version + @"\Design";
            Microsoft.Win32.RegistryKey key = null;
            try
            {
                char code = 'a';
                int posOffSet = 0;
                key = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(name);
                code = ((string) key.GetValue("PC"))[0];
                this.GetNormlizedString((string) key.GetValue("Mining"), true, 0, ref code, ref posOffSet);
                string strA = this.GetNormlizedString((string) key.GetValue("Digging"), true, 0, ref code, ref posOffSet);
                string str4 = (string) key.GetValue("Frame");
                // In this mode Frame ends with ten dash-prefixed integers. The backward scan stops
                // at the tenth dash from the end, and index holds its position.
                if (AbstractGraphicWindow.ProdNameChagned)
                {
                    int index = -1;
                    int num4 = 0;
                    for (int i = str4.Length - 1; i > -1; i--)
                    {
                        if (str4[i] == '-')
                        {
                            index = i;
                            num4++;
                            if (num4 == 10)
                            {
                                break;
                            }
                        }
                    }
                    // Fewer than ten dashes throws. The exception is caught below and the method
                    // returns false.
                    if ((index == -1) || (num4 != 10))
                    {
                        throw new Exception();
                    }
                    // Parses the ten numbers after index. For example, a suffix
                    // "-1-2-3-4-5-6-7-8-9-10" fills numArray with 1 through 10. The last number is
                    // stored when the final character is reached, and an empty piece such as "--"
                    // makes int.Parse throw.
                    int[] numArray = new int[10];
                    int num6 = 0;
                    string str6 = string.Empty;
                    for (int j = index + 1; j < str4.Length; j++)
                    {
                        if (str4[j] == '-')
                        {
                            numArray[num6] = int.Parse(str6);
                            num6++;
                            str6 = string.Empty;
                        }
                        else
                        {
                            str6 = str6 + str4[j].ToString();
                            if (j == (str4.Length - 1))
                            {
                                numArray[num6] = int.Parse(str6);
                            }
                        }
                    }
                    // Publishes the ten numbers as boxed ints for other code to read.
                    AbstractGraphicWindow.regInfos = new object[numArray.Length];
                    for (int k = 0; k < numArray.Length; k++)
                    {
                        ((object[]) AbstractGraphicWindow.regInfos)[k] = numArray[k];
                    }
                    // Cuts Frame back to the text before the numeric suffix, so the normal
                    // decoding below sees the same layout as without ProdNameChagned.
                    string str7 = string.Empty;
                    for (int m = 0; m < index; m++)
                    {
                        str7 = str7 + str4[m].ToString();
                    }
                    str4 = str7;
                }
                // The first character of Frame is its code letter, and the rest is decoded with
                // the shift derived from it.
                char ch3 = str4[0];
                str4 = str4.Substring(1, str4.Length - 1);
                int num9 = -1;
                string str8 = this.GetNormlizedString(str4, true, 0, ref ch3, ref num9);
                string str9 = Environment.OSVersion.ToString();
                if ((str9 == null) || (str9 == string.Empty))
                {
                    str9 = "Unkown";
                }
                // A null strHD skips the Frame comparison, so only the OS version check decides.
                flag2 = (str9 == strA) && ((AbstractGraphicWindow.strHD == null) || (str8 == AbstractGraphicWindow.strHD));
            }
            catch (Exception exception)
            {
                if (AbstractGraphicWindow.DebugingStatic)
                {
                    MessageBox.Show(exception.ToString());
                }
            }
            if (key != null)
            {
                key.Close();
            }
            return flag2;
        }

        /// <summary>
        /// Ignores both parameters. It can return true only after CheckCharacterStatesInfo has set
        /// both flags.
        /// </summary>
        public bool CheckCharacterStates3(string prodName, string version)
        {
            return (AbstractGraphicWindow.Rocket3DState1 && AbstractGraphicWindow.Rocket3DState2);
        }

        /// <summary>
        /// Relies on the dialog's Closed handler to clear setTextureForm, so calling this again
        /// after closing does nothing.
        /// </summary>
        public void CloseDialogForm()
        {
            if (this.setTextureForm != null)
            {
                this.setTextureForm.Close();
            }
        }

        private void CreateVertexBuffers()
        {
        }

        /// <summary>
        /// Color.FromArgb throws ArgumentException when alphaValue is outside 0 to 255. Because the
        /// alphaValue property stores nothing, only the material's diffuse alpha changes.
        /// </summary>
        public void SetMaterialTransparency(int alphaValue)
        {
            this.alphaValue = alphaValue;
            this.material.Diffuse = Color.FromArgb(alphaValue, Color.White);
        }

        /// <summary>
        /// Maps 0 through 8 to letters, and any other number to 'g'. For 0 through 8 it is the
        /// inverse of GetCodeNumber; for example, 3 gives 'b' and GetCodeNumber('b') gives 3.
        /// </summary>
        private char GetAddressCode(int number)
        {
            switch (number)
            {
                case 0:
                    return 'h';

                case 1:
                    return 'j';

                case 2:
                    return 'f';

                case 3:
                    return 'b';

                case 4:
                    return 'i';

                case 5:
                    return 'c';

                case 6:
                    return 'd';

                case 7:
                    return 'a';

                case 8:
                    return 'e';
            }
            return 'g';
        }

        /// <summary>
        /// Maps the nine listed letters to 0 through 8. Every other character, 'g' included, gives
        /// 9, so shifts always fall between 0 and 9.
        /// </summary>
        private int GetCodeNumber(char code)
        {
            switch (code)
            {
                case 'a':
                    return 7;

                case 'b':
                    return 3;

                case 'c':
                    return 5;

                case 'd':
                    return 6;

                case 'e':
                    return 8;

                case 'f':
                    return 2;

                case 'h':
                    return 0;

                case 'i':
                    return 4;

                case 'j':
                    return 1;
            }
            return 9;
        }

        /// <summary>
        /// Applies ChangeChar to each character in order, passing the same code and posOffSet by
        /// reference. An empty source returns an empty string.
        /// </summary>
        private string GetNormlizedString(string strSource, bool reverse, int order, ref char code, ref int posOffSet)
        {
            string str = string.Empty;
            for (int i = 0; i < strSource.Length; i++)
            {
                str = str + this.ChangeChar(strSource[i], reverse, order, ref code, ref posOffSet).ToString();
            }
            return str;
        }

        /// <summary>
        /// Same loop as GetNormlizedString, but uses ChangeChar3, whose alphabets also hold '/' and
        /// ':', characters found in the date text later parsed with DateTime.Parse.
        /// </summary>
        private string GetNormlizedString3(string strSource, bool reverse, int order, ref char code, ref int posOffSet)
        {
            string str = string.Empty;
            for (int i = 0; i < strSource.Length; i++)
            {
                str = str + this.ChangeChar3(strSource[i], reverse, order, ref code, ref posOffSet).ToString();
            }
            return str;
        }

        public void InitializeDeviceObjects(SlimDX.Direct3D9.Device device)
        {
        }

        /// <summary>
        /// Draws the floor and discards the grid geometry outputs.
        /// </summary>
        public void Render(bool canRenderCenterLine)
        {
            Vector3 vector;
            int num;
            int num2;
            double num3;
            double num4;
            this.Render(canRenderCenterLine, out vector, out num, out num2, out num3, out num4);
        }

        public void Render(bool canRenderCenterLine, out Vector3 gridStartPt, out int numGridH, out int numGridV, out double gridSpaceH, out double gridSpaceV)
        {
            this.Render(canRenderCenterLine, false, out gridStartPt, out numGridH, out numGridV, out gridSpaceH, out gridSpaceV);
        }

        /// <summary>
        /// Recomputes the size when a static setting has changed, then reports the grid layout. For
        /// example, scale 1 and size 1250 give gridStartPt (-625, 0, -625), 50 intervals each way
        /// and a spacing of 25. Both spacings divide width, which equals height because ComputeSize
        /// makes a square. With renderingSuppressed set, only these outputs are produced.
        /// </summary>
        public void Render(bool canRenderCenterLine, bool renderingSuppressed, out Vector3 gridStartPt, out int numGridH, out int numGridV, out double gridSpaceH, out double gridSpaceV)
        {
            if ((Math.Abs((float) (this.gridBaseWidth - this.gridBaseWidthCurrent)) > 1E-07f) || ((this.numIntervalsPerMajorStrideCurrent != this.numIntervalsPerMajorStride) || (this.numMajorStrideCurrent != this.numMajorStride)))
            {
                this.ComputeSize();
                this.CreateVertexBuffers();
            }
            float width = this.scale * this.meshSize.Width;
            float height = this.scale * this.meshSize.Height;
            gridStartPt = new Vector3(-((float) (((double) width) / 2.0)), 0f, -((float) (((double) height) / 2.0)));
            numGridH = this.numIntervals;
            numGridV = this.numIntervals;
            gridSpaceH = ((double) width) / ((double) numGridH);
            gridSpaceV = ((double) width) / ((double) numGridV);
            if (!renderingSuppressed)
            {
                // Any exception while initializing or drawing is swallowed, so that frame simply
                // shows no grid.
                try
                {
                    // On the first drawn frame, runs the texture lookup once with empty guids and
                    // the current IDs. textureCharacterID reads -1 here.
                    if (!this.textureInitialized)
                    {
                        this.OnTextureSelected(string.Empty, string.Empty, this.textureCharacterID, this.textureMeshID, this.textureHasAlpha, false);
                        this.textureInitialized = true;
                        this.SetMaterialTransparency(this.alphaValue);
                        // Drops the pack and IDs when the lookup produced nothing usable as a
                        // normal texture, so later frames do not retry.
                        if ((this.texturePack == null) || (this.texturePack.GetNormalTexture() == null))
                        {
                            this.texturePack = null;
                            this.textureCharacterID = -1;
                            this.textureMeshID = -1;
                        }
                    }
                    if (this.Visible)
                    {
                        // Saved so the fill mode can be restored after drawing.
                        FillMode mode = (FillMode) this.device.GetRenderState(RenderState.FillMode);
                        Vector3 vector = this.graphicWindow.vEyePt - this.graphicWindow.vEyeLookAtPt;
                        vector.Normalize();
                        // When the eye sits on the grid plane and looks horizontally, both within
                        // 0.001, the plane is seen edge-on. A single white line across the middle
                        // of the viewport then stands in for it, except in multi-window mode.
                        if (!this.graphicWindow.IsInMultyWindowMode && ((Math.Abs(vector.Y) < 0.001f) && (Math.Abs(this.graphicWindow.vEyePt.Y) < 0.001f)))
                        {
                            SlimDX.Vector2[] lineList = new SlimDX.Vector2[] { new SlimDX.Vector2(0f, ((float) this.device.Viewport.Height) / 2f), new SlimDX.Vector2(this.device.Viewport.Width, ((float) this.device.Viewport.Height) / 2f) };
                            this.line.Draw(lineList, Color.White);
                        }
                        else
                        {
                            // Forces solid fill, identity world and no culling for the grid, then
                            // restores the saved cull and fill modes afterwards.
                            this.device.SetRenderState<FillMode>(RenderState.FillMode, FillMode.Solid);
                            this.device.SetTransform(TransformState.World, Matrix.Identity);
                            Cull cull2 = (Cull) this.device.GetRenderState(RenderState.CullMode);
                            this.device.SetRenderState<Cull>(RenderState.CullMode, Cull.None);
                            this.RenderInWireFrame(Matrix.Identity);
                            this.device.SetRenderState<Cull>(RenderState.CullMode, cull2);
                            this.device.SetRenderState<FillMode>(RenderState.FillMode, mode);
                        }
                    }
                }
                catch
                {
                }
            }
        }

        public void RenderWorkPlane(int alphaValueIn, Matrix matrix, bool forHighlightedWorkplane)
        {
            Vector3 vector;
            int num;
            int num2;
            double num3;
            double num4;
            this.RenderWorkPlane(alphaValueIn, matrix, forHighlightedWorkplane, out vector, out num, out num2, out num3, out num4);
        }

        public void RenderWorkPlane(int alphaValueIn, Matrix matrix, bool forHighlightedWorkplane, out Vector3 gridStartPt, out int numGridH, out int numGridV, out double gridSpaceH, out double gridSpaceV)
        {
            this.RenderWorkPlane(alphaValueIn, matrix, forHighlightedWorkplane, false, out gridStartPt, out numGridH, out numGridV, out gridSpaceH, out gridSpaceV);
        }

        /// <summary>
        /// Same size check and geometry outputs as Render, but draws with the caller's alpha and
        /// placement matrix. It has no try/catch, so drawing errors reach the caller.
        /// </summary>
        public void RenderWorkPlane(int alphaValueIn, Matrix matrix, bool forHighlightedWorkplane, bool renderingSuppressed, out Vector3 gridStartPt, out int numGridH, out int numGridV, out double gridSpaceH, out double gridSpaceV)
        {
            if ((Math.Abs((float) (this.gridBaseWidth - this.gridBaseWidthCurrent)) > 1E-07f) || ((this.numIntervalsPerMajorStrideCurrent != this.numIntervalsPerMajorStride) || (this.numMajorStrideCurrent != this.numMajorStride)))
            {
                this.ComputeSize();
                this.CreateVertexBuffers();
            }
            float width = this.scale * this.meshSize.Width;
            float height = this.scale * this.meshSize.Height;
            gridStartPt = new Vector3(-((float) (((double) width) / 2.0)), 0f, -((float) (((double) height) / 2.0)));
            numGridH = this.numIntervals;
            numGridV = this.numIntervals;
            gridSpaceH = ((double) width) / ((double) numGridH);
            gridSpaceV = ((double) width) / ((double) numGridV);
            if (!renderingSuppressed)
            {
                this.RenderInWireFrame(alphaValueIn, matrix, false, forHighlightedWorkplane);
            }
        }

        /// <summary>
        /// Draws with the grid's own alpha, in floor style and not highlighted.
        /// </summary>
        private void RenderInWireFrame(Matrix matrix)
        {
            this.RenderInWireFrame(this.alphaValue, matrix, false, false);
        }

        /// <summary>
        /// Public alias for leaveSpaceForAxisRendering2. When set, the two center lines stop at the
        /// origin.
        /// </summary>
        public bool leaveSpaceForAxisRendering
        {
            get
            {
                return this.leaveSpaceForAxisRendering2;
            }
            set
            {
                this.leaveSpaceForAxisRendering2 = value;
            }
        }

        /// <summary>
        /// Draws numIntervals + 1 lines at constant Z and then the same number at constant X. Index
        /// n/2 is the center line, indexes whose distance from n/2 is a multiple of the stride are
        /// major lines, and all others are minor lines. For example, with n = 50 and stride 10,
        /// index 25 is the center line; indexes 5, 15, 35 and 45 are major, since (5 - 25) % 10 =
        /// 0; and index 3 is minor, since -22 % 10 = -2.
        /// </summary>
        private void RenderInWireFrame(int alphaValueIn, Matrix matrix, bool workplaneStyle, bool forHighlightedWorkplane)
        {
            // Minor line color: the per-kind wire color with the caller's alpha.
            int argb = Color.FromArgb(alphaValueIn, this.wireColorOriginal).ToArgb();
            float width = this.scale * this.meshSize.Width;
            float height = this.scale * this.meshSize.Height;
            // num3 steps the constant-Z lines and num4 the constant-X lines. They are equal
            // because the grid is square.
            float num3 = width / ((float) this.numIntervals);
            float num4 = height / ((float) this.numIntervals);
            // During screen snapshots, enables separate alpha blending so the grid's alpha is
            // added into the target's alpha channel. It is switched off again after drawing.
            if (this.graphicWindow.renderingScrSnapShot)
            {
                this.graphicWindow.device.SetRenderState(RenderState.SeparateAlphaBlendEnable, true);
                this.graphicWindow.device.SetRenderState<Blend>(RenderState.SourceBlendAlpha, Blend.SourceAlpha);
                this.graphicWindow.device.SetRenderState<Blend>(RenderState.DestinationBlendAlpha, Blend.DestinationAlpha);
                this.graphicWindow.device.SetRenderState<BlendOperation>(RenderState.BlendOperationAlpha, BlendOperation.Add);
            }
            // Every segment below is drawn between this Begin and the End that follows the loops.
            this.line.Begin();
            // The same two vectors are passed by reference to every DrawLineFrom2PointsCliping
            // call in both loops.
            Vector3 center = new Vector3();
            Vector3 radius = new Vector3();
            for (int i = 0; i < (this.numIntervals + 1); i++)
            {
                Vector3 vPtA = new Vector3(-width / 2f, 0f, (height / 2f) - (i * num3));
                Vector3 vPtB = new Vector3(width / 2f, 0f, (height / 2f) - (i * num3));
                if ((i != (this.numIntervals / 2)) && (((i - (this.numIntervals / 2)) % this.numIntervalsPerMajorStride) != 0))
                {
                    // A highlighted workplane skips minor lines entirely and draws its center and
                    // major lines in opaque red through the last branch.
                    if (!forHighlightedWorkplane)
                    {
                        Character.DrawLineFrom2PointsCliping(this.line, argb, this.graphicWindow, vPtA, vPtB, matrix, this.renderToBack, false, ref center, ref radius);
                    }
                }
                else if (!forHighlightedWorkplane)
                {
                    if (i == (this.numIntervals / 2))
                    {
                        // Ends the X-direction center line at the origin. It then runs only from
                        // -width/2 to 0, leaving the positive half for axis drawing.
                        if (this.leaveSpaceForAxisRendering)
                        {
                            vPtB = Vector3.Zero;
                        }
                        // The center line along X uses centerColor2 at full alpha. Major lines use
                        // half alpha, for example 150 becomes 75.
                        Character.DrawLineFrom2PointsCliping(this.line, Color.FromArgb(alphaValueIn, this.centerColor2).ToArgb(), this.graphicWindow, vPtA, vPtB, matrix, this.renderToBack, false, ref center, ref radius);
                    }
                    else
                    {
                        Character.DrawLineFrom2PointsCliping(this.line, Color.FromArgb(alphaValueIn / 2, workplaneStyle ? this.centerColor2 : this.centerColor1).ToArgb(), this.graphicWindow, vPtA, vPtB, matrix, this.renderToBack, false, ref center, ref radius);
                    }
                }
                else
                {
                    Character.DrawLineFrom2PointsCliping(this.line, Color.Red.ToArgb(), this.graphicWindow, vPtA, vPtB, matrix, this.renderToBack, false, ref center, ref radius);
                }
            }
            for (int j = 0; j < (this.numIntervals + 1); j++)
            {
                Vector3 vector3 = new Vector3((width / 2f) - (j * num4), 0f, height / 2f);
                Vector3 vector4 = new Vector3((width / 2f) - (j * num4), 0f, -height / 2f);
                if ((j != (this.numIntervals / 2)) && (((j - (this.numIntervals / 2)) % this.numIntervalsPerMajorStride) != 0))
                {
                    if (!forHighlightedWorkplane)
                    {
                        Character.DrawLineFrom2PointsCliping(this.line, argb, this.graphicWindow, vector3, vector4, matrix, this.renderToBack, false, ref center, ref radius);
                    }
                }
                else if (!forHighlightedWorkplane)
                {
                    if (j == (this.numIntervals / 2))
                    {
                        // Replaces the -Z end with the origin, so the Z-direction center line runs
                        // only from the +Z edge to the center.
                        if (this.leaveSpaceForAxisRendering)
                        {
                            vector4 = Vector3.Zero;
                        }
                        // The center line along Z uses centerColor1 at full alpha, unlike the X
                        // center line, which uses centerColor2.
                        Character.DrawLineFrom2PointsCliping(this.line, Color.FromArgb(alphaValueIn, this.centerColor1).ToArgb(), this.graphicWindow, vector3, vector4, matrix, this.renderToBack, false, ref center, ref radius);
                    }
                    else
                    {
                        Character.DrawLineFrom2PointsCliping(this.line, Color.FromArgb(alphaValueIn / 2, workplaneStyle ? this.centerColor2 : this.centerColor1).ToArgb(), this.graphicWindow, vector3, vector4, matrix, this.renderToBack, false, ref center, ref radius);
                    }
                }
                else
                {
                    Character.DrawLineFrom2PointsCliping(this.line, Color.Red.ToArgb(), this.graphicWindow, vector3, vector4, matrix, this.renderToBack, false, ref center, ref radius);
                }
            }
            this.line.End();
            if (this.graphicWindow.renderingScrSnapShot)
            {
                this.graphicWindow.device.SetRenderState(RenderState.SeparateAlphaBlendEnable, false);
            }
        }

        /// <summary>
        /// Uses the same line classification as RenderInWireFrame, but issues each segment through
        /// DrawLine instead of the Direct3D Line object. Center lines here use half alpha and never
        /// leave an axis gap.
        /// </summary>
        private void RenderInWireFrameNew(int alphaValueIn, Matrix matrix, bool workplaneStyle, bool forHighlightedWorkplane)
        {
            int lineColor = Color.FromArgb(alphaValueIn, this.wireColorOriginal).ToArgb();
            float width = this.scale * this.meshSize.Width;
            float height = this.scale * this.meshSize.Height;
            float num3 = width / ((float) this.numIntervals);
            float num4 = height / ((float) this.numIntervals);
            for (int i = 0; i < (this.numIntervals + 1); i++)
            {
                Vector3 vPtA = new Vector3(-width / 2f, 0f, (height / 2f) - (i * num3));
                Vector3 vPtB = new Vector3(width / 2f, 0f, (height / 2f) - (i * num3));
                if ((i != (this.numIntervals / 2)) && (((i - (this.numIntervals / 2)) % this.numIntervalsPerMajorStride) != 0))
                {
                    if (!forHighlightedWorkplane)
                    {
                        this.DrawLine(vPtA, vPtB, lineColor, matrix);
                    }
                }
                else if (!forHighlightedWorkplane)
                {
                    if (i == (this.numIntervals / 2))
                    {
                        this.DrawLine(vPtA, vPtB, Color.FromArgb(alphaValueIn / 2, workplaneStyle ? this.centerColor2 : this.centerColor1).ToArgb(), matrix);
                    }
                    else
                    {
                        this.DrawLine(vPtA, vPtB, Color.FromArgb(alphaValueIn / 2, workplaneStyle ? this.centerColor2 : this.centerColor1).ToArgb(), matrix);
                    }
                }
                else
                {
                    this.DrawLine(vPtA, vPtB, Color.Red.ToArgb(), matrix);
                }
            }
            for (int j = 0; j < (this.numIntervals + 1); j++)
            {
                Vector3 vector3 = new Vector3((width / 2f) - (j * num4), 0f, height / 2f);
                Vector3 vector4 = new Vector3((width / 2f) - (j * num4), 0f, -height / 2f);
                if ((j != (this.numIntervals / 2)) && (((j - (this.numIntervals / 2)) % this.numIntervalsPerMajorStride) != 0))
                {
                    if (!forHighlightedWorkplane)
                    {
                        this.DrawLine(vector3, vector4, lineColor, matrix);
                    }
                }
                else if (!forHighlightedWorkplane)
                {
                    if (j == (this.numIntervals / 2))
                    {
                        this.DrawLine(vector3, vector4, Color.FromArgb(alphaValueIn / 2, workplaneStyle ? this.centerColor2 : this.centerColor1).ToArgb(), matrix);
                    }
                    else
                    {
                        this.DrawLine(vector3, vector4, Color.FromArgb(alphaValueIn / 2, workplaneStyle ? this.centerColor2 : this.centerColor1).ToArgb(), matrix);
                    }
                }
                else
                {
                    this.DrawLine(vector3, vector4, Color.Red.ToArgb(), matrix);
                }
            }
        }

        /// <summary>
        /// Draws one colored segment as a single LineList primitive. Lighting is turned off during
        /// the draw and restored afterwards, while alpha blending is left off even if it was on
        /// before. The world transform stays set to matrix and texture stage 0 stays empty after
        /// the call.
        /// </summary>
        private void DrawLine(Vector3 vPtA, Vector3 vPtB, int lineColor, Matrix matrix)
        {
            CustomVertex.PositionColored[] primitiveVertices = new CustomVertex.PositionColored[2];
            primitiveVertices[0].Position = vPtA;
            primitiveVertices[1].Position = vPtB;
            primitiveVertices[0].Color = lineColor;
            primitiveVertices[1].Color = lineColor;
            // A nonzero render state value means lighting was on.
            bool flag = this.graphicWindow.device.GetRenderState(RenderState.Lighting) != 0;
            this.graphicWindow.device.SetRenderState(RenderState.Lighting, false);
            this.graphicWindow.device.SetRenderState(RenderState.AlphaBlendEnable, true);
            this.graphicWindow.device.SetRenderState<Blend>(RenderState.SourceBlend, Blend.SourceAlpha);
            this.graphicWindow.device.SetRenderState<Blend>(RenderState.DestinationBlend, Blend.InverseSourceAlpha);
            this.graphicWindow.device.VertexFormat = CustomVertex.PositionColored.Format;
            this.graphicWindow.device.SetTransform(TransformState.World, matrix);
            this.graphicWindow.device.SetTexture(0, null);
            this.graphicWindow.device.DrawUserPrimitives<CustomVertex.PositionColored>(PrimitiveType.LineList, 1, primitiveVertices);
            this.graphicWindow.device.SetRenderState(RenderState.AlphaBlendEnable, false);
            this.graphicWindow.device.SetRenderState(RenderState.Lighting, flag);
        }

        /// <summary>
        /// Releases the effect when the device objects become invalid.
        /// </summary>
        private void InvalidateDeviceObjects(object sender, EventArgs e)
        {
            this.Dispose();
        }

        /// <summary>
        /// Releases only the effect. Setting it to null makes a second call do nothing.
        /// </summary>
        public void Dispose()
        {
            if (this.effect != null)
            {
                this.effect.Dispose();
                this.effect = null;
            }
        }

        /// <summary>
        /// Snapshots scale, alpha, normal-map flag, pack, tile and texture IDs, then shows the
        /// dialog modally while its handlers change the floor live. OK keeps the changes and
        /// registers any newly created container with the window. Cancel discards the new candidate
        /// and restores every snapshot value. Both paths end by cleaning up unused containers and
        /// refreshing all views.
        /// </summary>
        public void SetTexture()
        {
            float scale = this.scale;
            int alphaValue = this.alphaValue;
            bool isNormalMap = this.isNormalMap;
            TextureContainerCharacter.TexturePack texturePack = this.texturePack;
            // Cleared so that a non-null value after the dialog means a candidate was found while
            // it was open.
            this.txPackNew = null;
            int textureCharacterID = this.textureCharacterID;
            int textureMeshID = this.textureMeshID;
            bool textureHasAlpha = this.textureHasAlpha;
            int tile = this.tile;
            this.setTextureForm = new FloorTextureSelectionFormDerived(this, this.graphicWindow, null, this.texturePack, null, this.scale, this.alphaValue, this.isNormalMap, this.tile);
            if (DialogResult.OK == this.setTextureForm.ShowDialog())
            {
                if ((this.txPackNew != null) && this.isNewTxContainer)
                {
                    // Only a newly created container is added. A new pack in an existing container
                    // is already held by that container.
                    this.graphicWindow.textureContainers.Add(this.txPackNew.container);
                }
            }
            else
            {
                if (this.txPackNew != null)
                {
                    // Undoes only what the lookup created: a new container is disposed whole,
                    // otherwise a new pack is removed from its existing container.
                    if (this.isNewTxContainer)
                    {
                        this.txPackNew.container.Dispose();
                    }
                    else if (this.isNewTxPack)
                    {
                        this.txPackNew.Remove();
                    }
                }
                // scale writes the window's VolumeScale, so restoring it also resets the scale of
                // the whole window.
                this.scale = scale;
                this.SetMaterialTransparency(alphaValue);
                this.isNormalMap = isNormalMap;
                this.texturePack = texturePack;
                // Rebuilds only when the dialog changed the tile count.
                if (this.tile != tile)
                {
                    this.tile = tile;
                    this.CreateVertexBuffers();
                }
                this.textureCharacterID = textureCharacterID;
                this.textureMeshID = textureMeshID;
                this.textureHasAlpha = textureHasAlpha;
            }
            this.graphicWindow.CleanUpUnUsedTextureContainers();
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Records the IDs, then chooses a case. A null meshGuid with no pack returns early,
        /// skipping the view update. A null characterGuid without useDefaulTexture clears the pack.
        /// Otherwise any earlier candidate is discarded first, and the pack becomes either null
        /// (default texture) or the result of FindTexturePack.
        /// </summary>
        private void OnTextureSelected(string characterGuid, string meshGuid, int characterID, int meshID, bool hasAlpha, bool useDefaulTexture)
        {
            this.textureCharacterID = characterID;
            this.textureMeshID = meshID;
            this.textureHasAlpha = hasAlpha;
            if (meshGuid == null)
            {
                if (this.texturePack == null)
                {
                    return;
                }
                this.texturePack = null;
            }
            if ((characterGuid == null) && !useDefaulTexture)
            {
                this.texturePack = null;
                this.scale = this.scale;
            }
            else
            {
                // Discards the previous candidate with the same rule SetTexture uses on cancel, so
                // repeated selections do not pile up new containers or packs.
                if (this.txPackNew != null)
                {
                    if (this.isNewTxContainer)
                    {
                        this.txPackNew.container.Dispose();
                    }
                    else if (this.isNewTxPack)
                    {
                        this.txPackNew.Remove();
                    }
                }
                if (useDefaulTexture)
                {
                    this.txPackNew = null;
                }
                else
                {
                    System.Data.DataSet undoSteps = null;
                    // FindTexturePack writes txPackNew, isNewTxPack and isNewTxContainer directly
                    // through the out fields. Those flags later decide what a cancel undoes.
                    AnimationStorer.FindTexturePack(this.graphicWindow, true, hasAlpha, characterGuid, meshGuid, characterID, meshID, out this.txPackNew, out this.isNewTxPack, out this.isNewTxContainer, undoSteps);
                }
                this.texturePack = this.txPackNew;
                this.scale = this.scale;
            }
            this.graphicWindow.UpdateAllViews();
        }

        /// <summary>
        /// Substitutes one character between a plain alphabet and a permuted alphabet, the permuted
        /// one chosen by order. Reverse finds the character at index i of the permuted alphabet and
        /// returns the plain character at i - shift, wrapped. Forward maps plain index j to
        /// permuted index j + shift. Characters in neither alphabet come back unchanged.
        /// </summary>
        private char ChangeChar(char myChar, bool reverse, int order, ref char code, ref int posOffSet)
        {
            char ch = myChar;
            string str = "ABCDEFGHIJKLMNOPQRSTUVWXYZ-abcdefghijklmnopqrstuvwxyz.1234567890 ";
            string str2 = (order == 0) ? "WBV7X2YHZFbc0GdKefgRhijkQlI mJnOoPNpqr-sStUu.Dv8wCxLyz9aE13MA456T" : "VX2FBOc0ikQlIbZamJdKG.gRhnoPNpDYqrSt-euvfTWjs7 8UwCxLyz9HE163MA45";
            if (reverse)
            {
                // Reverse mode derives the shift from code and writes it into posOffSet, so
                // whatever the caller passed in posOffSet is ignored.
                posOffSet = this.GetCodeNumber(code);
                for (int i = 0; i < str2.Length; i++)
                {
                    if (str2[i] == myChar)
                    {
                        int num2 = i - posOffSet;
                        // The shift is at most 9, so a single addition is enough. For example, i =
                        // 2 with shift 5 gives -3, which wraps to the alphabet length minus 3.
                        while (num2 < 0)
                        {
                            num2 += str2.Length;
                        }
                        int index = num2 % str2.Length;
                        ch = str[index];
                        break;
                    }
                }
                return ch;
            }
            // Forward mode does the opposite of reverse mode: it writes the code letter for the
            // current posOffSet back to the caller.
            code = this.GetAddressCode(posOffSet);
            for (int j = 0; j < str.Length; j++)
            {
                if (str[j] == myChar)
                {
                    int num4 = (j + posOffSet) % str2.Length;
                    ch = str2[num4];
                    break;
                }
            }
            return ch;
        }

        /// <summary>
        /// Same algorithm as ChangeChar, but both alphabets also contain '/' and ':'. str5 is only
        /// another name for the chosen permuted alphabet.
        /// </summary>
        private char ChangeChar3(char myChar, bool reverse, int order, ref char code, ref int posOffSet)
        {
            char ch = myChar;
            string str = "ABCDEFGHIJKLMNOPQRSTUVWXYZ-/:abcdefghijklmnopqrstuvwxyz.1234567890 ";
            string str2 = (order == 0) ? "WBV7X2/YHZFbc0GdKefgRhijkQlI mJn:OoPNpqr-sStUu.Dv8wCxLyz9aE13MA456T" : "VX2FBOc0ikQlIbZam/JdKG.gRhnoPNpDYq:rSt-euvfTWjs7 8UwCxLyz9HE163MA45";
            string str5 = str2;
            if (reverse)
            {
                posOffSet = this.GetCodeNumber(code);
                for (int i = 0; i < str5.Length; i++)
                {
                    if (str5[i] == myChar)
                    {
                        int num25 = i - posOffSet;
                        while (num25 < 0)
                        {
                            num25 += str5.Length;
                        }
                        int index = num25 % str5.Length;
                        ch = str[index];
                        break;
                    }
                }
                return ch;
            }
            code = this.GetAddressCode(posOffSet);
            for (int j = 0; j < str.Length; j++)
            {
                if (str[j] == myChar)
                {
                    int num27 = (j + posOffSet) % str5.Length;
                    ch = str5[num27];
                    break;
                }
            }
            return ch;
        }

        /// <summary>
        /// Reads the static alpha for this grid kind, so all floors share FloorGridAlpha and all
        /// workplanes share WorkplaneGridAlpha. The setter stores nothing.
        /// </summary>
        public int alphaValue
        {
            get
            {
                if (this.isWorkplane)
                {
                    return WorkplaneGridAlpha;
                }
                return FloorGridAlpha;
            }
            set
            {
            }
        }

        /// <summary>
        /// The getter always returns -1. The setter stores into textureCharacterIDInternal.
        /// </summary>
        public int textureCharacterID
        {
            get
            {
                return -1;
            }
            set
            {
                this.textureCharacterIDInternal = value;
            }
        }

        /// <summary>
        /// Render tests this property, whose getter always returns true, so the grid is drawn
        /// whatever the visible field holds.
        /// </summary>
        public bool Visible
        {
            get
            {
                return true;
            }
            set
            {
                this.visible = value;
            }
        }

        /// <summary>
        /// Minor line color taken from the window's static settings. Callers replace its alpha with
        /// Color.FromArgb(alpha, color).
        /// </summary>
        private System.Drawing.Color wireColorOriginal
        {
            get
            {
                if (this.isWorkplane)
                {
                    return System.Drawing.Color.FromArgb(AbstractGraphicWindow.WorkplaneColor1);
                }
                return System.Drawing.Color.FromArgb(AbstractGraphicWindow.FloorColor1);
            }
        }

        /// <summary>
        /// Color of the Z-direction center line, and of major lines outside workplane style.
        /// </summary>
        private System.Drawing.Color centerColor1
        {
            get
            {
                if (this.isWorkplane)
                {
                    return System.Drawing.Color.FromArgb(AbstractGraphicWindow.WorkplaneColor2);
                }
                return System.Drawing.Color.FromArgb(AbstractGraphicWindow.FloorColor2);
            }
        }

        /// <summary>
        /// Color of the X-direction center line, and of major lines in workplane style.
        /// </summary>
        private System.Drawing.Color centerColor2
        {
            get
            {
                if (this.isWorkplane)
                {
                    return System.Drawing.Color.FromArgb(AbstractGraphicWindow.WorkplaneColor3);
                }
                return System.Drawing.Color.FromArgb(AbstractGraphicWindow.FloorColor3);
            }
        }

        /// <summary>
        /// Render reads the device through this property, while RenderInWireFrame and DrawLine use
        /// graphicWindow.device.
        /// </summary>
        private SlimDX.Direct3D9.Device device
        {
            get
            {
                return this.graphicWindow.DefaultDevice;
            }
        }

        private int numIntervalsPerMajorStride
        {
            get
            {
                if (!this.isWorkplane)
                {
                    return NumIntervalsPerMajorStride;
                }
                return NumIntervalsPerMajorStrideWorkplane;
            }
        }

        private int numMajorStride
        {
            get
            {
                if (!this.isWorkplane)
                {
                    return NumMajorStride;
                }
                return NumMajorStrideWorkplane;
            }
        }

        /// <summary>
        /// Total line intervals per side. For example, 5 * 10 = 50. The center index numIntervals /
        /// 2 lands on the origin only when the count is even; 3 * 5 = 15 puts it at index 7, off
        /// center. A stride of zero makes the % in RenderInWireFrame throw DivideByZeroException.
        /// </summary>
        private int numIntervals
        {
            get
            {
                return (this.numMajorStride * this.numIntervalsPerMajorStride);
            }
        }

        /// <summary>
        /// Spacing before scaling, taken from the floor or workplane static.
        /// </summary>
        public float gridBaseWidth
        {
            get
            {
                if (!this.isWorkplane)
                {
                    return FloorGridInterval;
                }
                return GridIntervalWorkplane;
            }
        }

        /// <summary>
        /// Proxies the window's VolumeScale, so any write here rescales everything else that reads
        /// that property.
        /// </summary>
        public float scale
        {
            get
            {
                return this.graphicWindow.VolumeScale;
            }
            set
            {
                this.graphicWindow.VolumeScale = value;
            }
        }

        /// <summary>
        /// Snapshot rendering uses the window's separate line object line_WDX. All other drawing
        /// uses line_WD1.
        /// </summary>
        private SlimDX.Direct3D9.Line line
        {
            get
            {
                if (this.graphicWindow.renderingScrSnapShot)
                {
                    return this.graphicWindow.line_WDX;
                }
                return this.graphicWindow.line_WD1;
            }
        }

        /// <summary>
        /// Texture dialog bound to one floor. Each control handler writes straight into the floor
        /// and redraws with UpdateScene(true), and SetTexture undoes these changes on cancel.
        /// </summary>
        private class FloorTextureSelectionFormDerived : FloorTextureSelectionForm
        {
            private Floor floor;

            public FloorTextureSelectionFormDerived(Floor floor, BaseGraphicWindow graphicWindow, FrontOperationForm parentForm, TextureContainerCharacter.TexturePack txPackInUse, TextureContainerCharacter textureContainerCharacter, float scale, int transparency, bool normalMaping, int tile) : base(graphicWindow, parentForm, txPackInUse, textureContainerCharacter, scale, transparency, normalMaping, tile)
            {
                this.floor = floor;
                // Clears the floor's dialog reference once the form has closed.
                this.Closed += new EventHandler(this.FloorTextureSelectionFormDerived_Closed);
            }

            private void FloorTextureSelectionFormDerived_Closed(object sender, EventArgs e)
            {
                this.floor.setTextureForm = null;
            }

            private void FloorTextureSelectionFormDerived_Closing(object sender, System.ComponentModel.CancelEventArgs e)
            {
                this.floor.setTextureForm = null;
            }

            /// <summary>
            /// Clears the floor's texture and IDs before the base reset runs, then redraws.
            /// </summary>
            protected override void btnReset_Click(object sender, EventArgs e)
            {
                if (this.floor != null)
                {
                    this.floor.texturePack = null;
                    this.floor.textureCharacterID = -1;
                    this.floor.textureMeshID = -1;
                }
                base.btnReset_Click(sender, e);
                this.UpdateScene(true);
            }

            /// <summary>
            /// Stores the mapping style, then reapplies the current tile count through SetFoorTile,
            /// which also redraws.
            /// </summary>
            protected override void cbxMapingStyle_CheckedChanged(object sender, EventArgs e)
            {
                if (this.floor != null)
                {
                    this.floor.isNormalMap = this.cbxMapingStyle.Checked;
                    this.SetFoorTile((int) this.nudTile.Value);
                }
            }

            /// <summary>
            /// Restores the opacity control to the floor's starting alpha, which the nested class
            /// can read even though it is private.
            /// </summary>
            protected override void ResetOpacity()
            {
                this.SetOpacityReading(this.floor.defaultAlphaValue);
                this.UpdateScene(true);
            }

            protected override void SetFoorTile(int tile)
            {
                this.floor.tile = tile;
                this.floor.CreateVertexBuffers();
                this.UpdateScene(true);
            }

            /// <summary>
            /// Applies the converted value to the material, while the label shows the raw trackbar
            /// position.
            /// </summary>
            protected override void trbOpacity_ValueChanged(object sender, EventArgs e)
            {
                if (this.floor != null)
                {
                    this.floor.SetMaterialTransparency(this.GetTransparencyValueFromTrackBarValue());
                }
                this.lblOpacityValue.Text = this.trbOpacity.Value.ToString();
                this.UpdateScene(true);
            }

            /// <summary>
            /// Writes through Floor.scale, changing the window's VolumeScale while the dialog is
            /// open.
            /// </summary>
            protected override void trbScale_ValueChanged(object sender, EventArgs e)
            {
                float scaleValueFromTrackBarValue = this.GetScaleValueFromTrackBarValue();
                if (this.floor != null)
                {
                    this.floor.scale = scaleValueFromTrackBarValue;
                }
                this.DisplaySceneScale(scaleValueFromTrackBarValue);
                this.UpdateScene(true);
            }
        }
    }
}
