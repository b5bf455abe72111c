using System;
using System.Drawing;
using System.Globalization;
using System.Reflection;
using System.Windows.Forms;
using SlimDX;

namespace LanlaNor.AnimationDesign
{
    /// <summary>
    /// The two small typed-input boxes of the bottom bar: one value (used by operations that take a
    /// single number, such as the position of a bone on a curve) and one position. Operations show
    /// their current value with PresentValue/PresentPosition; Apply hands the typed value to the
    /// current operation (ApplyValue(float) / SetPosition(Vector3)). The boxes start hidden.
    /// </summary>
    public partial class AnimationDesignForm
    {
        private SingleInputBox singleInputControlInternal;
        private AxisInputBox axisInputControlInternal;

        public SingleInputBox singleInputControl
        {
            get
            {
                if (singleInputControlInternal == null)
                {
                    singleInputControlInternal = new SingleInputBox(this);
                    singleInputControlInternal.Visible = false;
                }
                return singleInputControlInternal;
            }
        }

        public AxisInputBox axisInputControl
        {
            get
            {
                if (axisInputControlInternal == null)
                {
                    axisInputControlInternal = new AxisInputBox(this);
                    axisInputControlInternal.Visible = false;
                }
                return axisInputControlInternal;
            }
        }

        /// <summary>The input boxes go into the bottom bar when the form loads (not while a caller walks its controls).</summary>
        protected override void OnLoad(EventArgs e)
        {
            AddBottomInputControl(singleInputControl);
            AddBottomInputControl(axisInputControl);
            base.OnLoad(e);
        }

        private void AddBottomInputControl(Control c)
        {
            if (gbxBottomControls != null && !gbxBottomControls.Controls.Contains(c))
            {
                c.Location = new Point(Math.Max(0, gbxBottomControls.Width - c.Width - 4), 4);
                c.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                gbxBottomControls.Controls.Add(c);
                c.BringToFront();
            }
        }

        /// <summary>
        /// Calls a public method of the current operation by name. The input interfaces of the
        /// operations are private to AnimationDesignGraphicWindow, so the call goes by name; an
        /// operation without the method is left alone.
        /// </summary>
        private object CallCurrentOperation(string methodName, Type argType, object arg)
        {
            AnimationDesignGraphicWindow win = graphicWindow as AnimationDesignGraphicWindow;
            if (win == null) return null;
            object op = win.CurrentOperation;
            if (op == null) return null;
            MethodInfo mi = op.GetType().GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance, null, new Type[] { argType }, null);
            if (mi == null) return null;
            object result = mi.Invoke(op, new object[] { arg });
            return result;
        }

        private static bool TryParseInput(string s, out float value)
        {
            s = (s ?? string.Empty).Trim();
            if (s == string.Empty) { value = 0; return false; }
            return float.TryParse(s, NumberStyles.Float, CultureInfo.CurrentCulture, out value)
                || float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>One typed number, applied to the current operation's ApplyValue(float).</summary>
        public class SingleInputBox : SingleValueInputControl
        {
            private readonly AnimationDesignForm form;

            public SingleInputBox(AnimationDesignForm form)
            {
                this.form = form;
                this.Name = "singleInputControl";
            }

            public void PresentValue(float val)
            {
                txt.Text = val.ToString("0.####");
            }

            protected override void cbxInputXApply_Click(object sender, EventArgs e)
            {
                float val;
                if (!TryParseInput(txt.Text, out val)) return;
                form.CallCurrentOperation("ApplyValue", typeof(float), val);
            }
        }

        /// <summary>A typed X/Y/Z position, applied to the current operation's SetPosition(Vector3).</summary>
        public class AxisInputBox : UserControl
        {
            private readonly AnimationDesignForm form;
            private readonly TextBox[] txts = new TextBox[3];
            private readonly Button btnApply;

            public AxisInputBox(AnimationDesignForm form)
            {
                this.form = form;
                this.Name = "axisInputControl";
                this.Size = new Size(260, 26);
                string[] names = { "X", "Y", "Z" };
                int x = 2;
                for (int i = 0; i < 3; i++)
                {
                    Label lbl = new Label();
                    lbl.Text = names[i];
                    lbl.TextAlign = ContentAlignment.MiddleRight;
                    lbl.Location = new Point(x, 4);
                    lbl.Size = new Size(14, 18);
                    Controls.Add(lbl);
                    x += 15;
                    TextBox txt = new TextBox();
                    txt.Location = new Point(x, 2);
                    txt.Size = new Size(52, 20);
                    txt.KeyPress += new KeyPressEventHandler(txt_KeyPress);
                    Controls.Add(txt);
                    txts[i] = txt;
                    x += 56;
                }
                btnApply = new Button();
                btnApply.Text = "Apply";
                btnApply.Location = new Point(x + 2, 1);
                btnApply.Size = new Size(46, 23);
                btnApply.Click += new EventHandler(btnApply_Click);
                Controls.Add(btnApply);
            }

            private void txt_KeyPress(object sender, KeyPressEventArgs e)
            {
                if (e.KeyChar == (char)Keys.Enter)
                {
                    e.Handled = true;
                    btnApply_Click(sender, EventArgs.Empty);
                    return;
                }
                My3DUtil.HandleKeyInputForSingledotDigitTextBox((TextBox)sender, e, 4, 4, true);
            }

            /// <summary>Shows the translation part of the matrix.</summary>
            public void PresentPosition(Matrix matrix)
            {
                txts[0].Text = matrix.M41.ToString("0.####");
                txts[1].Text = matrix.M42.ToString("0.####");
                txts[2].Text = matrix.M43.ToString("0.####");
            }

            private void btnApply_Click(object sender, EventArgs e)
            {
                float[] v = new float[3];
                for (int i = 0; i < 3; i++)
                    if (!TryParseInput(txts[i].Text, out v[i])) return;
                form.CallCurrentOperation("SetPosition", typeof(Vector3), new Vector3(v[0], v[1], v[2]));
            }
        }
    }
}
