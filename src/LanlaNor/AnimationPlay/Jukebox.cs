using System;

namespace LanlaNor.AnimationPlay
{
    /// <summary>
    /// Background music player of the animation player window. The window only declares its
    /// jukebox; nothing is played through it yet.
    /// </summary>
    public class Jukebox
    {
    }
}
