/*
 * Declares a class-level attribute that pairs a fixed type name with a set of boolean flags. The
 * name can only be given through the constructor and is read-only afterwards. Every flag can be
 * set as a named argument where the attribute is applied.
 */
using System;

namespace LanlaNor
{
    /// <summary>
    /// Only classes can carry this attribute. AllowMultiple is left at its default of false, so a
    /// class can carry it at most once.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class CharacterAttribute : System.Attribute
    {
        private string typeName;
        /// <summary>
        /// Defaults to true, so a class that never sets IsPlayVisible reads as visible. The other
        /// flags start false, except canHaveMultipleSkin.
        /// </summary>
        private bool isPlayVisible = true;
        private bool isEffectObject;
        private bool isMeshObject;
        private bool isPictureObject;
        private bool isTextureContainerObject;
        private bool isSoundContainerObject;
        /// <summary>
        /// Also defaults to true, so multiple skins are allowed unless a class sets
        /// CanHaveMultipleSkin = false.
        /// </summary>
        private bool canHaveMultipleSkin = true;
        private bool canExportToXFile;


        public string TypeName
        {
            get
            {
                return typeName;
            }
        }
        public bool IsEffectObject
        {
            get
            {
                return isEffectObject;
            }
            set
            {
                isEffectObject = value;
            }
        }
        public bool IsMeshObject
        {
            get
            {
                return isMeshObject;
            }
            set
            {
                isMeshObject = value;
            }
        }
        public bool IsPictureObject
        {
            get
            {
                return isPictureObject;
            }
            set
            {
                isPictureObject = value;
            }
        }
        public bool IsTextureContainerObject
        {
            get
            {
                return isTextureContainerObject;
            }
            set
            {
                isTextureContainerObject = value;
            }
        }
        public bool IsSoundContainerObject
        {
            get
            {
                return isSoundContainerObject;
            }
            set
            {
                isSoundContainerObject = value;
            }
        }
        public bool CanExportToXFile
        {
            get
            {
                return canExportToXFile;
            }
            set
            {
                canExportToXFile = value;
            }
        }
        public bool IsPlayVisible
        {
            get
            {
                return isPlayVisible;
            }
            set
            {
                isPlayVisible = value;
            }
        }
        public bool CanHaveMultipleSkin
        {
            get
            {
                return canHaveMultipleSkin;
            }
            set
            {
                canHaveMultipleSkin = value;
            }
        }


        /// <summary>
        /// The name is stored exactly as passed, with no check for null or empty. TypeName has no
        /// setter, so this is the only place it is assigned.
        /// </summary>
        public CharacterAttribute(string typeName)
        {
            this.typeName = typeName;
        }
    }
}
