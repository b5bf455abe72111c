using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using static LanlaNor.AbstractGraphicWindow;
using SlimDX;
using SlimDX.Direct3D9;
using Device = SlimDX.Direct3D9.Device;
using static LanlaNor.Character;
using Matrix = SlimDX.Matrix;

namespace LanlaNor
{
    public class CustomVertex
    {
        public struct TransformedColored
        {


            /// <summary>
            /// The position is pretransformed (RHW): X and Y are screen pixels, so the vertices
            /// skip the transform stage.
            /// </summary>
            public TransformedColored(Vector4 Position, int Color)
            {
                this.Position = Position;
                this.Color = Color;
            }

            /// <summary>
            /// Size (in bytes) of the structure.
            /// </summary>
            public static int Size
            {
                // 16 bytes for the Vector4 plus 4 for the packed colour.
                get { return 20; }
            }

            /// <summary>
            /// DirectX flags for the structure, describing what type of data it contains.
            /// </summary>
            public static readonly VertexFormat Format = VertexFormat.PositionRhw | VertexFormat.Diffuse;

            public Vector4 Position;
            public int Color;
        }

        public struct PositionOnly
        {

            /// <summary>
            /// Size (in bytes) of the structure.
            /// </summary>
            public static int Size
            {
                // 12 bytes: three floats.
                get { return 12; }
            }

            /// <summary>
            /// DirectX flags for the structure, describing what type of data it contains.
            /// </summary>
            public static readonly VertexFormat Format = VertexFormat.Position;

            public Vector3 Position;
        }

        public struct PositionColored
        {

            public PositionColored(Vector3 Position, int Color)
            {
                this.Position = Position;
                this.Color = Color;
            }

            /// <summary>
            /// Size (in bytes) of the structure.
            /// </summary>
            public static int Size
            {
                // 12 bytes of position plus a 4-byte colour.
                get { return 16; }
            }

            /// <summary>
            /// DirectX flags for the structure, describing what type of data it contains.
            /// </summary>
            public static readonly VertexFormat Format = VertexFormat.Position | VertexFormat.Diffuse;

            public Vector3 Position;
            public int Color;
        }

        public struct PositionColoredTextured
        {

            /// <summary>
            /// Size (in bytes) of the structure.
            /// </summary>
            public static int Size
            {
                // Position 12, colour 4, texture coordinates 8.
                get { return 24; }
            }

            /// <summary>
            /// DirectX flags for the structure, describing what type of data it contains.
            /// </summary>
            public static readonly VertexFormat Format = VertexFormat.Position | VertexFormat.Diffuse | VertexFormat.Texture1;

            public Vector3 Position;
            public int Color;
            public float Tu, Tv;
        }

        public struct PositionNormalColored
        {

            /// <summary>
            /// Size (in bytes) of the structure.
            /// </summary>
            public static int Size
            {
                // Position 12, normal 12, colour 4; the field order follows the Direct3D order for
                // Position, Normal and Diffuse.
                get { return 28; }
            }

            /// <summary>
            /// DirectX flags for the structure, describing what type of data it contains.
            /// </summary>
            public static readonly VertexFormat Format = VertexFormat.Position | VertexFormat.Normal | VertexFormat.Diffuse;

            public Vector3 Position, Normal;
            public int Color;
        }

        public struct PositionNormal
        {

            /// <summary>
            /// Size (in bytes) of the structure.
            /// </summary>
            public static int Size
            {
                // Position 12 plus normal 12.
                get { return 24; }
            }

            /// <summary>
            /// DirectX flags for the structure, describing what type of data it contains.
            /// </summary>
            public static readonly VertexFormat Format = VertexFormat.Position | VertexFormat.Normal;

            public Vector3 Position, Normal;
        }

        /// <param name="normal">A direction vector representing the normal</param>
        /// <param name="p">Object space position of the vertex”
        /// <param name="tu">Texture’s coordinate in x</param>
        /// <param name="tv">Texture’s coordinate in y</param>
        public struct PositionNormalTextured
        {
            public PositionNormalTextured(Vector3 Position, Vector3 Normal, float Tu, float Tv)
            {
                this.Position = Position;
                this.Normal = Normal;
                this.Tu = Tu;
                this.Tv = Tv;
            }

            /// <summary>
            /// Size (in bytes) of the structure.
            /// </summary>
            public static int Size
            {
                // Position 12, normal 12, texture coordinates 8.
                get { return 32; }
            }

            /// <summary>
            /// DirectX flags for the structure, describing what type of data it contains.
            /// </summary>
            public static readonly VertexFormat Format = VertexFormat.Position | VertexFormat.Normal | VertexFormat.Texture1;

            public Vector3 Position, Normal;
            public float Tu, Tv;
        }

        public struct PositionTextured
        {

            /// <summary>
            /// Size (in bytes) of the structure.
            /// </summary>
            public static int Size
            {
                // Position 12 plus texture coordinates 8.
                get { return 20; }
            }

            /// <summary>
            /// DirectX flags for the structure, describing what type of data it contains.
            /// </summary>
            public static readonly VertexFormat Format = VertexFormat.Position | VertexFormat.Texture1;

            public Vector3 Position;
            public float Tu, Tv;
        }

        public struct TransformedColoredTextured
        {


            public TransformedColoredTextured(Vector4 Position, int Color, float Tu, float Tv)
            {
                this.Position = Position;
                this.Color = Color;
                this.Tu = Tu;
                this.Tv = Tv;
            }

            /// <summary>
            /// Copies the components one at a time into the stored position.
            /// </summary>
            public void SetPosition(Vector4 pos)
            {
                this.Position.X = pos.X;
                this.Position.Y = pos.Y;
                this.Position.Z = pos.Z;
                Position.W = pos.W;
            }

            public Vector4 GetPosition()
            {
                return new Vector4(Position.X, Position.Y, Position.Z, Position.W);
            }

            /// <summary>
            /// Size (in bytes) of the structure.
            /// </summary>
            public static int Size
            {
                // RHW position 16, colour 4, texture coordinates 8.
                get { return 28; }
            }

            /// <summary>
            /// DirectX flags for the structure, describing what type of data it contains.
            /// </summary>
            public static readonly VertexFormat Format = VertexFormat.PositionRhw | VertexFormat.Diffuse | VertexFormat.Texture1;

            public Vector4 Position;
            public int Color;
            public float Tu, Tv;
        }

        /// <summary>
        /// Calls Present on a background thread about every 15 ms until Stop is called.
        /// </summary>
        public class RenderManager : IDisposable
        {
            /// <summary>
            /// rendering thread
            /// </summary>
            private Thread renderThread;

            /// <summary>
            /// The thread will check this flag to see if its still running
            /// </summary>
            private volatile bool running = false;

            /// <summary>
            /// the control that the render is going to target
            /// </summary>
            private Control targetControl;

            /// <summary>
            /// Direct3D render device
            /// </summary>
            private Device renderDevice;

            public RenderManager(Control control)
            {
                targetControl = control;
            }

            public void Start()
            {
                running = true;

                

                renderThread = new Thread(RenderLoop);
                // A background thread, so it does not keep the process alive when the application
                // exits.
                renderThread.IsBackground = true;
                renderThread.Start();
            }

            private void RenderLoop()
            {
                // Setup presentation parameters (windowed mode)
                PresentParameters pp = new PresentParameters();
                pp.Windowed = true;
                pp.SwapEffect = SwapEffect.Discard;
                // Windowed mode with discard swap, presenting to the target control's window.
                pp.DeviceWindowHandle = targetControl.Handle;
                renderDevice = new Device(new Direct3D(), 0, DeviceType.Hardware, targetControl.Handle, CreateFlags.HardwareVertexProcessing, pp);
                

                while (running)
                {
                    // Render the scene
                    try
                    {
                        // Errors from a lost device are swallowed here, and the loop tries again
                        // on the next pass.
                        renderDevice.Present();
                    }
                    catch (SlimDXException)
                    {
                        // The device may require being reestablished.
                        // This exception will just keep occurring until it's handled.
                    }

                    // Small sleep to give up timeslice
                    Thread.Sleep(15);
                }
            }

            /// <summary>
            /// Stops the render thread and waits for it to exit
            /// </summary>
            public void Stop()
            {
                running = false;
                // Blocks until the loop sees the flag and finishes its current sleep, which waits
                // up to about 15 ms.
                if (renderThread != null)
                    renderThread.Join();
            }

            public void Dispose()
            {
                // The thread is stopped before the device is disposed, so Present is never called
                // on a disposed device.
                Stop();
                if (renderDevice != null)
                    renderDevice.Dispose();
            }
        }
    }
}
