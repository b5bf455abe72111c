/*
 * Keeps Direct3D 9 resources per device in parallel lists: entry i of a resource list belongs to
 * the device at entry i of the device list, and lookups find that index by comparing devices with
 * ==. EffectContainer compiles an effect either from joined source strings or from a file whose
 * bytes are cached in memory. For every technique name it also stores one handle per device, in
 * the same order. The vertex buffer, line and mesh containers keep one resource per device. Adding
 * or building for a device first disposes and removes whatever that device already had, so each
 * device appears at most once.
 */
using System;
using System.Collections;
using System.ComponentModel.Design.Serialization;
using System.ComponentModel.Design;
using System.IO;
using System.Xml.Serialization;

using SlimDX;
using Direct3D = SlimDX.Direct3D9;


namespace LanlaNor
{
    /// <summary>
    /// This is the constainer of effect file
    /// </summary>
    public class EffectContainer
    {
        #region private members

        /// <summary>
        /// Relative to AbstractGraphicWindow.ApplicationFolderPath and read only when effectString
        /// is null.
        /// </summary>
        private string filePath;
        /// <summary>
        /// Holds the file bytes after the first load, so builds for other devices, and rebuilds,
        /// compile from memory instead of reopening the file.
        /// </summary>
        private MemoryStream ms = null;
        /// <summary>
        /// When not null, its pieces are compiled instead of the file at filePath.
        /// </summary>
        public string[] effectString;
        /// <summary>
        /// Technique names. Position x here matches inner list x of effectHandlesColl.
        /// </summary>
        private string[] handleNames;
        /// <summary>
        /// Becomes false after the first failed build and is never set back. From then on
        /// BuildEffect skips compiling and stores null for every device.
        /// </summary>
        private bool deviceSupported = true;

        #endregion

        #region local member function

        /// <summary>
        /// Stores the Direc3D Effect object
        /// </summary>
        ArrayList effects = new ArrayList();

        /// <summary>
        /// Stores the array of effect handles.
        /// The array of each handle store ArrayList which contains the actual effect handles
        /// which are for different devices.
        /// </summary>
        ArrayList effectHandlesColl = new ArrayList();

        /// <summary>
        /// The associated device for this effect file format.
        /// </summary>
        ArrayList devices = new ArrayList();

        #endregion

        #region constructor
        /// <summary>
        /// Passes a null effectString, so BuildEffect loads the effect from the file.
        /// </summary>
        public EffectContainer(string filePath, params string[] handleNames)
            : this(filePath, null, handleNames)
        {
        }
        public EffectContainer(string filePath, string[] effectString, params string[] handleNames)
        {
            this.filePath = filePath;
            this.effectString = effectString;
            this.handleNames = handleNames;
            // Creates one inner list per technique name. BuildEffect appends one entry per device
            // to each list, keeping them parallel to devices.
            for (int i = 0; i < this.handleNames.Length; i++)
            {
                effectHandlesColl.Add(new ArrayList());
            }
        }

        /// <summary>
        /// Leaves handleNames null, so no handle lists exist. The null checks in BuildEffect,
        /// DeleteEffect and GetHandlePosition keep their loops from running.
        /// </summary>
        public EffectContainer(string[] effectString)
        {
            this.effectString = effectString;
        }
        #endregion

        /// <summary>
        /// Returns null both for a device that was never built and for one whose build failed,
        /// because a failed build still stores a null entry.
        /// </summary>
        public Direct3D.Effect GetEffect(Direct3D.Device device)
        {
            int devicePos = GetDevicePos(device);
            if (devicePos != -1)
            {
                return (Direct3D.Effect)effects[devicePos];
            }
            return null;
        }
        /// <summary>
        /// Resolves the name first and then the device. For example, with names {"A","B"} and
        /// devices [d0,d1], asking for ("B", d1) reads effectHandlesColl[1][1]. An unknown name or
        /// device gives null.
        /// </summary>
        public Direct3D.EffectHandle GetEffectHandle(string handleName, Direct3D.Device device)
        {
            int handlePosition = GetHandlePosition(handleName);

            if (handlePosition != -1)
            {
                int devicePos = GetDevicePos(device);
                if (devicePos != -1)
                {
                    return (Direct3D.EffectHandle)((ArrayList)(effectHandlesColl[handlePosition]))[devicePos];
                }
            }

            return null;
        }

        /// <summary>
        /// In the local holder, find out the right device position.
        /// Build its convenient shader string, and find out the handle position
        /// after it.
        /// </summary>
        public void BuildEffect(Direct3D.Device device)
        {
            // First, find out the device position.
            int devicePos = this.GetDevicePos(device);

            // Removing the old entry first keeps each device listed once, so appending the new
            // entry at the end leaves all lists aligned.
            this.DeleteEffect(device);

            Direct3D.Effect effect = null;

            string errorInfo = string.Empty;
            // After an earlier failure this block is skipped and effect stays null.
            if (deviceSupported == true)
            {
                try
                {
                    if (effectString != null)
                    {
                        // Pieces are joined with no separator, so each must carry its own line
                        // breaks where the source needs them.
                        string allEffectString=String.Empty;
                        for (int i = 0; i < effectString.Length; i++)
                        {
                            allEffectString += effectString[i];
                        }
                        effect = Direct3D.Effect.FromString(device, allEffectString, Direct3D.ShaderFlags.None);
                    }
                    else
                    {
                        if (ms == null)
                        {
                            FileStream fileStream = new FileStream(AbstractGraphicWindow.ApplicationFolderPath + "\\" + filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
                            fileStream.Position = 0;
                            // Reads the whole file into a byte array and keeps it in ms as a
                            // MemoryStream.
                            byte[] shaderCode = new byte[fileStream.Length];
                            fileStream.Read(shaderCode, 0, shaderCode.Length);
                            ms = new MemoryStream(shaderCode);
                            fileStream.Close();
                            fileStream.Dispose();
                        }
                        // Rewinds the cached stream, because an earlier compile may have left it
                        // at the end.
                        ms.Position = 0;
                        // Compiles with no shader flags and null for the other optional arguments.
                        effect = Direct3D.Effect.FromStream(device, ms, null, null, null, Direct3D.ShaderFlags.None, null, out errorInfo);
                    }
                }
                catch (Exception ex)
                {
                    // Access denial and any other exception set different static flags on
                    // AbstractGraphicWindow. Either way, the container stops compiling for later
                    // builds.
                    if (ex is UnauthorizedAccessException)
                    {
                        AbstractGraphicWindow.EffectFileAccessFailed = true;
                    }
                    else
                    {
                        AbstractGraphicWindow.EffectCreationFailed = true;
                    }

                    // The full exception text is shown only when DebugingStatic is set.
                    if (AbstractGraphicWindow.DebugingStatic)
                    {
                        System.Windows.Forms.MessageBox.Show(ex.ToString());
                    }
                    deviceSupported = false;
                }
                // A null effect with no exception also counts as a failure.
                if (effect == null)
                {
                    deviceSupported = false;
                    AbstractGraphicWindow.EffectCreationFailed = true;
                }
            }

            // The device position must be updated and hold the effect file associated.
            devices.Add(device);
            // The device and its effect, possibly null, are appended together so they share one
            // index.
            effects.Add(effect);

            // Appends, for each name, the technique of that name, or null when there is no effect.
            // This keeps every inner list as long as devices.
            for (int s = 0; handleNames != null && s < handleNames.Length; s++)
            {
                if (effect != null)
                {
                    ((ArrayList)effectHandlesColl[s]).Add(effect.GetTechnique(handleNames[s]));
                }
                else
                {
                    ((ArrayList)effectHandlesColl[s]).Add(null);
                }
            }
        }


        /// <summary>
        /// Disposes the device's effect if it is not null, then removes the effect, the device and
        /// each handle at that index. Later devices shift down one place and the lists stay
        /// aligned. An unknown device changes nothing.
        /// </summary>
        public void DeleteEffect(Direct3D.Device device)
        {
            int devicePos = this.GetDevicePos(device);
            if (devicePos != -1)
            {
                if (effects[devicePos] != null)
                {
                    ((Direct3D.Effect)effects[devicePos]).Dispose();
                }
                effects.RemoveAt(devicePos);
                devices.RemoveAt(devicePos);
                for (int i = 0; handleNames != null && i < handleNames.Length; i++)
                {
                    ((ArrayList)effectHandlesColl[i]).RemoveAt(devicePos);
                }
            }
        }

        /// <summary>
        /// Gets the position of the device.
        /// </summary>
        private int GetDevicePos(Direct3D.Device device)
        {
            // Gives the first matching index, or -1 when the device is not held. Each container
            // repeats this same search over its own list.
            int selected = -1;
            for (int i = 0; i < devices.Count; i++)
            {
                if ((Direct3D.Device)devices[i] == device)
                {
                    selected = i;
                    break;
                }
            }
            return selected;
        }
        /// <summary>
        /// Matches names by string equality. Gives -1 for an unknown name or when handleNames is
        /// null.
        /// </summary>
        private int GetHandlePosition(string handleName)
        {
            // First, find the handle position.
            int selected = -1;
            for (int x = 0; handleNames != null && x < handleNames.Length; x++)
            {
                if (handleNames[x] == handleName)
                {
                    selected = x;
                    break;
                }
            }
            return selected;
        }
    }
    /// <summary>
    /// This is the container of vertex buffers
    /// </summary>
    public class VertexBufferContainer
    {
        #region private members

        /// <summary>
        /// Parallel lists: entry i of vbs is the buffer for entry i of devices.
        /// </summary>
        ArrayList vbs = new ArrayList();
        ArrayList devices = new ArrayList();

        #endregion

        /// <summary>
        /// From here on the container owns vb: DeleteBuffer, or a later AddBuffer for the same
        /// device, disposes it.
        /// </summary>
        public void AddBuffer(Direct3D.VertexBuffer vb, Direct3D.Device device)
        {
            this.DeleteBuffer(device);
            vbs.Add(vb);
            devices.Add(device);
        }


        /// <summary>
        /// Gets the actual DirectX buffer for the specific device from the local holder.
        /// </summary>
        public Direct3D.VertexBuffer GetBuffer(Direct3D.Device device)
        {
            int devicePos = this.GetDevicePos(device);
            if (devicePos != -1)
            {
                return (Direct3D.VertexBuffer)vbs[devicePos];
            }
            return null;
        }

        /// <summary>
        /// Delete the buffer of specific device.
        /// </summary>
        public void DeleteBuffer(Direct3D.Device device)
        {
            // Does nothing for an unknown device. Otherwise it disposes a non-null buffer and
            // removes both entries, moving later devices down one index.
            int devicePos = this.GetDevicePos(device);
            if (devicePos != -1)
            {
                if (vbs[devicePos] != null)
                {
                    ((Direct3D.VertexBuffer)vbs[devicePos]).Dispose();
                }
                vbs.RemoveAt(devicePos);
                devices.RemoveAt(devicePos);
            }
        }
        private int GetDevicePos(Direct3D.Device device)
        {
            int selected = -1;
            for (int i = 0; i < devices.Count; i++)
            {
                if ((Direct3D.Device)devices[i] == device)
                {
                    selected = i;
                    break;
                }
            }
            return selected;
        }
    }

    /// <summary>
    /// This is the container of lines
    /// </summary>
    public class LineContainer
    {
        #region private members

        /// <summary>
        /// Same parallel layout as VertexBufferContainer, with one line per device.
        /// </summary>
        ArrayList lines = new ArrayList();
        ArrayList devices = new ArrayList();

        #endregion

        /// <summary>
        /// A second AddLine for the same device disposes the first line before storing the new one.
        /// </summary>
        public void AddLine(Direct3D.Line line, Direct3D.Device device)
        {
            this.DeleteLine(device);
            lines.Add(line);
            devices.Add(device);
        }


        /// <summary>
        /// Gets the actual DirectX line for the specific device from the local holder.
        /// </summary>
        public Direct3D.Line GetLine(Direct3D.Device device)
        {
            int devicePos = this.GetDevicePos(device);
            if (devicePos != -1)
            {
                return (Direct3D.Line)lines[devicePos];
            }
            return null;
        }

        /// <summary>
        /// Delete the line of specific device.
        /// </summary>
        public void DeleteLine(Direct3D.Device device)
        {
            // A null line entry is removed without being disposed.
            int devicePos = this.GetDevicePos(device);
            if (devicePos != -1)
            {
                if (lines[devicePos] != null)
                {
                    ((Direct3D.Line)lines[devicePos]).Dispose();
                }
                lines.RemoveAt(devicePos);
                devices.RemoveAt(devicePos);
            }
        }
        private int GetDevicePos(Direct3D.Device device)
        {
            int selected = -1;
            for (int i = 0; i < devices.Count; i++)
            {
                if ((Direct3D.Device)devices[i] == device)
                {
                    selected = i;
                    break;
                }
            }
            return selected;
        }
    }
    /// <summary>
    /// This is the constainer of mesh file
    /// </summary>
    public class GeneralMeshContainer
    {
        #region private members

        /// <summary>
        /// One mesh per device, kept at the same index as that device.
        /// </summary>
        ArrayList meshes = new ArrayList();
        ArrayList devices = new ArrayList();

        #endregion
        /// <summary>
        /// For example, after AddMesh(m1, d) and then AddMesh(m2, d), m1 has been disposed and d
        /// maps only to m2.
        /// </summary>
        public void AddMesh(Direct3D.Mesh mesh, Direct3D.Device device)
        {
            this.DeleteMesh(device);
            meshes.Add(mesh);
            devices.Add(device);
        }


        /// <summary>
        /// Gets the actual DirectX Mesh for the specific device from the local holder.
        /// </summary>
        public Direct3D.Mesh GetMesh(Direct3D.Device device)
        {
            int devicePos = this.GetDevicePos(device);
            if (devicePos != -1)
            {
                return (Direct3D.Mesh)meshes[devicePos];
            }
            return null;
        }

        /// <summary>
        /// Delete the meshes of specific device.
        /// </summary>
        public void DeleteMesh(Direct3D.Device device)
        {
            // Removing an entry shifts later meshes and devices down together, so GetMesh still
            // pairs them correctly.
            int devicePos = this.GetDevicePos(device);
            if (devicePos != -1)
            {
                if (meshes[devicePos] != null)
                {
                    ((Direct3D.Mesh)meshes[devicePos]).Dispose();
                }
                meshes.RemoveAt(devicePos);
                devices.RemoveAt(devicePos);
            }
        }
        private int GetDevicePos(Direct3D.Device device)
        {
            int selected = -1;
            for (int i = 0; i < devices.Count; i++)
            {
                if ((Direct3D.Device)devices[i] == device)
                {
                    selected = i;
                    break;
                }
            }
            return selected;
        }
    }
}
