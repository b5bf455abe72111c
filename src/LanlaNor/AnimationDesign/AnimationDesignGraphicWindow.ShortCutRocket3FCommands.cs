/*
 * Three Rocket3D edition commands, each a ShortCutViewOp that sets its tool name and flags and
 * then calls base.Execute after doing its work. None of them sets a hotkey count or customization,
 * or overrides OnHotKeyChanged. Two call Rocket3DAuth and show its message only when the call
 * returns false. The third resets the user settings.
 */
namespace LanlaNor.AnimationDesign
{
    // Licence commands of the Rocket3D edition. They go through Rocket3DAuth, whose server
    // stand-in refuses every request, and report its answer.
    public partial class AnimationDesignGraphicWindow : BaseGraphicWindow
    {
        class ShortCutLoginRocket3F : ShortCutViewOp
        {
            public ShortCutLoginRocket3F(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Login Rocket3F";
                canbeUserDisable = true;
                executable = true;
            }

            public override void Execute()
            {
                string message;
                // On success the message is dropped. base.Execute runs after both outcomes.
                if (!Rocket3DAuth.Login(out message))
                {
                    mo.myMessageBox.Show(message);
                }
                base.Execute();
            }
        }

        class ShortCutUnlicenseRocket3F : ShortCutViewOp
        {
            public ShortCutUnlicenseRocket3F(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Unlicense Rocket3F";
                canbeUserDisable = true;
                executable = true;
            }

            public override void Execute()
            {
                string message;
                if (!Rocket3DAuth.Unlicense(out message))
                {
                    mo.myMessageBox.Show(message);
                }
                base.Execute();
            }
        }

        /// <summary>The Rocket3D edition's counterpart of Reset UI Settings.</summary>
        class ShortCutRestorePreSettingsRocket3F : ShortCutViewOp
        {
            public ShortCutRestorePreSettingsRocket3F(AnimationDesignGraphicWindow graphicWindow) : base(graphicWindow)
            {
                toolName = "Restore Pre-Settings";
                canbeUserDisable = true;
                executable = true;
            }

            public override void Execute()
            {
                // This is the same call ResetUISettings makes. Only the tool name differs, and
                // this command rewrites no menu caption.
                mo.ResetUserSettingsCore();
                base.Execute();
            }
        }
    }
}
