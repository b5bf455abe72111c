/*
 * Holds one paintable Direct3D material for a skin: its SlimDX Material colours, paths to its
 * image file, per-pixel paint buffers, and a stack of paint layers for each pixel. The static
 * constructor hooks assembly resolution, then builds DefaultMaterial (white) and the list of
 * built-in coloured materials, so both exist before any instance is used.
 * ComputeTextureColorFromPixelPaintStack takes dataCompare as the base colours and runs each
 * pixel's PixelPaintStack through ComputeResult_New. It then writes the results into every texture
 * in textureBundle. Dispose releases only the texture bundle, and DeleteTemperaryFile removes the
 * file at fileNameOnMachine.
 */
using System;
using System.Drawing;
using System.IO;
using System.Collections;
using SlimDX;
using SlimDX.Direct3D9;

namespace LanlaNor{

	public class SkinMaterial{

		public string name = "Mtrl_1";
		public Material material;
		public bool isFlatShading = false;

		/// <summary>
		/// Owned by this material: Dispose disposes it, and ComputeTextureColorFromPixelPaintStack
		/// writes into each texture it holds.
		/// </summary>
		public DeviceTextureBundle textureBundle = null;

		public bool imgGenSupressed = false;
		// Application path related variables.
		public string fileNameOnSource;// relative path in Skin.SourceBoard
		public string fileNameOnObject; // relative path in Skin.ObjectBoard
		public string fileNameOnMachine; // absolute path
		public string fileNameOriginal;
		public string restoreFileName;
		public bool alphaState = false;

		public int group = -1;


		// 用来标记绘画状态以及处理 alpha 问题。
		// 创建时为 dataCompare 分配内存，赋值为材质的颜色值。 dataPaintOn 也是同样的长宽，
		// 其初始值使用 base.PickColorWithXOff 来确定，即 shading 的影响。
		// 绘画时会修改 dataPaintOn 上的颜色，但并不真正的令其有所变化。
		// 当 dataPaintOn 上的颜色有所变化后，会将变化的值 update 进显卡上的 skin.SourceTexture，
		// 然后使得 dataPaintOn 和 SourceTexture 同步。
		// 当真要将绘画结果应用到显卡上 Object texture 时，会通过比较 dataCompare 和 dataPaintOn 来确定颜色变化了的部分，将其
		// update 进显卡上的 Object texture.
		// 不过，这样存放第二份数据将占用很多内存。如果出现内存不够，用磁盘空间冲抵的话，还不如切分出
		// skin 或 true Object 的部分到 texture 阶段，直接用 image 做绘画呢。
		// dataCompare2 是用来辅助最后从 dataPaintOn 更新 dataCompare 的，但为了不带来混乱，
		// 请不要在 dataCompare2 上使用颜色相关的计算，比如 PickColor, PickColorWithXOff，
		// 否则也是对颜色的重复 shading 计算，会形成误差累积。正确的选择只能用于 dataPaintOn 的更新过程中。
		public int[,] dataPaintOn = null;
		/// <summary>
		/// Indexed [x, y]; its two lengths give the width and height used when writing textures,
		/// and each entry is an ARGB int as produced by Color.ToArgb.
		/// </summary>
		public int[,] dataCompare = null;
		public int[,]dataCompare2 = null;
		public bool[,]dataPaintFlags = null;
		public float[,] dataWeight = null;
		public bool painted = false;
		public bool paintedLately = false;
		/// <summary>
		/// Same [x, y] layout as dataCompare; a null array or a null entry means that pixel keeps
		/// its dataCompare colour unchanged.
		/// </summary>
		public PixelPaintStack[,] pixelPaintStacks = null;

		// 2007. 2. 3
		// 剥离掉 Skin 类的混乱部分，隔离出其本质的封装操作到此。
        public bool isBmpFormat = false;
 
 		// 这个字段用于标识 UndoRedoManager 中保存的 SkinMaterial 对象是否已经被访问过。
		// 第一个保存的是竖线绘画前的状态，第二个保存的是竖线绘画后的状态。
		// 其中画板 paint 方式只会记录第一次绘画前后的状态，较之默认方式少一个状态。
		// 自动回滚时用到 UndoFlag, 只要改变一下 UndoFlag 那么在 UndoRedoManager 中的任何
		// 材质信息都可以获取到。
		public bool generalFlag = false;
		public bool generalFlag2 = false;
 		// 这是一个抱着年轻心态的方法，也是一个将就性的方法。我试图在不修改旧代码的情况下工作。
		// 对 DefaultMaterial 的情况，我希望能有两份的拷贝存在，这也是防止其被修改坏掉的方案之一。
		public bool isFixedDefaultMaterial = false;
		public bool renderTextureTransparency = false;
		/// <summary>
		/// DefaultMaterial sets this to -1, while new instances start at 0.
		/// </summary>
		public int index = 0;
		public int characterID=-1;
		public int meshID=-1;
		public bool changedInUndoRedo = false;

		/// <summary>
		/// Built once in the static constructor with a white diffuse and ambient.
		/// </summary>
		public static SkinMaterial DefaultMaterial;
		/// <summary>
		/// Filled by CreateBuiltInMaterials with 24 materials named RndMtrl_0 to RndMtrl_23, in
		/// list order.
		/// </summary>
		public static ArrayList builtInMaterials = new ArrayList();
		/// <summary>
		/// These primitiveObject statics are read by the instance constructor, so changing them
		/// affects only materials created afterwards.
		/// </summary>
		public static Color primitiveObjectColor = Color.FromArgb(150, 150, 150);
		public static Color primitiveObjectAmbientColor = Color.FromArgb(150, 150, 150);
		public static Color primitiveObjectEmissiveColor = Color.Black;
		public static Color primitiveObjectSpecularColor = Color.Black;
		/// <summary>
		/// Never assigned in this class, so unless set elsewhere it keeps the float default of 0.
		/// </summary>
		public static float primitiveObjectSpecularPower;

		/// <summary>
		/// Makes one material per KnownColor value, in enum order, with equal diffuse and ambient;
		/// the static constructor calls CreateBuiltInMaterials, not this method.
		/// </summary>
		static private void CreateBuiltInMaterials2(){
			ArrayList originalsList = new ArrayList();
			Array arrEnu = Enum.GetValues(typeof(KnownColor));
			foreach(KnownColor kc in arrEnu){
				Color color = Color.FromKnownColor(kc);
				float brightness = color.GetBrightness();
				originalsList.Add(color);
			}

			ArrayList arraylist = new ArrayList();
			foreach(Color id in originalsList){
				arraylist.Add(id);
			}
			for(int i=0; i<arraylist.Count; i++){
				Color c = (Color)arraylist[i];
				SkinMaterial skm = new SkinMaterial();
				skm.name = "RndMtrl_" + i.ToString();
				skm.material = new Material();
				skm.material.Diffuse = c;
				skm.material.Ambient = skm.material.Diffuse;
				SkinMaterial.builtInMaterials.Add(skm);
			}
		}

		/// <summary>
		/// Builds 12 hue steps, two per half-sector, because each inner loop breaks at m == stepCount-1
		/// and so runs only m = 0 and 1. It then adds a darker copy of each at brightness 0.2,
		/// giving 24 in all.
		/// </summary>
		static private void CreateBuiltInMaterials(){
			ArrayList originalsList = new ArrayList();

			// Rising runs give brightness 0.35 at m = 0 and 0.325 at m = 1; falling runs use the
			// mirrored formula, giving 0.3 at m = 0 and 0.325 at m = 1.
			float maxBrightness = 0.35f;
			float subtraction = 0.05f;

			// Traced through the three sectors, the hues come out as red, orange, yellow,
			// chartreuse, green, spring green, cyan, azure, blue, violet, magenta, rose: the
			// colour wheel in 30-degree steps starting from red.
			for(int j=0; j<3; j++){
				if(j==0){
					for(int i=0; i<2; i++){
						if(i == 0){
							int stepCount = 3;
							for(int m=0; m<stepCount; m++){
								if(m == stepCount-1)
									break;
								float b = maxBrightness - ((float)m/(stepCount-1)*subtraction);

								float percent = (float)m/(float)(stepCount-1);
								// Rounds to nearest: m = 1 gives percent 0.5 and y = (int)(127.5 +
								// 0.5) = 128, and the clamp keeps y within 0..255.
								int y = (int)(percent*(255)+0.5f);
								y = System.Math.Max(0, System.Math.Min(255, y));

								Color c = Color.FromArgb(255, y, 0);
								Color linearColor = My3DUtil.GetLinearColorByBrightness(c, b);
								originalsList.Add((linearColor));
							}
						}else{
							int stepCount = 3;
							for(int m=0; m<stepCount; m++){
								if(m == stepCount-1)
									break;
								float b = maxBrightness - (((float)(stepCount-1-m)/(stepCount-1))*subtraction);

								// Falling run: percent starts at 1, so m = 0 gives y = 255 and m =
								// 1 gives y = 128.
								float percent = 1.0f-(float)m/(float)(stepCount-1);
								int y = (int)(percent*255+0.5f);
								y = System.Math.Max(0, System.Math.Min(255, y));

								Color c = Color.FromArgb(y, 255, 0);
								Color linearColor = My3DUtil.GetLinearColorByBrightness(c, b);
								originalsList.Add((linearColor));
							}
						}
					}
				}else if(j==1){
					for(int i=0; i<2; i++){
						if(i == 0){
							int stepCount = 3;
							for(int m=0; m<stepCount; m++){
								if(m == stepCount-1)
									break;
								float b = maxBrightness - ((float)m/(stepCount-1)*subtraction);

								float percent = (float)m/(float)(stepCount-1);
								int y = (int)(percent*255+0.5f);
								y = System.Math.Max(0, System.Math.Min(255, y));

								Color c = Color.FromArgb(0, 255, y);
								Color linearColor = My3DUtil.GetLinearColorByBrightness(c, b);
								originalsList.Add((linearColor));
							}
						}else{
							int stepCount = 3;
							for(int m=0; m<stepCount; m++){
								if(m == stepCount-1)
									break;
								float b = maxBrightness - (((float)(stepCount-1-m)/(stepCount-1))*subtraction);

								float percent = 1.0f-(float)m/(stepCount-1);
								int y = (int)(percent*255+0.5f);
								y = System.Math.Max(0, System.Math.Min(255, y));

								Color c = Color.FromArgb(0, y, 255);
								Color linearColor = My3DUtil.GetLinearColorByBrightness(c, b);
								originalsList.Add((linearColor));
							}
						}
					}
				}else if(j==2){
					for(int i=0; i<2; i++){
						if(i == 0){
							int stepCount = 3;
							for(int m=0; m<stepCount; m++){
								if(m == stepCount-1)
									break;
								float b = maxBrightness - ((float)m/(stepCount-1)*subtraction);

								float percent = (float)m/(float)(stepCount-1);
								int y = (int)(percent*255+0.5f);
								y = System.Math.Max(0, System.Math.Min(255, y));

								Color c = Color.FromArgb(y, 0, 255);
								Color linearColor = My3DUtil.GetLinearColorByBrightness(c, b);
								originalsList.Add((linearColor));
							}
						}else{
							int stepCount = 3;
							for(int m=0; m<stepCount; m++){
								if(m == stepCount-1)
									break;
								float b = maxBrightness - (((float)(stepCount-1-m)/(stepCount-1))*subtraction);

								float percent = 1.0f-(float)m/(float)(stepCount-1);
								int y = (int)(percent*255+0.5f);
								y = System.Math.Max(0, System.Math.Min(255, y));

								Color c = Color.FromArgb(255, 0, y);
								Color linearColor = My3DUtil.GetLinearColorByBrightness(c, b);
								originalsList.Add((linearColor));
							}
						}
					}
				}
			}

			ArrayList arraylist = new ArrayList();
			foreach(Color id in originalsList){
				arraylist.Add(id);
			}

			// Index i + 12 ends up holding the darker copy of hue i.
			foreach(Color c in originalsList){
				arraylist.Add(My3DUtil.GetLinearColorByBrightness(c, maxBrightness-0.15f));
			}

			// Only diffuse and ambient are set; emissive, specular and power come from the
			// primitiveObject defaults applied by the constructor.
			for(int i=0; i<arraylist.Count; i++){
				Color c = (Color)arraylist[i];
				SkinMaterial skm = new SkinMaterial();
				skm.name = "RndMtrl_" + i.ToString();
				skm.material = new Material();
				skm.material.Diffuse = c;
				skm.material.Ambient = skm.material.Diffuse;
				SkinMaterial.builtInMaterials.Add(skm);
			}
		}

		/// <summary>
		/// Runs once per domain; the resolve handler is registered before any Material is built, so
		/// assembly lookups from here on go through
		/// AbstractGraphicWindow.CurrentDomain_AssemblyResolve.
		/// </summary>
		static SkinMaterial(){
			System.AppDomain currentDomain = System.AppDomain.CurrentDomain;
			currentDomain.AssemblyResolve += new ResolveEventHandler(AbstractGraphicWindow.CurrentDomain_AssemblyResolve);

			DefaultMaterial = new SkinMaterial();
			DefaultMaterial.name = "Default_Mtrl";
			DefaultMaterial.material = new Material();
			DefaultMaterial.material.Diffuse = Color.White;
			DefaultMaterial.material.Ambient = DefaultMaterial.material.Diffuse;
			DefaultMaterial.index = -1;
			CreateBuiltInMaterials();
		}

		/// <summary>
		/// The Blue diffuse and ambient are replaced at once by the primitiveObject statics, so by
		/// default a new material is grey 150,150,150 with black emissive and specular.
		/// </summary>
		public SkinMaterial(){
			material = new Material();
			material.Diffuse = Color.Blue;
			material.Ambient = material.Diffuse;
			material.Diffuse = primitiveObjectColor;
			material.Ambient = primitiveObjectAmbientColor;
			material.Emissive = primitiveObjectEmissiveColor;
			material.Specular = primitiveObjectSpecularColor;
			material.Power = primitiveObjectSpecularPower;
		}

		public SkinMaterial(string name) : this(){
			this.name = name;
		}

		/// <summary>
		/// Compares the diffuse colour only, so materials that differ in ambient, specular, name or
		/// texture still count as the same; a null argument throws NullReferenceException.
		/// </summary>
		static public bool IsTheSame(SkinMaterial skmA, SkinMaterial skmB){
			if (skmA.material.Diffuse != skmB.material.Diffuse)
				return false;
			return true;
		}

		/// <summary>
		/// A null path does nothing, a missing file is skipped, and any exception raised while
		/// deleting is swallowed.
		/// </summary>
		public void DeleteTemperaryFile(){
			if(fileNameOnMachine != null){
				FileInfo fi = new FileInfo(fileNameOnMachine);
				if (fi.Exists){
					try{
						fi.Delete();
					}catch{}
				}
			}
		}

		/// <summary>
		/// Frees only the texture bundle; the paint arrays and the file on disk stay. A second call
		/// finds the field null and does nothing.
		/// </summary>
		public void Dispose(){
			if (this.textureBundle != null){
				this.textureBundle.Dispose();
			}
			textureBundle = null;
		}

        /// <summary>
		/// 2007.1.5
		/// This method is for GraphicWindowPainter2 and DetailParameterSetter.ChangeLastPixelPaintStackBackToHistroy() call.
		/// Do not use it in other places.
		/// </summary>
		public void ComputeTextureColorFromPixelPaintStack(){
			// Both a bundle and dataCompare are needed; otherwise the method returns without
			// touching any texture.
			if (this.textureBundle != null && this.dataCompare != null){
				int width = this.dataCompare.GetLength(0);
				int height = this.dataCompare.GetLength(1);

				// One int buffer of width*height per texture, laid out row by row, so pixel (i, j)
				// sits at index j*width+i.
				ArrayList allTextureColors = new ArrayList();
				foreach(Texture t in this.textureBundle.textures){
					allTextureColors.Add(new int[width*height]);
					t.LockRectangle(0, LockFlags.None);
					t.UnlockRectangle(0);
				}
				for(int i=0;i<width;i++){
					for(int j=0;j<height;j++){
						int targetPixelColor = this.dataCompare[i,j];
						// A pixel without a stack keeps its dataCompare colour.
						if (this.pixelPaintStacks == null || this.pixelPaintStacks[i, j] == null){

						}else{
							Color c = Color.FromArgb(this.dataCompare[i, j]);
							Color u = this.pixelPaintStacks[i, j].ComputeResult_New(c);
							// Alpha comes from dataCompare, and only RGB is taken from the stack
							// result.
							targetPixelColor = Color.FromArgb(c.A, u.R, u.G, u.B).ToArgb();
						}
						// Every texture receives the same colour for a given pixel.
						foreach(int[] buffer in allTextureColors){
							buffer[j*width+i] = targetPixelColor;
						}
					}
				}
				for(int i=0;i<this.textureBundle.textures.Count;i++){
					Texture texture = (Texture)this.textureBundle.textures[i];
					int[] buffer = (int[])allTextureColors[i];

					DataRectangle dataRectangle = texture.LockRectangle(0, LockFlags.None);

					for(int j=0;j<height;j++){
						for(int k=0;k<width;k++){
							// Rows start at j*Pitch because Pitch can exceed width*4, and pixels
							// are written as 4 bytes each; with Pitch 1024, pixel (3, 2) lands at
							// byte 2*1024 + 3*4 = 2060.
							dataRectangle.Data.Seek(j*dataRectangle.Pitch+k*4, System.IO.SeekOrigin.Begin);
							dataRectangle.Data.Write(buffer[j*width+k]);
						}
					}
					texture.UnlockRectangle(0);
				}
			}
		}

		// 除了 DeviceTextureBundle 之外，pixel paint stack 是最节约内存的方式了。算其大概的内存占用量的计算方式是：
		// 编制绘画工具的宽乘以高乘以每个点的堆栈规模乘以堆栈中进位的大小。多数情况下，编制绘画工具的所占用的空间都不会超过皮肤
		// 材质的空间规模。在最极端的情况下，编制绘画工具也不过是从 64X64 的 image 到 512X512 的 texture 也不过相当于
		// 当前 ObjectTexture 规模的 64 倍。当然这是绝难有的情况，首先编制一个绘画工具的颜色太多的可能性很低，其次就算创建
		// 出了那么大的绘画工具，也没有将其应用到 skin 或 true object 的材质上的必要，顶多起到图片背景的效果，没有实际的意义。
		// 最后，绝难有什么情况下，编制绘画的体积会占用上百 M 甚至更大的内存空间，小于这个规模，目前的机器是不必有所限制的。
		public class PixelPaintStack{

			/// <summary>
			/// Weighted average of the summed channels, rounded and clamped to 0..255, using
			/// maxAlpha as alpha; with zero total weight it returns fully transparent white.
			/// Example: layers R 200 and R 100 with weight 100 each give 30000/200 = 150.
			/// </summary>
			private Color GetSumColor(float sumEffect, float sumR, float sumG, float sumB, int maxAlpha){
				if (sumEffect != 0){
					int r = System.Math.Min(255, (int)(sumR/sumEffect+0.5f));
					int g = System.Math.Min(255, (int)(sumG/sumEffect+0.5f));
					int b = System.Math.Min(255, (int)(sumB/sumEffect+0.5f));
					r = System.Math.Max(0, r);
					g = System.Math.Max(0, g);
					b = System.Math.Max(0, b);
					return Color.FromArgb(maxAlpha, r, g, b);
				}else{
					return Color.FromArgb(0, 255, 255, 255);
				}
			}

			/// <summary>
			/// Applies the layers in order on top of colorOriginal. A run of AlphaBlend layers is
			/// averaged and then blended in with a single Lerp. A DotProduct layer first flushes
			/// any pending AlphaBlend run, then pulls each channel toward its product with the
			/// layer colour. maxAlpha is a running maximum over all layers seen so far. The colour
			/// after the last layer is returned.
			/// </summary>
			public Color ComputeResult_New(Color colorOriginal){
				// 注意，每个点不会太叠加太多的层级，否则按次方进行相乘的处理，会让颜色溢出的。
				if (this.pixelPaints == null || this.pixelPaints.Count == 0){
					throw new Exception();
				}

                int maxAlpha = 0;
                float sumEffect = 0f;
				float sumR = 0f;
				float sumG = 0f;
				float sumB = 0f;

				// Starting as AlphaBlend with the k > 0 guard means a DotProduct first layer has
				// nothing to flush.
				TextrueOperation preTo = TextrueOperation.AlphaBlend;

				for(int k=0;k<this.pixelPaints.Count;k++){
					PixelPaint pixelPaint = (PixelPaint)this.pixelPaints[k];
					if (maxAlpha < pixelPaint.a){
						maxAlpha = pixelPaint.a;
					}

					if (pixelPaint.textrueOperation == TextrueOperation.AlphaBlend){
                        // Weight is alpha times effect; for example, a = 128 and effect 0.5 give
                        // 64.
                        float effect = pixelPaint.a * pixelPaint.effect;
						 // effect 在放大缩小中会出现小数点，这是会影响结果的信息丢失。
						 // 在过去的定度上，放大调整的情况可能比较好些。
						 sumEffect += effect;
						 sumR += pixelPaint.r*effect;
						 sumG += pixelPaint.g*effect;
						 sumB += pixelPaint.b*effect;

						 if (k == this.pixelPaints.Count-1){
							Color cp = GetSumColor(sumEffect, sumR, sumG, sumB, maxAlpha);
							// Blend factor is the average's alpha, which is maxAlpha/255, capped
							// at 1.
							float alpha = System.Math.Min(1f, cp.A/255f);
							colorOriginal = ColorOperator.Lerp(colorOriginal, cp, alpha);
							return colorOriginal;
						}

						 preTo = TextrueOperation.AlphaBlend;
					}else if (pixelPaint.textrueOperation == TextrueOperation.DotProduct){
						if (k > 0 && preTo == TextrueOperation.AlphaBlend){
							Color cp = GetSumColor(sumEffect, sumR, sumG, sumB, maxAlpha);
							float alpha = System.Math.Min(1f, cp.A/255f);
							colorOriginal = ColorOperator.Lerp(colorOriginal, cp, alpha);
						}

						// Clearing the sums makes the next AlphaBlend run average only the layers
						// after this DotProduct.
						sumEffect = 0;
						sumR = 0;
						sumG = 0;
						sumB = 0;

						// Per channel: out = c*(1 - p) + c*p*layer/255, with p = a/255. With c =
						// 200, layer 128 and a = 255, this gives about 100.4, stored as 100.
						float percent2 = pixelPaint.a/255f;
                        float r2 = (1f - percent2) * (colorOriginal.R/255f) + percent2*(colorOriginal.R/255f)*(pixelPaint.r/255f);
                        float g2 = (1f - percent2) * (colorOriginal.G/255f) + percent2*(colorOriginal.G/255f)*(pixelPaint.g/255f);
                        float b2 = (1f - percent2) * (colorOriginal.B/255f) + percent2*(colorOriginal.B/255f)*(pixelPaint.b/255f);
						int rr = System.Math.Min(255, (int)((r2)*255+0.5f));
						int rg = System.Math.Min(255, (int)((g2)*255+0.5f));
						int rb = System.Math.Min(255, (int)((b2)*255+0.5f));

						rr = System.Math.Max(0, rr);
						rg = System.Math.Max(0, rg);
						rb = System.Math.Max(0, rb);
						// Alpha becomes the running maxAlpha;
						// ComputeTextureColorFromPixelPaintStack keeps the dataCompare alpha
						// instead.
						colorOriginal = Color.FromArgb(maxAlpha, rr, rg, rb);

						if (k == this.pixelPaints.Count-1){
							return colorOriginal;
						}
						preTo = TextrueOperation.DotProduct;
					}
				}

				// Reached only if the last layer's operation is neither AlphaBlend nor DotProduct.
				throw new Exception();
			}


			public enum TextrueOperation{
				AlphaBlend, DotProduct
			}

			/// <summary>
			/// Treats every layer as a weighted average with no base colour, using the largest
			/// layer alpha as alpha. An empty list throws, and zero total weight gives transparent
			/// white. Only the upper bound of each channel is clamped here.
			/// </summary>
			public Color ComputeResult(){
				if (this.pixelPaints == null || this.pixelPaints.Count == 0){
					throw new Exception();
				}

                int maxAlpha = 0;
                float sumEffect = 0f;
				float sumR = 0f;
				float sumG = 0f;
				float sumB = 0f;

				foreach(PixelPaint pixelPaint in this.pixelPaints){
					if (maxAlpha < pixelPaint.a){
						maxAlpha = pixelPaint.a;
					}

                    // effect 在放大缩小中会出现小数点，这是会影响结果的信息丢失。
					// 在过去的定度上，放大调整的情况可能比较好些。
                    float effect = pixelPaint.a * pixelPaint.effect;
					sumEffect += effect;
					sumR += pixelPaint.r*(effect);
					sumG += pixelPaint.g*(effect);
					sumB += pixelPaint.b*(effect);
				}

				if (sumEffect != 0){
					int r = System.Math.Min(255, (int)(sumR/sumEffect+0.5f));
					int g = System.Math.Min(255, (int)(sumG/sumEffect+0.5f));
					int b = System.Math.Min(255, (int)(sumB/sumEffect+0.5f));
					return Color.FromArgb(maxAlpha, r, g, b);
				}else{
					return Color.FromArgb(0, 255, 255, 255);
				}
			}

			/// <summary>
			/// Deep copy: each PixelPaint is cloned, so editing the copy's layers leaves this stack
			/// unchanged.
			/// </summary>
			public PixelPaintStack Clone(){
				PixelPaintStack paintStackClone = new PixelPaintStack();
				foreach(PixelPaint pp in this.pixelPaints){
					paintStackClone.pixelPaints.Add(pp.Clone());
				}
				return paintStackClone;
			}

			/// <summary>
			/// One layer: the colour a, r, g, b, a weight factor in effect, and how the layer
			/// combines; new layers default to DotProduct.
			/// </summary>
			public class PixelPaint{

                public byte stackIndex = 0;
				public byte a;
				public byte r;
				public byte g;
				public byte b;
				public float effect;
				public TextrueOperation textrueOperation = TextrueOperation.DotProduct;

				public PixelPaint Clone(){
					PixelPaint pp = new PixelPaint();
                    pp.stackIndex = this.stackIndex;
					pp.a = this.a;
					pp.r = this.r;
					pp.g = this.g;
					pp.b = this.b;
					pp.effect = this.effect;
					pp.textrueOperation = this.textrueOperation;
					return pp;
				}
			}

			/// <summary>
			/// Ordered bottom to top; ComputeResult_New walks it from index 0 and casts every
			/// element to PixelPaint.
			/// </summary>
			public ArrayList pixelPaints = new ArrayList();

		}

	}
}
