/*
 * A sequential-layout record that pairs a direction byte with an unsigned 16-bit measurement.
 */
using System;
using System.Runtime.InteropServices;

namespace Core.io
{
    [StructLayout(LayoutKind.Sequential)]
    public struct MeasureData
    {
        public Byte direction;
        public UInt16 measure;
    }
}
