// Stand-in for the Embree .NET wrapper's Geometry (a set of meshes in a scene of their own,
// which Scene<T> instances) and Intersection<T> (a ray's hit record).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Embree
{
    public class Geometry : IEnumerable<IMesh>, IDisposable
    {
        private readonly List<KeyValuePair<uint, IMesh>> meshes = new List<KeyValuePair<uint, IMesh>>();

        /// <summary>
        /// This stub ignores sceneFlags and traversalFlags. The Embree wrapper passes them to
        /// rtcNewScene, where they set how the scene is built and which ray queries it supports.
        /// </summary>
        public Geometry(Device device, SceneFlags sceneFlags, TraversalFlags traversalFlags)
        {
            this.Device = device;
            this.scenePtr = RTC.rtcNewScene();
        }

        public Device Device { get; private set; }

        public IntPtr scenePtr { get; private set; }

        public void Add(IMesh mesh, MeshFlags flags)
        {
            uint id = mesh.Add(this.scenePtr, flags);
            this.meshes.Add(new KeyValuePair<uint, IMesh>(id, mesh));
        }

        public IMesh First()
        {
            return this.meshes.Count == 0 ? null : this.meshes[0].Value;
        }

        internal IMesh MeshOf(int geomID)
        {
            foreach (KeyValuePair<uint, IMesh> pair in this.meshes)
            {
                if (pair.Key == (uint)geomID)
                {
                    return pair.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Hands the meshes' current vertices to the kernel.
        /// </summary>
        public void Commit()
        {
            foreach (KeyValuePair<uint, IMesh> pair in this.meshes)
            {
                pair.Value.Update(pair.Key, this.scenePtr);
            }
            RTC.Commit(this.scenePtr);
        }

        public IEnumerator<IMesh> GetEnumerator()
        {
            foreach (KeyValuePair<uint, IMesh> pair in this.meshes)
            {
                yield return pair.Value;
            }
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

    public struct Intersection<T> where T : class, IInstance
    {
        public bool HasHit;
        public T Instance;
        public IMesh Mesh;
        public uint Primitive;
        public float Distance;
        public float NX, NY, NZ;
        public float U, V;

        internal static Intersection<T> FromRay(RTC.RTCRay ray, Scene<T> scene)
        {
            Intersection<T> result = new Intersection<T>();
            T instance;
            if (ray.geomID == RTC.InvalidGeometryID || !scene.instances.TryGetValue(unchecked((uint)ray.instID), out instance))
            {
                return result;
            }
            result.HasHit = true;
            result.Instance = instance;
            result.Mesh = instance.Geometry.MeshOf(ray.geomID);
            result.Primitive = (uint)ray.primID;
            result.Distance = ray.tfar;
            result.NX = ray.Ng_x;
            result.NY = ray.Ng_y;
            result.NZ = ray.Ng_z;
            result.U = ray.u;
            result.V = ray.v;
            return result;
        }

        internal static Intersection<T>[] FromRays(RTC.RTCRay[] rays, Scene<T> scene)
        {
            Intersection<T>[] result = new Intersection<T>[rays.Length];
            for (int i = 0; i < rays.Length; i++)
            {
                result[i] = FromRay(rays[i], scene);
            }
            return result;
        }
    }
}
