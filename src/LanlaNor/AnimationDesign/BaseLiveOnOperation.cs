/*
 * Provides a base for interactive tools in the animation design window. It tracks which mouse
 * buttons are held and keeps an optional toolbar check box in step with whether the tool is
 * active. It also offers empty virtual hooks for mouse, rendering, character-selection and
 * shutdown events, which derived tools override. Begin and Exit each reset the button flags, flip
 * the check box and its image, and refresh all views before handing over to the Operation base.
 * The base therefore sees the tool's state already settled.
 */
using LanlaNor;
using SlimDX;
using SlimDX.Direct3D9;
using System;
using System.Windows.Forms;
using Matrix = SlimDX.Matrix;

namespace LanlaNor.AnimationDesign
{
    public class BaseLiveOnOperation : Operation
    {
        /// <summary>
        /// Set by the constructor; Begin and Exit guard it against null, but OnMouseUp calls it
        /// directly.
        /// </summary>
        protected AnimationDesignGraphicWindow graphicWindow;
        /// <summary>
        /// Null in this class; when a derived tool assigns it together with the two image indexes,
        /// Begin and Exit toggle its Checked state and image; when it is null that step is skipped.
        /// </summary>
        protected System.Windows.Forms.CheckBox controlCheckBox;
        protected int controlCbxCheckedImgIndex;
        protected int controlCbxUnCheckedImgIndex;
        /// <summary>
        /// Raised by OnMouseDown and cleared by OnMouseUp; Begin and Exit also clear all three, so
        /// a button held while tools switch does not stay latched.
        /// </summary>
        protected bool mouseLeftBtnDown;
        protected bool mouseRightBtnDown;
        protected bool mouseMiddleBtnDown;

        private System.Windows.Forms.Cursor cursorInternal = Cursors.Arrow;
        /// <summary>
        /// Virtual so derived tools can react when the cursor is assigned; here the setter only
        /// stores the value, which starts as the arrow cursor.
        /// </summary>
        protected virtual System.Windows.Forms.Cursor cursor
        {
            get { return this.cursorInternal; }
            set 
            {
                this.cursorInternal = value;                
            }
        }

        /// <summary>
        /// The keyboard controller comes from casting mainForm to AnimationDesignForm, so a window
        /// hosted by any other form type makes this constructor throw InvalidCastException.
        /// </summary>
        public BaseLiveOnOperation(AnimationDesignGraphicWindow graphicWindow)
            : base(graphicWindow, ((AnimationDesignForm)graphicWindow.mainForm).keyboardControler)
        {
            this.graphicWindow = graphicWindow;
        }

        public virtual void InitializeDeviceObjects(Device device)
        {
                
        }

        public override void Begin()
        {
            mouseLeftBtnDown = false;
            mouseRightBtnDown = false;
            mouseMiddleBtnDown = false;
            if (controlCheckBox != null)
            {
                controlCheckBox.Checked = true;
                controlCheckBox.ImageIndex = controlCbxCheckedImgIndex;                
            }
            if (graphicWindow != null)
            {
                this.graphicWindow.UpdateAllViews();
            }
            base.Begin();
        }

        public override void Exit()
        {
            mouseLeftBtnDown = false;
            mouseRightBtnDown = false;
            mouseMiddleBtnDown = false;
            if (controlCheckBox != null)
            {
                controlCheckBox.Checked = false;
                controlCheckBox.ImageIndex = controlCbxUnCheckedImgIndex;
            }
            if (graphicWindow != null)
            {
                this.graphicWindow.UpdateAllViews();
            }
            base.Exit();
        }

        public virtual void UpdateView()
        { }

        /// <summary>
        /// Each button is compared by equality, so a MouseButtons value combining several buttons
        /// clears none of the flags; after the flag update the window's active view is redrawn.
        /// </summary>
        public virtual void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                mouseLeftBtnDown = false;
            if (e.Button == MouseButtons.Right)
                mouseRightBtnDown = false;
            if (e.Button == MouseButtons.Middle)
                mouseMiddleBtnDown = false;
            this.graphicWindow.UpdateView();
        }

        /// <summary>
        /// Only records the button; unlike mouse-up it triggers no redraw.
        /// </summary>
        public virtual void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                mouseLeftBtnDown = true;
            if (e.Button == MouseButtons.Right)
                mouseRightBtnDown = true;
            if (e.Button == MouseButtons.Middle)
                mouseMiddleBtnDown = true;
        }

        public virtual void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        public virtual void OnMouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
        }

        public virtual void OnMouseLeave(object sender, EventArgs e)
        {
        }

        public virtual void OnMouseEnter(object sender, EventArgs e)
        {
        }

        public virtual void Render()
        {
        }

        public virtual void RenderOneHalf()
        {
        }

        public virtual void OnSelectedCharacterRemoved(Character characerToRemove)
        {
        }

        public virtual void OnCharacterSelected(Character character)
        {
        }

        public virtual void OnGraphicWindowClosing()
        {
        }

        public virtual void SetDiallogFormToTopMost()
        {
        }

        public virtual void OnCloseApplication()
        { }
    }
}
