/*
 * Exception carrying a vertex count in numVertieces and a roughNumber flag as public fields, with
 * no base message.
 */
using System;

namespace LanlaNor
{
    public class NumVerticesOutOfRangeException : Exception
    {
        public int numVertieces;
        public bool roughNumber;
        public NumVerticesOutOfRangeException(int numVertieces, bool roughNumber)
        {
            this.numVertieces = numVertieces;
            this.roughNumber = roughNumber;
        }
    }
}
