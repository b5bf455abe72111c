using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using LanlaNor.AnimationDesign;
using Xunit;

namespace LanlaNor.Tests
{
    /// <summary>
    /// Starts the designer in StartForm.GenerateApp's order: the form, its 3D environment, the
    /// window shown (its Load runs the graphic window's start-up), the set-up that needs the
    /// devices, a first frame and the user's initial settings; a file from the command line is
    /// handed over as StartForm hands it. The user setting files that an earlier close saved are
    /// removed first unless keepUserSettings, so every test starts from the same settings. The
    /// settings and the library live under a temporary ApplicationData folder, not the user's.
    /// </summary>
    public static class Designer
    {
        static readonly string config = Path.Combine(Path.GetTempPath(), "lanlanor_tests_" + Guid.NewGuid().ToString("N"));

        public static AnimationDesignForm Start(string startupFileName = null, bool keepUserSettings = false)
        {
            // a test's own temporary store (XDG_CONFIG_HOME) is kept; else this run's folder
            if (Environment.GetEnvironmentVariable("XDG_CONFIG_HOME") == null) Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", config);
            string settings = AnimationDesignForm.GetCustomSettinsFolderPath() + "\\";
            if (!keepUserSettings && Directory.Exists(Path.GetDirectoryName(settings)))
            {
                foreach (string file in Directory.GetFiles(Path.GetDirectoryName(settings)).Where(f => f.StartsWith(settings))) File.Delete(file);
            }
            FinalizerGate.Shut();
            Snapshot before = new Snapshot();
            AnimationDesignForm designForm = new AnimationDesignForm(false, new Form(), 800, 600, FormWindowState.Normal);
            designForm.startupFileName = startupFileName;
            Assert.True(designForm.CreateGraphicsInvironment());
            designForm.Show();
            designForm.InitializeAfterGraphicEnvironmentCreated();
            designForm.renderReady = true;
            designForm.Render();
            designForm.DoUserInitialSettings();
            started[designForm] = before;
            return designForm;
        }

        /// <summary>Closes the designer, answering OK when it asks about unsaved scene changes.</summary>
        public static void Close(AnimationDesignForm designForm)
        {
            using (new Modal(DialogResult.OK)) designForm.Close();
            Snapshot before;
            if (!designForm.IsDisposed || !started.TryGetValue(designForm, out before)) return;
            before.Forget();
            started.Remove(designForm);
            FinalizerGate.Shut();
        }

        /// <summary>
        /// Holds the finalizer thread for the whole run, from the test assembly's load: libgdiplus is not safe from two
        /// threads at once, and the drawing objects the program and the tests' windows leave to the collector (their
        /// fonts above all) would be deleted there beside a test's own drawing, now and then breaking the native heap.
        /// Shut lets those waiting run while this thread waits, then holds the thread again; the process's end lets it go.
        /// </summary>
        internal sealed class FinalizerGate
        {
            static readonly System.Threading.ManualResetEvent open = new System.Threading.ManualResetEvent(true);

            ~FinalizerGate() { open.WaitOne(); }

            [System.Runtime.CompilerServices.ModuleInitializer]
            internal static void Hold()
            {
                AppDomain.CurrentDomain.DomainUnload += delegate { open.Set(); };   // the tests run in an app domain of their own
                AppDomain.CurrentDomain.ProcessExit += delegate { open.Set(); };
                Shut();
            }

            public static void Shut()
            {
                open.Set();
                GC.Collect();
                GC.WaitForPendingFinalizers();
                open.Reset();
                new FinalizerGate();
                GC.Collect();
            }
        }

        static readonly Dictionary<AnimationDesignForm, Snapshot> started = new Dictionary<AnimationDesignForm, Snapshot>();
    }

    /// <summary>
    /// What the program keeps for its whole life, taken before a designer starts: once the designer
    /// has closed, Forget disposes the windows it left with no parent (menus, dock panels, tool tip
    /// windows, the panels it keeps off screen: Mono disposes no menu item's drop-down with its strip,
    /// nor does .NET a context menu with the control that shows it) and its floating panels' windows
    /// (Mono disposes no owned form with its owner), and the Hwnds of the destroyed windows, which Mono
    /// keeps with their menus; it takes out of the program's registries what the designer put there
    /// and gives its single objects (main form, last export, reselected tools) their old values, so a
    /// run holds one designer at a time.
    /// </summary>
    public sealed class Snapshot
    {
        const BindingFlags Any = BindingFlags.Static | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        readonly HashSet<Control> windows = Windows();
        readonly ArrayList[] registries = { GraphicForm.UIScaleForms, CheckBoxTwin.cbxTwins, NumericalTextBox.NumericalTextBoxCotrols,
            NumericalComboBox.NumericalComboBoxCotrols, NudResetter.nudResetters, NudTwin.nudTwins, AnimationDesignForm.tabControlCyclerContainer, AbstractGraphicWindow.ToolTipControls,
            CreateBasicObjectOp.PolysTop, CreateBasicObjectOp.PolysBottom, CreateBasicObjectOp.PolysLeft, CreateBasicObjectOp.PolysRight, CreateBasicObjectOp.PolysFront, CreateBasicObjectOp.PolysBack };
        readonly int[] counts;
        readonly HashSet<object> twinKeys = new HashSet<object>(CheckBoxTwin.tb_cbxSrc_cbxTwin.Keys.Cast<object>());

        // the controls the program keeps in static fields live on into the next designer
        static readonly FieldInfo[] statics = typeof(AnimationDesignForm).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters)
            .SelectMany(t => t.GetFields(Any | BindingFlags.DeclaredOnly)).Where(f => f.IsStatic && typeof(Control).IsAssignableFrom(f.FieldType)).ToArray();

        // and its single objects: the main form, the last export's options, the mesh density window, the tools a customize window reselects, the retopology trace scene
        static readonly FieldInfo[] singles = typeof(AnimationDesignForm).Assembly.GetTypes().SelectMany(t => t.GetFields(Any | BindingFlags.DeclaredOnly))
            .Where(f => f.IsStatic && new[] { "mainForm", "frm", "exportMiscInfo", "toolSavedOnExit", "scene_Static_Retopo" }.Contains(f.Name)).ToArray();
        readonly object[] values = singles.Select(f => f.GetValue(null)).ToArray();
        static readonly ToolTip tip = (ToolTip)typeof(DevExpress.Utils.SuperToolTip).GetField("Shared", Any).GetValue(null);
        static readonly ArrayList tipped = (ArrayList)typeof(ToolTip).GetField("controls", Any).GetValue(tip);
        readonly HashSet<object> tippedBefore = new HashSet<object>(tipped.Cast<object>());

        public Snapshot() { counts = registries.Select(r => r.Count).ToArray(); }

        static readonly Type hwnd = typeof(Control).Assembly.GetType("System.Windows.Forms.Hwnd");

        // the outermost controls of every window now (Mono keeps the windows by handle)
        static HashSet<Control> Windows()
        {
            IDictionary all = (IDictionary)hwnd.GetField("windows", Any).GetValue(null);
            HashSet<Control> tops = new HashSet<Control>();
            lock (all)
            {
                foreach (Control control in all.Values.Cast<object>().Select(w => Control.FromHandle((IntPtr)hwnd.GetProperty("Handle").GetValue(w))).Where(c => c != null))
                {
                    Control top = control;
                    while (top.Parent != null) top = top.Parent;
                    tops.Add(top);
                }
            }
            return tops;
        }

        public void Forget()
        {
            HashSet<object> kept = new HashSet<object>(statics.Select(f => f.GetValue(null)).Where(v => v != null));
            foreach (Control control in Windows().Where(c => (!(c is Form) || c is DevExpress.XtraBars.Docking.FloatForm) && !windows.Contains(c) && !kept.Contains(c) && !c.IsDisposed))
            {
                // a floating panel disposes its window with it (the window's own Dispose would come back to the panel)
                (control.Controls.OfType<DevExpress.XtraBars.Docking.DockPanel>().FirstOrDefault() ?? control).Dispose();
            }
            IDictionary all = (IDictionary)hwnd.GetField("windows", Any).GetValue(null);
            lock (all) foreach (IDisposable zombie in all.Values.Cast<object>().Distinct().Where(w => (bool)hwnd.GetField("zombie", Any).GetValue(w)).ToList()) zombie.Dispose();
            for (int i = 0; i < registries.Length; i++) registries[i].RemoveRange(counts[i], registries[i].Count - counts[i]);
            for (int i = 0; i < singles.Length; i++) singles[i].SetValue(null, values[i]);
            foreach (object key in CheckBoxTwin.tb_cbxSrc_cbxTwin.Keys.Cast<object>().Where(k => !twinKeys.Contains(k)).ToList()) CheckBoxTwin.tb_cbxSrc_cbxTwin.Remove(key);
            // the editors' shared tool tip (DevExpress stand-in) lets go of the disposed controls and the designer's
            Hashtable tips = (Hashtable)typeof(ToolTip).GetField("tooltip_strings", Any).GetValue(tip);
            foreach (Control control in tipped.Cast<Control>().Where(c => c.IsDisposed || !tippedBefore.Contains(c)).ToList()) { tipped.Remove(control); tips.Remove(control); }
        }
    }

    [Collection("GraphicWindow")]
    public class StartTests
    {
        [Fact]
        public void DesignerStartsWithFourDrawingViewports()
        {
            AnimationDesignForm designForm = Designer.Start();
            AnimationDesignGraphicWindow window = (AnimationDesignGraphicWindow)designForm.graphicWindow;
            Assert.Equal(4, window.presentTargets.Count);
            foreach (AbstractGraphicWindow.PresentTarget target in window.presentTargets)
            {
                Assert.NotNull(target.device);
            }
            Assert.NotNull(window.modelDesigner.softSelectionClerk);
            Designer.Close(designForm);
        }
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>The compiler's mark for a method run as the module loads (not in net48's library; Mono runs it).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    sealed class ModuleInitializerAttribute : Attribute { }
}
