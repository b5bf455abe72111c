/*
 * Exception carrying a face count and a roughNumber flag as public fields; no message reaches the
 * base Exception.
 */
using System;

namespace LanlaNor
{
    public class NumFacesOutOfRangeException : Exception
    {
        public int numFaces;
        public bool roughNumber;
        public NumFacesOutOfRangeException(int numFaces, bool roughNumber)
        {
            this.numFaces = numFaces;
            this.roughNumber = roughNumber;
        }
    }
}
