/*
 * Declares P/Invoke bindings to the native RF25x.dll for opening and closing a port, querying a
 * device and reading single or streamed measurements. RF25x_OpenPort writes a handle through its
 * ref parameter, and every other import takes that handle as its first argument.
 */
using System;
using System.Runtime.InteropServices;

namespace Scanner
{
    public class RF25x
    {
        
        /// <summary>
        /// Sequential layout keeps the fields in declared order so the native side can fill them by
        /// position. Reordering a field or changing its width would shift every field after it.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RF62x_HELLO_ANSWER
        {
            public byte bDeviceType;
            public byte bDeviceModificaton;
            public UInt16 wDeviceSerial;
            public UInt16 wDeviceMaxDistance;
            public UInt16 wDeviceRange;
        };

        /// <summary>
        /// Cdecl must match the native exports. The password is marshalled as a narrow LPStr, and
        /// the handle is passed by ref so the native call can write it back.
        /// </summary>
        [DllImport("RF25x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF25x_OpenPort([MarshalAs(UnmanagedType.LPStr)] String pcstrPassword, Int32 dwSpeed, ref IntPtr lpHandle);
        [DllImport("RF25x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF25x_ClosePort(IntPtr lpHandle);
        [DllImport("RF25x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF25x_HelloCmd(IntPtr lpHandle, byte addr, ref RF62x_HELLO_ANSWER ha);
        /// <summary>
        /// The reading comes back through the ref UInt32, not through the bool return value.
        /// </summary>
        [DllImport("RF25x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF25x_Measure(IntPtr lpHandle, byte addr, ref UInt32 lpusValue);
        [DllImport("RF25x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF25x_StartStream(IntPtr lpHandle, byte addr);
        [DllImport("RF25x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF25x_StopStream(IntPtr lpHandle, byte addr);
        /// <summary>
        /// Unlike Measure, this takes no device address; it reads through the handle alone.
        /// </summary>
        [DllImport("RF25x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF25x_GetStreamMeasure(IntPtr lpHandle, ref UInt32 lpusValue);


    }
}
