using System.Collections;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The undo record of a texture paint on an object: one TexturePaintInfo for each of the
    /// object's materials that has a texture, holding what the paint is about to change (the
    /// pixel paint stacks of an image paint, or the compare pixels of a stack collapse). The
    /// paint operation fills the entries and drops those of materials it did not touch.
    /// </summary>
    public class TexturePaintRecord
    {
        public enum RecordType
        {
            /// <summary>An image painted as a new layer; the layer stacks are kept.</summary>
            imag,
            /// <summary>The layer stacks collapsed into the texture; the stacks and the old texture pixels are kept.</summary>
            stack,
        }

        public CharacterHolder characterHolder;
        public RecordType recordType;
        public ArrayList texturePaintInfos = new ArrayList();

        public TexturePaintRecord(CharacterHolder characterHolder, RecordType recordType)
        {
            this.characterHolder = characterHolder;
            this.recordType = recordType;
            foreach (SkinMaterial sm in characterHolder.GetMaterialList())
            {
                if (sm.textureBundle != null)
                {
                    this.texturePaintInfos.Add(new TexturePaintInfo(sm));
                }
            }
        }

        /// <summary>
        /// What one material held before the paint: a copy of its pixel paint stacks, and for a
        /// collapse the texture pixels it replaced (PixelInfo entries).
        /// </summary>
        public class TexturePaintInfo
        {
            public SkinMaterial skinMaterial;
            public SkinMaterial.PixelPaintStack[,] pixelPaintStacks;
            public ArrayList textureBrushPaintInfos;

            public TexturePaintInfo(SkinMaterial skinMaterial)
            {
                this.skinMaterial = skinMaterial;
            }

            /// <summary>
            /// The colour (as an ARGB int) texel (x, y) held before it was changed.
            /// </summary>
            public class PixelInfo
            {
                public int x;
                public int y;
                public int color;

                public PixelInfo(int x, int y, int color)
                {
                    this.x = x;
                    this.y = y;
                    this.color = color;
                }
            }
        }
    }
}
