/*
 * Gives the preference form typed access to its animation design window and main form, and exposes
 * three flags for the Orthgraphic, floor and workplane grid interval changes.
 */
using System.Windows.Forms;
using System.Management;

namespace LanlaNor.AnimationDesign
{
    public partial class PreferenceForm : FrontOperationForm
    {
        #region Construction and Closing
        /// <summary>
        /// A direct cast, so a main form of another type throws InvalidCastException rather than
        /// returning null.
        /// </summary>
        protected AnimationDesignForm mainForm
        {
            get
            {
                return (AnimationDesignForm)graphicWindow.mainForm;
            }
        }
        /// <summary>
        /// Reads graphicWindow on every access, so it follows any later reassignment of that field.
        /// </summary>
        protected AnimationDesignGraphicWindow aniGraphicWindow
        {
            get
            {
                return (AnimationDesignGraphicWindow)graphicWindow;
            }
        }

        /// <summary>
        /// Passes straight through to its internal field with no check or side effect, as do the
        /// two flags below.
        /// </summary>
        protected bool OrthgraphicGridIntervalChanged
        {
            get
            {
                return OrthgraphicGridIntervalChangedInternal;
            }
            set
            {
                OrthgraphicGridIntervalChangedInternal = value;
            }
        }
        protected bool FloorGridIntervalChanged
        {
            get
            {
                return FloorGridIntervalChangedInternal;
            }
            set
            {
                FloorGridIntervalChangedInternal = value;
            }
        }
        protected bool WorkplaneGridIntervalChanged
        {
            get
            {
                return WorkplaneGridIntervalChangedInternal;
            }
            set
            {
                WorkplaneGridIntervalChangedInternal = value;
            }
        }
        #endregion
    }
    }
