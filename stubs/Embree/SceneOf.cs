// Stand-in for the Embree .NET wrapper's Scene<T>: a top-level scene of instances, queried by
// rays through the emulated kernel in RTC.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Embree
{
    public class Scene<T> : IDisposable, IEnumerable<T> where T : class, IInstance
    {
        public IntPtr scenePtr;
        public readonly Dictionary<uint, T> instances = new Dictionary<uint, T>();
        public readonly SceneFlags sceneFlags;
        public readonly TraversalFlags traversalFlags;

        public Scene(Device device, SceneFlags sceneFlags, TraversalFlags traversalFlags)
        {
            this.Device = device;
            this.sceneFlags = sceneFlags;
            this.traversalFlags = traversalFlags;
            // Both flag sets are only stored here. Embree's rtcNewScene takes scene and algorithm
            // flags that decide how the scene is built and which query kinds it supports.
            this.scenePtr = RTC.rtcNewScene();
        }

        public Device Device { get; private set; }

        /// <summary>
        /// Instances the geometry of the given object into this scene, with its transform and
        /// enabled state, and gives it its instance ID.
        /// </summary>
        public void Add(T instance)
        {
            uint id = RTC.NewInstance(this.scenePtr, instance.Geometry.scenePtr);
            instance.InstanceID = id;
            this.instances[id] = instance;
            IEmbreeMatrix m = instance.Transform;
            float[] xfm = { m.U.X, m.U.Y, m.U.Z, m.V.X, m.V.Y, m.V.Z, m.W.X, m.W.Y, m.W.Z, m.T.X, m.T.Y, m.T.Z };
            var handle = System.Runtime.InteropServices.GCHandle.Alloc(xfm, System.Runtime.InteropServices.GCHandleType.Pinned);
            try
            {
                RTC.SetTransform(this.scenePtr, id, RTC.MatrixLayout.ColumnMajor, handle.AddrOfPinnedObject(), 0);
            }
            finally
            {
                handle.Free();
            }
            if (!instance.Enabled)
            {
                RTC.DisableGeometry(this.scenePtr, id);
            }
        }

        public bool Delete(T instance)
        {
            if (!this.instances.Remove(instance.InstanceID))
            {
                return false;
            }
            RTC.DeleteGeometry(this.scenePtr, instance.InstanceID);
            return true;
        }

        /// <summary>
        /// Embree needs a commit before a scene is queried. In this stub, committing only checks
        /// that the scene handle is known.
        /// </summary>
        public void Commit()
        {
            RTC.Commit(this.scenePtr);
        }

        public RTC.RayPacket1 Intersects<TRay>(TRay ray, float near, float far, float time) where TRay : IEmbreeRay
        {
            RTC.RayPacket1 packet = new RTC.RayPacket1();
            packet.ray = RTC.MakeRay(ray, near, far, time);
            RTC.Intersect(this.scenePtr, ref packet.ray, false);
            return packet;
        }

        public RTC.RayPacket4 Intersects4<TRay>(TRay[] rays, float near, float far, float time) where TRay : IEmbreeRay
        {
            RTC.RayPacket4 packet = new RTC.RayPacket4();
            packet.rays = this.IntersectAll(rays, 4, near, far, time);
            return packet;
        }

        public RTC.RayPacket8 Intersects8<TRay>(TRay[] rays, float near, float far, float time) where TRay : IEmbreeRay
        {
            RTC.RayPacket8 packet = new RTC.RayPacket8();
            packet.rays = this.IntersectAll(rays, 8, near, far, time);
            return packet;
        }

        /// <summary>
        /// True when anything blocks the ray between near and far.
        /// </summary>
        public bool Occludes<TRay>(TRay ray, float near, float far, float time) where TRay : IEmbreeRay
        {
            RTC.RTCRay r = RTC.MakeRay(ray, near, far, time);
            RTC.Intersect(this.scenePtr, ref r, true);
            return r.geomID != RTC.InvalidGeometryID;
        }

        private RTC.RTCRay[] IntersectAll<TRay>(TRay[] rays, int packetSize, float near, float far, float time) where TRay : IEmbreeRay
        {
            if (rays.Length > packetSize)
            {
                throw new ArgumentException("A packet holds at most " + packetSize + " rays.");
            }
            RTC.RTCRay[] result = new RTC.RTCRay[rays.Length];
            for (int i = 0; i < rays.Length; i++)
            {
                result[i] = RTC.MakeRay(rays[i], near, far, time);
                RTC.Intersect(this.scenePtr, ref result[i], false);
            }
            return result;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return this.instances.Values.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public void Dispose()
        {
            if (this.scenePtr != IntPtr.Zero)
            {
                RTC.rtcDeleteScene(this.scenePtr);
                this.scenePtr = IntPtr.Zero;
            }
        }
    }
}
