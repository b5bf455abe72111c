using System.Collections;
using System.Windows.Forms;
using SlimDX.DirectSound;

namespace LanlaNor
{
	/// <summary>
	/// The designer's sound manager: records and plays the sound of the characters' actions
	/// and of the engage background. The DirectSound stand-in records nothing and plays
	/// nothing; the buffers only report their status.
	/// </summary>
	public class SoundManager : BaseSoundManager
	{
		public Form form;
		public AbstractGraphicWindow graphicWindow;
		/// <summary>
		/// The time scale reading recording started at; -1 while not recording.
		/// </summary>
		public float recordingStartTimeScaleReading = -1f;

		public SoundManager(Form form, AbstractGraphicWindow graphicWindow)
		{
			this.form = form;
			this.graphicWindow = graphicWindow;
			if (form != null && form.IsHandleCreated)
			{
				this.directSound.SetCooperativeLevel(form.Handle, CooperativeLevel.Priority);
			}
		}

		/// <summary>
		/// Ends a recording started at the given reading. Only the start is kept: with no
		/// capture device there is no recorded data to store.
		/// </summary>
		public void TerminateRecording(float soundRecodingTimeScalerPosition, bool recordedFromFile)
		{
			this.recordedFromFile = recordedFromFile;
			this.recordingStartTimeScaleReading = -1f;
		}

		/// <summary>
		/// Stops the sound of the given characters and the background.
		/// </summary>
		public void StopPlay(ArrayList characters)
		{
			if (characters != null)
			{
				foreach (Character character in characters)
				{
					if (character.boneAction != null && character.boneAction.secondaryBuffer != null)
					{
						character.boneAction.secondaryBuffer.Stop();
					}
				}
			}
			if (this.secondaryBufferBackGround != null)
			{
				this.secondaryBufferBackGround.Stop();
			}
		}
	}
}
