/*
 * Shared constants: a dynamic scene, traversed with single rays and 4- and 8-wide packets.
 */
using Embree;
using System;

namespace EmbreeSample
{
    public class Flags
    {
        public const SceneFlags SCENE = SceneFlags.Dynamic;
        public const TraversalFlags TRAVERSAL = TraversalFlags.Single | TraversalFlags.Packet4 | TraversalFlags.Packet8;
    }
}
