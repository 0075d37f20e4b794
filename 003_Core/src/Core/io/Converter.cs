/*
 * Exposes one shared Converter, created on first access under a lock.
 */
using System;
using Core.Structure;

namespace Core.io
{
    public class Converter
    {
        /// <summary>
        /// volatile keeps a thread from seeing the reference before the constructed object is fully
        /// published, which double-checked locking needs.
        /// </summary>
        private static volatile Converter converter;
        private static readonly object sync = new Object();
        private Converter() { }
        public static Converter Instance
        {
            get
            {
                // The first check skips the lock once the instance exists; the second, inside the
                // lock, stops two threads that both saw null from each creating an instance.
                if (converter == null)
                {
                    lock (sync)
                    {
                        if (converter == null)
                            converter = new Converter();
                    }
                }

                return converter;
            }
        }
        public void DSF_TO_STL(string DSFFile, string STLFile, float sizeX, float sizeY, int limit, float _base, bool singleStl, bool allStrings)
        {
        }
        public void FPF_TO_STL(string FPFFile, string STLFile, float sizeX, float sizeY, int limit, float _base, bool singleStl, bool allStrings)
        {
        }
    }
}
