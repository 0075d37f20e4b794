/*
 * Drives a serial-connected distance sensor through a native driver library; one handle in hRF60x
 * and the RS485 address serve every read, write, measure and stream call. A named table of
 * register descriptors gives each setting its register, byte width and scale.
 * readParametersStructure loads all registers into fields with writeBlock raised, so the setters
 * it calls send nothing back; at other times each property setter writes its change to the device
 * at once. startMeasureThread runs scanMeasureThread on a separate thread that streams batches,
 * reports values and rates through events, and ends when the static isMeasureThread flag clears.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Threading;
using System.Net;
using System.Xml.Serialization;
using Core.Structure;
using Core.Profiles;
using System.ComponentModel;
using Core;

namespace Scanner
{
    /// <summary>
    /// Interface for working with scanner.
    /// </summary>
    [Serializable]
    [DefaultProperty("Name")]
    public class Sensor
    {
        /// <summary>
        /// Public field with no XmlIgnore, so XmlSerializer writes it along with the other public
        /// fields such as address, speed and tmpfileName.
        /// </summary>
        public String Name = "";
        /// <summary>
        /// Calling, when we connected to sensor.
        /// </summary>
        /// <param name="s">true, if connected. False, otherwise.</param>
        /// <param name="e">.</param>
        public delegate void SensorConnected(bool s, EventArgs e);
        /// <summary>
        /// Raised in three places. tryConnect and connect raise it with their final verdict once
        /// the hello exchange itself has succeeded. close raises it with false before the handle is
        /// closed. Handlers run on whichever thread made that call.
        /// </summary>
        public event SensorConnected sensorConnected;
        /// <summary>
        /// Calling, when we know sensor connection. Example button on toolbar "Start".
        /// </summary>
        /// <param name="e">.</param>
        public delegate void SensorNotTested(EventArgs e); 
        public event SensorNotTested sensorNotTested;
        /// <summary>
        /// Calling, when searching is end in RS485_RF603.
        /// </summary>
        /// <param name="e">.</param>
        public delegate void DiscoverReady(EventArgs e);
        public event DiscoverReady discoverReady;
        /// <summary>
        /// Calling, when isMeasureThread = true.
        /// </summary>
        /// <param name="s">measure in millimeters.</param>
        /// <param name="e">.</param>
        public delegate void SensorMeasureThread(double s, EventArgs e); 
        /// <summary>
        /// Raised from scanMeasureThread, so handlers run on MeasureThread and not on the UI
        /// thread. A Windows Forms handler has to marshal to its control, for example with Invoke,
        /// before it touches the control. The value is the raw reading multiplied by
        /// ha.wDeviceMeasureRange and divided by 16384. In the stream stage only the first value of
        /// each batch is reported; in the polling stage every reading is reported.
        /// </summary>
        public event SensorMeasureThread sensorMeasureThread;
        /// <summary>
        /// Calling, when isMeasureThread = true and in thread repainting.
        /// </summary>
        /// <param name="a">Time of thread.</param>
        /// <param name="vstr">Array with measure.</param>
        /// <param name="e">.</param>
        public delegate void SensorMeasureThreadBuffer(uint a, Core.Profiles.Profile.RF60x_STREAM_VALUE[] vstr, EventArgs e);
        public event SensorMeasureThreadBuffer sensorMeasureThreadBuffer;
        /// <summary>
        /// Calling, when isMeasureThread = true and in thread repainting.
        /// </summary>
        /// <param name="s">Measures in one second of working thread.</param>
        /// <param name="e">.</param>
        public delegate void SensorMeasureThreadTime(float s, EventArgs e);
        /// <summary>
        /// Raised about once a second from the measurement thread. In the stream stage the number
        /// is values per millisecond, the count divided by elapsed 100 ns ticks and multiplied by
        /// 10000. In the polling stage it is readings per second.
        /// </summary>
        public event SensorMeasureThreadTime sensorMeasureThreadTime;
        /// <summary>
        /// Calling, when isMeasureThread = true and in thread repainting.
        /// </summary>
        /// <param name="s">Real speed (quantity of measures sensor).</param>
        /// <param name="e">.</param>
        public delegate void SensorMeasureThreadTimeReal(float s, EventArgs e);
        /// <summary>
        /// Raised together with the rate event, but only once currentRealSpeedInThread is above
        /// zero. Its count comes from values that had both a nonzero measure and a nonzero status,
        /// and that count is taken from the batch before the current one.
        /// </summary>
        public event SensorMeasureThreadTimeReal sensorMeasureThreadTimeReal;
        /// <summary>
        /// In this function user can stop visualisation in the thread on his own.
        /// </summary>
        /// <param name="e">.</param>
        public delegate void SensorMeasureThreadTimeStopVisualisation(EventArgs e);
        public event SensorMeasureThreadTimeStopVisualisation sensorMeasureThreadTimeStopVisualisation;
        /// <summary>
        /// Calling, when stopping measuring.
        /// </summary>
        /// <param name="e">.</param>
        public delegate void SensorMeasureThreadStop(EventArgs e);
        /// <summary>
        /// Raised from the measurement thread in four cases: the stream cannot be started at the
        /// beginning, a restart after too many errors fails, stopping the stream fails, or a polled
        /// measure fails. Each of these ends the thread.
        /// </summary>
        public event SensorMeasureThreadStop sensorMeasureThreadStop;
        /// <summary>
        /// Calling, when user stoped measuring, but thread still visualisate.
        /// </summary>
        /// <param name="e">.</param>
        public delegate void SensorMeasureThreadRepaint(EventArgs e); 
        /// <summary>
        /// Raised only when the stream stage has stopped cleanly and isMeasureThread is true again
        /// at that point, just before the polling stage begins.
        /// </summary>
        public event SensorMeasureThreadRepaint sensorMeasureThreadRepaint;

        public delegate void _CABRChanged();
        /// <summary>
        /// Raised at the end of setCA and setBR. It fires whether or not a device was connected, so
        /// it also fires when the new value was only stored.
        /// </summary>
        public event _CABRChanged CABRChanged;
        [XmlIgnore]
        public System.Threading.Thread MeasureThread;
        /// <summary>
        /// Static, so it is shared by every Sensor instance; setMeasThr sets it. scanMeasureThread
        /// reads it once on entry. True selects the branch that records every streamed value into a
        /// profile file. False selects the branch that only reports values through events.
        /// </summary>
        public static bool isWriteThread = false;

        [System.Xml.Serialization.XmlIgnore]
        public static bool isMeasureThread = false;
        [System.Xml.Serialization.XmlIgnore]
        public List<Parameter60x> parameters = new List<Parameter60x>();
        [System.Xml.Serialization.XmlIgnore]
        public string port = "COM3";
        /// <summary>
        /// RS485 network address passed to every native call as it stands. Assigning this field
        /// directly changes only the target of later calls. Only the NetworkAdress setter writes
        /// the new address to the device.
        /// </summary>
        public byte address = 1;
        /// <summary>
        /// Baudrate for connecting with sensor.
        /// </summary>
        public enum _BaudRate
        {
            /// <summary>
            /// Each member's value is the rate in bits per second. That lets (int)speed go straight
            /// to the native open call, and lets setBR divide by 2400 to get the register code.
            /// </summary>
            br_2400 = 2400,
            br_4800 = 4800,
            br_9600 = 9600,
            br_14400 = 14400,
            br_19200 = 19200,
            br_38400 = 38400,
            br_57600 = 57600,
            br_115200 = 115200,
            br_230400 = 230400,
            br_460800 = 460800,
            br_921600 = 921600
        }
        /// <summary>
        /// CANBR for connecting with sensor.
        /// </summary>
        public enum _CANBR
        {
            /// <summary>
            /// Each member's value is the CAN bit rate. The pCAN_Baud_Rate register holds the rate
            /// divided by 5000, so 50000 to 1000000 map to register codes 10 to 200, the same range
            /// as that table entry's min and max.
            /// </summary>
            br_50000 = 50000,
            br_100000 = 100000,
            br_125000 = 125000,
            br_250000 = 250000,
            br_500000 = 500000,
            br_1000000 = 1000000
        }
        /// <summary>
        /// Baud rate that connect opens the port with. tryConnect replaces it only after an
        /// accepted hello answer. XmlSerializer saves it.
        /// </summary>
        public _BaudRate speed = _BaudRate.br_9600;
        /// <summary>
        /// Path given to the recording profile in the write branch of scanMeasureThread.
        /// PrepareSave is called with it once at the start, and SaveSpecial is called with the same
        /// name after every batch.
        /// </summary>
        public string tmpfileName = "temporary.profile";
        [XmlIgnore]
        private Profile profile;


        /// <summary>
        /// Fills an RF60x_STREAM in place; the native side writes its cnt field and its values
        /// array of 1000 slots.
        /// </summary>
        [DllImport("RF60xStream.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt16 StreamMeasure(IntPtr lpHandle, ref RF60x_STREAM streamData);
        /// <summary>
        /// Opens a serial port and returns the handle through lpHandle. The first argument carries
        /// the port name, marshaled as an ANSI string: connect passes it with the device path
        /// prefix, tryConnect passes it unchanged. dwSpeed is the rate in bits per second.
        /// </summary>
        [DllImport("RF60x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF60x_OpenPort([MarshalAs(UnmanagedType.LPStr)] string pcstrPassword, Int32 dwSpeed, ref IntPtr lpHandle);
        /// <summary>
        /// Opens a handle of its own; the only caller here is Start2GlazaStream, which closes it
        /// again with RF60x_Ethernet_ClosePort.
        /// </summary>
        [DllImport("RF60x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF60x_Ethernet_OpenPort(ref IntPtr lpHandle);
        [DllImport("RF60x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF60x_Ethernet_ClosePort(IntPtr lpHandle);
        /// <summary>
        /// Two overloads share one entry point. P/Invoke picks one by the struct type passed by
        /// reference, so each layout is marshaled as declared.
        /// </summary>
        [DllImport("RF60x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF603_Ethernet_GetStreamMeasure(IntPtr lpHandle, ref RF60x_UDP_PACKET packet_);
        [DllImport("RF60x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF603_Ethernet_GetStreamMeasure(IntPtr lpHandle, ref RF60x_UDP_PACKET2 packet_);
        /// <summary>
        /// Called after each failed open and hello as well as from close; every caller hands it the
        /// handle kept in hRF60x.
        /// </summary>
        [DllImport("RF60x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF60x_ClosePort(IntPtr lpHandle);
        /// <summary>
        /// Fills a con_DEBUG_REGISTERS in place; getImpulse copies the result into managed memory.
        /// </summary>
        [DllImport("RF60x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF60x_con_DEBUG_REGISTERS(IntPtr lpHandle, byte addr, ref con_DEBUG_REGISTERS cDR);
        /// <summary>
        /// Fills RF60x_HELLO_ANSWER for the device at addr. connect and tryConnect decide whether a
        /// device is present from the range, serial and base distance fields of the answer.
        /// </summary>
        [DllImport("RF60x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF60x_HelloCmd(IntPtr lpHandle, byte addr, ref RF60x_HELLO_ANSWER ha);
        [DllImport("RF60x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF60x_ReadParameter(IntPtr lpHandle, byte addr, UInt16 wParameter, ref UInt16 lpdwValue);
        [DllImport("RF60x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF60x_FlushToFlash(IntPtr lpHandle, byte addr); 
        [DllImport("RF60x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF60x_RestoreFromFlash(IntPtr lpHandle, byte addr); 
        [DllImport("RF60x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF60x_LockResult(IntPtr lpHandle, byte addr);
        /// <summary>
        /// Single reading into a 16-bit slot. measure() and measure2() pass currentMeasure as that
        /// slot.
        /// </summary>
        [DllImport("RF60x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF60x_Measure(IntPtr lpHandle, byte addr, ref UInt16 lpusValue); 
        /// <summary>
        /// Starts stream output at the device. scanMeasureThread calls it on entry, after more than
        /// 50 error batches, and after a failed batch read that still reported values.
        /// </summary>
        [DllImport("RF60x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF60x_StartStream(IntPtr lpHandle, byte addr); 
        [DllImport("RF60x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF60x_GetStreamMeasure(IntPtr lpHandle, ref UInt16 lpusValue); 
        [DllImport("RF60x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF60x_CustomCmd(IntPtr lpHandle, [MarshalAs(UnmanagedType.LPStr)] string pcInData,
                                                                   UInt32 dwInSize,
                                                                   [MarshalAs(UnmanagedType.LPStr)] string pcOutData,
                                                                   ref UInt32 pdwOutSize); 
        /// <summary>
        /// Copies up to dwMeasuresCount stream values into the unmanaged buffer vals. It reports
        /// the count through dwRes and an error value through dwErr. scanMeasureThread sizes vals
        /// for 3000 values of 3 bytes each.
        /// </summary>
        [DllImport("RF60x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF60x_GetStreamMeasures(IntPtr lpHandle, IntPtr vals, UInt16 dwMeasuresCount, ref UInt32 dwRes, ref UInt32 dwErr);
        /// <summary>
        /// Stops stream output. scanMeasureStop calls it from the caller's thread.
        /// scanMeasureThread calls it before a restart and at the end of the stream stage.
        /// </summary>
        [DllImport("RF60x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF60x_StopStream(IntPtr lpHandle, byte addr);
        /// <summary>
        /// Reads bParameterSize bytes starting at register bParameterAddress into the pointer-sized
        /// slot val. readParameter, writeParameter and testSensor treat the slot's bits as a
        /// number, not as an address.
        /// </summary>
        [DllImport("RF60x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF60x_ReadCustomParameter(IntPtr lpHandle, byte bAddress, byte bParameterAddress, byte bParameterSize, ref IntPtr val);
        /// <summary>
        /// Expects value to point at a buffer that holds the bytes to send. Each write helper
        /// allocates a 4-byte block, fills it, passes it here and frees it right after the call.
        /// </summary>
        [DllImport("RF60x.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool RF60x_WriteCustomParameter(IntPtr lpHandle, byte bAddress, byte bParameterAddress, byte bParameterSize, IntPtr value);
        /// <summary>
        /// Win32 serial timeout calls on the same handle that the native library returned. connect
        /// and setTimeOuts read the current timeouts, change them and write them back.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern bool GetCommTimeouts(IntPtr port, ref CommTimeOuts timeOut);
        [DllImport("kernel32.dll")]
        public static extern bool SetCommTimeouts(IntPtr port, ref CommTimeOuts timeOut);
        /// <summary>
        /// Win32 call that sets the recommended driver queue sizes in bytes. This class calls it
        /// first with 0 and 0, then with 100000 for both queues.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern bool SetupComm(IntPtr port, uint dwInQueue, uint dwOutQueue);
        /// <summary>
        /// Called only by Start2GlazaStream, with a freshly opened Ethernet handle and the caller's
        /// handle. Its result is returned unchanged.
        /// </summary>
        [DllImport("IDRProcess.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern uint RF3_TH(IntPtr lpHandle, IntPtr lpHandle2);
        [DllImport("IDRProcess.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool setOn();
        [DllImport("IDRProcess.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool setOff();
        [DllImport("IDRProcess.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        public static extern UInt16 getCount();

        /// <summary>
        /// Passed by reference to GetCommTimeouts and SetCommTimeouts. Callers fill it with the
        /// current values first and then change only the fields they set.
        /// </summary>
        public struct CommTimeOuts
        {
            public long ReadIntervalTimeout;
            public long ReadTotalTimeoutMultiplier;
            public long ReadTotalTimeoutConstant;
            public long WriteTotalTimeoutMultiplier;
            public long WriteTotalTimeoutConstant;
        }
        #region RF60x_UDP_PACKET2
        /// <summary>
        /// Sequential layout with a 500-byte inline buffer followed by the header fields. The fixed
        /// buffer keeps the bytes inside the struct, so the whole block can be passed by reference.
        /// With default packing, dwReserved is aligned to 4 bytes: one padding byte follows
        /// bPackCount at offset 506, dwReserved sits at 508, bPacketControlSumm at 512, and the
        /// size rounds up to 516.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public unsafe struct RF60x_UDP_PACKET2
        {
            public fixed byte rf60xValArrayB[500];        // десяток чтений датчика
            public UInt16 wDeviceSerial;
            public UInt16 wDeviceBaseDistance;
            public UInt16 wDeviceMeasureRange;
            public byte bPackCount;              // при вызове содержит размер буфера
            public UInt32 dwReserved;
            public byte bPacketControlSumm;
        } //RF60x_UDP_PACKET2

        #endregion RF60x_UDP_PACKET2

        #region RF60x_UDP_PACKET2_

        /// <summary>
        /// Managed counterpart of RF60x_UDP_PACKET2 with a heap array instead of a fixed buffer.
        /// Serializable lets the runtime serializers copy it.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential)]
        public class RF60x_UDP_PACKET2_
        {
            public byte[] rf60xValArrayB = new byte[500];        // десяток чтений датчика
            public UInt16 wDeviceSerial;
            public UInt16 wDeviceBaseDistance;
            public UInt16 wDeviceMeasureRange;
            public byte bPackCount;              // при вызове содержит размер буфера
            public UInt32 dwReserved;
            public byte bPacketControlSumm;
        } //RF60x_UDP_PACKET2_

        #endregion RF60x_UDP_PACKET2_
 

        #region RF60x_UDP_PACKET
        /// <summary>
        /// Same header as RF60x_UDP_PACKET2 but with a 504-byte buffer. With default packing the
        /// header starts at offset 504, dwReserved sits at 512, and the size is 520.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public unsafe struct RF60x_UDP_PACKET
        {
            public fixed byte rf60xValArrayB[504];        // десяток чтений датчика
            public UInt16 wDeviceSerial;
            public UInt16 wDeviceBaseDistance;
            public UInt16 wDeviceMeasureRange;
            public byte bPackCount;              // при вызове содержит размер буфера
            public UInt32 dwReserved;
            public byte bPacketControlSumm;
        } //RF60x_UDP_PACKET

        #endregion RF60x_UDP_PACKET

        #region RF60x_UDP_PACKET22_
        /// <summary>
        /// Differs from RF60x_UDP_PACKET2_ in the order and set of its fields: a uint dwDump
        /// follows the array, and there is no dwReserved.
        /// </summary>
        [Serializable]
        [StructLayout(LayoutKind.Sequential)]
        public class RF60x_UDP_PACKET22_
        {
            public byte[] rf60xValArrayB = new byte[500];        // десяток чтений датчика
            public uint dwDump;
            public UInt16 wDeviceSerial;
            public UInt16 wDeviceBaseDistance;
            public UInt16 wDeviceMeasureRange;
            public byte bPackCount;              // при вызове содержит размер буфера
            public byte bPacketControlSumm;
        } //RF60x_UDP_PACKET22_
        #endregion RF60x_UDP_PACKET22_

        #region RF60x_STREAM_VALUE
        /// <summary>
        /// With sequential layout, one padding byte follows bStatus, so Marshal.SizeOf gives 4
        /// bytes. The stream buffer uses 3 bytes per value.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RF60x_UDP_VALUE
        {
            public UInt16 wMeasure;
            public byte bStatus;
        } //RF60x_UDP_VALUE
        #endregion RF60x_STREAM_VALUE

        #region RF60x_STREAM_VALUE2
        /// <summary>
        /// Measure, exposure and status; with sequential layout the trailing byte is padded, giving
        /// a size of 6.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RF60x_UDP_VALUE2
        {
            public UInt16 wMeasure;
            public UInt16 wExpos;
            public byte bStatus;
        } //RF60x_UDP_VALUE2
        #endregion RF60x_STREAM_VALUE2

        /// <summary>
        /// A count followed by an inline array of 1000 UInt32 values, 4004 bytes in all, passed by
        /// reference to StreamMeasure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public unsafe struct RF60x_STREAM
        {
            public UInt32 cnt;
            public fixed UInt32 values[1000];
        }
        /// <summary>
        /// Filled by RF60x_HelloCmd and kept in the ha field. The measurement code scales every raw
        /// value by wDeviceMeasureRange, so these fields must come from the connected device.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct RF60x_HELLO_ANSWER
        {
            public byte bDeviceType;        // тип прибора
            public byte bcDeviceModificaton;  // модификация прибора
            public UInt16 wDeviceSerial;      // серийный номер прибора
            public UInt16 wDeviceBaseDistance; // базовое расстояние
            public UInt16 wDeviceMeasureRange; // диапазон измерений, зависит от модификации
        }
        /// <summary>
        /// Sequential pair of a direction byte and a 16-bit measure.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct MEASURE_DATA2
        {
            public byte direction;
            public UInt16 measure;
        }
        public ushort laserLevel = 1;
        /// <summary>
        /// Backing field for AutoStream. readParametersStructure assigns it directly from register
        /// 137. Both writers send it to register 137 as 0 or 1.
        /// </summary>
        public bool autoStream = false;
        /// <summary>
        /// Holds the _AverageMode value as a number. It reaches the device only as bit 5 of
        /// register 2, inside the composite that the pMode_Averag_Val writers build.
        /// </summary>
        public UInt16 averagedMode = 0;
        /// <summary>
        /// Averaging count for register 6. The AveragedValue setter caps it at 128, and
        /// readParametersStructure assigns it directly.
        /// </summary>
        public UInt16 averagedValue = 0;
        /// <summary>
        /// Sent as bits 2 and 3 of register 2: BeyondTheRange adds 0, MutualSynchronization 4,
        /// ZeroSet 8 and LaserOnOff 12.
        /// </summary>
        public _ConAlMode conALMode;
        public bool isIntTriggerMode;

        #region sensorProperties
        /// <summary>
        /// Every setter in this region follows one pattern: store the backing field, then, unless
        /// writeBlock is raised, send the change to the device at once. The address and baud rate
        /// setters go through setCA and setBR, because the connection has to be reopened afterward.
        /// </summary>
        [CategoryAttribute("Connection")]
        [ReadOnly(false)]
        [DescriptionAttribute("Network address for RS485")]
        public byte NetworkAdress
        {
            get
            {
                return address;
            }
            set
            {
                address = value;
                if (!writeBlock)
                {
                    // setCA writes to the device only while isConnected is true; otherwise it just
                    // raises CABRChanged.
                    setCA();
                }
            }
        }
        [CategoryAttribute("Connection")]
        [DescriptionAttribute("Baud rate of connection.")]
        [ReadOnlyAttribute(false)]
        public _BaudRate BaudRate
        {
            get
            {
                return speed;
            }

            set
            {
                speed = value;
                if (!writeBlock)
                {
                    // setBR changes the device's rate and then reopens this side of the link at
                    // the same rate, so both ends stay matched.
                    setBR();
                }
            }
        }
        /// <summary>
        /// Writes the new address to register 3 with the ushort helper and a length of 1. It then
        /// closes and reconnects, so later calls reach the device at its new address. The nested
        /// NetworkAdress assignment runs after close has cleared isConnected, so it writes nothing.
        /// It only stores the value and raises CABRChanged, which this method then raises again.
        /// </summary>
        private void setCA()
        {
            if (isConnected)
            {
                Sensor.Parameter60x par = new Sensor.Parameter60x();
                par.address = 3;
                par.length = 1;
                // The property already holds the new address at this point, because the setter
                // stored it before calling setCA.
                UInt16 nA = NetworkAdress;
                object value = nA;
                // The port is closed and reopened whatever the write returns.
                writeParameterUshort(par, ref value);
                close();
                NetworkAdress = (byte)nA;
                connect();
            }
            if (CABRChanged != null)
            {
                CABRChanged();
            }
        }
        /// <summary>
        /// Converts the baud rate to a register-4 code, writes it, and reconnects at the new rate.
        /// The code is the rate divided by 2400: 9600 gives 4, 115200 gives 48, and 460800 gives
        /// 192. 921600 is outside that scale and is sent as 128 instead.
        /// </summary>
        private void setBR()
        {
            if (isConnected)
            {
                Sensor.Parameter60x par = new Sensor.Parameter60x();
                par.address = 4;
                par.length = 1;
                UInt16 br = 0;
                if (BaudRate == _BaudRate.br_921600)
                {
                    br = 128;                
                }
                else
                {
                    br = (UInt16)((int)this.BaudRate / 2400);
                }
                object value = br;
                writeParameterUshort(par, ref value);
                close();
                // Turns the code back into an enum value: 48 × 2400 = 115200, and 128 maps back to
                // 921600. As in setCA, the nested setter runs after close, so it only stores the
                // rate and raises CABRChanged.
                if (br == 128)
                {
                    BaudRate = _BaudRate.br_921600;
                }
                else
                {
                    BaudRate = (_BaudRate)(br * 2400);
                }
                // connect opens the port at speed, which now holds the new rate, and with the
                // current address.
                connect();     
            }
            if (CABRChanged != null)
            {
                CABRChanged();
            }
        }
        [CategoryAttribute("Tools")]
        [DescriptionAttribute("Auto stream set on stream measure when sensor restarted")]
        public bool AutoStream
        {
            get
            {
                return autoStream;
            }
            set
            {
                autoStream = value;
                if (!writeBlock)
                {
                    // pModeTransferData is also mapped to register 137, so this write replaces
                    // whatever value that setting had.
                    writeParametersStructure(getParameter("pAS"));
                }
            }
        }
        [CategoryAttribute("Tools")]
        [DescriptionAttribute("")]
        public _AverageMode AverageMode
        {
            get
            {
                return (_AverageMode)averagedMode;
            }
            set
            {
                averagedMode = (UInt16)value;
                if (!writeBlock)
                {
                    // The average mode is bit 5 of register 2. The whole register is rebuilt from
                    // all the fields it shares, because register 2 is not written one bit at a
                    // time.
                    writeParametersStructure(getParameter("pMode_Averag_Val"));
                }
            }
        }
        [CategoryAttribute("Tools")]
        [DescriptionAttribute("")]
        public UInt16 AveragedValue
        {
            get
            {
                return averagedValue;
            }
            set
            {
                // Values above 128 are capped, so 200 stores 128. Zero is kept here, although a
                // read clamps register 6 to at least 1.
                if (value > 128)
                {
                    averagedValue = 128;
                }
                else
                {
                    averagedValue = value;
                }
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("pNum_Averag_Val"));
                }
            }
        }

        [CategoryAttribute("Tools")]
        [DescriptionAttribute("")]
        public _ConAlMode ConALMode
        {
            get
            {
                return conALMode;
            }
            set
            {
                conALMode = value;
                if (!writeBlock)
                {
                    // the mode shares register 2 with other bits, which pMode_Averag_Val writes together
                    writeParametersStructure(getParameter("pMode_Averag_Val"));
                }
            }
        }
        public enum _ConAlMode
        {
            BeyondTheRange = 0,
            MutualSynchronization = 1,
            ZeroSet = 2,
            LaserOnOff = 3
        }
        public bool analogOut;



        [CategoryAttribute("Tools")]
        [DescriptionAttribute("")]
        public _SampleSync TypeOfSynchronization
        {
            get
            {
                // Stored as the bool sampleSync, where true means Trigger. The mode also decides
                // whether samplingPeriod is multiplied by 10 on read and divided by 10 on write.
                if (sampleSync) return _SampleSync.Trigger;
                else return _SampleSync.Time;
            }
            set
            {
                if (value == _SampleSync.Trigger)
                {
                    sampleSync = true;
                }
                else
                {
                    sampleSync = false;
                }
                if (!writeBlock) 
                {
                    writeParametersStructure(getParameter("pSampl_Synch"));
                }
            }
        }
        public enum _SampleSync
        {
            Time = 0,
            Trigger = 1
        }
        [CategoryAttribute("Tools")]
        [DescriptionAttribute("")]
        public UInt32 SamplingPeriod
        {
            get
            {
                return samplingPeriod;
            }
            set
            {
                // The field keeps the value as the user sees it. In Time mode the writer divides
                // by 10 before sending, so 1000 goes out as register value 100.
                samplingPeriod = value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("pSampl_Period"));
                }
            }
        }


        [CategoryAttribute("Tools")]
        [DescriptionAttribute("")]
        public UInt32 Zero
        {
            get
            {
                return zero;
            }
            set
            {
                // readParametersStructure assigns zero straight from register 23, so a read never
                // runs this setter.
                zero = value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("pZero_Point"));
                }
            }
        }

        [CategoryAttribute("Tools")]
        [DescriptionAttribute("")]
        public UInt16 LockTimeResult
        {
            get
            {
                return lockTimeResult;
            }
            set
            {
                // Held in scaled units. The writer divides by the table's mul of 5, so 100 sends
                // 20. A value of 12 sends 2, because the cast truncates the quotient 2.4.
                lockTimeResult = value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("pLock_Time_Result"));
                }
            }
        }
        
        [CategoryAttribute("Tools")]
        [DescriptionAttribute("")]
        public UInt32 MaxIntegrationTime
        {           
            get
            {
                return maxIntegrationTime;
            }
            set
            {
                // The setter stores any value. Only a read clamps it to the table range of 1 to
                // 3200.
                maxIntegrationTime = value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("pMax_Integrat_Time"));
                }
            }
        }
        
        
        [CategoryAttribute("Tools")]
        [DescriptionAttribute("Sensor on/off")]
        public bool SensorOn
        {
            get
            {
                // pSensor_On_Off holds the register value, 1 for on. sensorEnabled mirrors it as a
                // bool, but only this setter keeps the two in step.
                if (pSensor_On_Off == 1)
                    return true;
                else return false;
            }
            set
            {
                if (value == true)
                {
                    pSensor_On_Off = 1;
                    sensorEnabled = true;
                }
                else
                {
                    pSensor_On_Off = 0;
                    sensorEnabled = false;
                }

                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("pSensor_On_Off"));
                }
            }
        }
        
        [CategoryAttribute("Analog")]
        [DescriptionAttribute("Analog out enabled if true")]
        public bool AnalogOutput
        {
            get
            {
                if (pAnalog_Output_On_Off == 1)
                    return true;
                else return false;
            }
            set
            {
                // Register 1 receives 1 or 0; readParametersStructure maps exactly 1 back to true
                // and every other value to false.
                if (value == true)
                    pAnalog_Output_On_Off = 1;
                else
                    pAnalog_Output_On_Off = 0;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("pAnalog_Output_On_Off"));
                }
            }
        }
        [CategoryAttribute("Analog")]
        [DescriptionAttribute("")]
        public UInt16 PAnalog_Window_Beg
        {
            get
            {
                return pAnalog_Window_Beg;
            }
            set
            {
                // A percentage of the register's 0 to 16384 scale. The single-parameter writer
                // sends value × 16384 / 100, rounded half away from zero, so 25 sends 4096.
                pAnalog_Window_Beg = value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("pAnalog_Window_Beg"));
                }
            }
        }
        [CategoryAttribute("Analog")]
        [DescriptionAttribute("Window mode or full mode")]
        public _AnalogWindowType AnalogWindowType
        {
            get
            {
                return (_AnalogWindowType)pAnalog_Window_Con;
            }
            set
            {
                // Window is 0 and Full is 1. The value reaches the device as bit 1 of register 2,
                // inside the pMode_Averag_Val composite.
                pAnalog_Window_Con = (UInt16)value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("pAnalog_Window_Con"));
                }
            }
        }
        [CategoryAttribute("Analog")]
        [DescriptionAttribute("")]
        public UInt16 PAnalog_Window_End
        {
            get
            {
                return pAnalog_Window_End;
            }
            set
            {
                pAnalog_Window_End = value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("pAnalog_Window_End"));
                }
            }
        }
        public enum _AnalogWindowType
        {
            Window = 0,
            Full = 1
        }
        [CategoryAttribute("CAN")]
        [DescriptionAttribute("")]
        [XmlIgnore]
        public _CANBR CANBR
        {
            get
            {
                // pCANBR holds the rate in bits per second. A number that is not one of the listed
                // rates still casts, and the cast gives an enum value with no name.
                return (_CANBR)this.pCANBR;
            }
            set
            {
                this.pCANBR = (uint)value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("pCAN_Baud_Rate"));
                }
            }
        }
        [CategoryAttribute("CAN")]
        [DescriptionAttribute("CAN On")]
        public bool CAN
        {
            get
            {
                return this.pCANOnOff;
            }
            set
            {
                this.pCANOnOff = value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("pCAN_On_Off"));
                }
            }
        }
        [CategoryAttribute("CAN")]
        [DescriptionAttribute("")]
        public String CAN_Extended_Ident
        {
            get
            {
                // Shown as uppercase hexadecimal without a prefix, so 536870911 shows as 1FFFFFFF.
                return pCAN_Extended_Ident.ToString("X");
            }
            set
            {
                // HexNumber accepts only hex digits. Text with a leading 0x, or a value beyond 32
                // bits, fails to parse, and the identifier falls back to 7FF, which is 2047.
                if (!UInt32.TryParse(value, System.Globalization.NumberStyles.HexNumber, null, out pCAN_Extended_Ident))
                {
                    pCAN_Extended_Ident = UInt32.Parse("7FF", System.Globalization.NumberStyles.HexNumber);
                }
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("pCAN_Extended_Ident"));
                }
            }
        }
        [CategoryAttribute("CAN")]
        [DescriptionAttribute("")]
        public _CAN_Ident CAN_Ident
        {
            get
            {
                return (_CAN_Ident)this.pCAN_Ident;
            }
            set
            {
                // Standard is 0 and Extended is 1, sent to register 40.
                this.pCAN_Ident = (UInt16)value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("pCAN_Ident"));
                }
            }
        }
        [CategoryAttribute("CAN")]
        [DescriptionAttribute("")]
        public _CANMode CANMode
        {
            get
            {
                return (_CANMode)this.pCAN_Mode;
            }
            set
            {
                // Stream is 1 and Single is 0. It reaches the device as bit 4 of register 2 in the
                // composite, and readParametersStructure decodes it from that same bit.
                this.pCAN_Mode = (UInt16)value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("pCAN_Mode"));
                }
            }
        }
        [CategoryAttribute("CAN")]
        [DescriptionAttribute("")]
        public String CAN_Standard_Ident
        {
            get
            {
                return pCAN_Standard_Ident.ToString("X");
            }
            set
            {
                // Parsed as 16-bit hex. Text above FFFF or with non-hex characters falls back to
                // 7FF. The table limit of 2047 is applied only on a read.
                if (!UInt16.TryParse(value, System.Globalization.NumberStyles.HexNumber, null, out pCAN_Standard_Ident))
                {
                    pCAN_Standard_Ident = UInt16.Parse("7FF", System.Globalization.NumberStyles.HexNumber);
                }
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("pCAN_Standard_Ident"));
                }
            }
        }
        [CategoryAttribute("Ethernet")]
        [DescriptionAttribute("Destination IP address")]
        public String Destination
        {
            get
            {
                return pLAN_Destination_IP_Addr;
            }
            set
            {
                // TryParse replaces ip whatever value it held before. Text that is not an address
                // leaves pLAN_Destination_IP_Addr unchanged. The write below still runs and sends
                // the stored address.
                IPAddress ip = new IPAddress(23232);
                if (IPAddress.TryParse(value, out ip))
                {
                    pLAN_Destination_IP_Addr = value;
                }
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("pLAN_Destination_IP_Addr"));
                }
            }
        }
        [CategoryAttribute("Ethernet")]
        [DescriptionAttribute("")]
        public String Gateway
        {
            get
            {
                return pLAN_Gateway_IP_Addr;
            }
            set
            {
                // As in Destination, text that is not an address keeps the old value.
                IPAddress ip;
                if (IPAddress.TryParse(value, out ip))
                {
                    pLAN_Gateway_IP_Addr = value;
                }
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("pLAN_Gateway_IP_Addr"));
                }
            }
        }
        [CategoryAttribute("Ethernet")]
        [DescriptionAttribute("")]
        public _LAN_Mode LANMode
        {
            get
            {
                return (_LAN_Mode)this.pLAN_Mode;
            }
            set
            {
                // Off is 0 and UDP is 1, written to register 136.
                this.pLAN_Mode = (UInt16)value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("pLAN_Mode"));
                }
            }
        }
        [CategoryAttribute("Ethernet")]
        [DescriptionAttribute("")]
        public String Source
        {
            get
            {
                return pLAN_Source_IP_Addr;
            }
            set
            {
                // As in Destination, text that is not an address keeps the old value.
                IPAddress ip;
                if (IPAddress.TryParse(value, out ip))
                {
                    pLAN_Source_IP_Addr = value;
                }
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("pLAN_Source_IP_Addr"));
                }
            }
        }
        [CategoryAttribute("Ethernet")]
        [DescriptionAttribute("")]
        public String SubnetMask
        {
            get
            {
                return pLAN_Subnet_Mask;
            }
            set
            {
                // As in Destination, text that is not an address keeps the old value.
                IPAddress ip;
                if (IPAddress.TryParse(value, out ip))
                {
                    pLAN_Subnet_Mask = value;
                }
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("pLAN_Subnet_Mask"));
                }
            }
        }
        public enum _CANMode
        {
            Stream = 1,
            Single = 0
        }
        public enum _CAN_Ident
        {
            Standard = 0,
            Extended = 1
        }
        public enum _AverageMode
        {
            /// <summary>
            /// NumberOfResults leaves bit 5 of register 2 clear, and TimeAveraging sets it, adding
            /// 32.
            /// </summary>
            NumberOfResults = 0,
            TimeAveraging = 1
        }
        public enum _LAN_Mode
        {
            Off = 0,
            UDP = 1
        }

        [CategoryAttribute("Addons")]
        [DescriptionAttribute("")]
        public UInt32 LaserTop
        {
            get
            {
                return nLaserTop;
            }
            set
            {
                // The 16-bit value is split over two one-byte registers: the high byte goes to
                // register 5 (nLaserTopH) and the low byte to register 129 (nLaserTopL). For 4660
                // (0x1234) the writer sends 18 and 52, and readParametersStructure rebuilds 52 +
                // (18 << 8) = 4660. Bits above 16 do not survive the split.
                nLaserTop = value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("nLaserTopH"));
                    writeParametersStructure(getParameter("nLaserTopL"));
                }
            }
        }
        [CategoryAttribute("Addons")]
        [DescriptionAttribute("")]
        public UInt32 LaserBottom
        {
            get
            {
                return nLaserBottom;
            }
            set
            {
                nLaserBottom = value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("nLaserBottom"));
                }
            }
        }
        [CategoryAttribute("Addons")]
        [DescriptionAttribute("")]
        public UInt16 NonLineCW
        {
            get
            {
                return nNonLineCW;
            }
            set
            {
                nNonLineCW = value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("nNonLineCW"));
                }
            }
        }
        [CategoryAttribute("Addons")]
        [DescriptionAttribute("")]
        public UInt32 AnalogOutLo
        {
            get
            {
                return nAnalogOutLo;
            }
            set
            {
                nAnalogOutLo = value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("nAnalogOutLo"));
                }
            }
        }
        [CategoryAttribute("Addons")]
        [DescriptionAttribute("")]
        public UInt32 AnalogOutHi
        {
            get
            {
                return nAnalogOutHi;
            }
            set
            {
                nAnalogOutHi = value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("nAnalogOutHi"));
                }
            }
        }
        [CategoryAttribute("Addons")]
        [DescriptionAttribute("")]
        public UInt16 ConstLevelLaser
        {
            get
            {
                return nConstLevelLaser;
            }
            set
            {
                nConstLevelLaser = value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("nConstLevelLaser"));
                }
            }
        }
        [CategoryAttribute("Addons")]
        [DescriptionAttribute("")]
        public UInt16 NodeID
        {
            get
            {
                return nNodeID;
            }
            set
            {
                nNodeID = value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("nNodeID"));
                }
            }
        }
        [CategoryAttribute("Addons")]
        [DescriptionAttribute("")]
        public UInt32 PowerOptim
        {
            get
            {
                return nPowerOptim;
            }
            set
            {
                nPowerOptim = value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("nPowerOptim"));
                }
            }
        }
        [CategoryAttribute("Addons")]
        [DescriptionAttribute("")]
        public UInt16 LevelCmp
        {
            get
            {
                return nLevelCmp;
            }
            set
            {
                nLevelCmp = value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("nLevelCmp"));
                }
            }
        }
        [CategoryAttribute("Addons")]
        [DescriptionAttribute("")]
        public UInt32 BegBorderCCD
        {
            get
            {
                return nBegBorderCCD;
            }
            set
            {
                nBegBorderCCD = value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("nBegBorderCCD"));
                }
            }
        }
        [CategoryAttribute("Addons")]
        [DescriptionAttribute("")]
        public UInt32 TypeDev
        {
            get
            {
                return nTypeDev;
            }
            set
            {
                nTypeDev = value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("nTypeDev"));
                }
            }
        }
        [CategoryAttribute("Addons")]
        [DescriptionAttribute("")]
        public UInt32 EndBorderCCD
        {
            get
            {
                return nEndBorderCCD;
            }
            set
            {
                nEndBorderCCD = value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("nEndBorderCCD"));
                }
            }
        }
        [CategoryAttribute("Addons")]
        [DescriptionAttribute("")]
        public UInt32 SerNum
        {
            get
            {
                return nSerNum;
            }
            set
            {
                nSerNum = value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("nSerNum"));
                }
            }
        }
        [CategoryAttribute("Addons")]
        [DescriptionAttribute("")]
        public UInt32 BaseSens
        {
            get
            {
                return nBaseSens;
            }
            set
            {
                nBaseSens = value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("nBaseSens"));
                }
            }
        }
        [CategoryAttribute("Addons")]
        [DescriptionAttribute("")]
        public UInt32 RangeSens
        {
            get
            {
                return nRangeSens;
            }
            set
            {
                nRangeSens = value;
                if (!writeBlock)
                {
                    writeParametersStructure(getParameter("nRangeSens"));
                }
            }
        }
        #endregion sensorProperties
        public bool pAnalog = false;
        /// <summary>
        /// Slot that RF60x_Measure fills in measure() and measure2(). Both methods return it on
        /// success.
        /// </summary>
        public UInt16 currentMeasure = new UInt16();
        [XmlIgnore]
        public bool isConnected = new bool();
        [XmlIgnore]
        public Int64 speedInThread = 0;
        /// <summary>
        /// Sum of the per-batch valid-value counts since the last rate update, reset together with
        /// speedInThread.
        /// </summary>
        [XmlIgnore]
        public Int64 speedInThreadR = 0;
        /// <summary>
        /// Last computed rate. It is 0 until the first rate window of more than a second has ended.
        /// In the stream stage a zero rate makes each batch count as an error.
        /// </summary>
        [XmlIgnore]
        public float currentSpeedInThread = 0;
        [XmlIgnore]
        public float currentRealSpeedInThread = 0;
        /// <summary>
        /// High and low bytes of LaserTop. Both writers recompute them from LaserTop before
        /// sending, and the reader fills them from registers 5 and 129.
        /// </summary>
        private byte nLaserTop1;
        private byte nLaserTop2;
        private UInt32 nLaserTop = 0;
        private UInt32 nLaserBottom = 0;
        private UInt16 nNonLineCW = 0;
        private UInt32 nAnalogOutLo = 0;
        private UInt32 nAnalogOutHi = 0;
        private UInt16 nConstLevelLaser = 0;
        private UInt16 nNodeID = 0;
        private UInt32 nPowerOptim = 0;
        private UInt16 nLevelCmp = 0;
        private UInt32 nBegBorderCCD = 0;
        private UInt32 nTypeDev = 0;
        private UInt32 nEndBorderCCD = 0;
        private UInt32 nSerNum = 0;
        private UInt32 nBaseSens = 0;
        private UInt32 nRangeSens = 0;
        [XmlIgnore]
        private DateTime dt1, dt2;
        [XmlIgnore]
        public EventArgs e;
        [XmlIgnore]
        private IntPtr hRF60x;
        [XmlIgnore]
        public RF60x_HELLO_ANSWER ha;
        /// <summary>
        /// True only while readParametersStructure runs. Property setters called while registers
        /// are decoded then store values without writing them back.
        /// </summary>
        private bool writeBlock;

        public UInt32 samplingPeriod = 0;
        public UInt32 zero = 0;
        public UInt16 lockTimeResult = 0;
        public UInt32 maxIntegrationTime = 0;
        public bool sensorEnabled = false;

        public UInt16 pSensor_On_Off = 0;
        public bool sampleSync = false;
        public UInt16 pAnalog_Output_On_Off = 0;
        public UInt16 pAnalog_Window_Con = 0;
        public UInt16 pAnalog_Window_Beg = 0;
        public UInt16 pAnalog_Window_End = 0;
        /// <summary>
        /// Bits per second. Register 32 holds this value divided by 5000.
        /// </summary>
        public uint pCANBR = 0;
        public bool pCANOnOff = false;
        public uint pCAN_Extended_Ident = 0;
        public UInt16 pCAN_Ident = 0;
        public UInt16 pCAN_Mode = 0;
        public UInt16 pCAN_Standard_Ident = 0;
        public bool pCan = false;
        public bool pEthernet = false;
        public UInt16 pLAN_Mode = 0;
        /// <summary>
        /// Dotted address text. The writers parse it with IPAddress.Parse and pack its four bytes
        /// with the most significant byte first.
        /// </summary>
        public String pLAN_Destination_IP_Addr = "0.0.0.0";
        public String pLAN_Gateway_IP_Addr = "0.0.0.0";
        public String pLAN_Source_IP_Addr = "0.0.0.0";
        public String pLAN_Subnet_Mask = "0.0.0.0";
        /// <summary>
        /// Read from and written to register 137, the same register as pAS.
        /// </summary>
        public UInt16 pModeTransferData;

        /// <summary>
        /// Only builds the descriptor table. No port is opened, so a new Sensor starts with
        /// isConnected false and a zero handle.
        /// </summary>
        public Sensor()
        {
            loadParametersStructure();
        }
        /// <summary>
        /// Static, so it needs no instance. It opens its own Ethernet handle, passes that handle
        /// with the caller's ScanH to RF3_TH, closes the handle, and returns RF3_TH's value.
        /// </summary>
        public static UInt32 Start2GlazaStream(IntPtr ScanH)
        {
            IntPtr GlazaH = new IntPtr();
            RF60x_Ethernet_OpenPort(ref GlazaH);
            UInt32 result = RF3_TH(GlazaH, ScanH);
            RF60x_Ethernet_ClosePort(GlazaH);
            return result;
        }
        #region parameters
        /// <summary>
        /// Parameters structure.
        /// </summary>
        public class Parameter60x
        {
            public string name;
            /// <summary>
            /// Device register number. The read and write calls pass it cast to a byte, so only the
            /// low 8 bits are sent; the table uses numbers from 0 to 150.
            /// </summary>
            public UInt32 address;
            public UInt32 type;
            /// <summary>
            /// Limits that readParameter applies after scaling, so they are in displayed units.
            /// Writes do not check them.
            /// </summary>
            public UInt32 min;
            public UInt32 max = UInt32.MaxValue;
            /// <summary>
            /// Number of bytes the native call reads or writes at address: 1, 2 or 4 in this table.
            /// </summary>
            public byte length;
            /// <summary>
            /// Scale from register to displayed value: a read gives raw × mul / div.
            /// pLock_Time_Result has mul 5, so register value 20 reads as 100.
            /// </summary>
            public UInt32 mul = 1;
            public UInt32 div = 1;
            /// <summary>
            /// Last value readParameter produced for this entry, already scaled and clamped.
            /// </summary>
            public UInt32 value = 0;
            /// <summary>
            /// Repeats the field initializers, so an entry has min 0, max UInt32.MaxValue, and mul
            /// and div of 1 unless it sets them.
            /// </summary>
            public Parameter60x()
            {
                name = "";
                address = 0;
                type = 0;
                min = 0;
                max = UInt32.MaxValue;
                length = 0;
                mul = 1;
                div = 1;
                value = 0;
            }
        }
        /// <summary>
        /// Loads parameters structure.
        /// </summary>
        private void loadParametersStructure()
        {
            // Clears and refills the table. Several entries share a register. Register 137 holds
            // pModeTransferData and pAS. Register 2 holds pSampl_Synch, pCon_AL_Out,
            // pMode_Averag_Val, pAnalog_Window_Con and pCAN_Mode, and each of these decodes its
            // own bits on a read. The bulk writer sends entries in list order, and a later write
            // to a shared register replaces an earlier one.
            parameters.Clear();
            //modeTransferData
            Parameter60x tmp = new Parameter60x();
            // Register 137 appears again as pAS near the end of the table. In the bulk write pAS
            // is sent later, so register 137 ends up holding the auto-stream flag.
            tmp.name = "pModeTransferData";
            tmp.address = 137;
            tmp.min = 0;
            tmp.max = 1;
            tmp.length = 1;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of modeTransferData

            //connection parameters

            //parameter name = "pUART_Baud_Rate"
            tmp = new Parameter60x();
            tmp.name = "pUART_Baud_Rate";
            tmp.address = 4;
            tmp.min = 1;
            tmp.max = 192;
            tmp.length = 1;
            // mul 2400 turns the register code into bits per second on a read, so code 48 becomes
            // 115200 before the limits are applied.
            tmp.mul = 2400;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of pUART_Baud_Rate

            //parameter name = "pUART_Net_Addr"
            tmp = new Parameter60x();
            tmp.name = "pUART_Net_Addr";
            tmp.address = 3;
            tmp.min = 1;
            tmp.max = 127;
            tmp.length = 1;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of pUART_Net_Addr
            //end of connection parameters

            //parameter name = "pSensor_On_Off"
            tmp = new Parameter60x();
            tmp.name = "pSensor_On_Off";
            tmp.address = 0;
            tmp.min = 0;
            tmp.max = 1;
            tmp.length = 1;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of pSensor_On_Off



            //parameter name = "pSample_Synch"
            tmp = new Parameter60x();
            // The lookup key is the string pSampl_Synch, which getParameter and the read loop
            // compare exactly. Bit 0 of register 2 carries the sync mode.
            tmp.name = "pSampl_Synch";
            tmp.address = 2;
            tmp.min = 0;
            tmp.max = 255;
            tmp.length = 1;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of pSample_Synch

            //parameters name = pCon_AL_Out
            tmp = new Parameter60x();
            tmp.name = "pCon_AL_Out";
            tmp.address = 2;
            tmp.min = 0;
            tmp.max = 255;
            tmp.length = 1;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of pCon_AL_Out

            //parameters name = pNum_Averag_Val
            tmp = new Parameter60x();
            tmp.name = "pNum_Averag_Val";
            tmp.address = 6;
            tmp.min = 1;
            tmp.max = 128;
            tmp.length = 1;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of pNum_Averag_Val

            //parameters name = pMode_Averag_Val
            tmp = new Parameter60x();
            tmp.name = "pMode_Averag_Val";
            // For this entry the writers send the full register-2 composite, not a single field.
            tmp.address = 2;
            tmp.min = 0;
            tmp.max = 255;
            tmp.length = 1;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of pMode_Average_Val

            //parameters name = pSampl_Period
            tmp = new Parameter60x();
            tmp.name = "pSampl_Period";
            // Two-byte period. In Time mode the stored samplingPeriod is ten times this register
            // value.
            tmp.address = 8;
            tmp.min = 1;
            tmp.max = 65535;
            tmp.length = 2;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of pSampl_Period

            //parameters name = pMax_Integrat_Time
            tmp = new Parameter60x();
            tmp.name = "pMax_Integrat_Time";
            tmp.address = 10;
            tmp.min = 1;
            tmp.max = 3200;
            tmp.length = 2;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of pMax_Integrat_Time

            //parameters name = pLock_Time_Result
            tmp = new Parameter60x();
            tmp.name = "pLock_Time_Result";
            tmp.address = 16;
            tmp.min = 0;
            // mul 5 means one register step is 5 units. The limit is compared after that
            // scaling, so it is the largest one-byte register value times 5.
            tmp.max = 255 * 5;
            tmp.length = 1;
            tmp.mul = 5;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of pLock_Time_Result

            //analog
            tmp = new Parameter60x();
            tmp.name = "pAnalog_Output_On_Off";
            tmp.address = 1;
            tmp.min = 0;
            tmp.max = 1;
            tmp.length = 1;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of pAnalog_Output_On_Off

            tmp = new Parameter60x();
            tmp.name = "pAnalog_Window_Con";
            tmp.address = 2;
            tmp.min = 0;
            tmp.max = 255;
            tmp.length = 1;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of pAnalog_Window_Con

            tmp = new Parameter60x();
            tmp.name = "pAnalog_Window_Beg";
            tmp.address = 12;
            tmp.min = 0;
            // mul 100 and div 16384 turn the raw 0 to 16384 register into 0 to 100 on a read. The
            // max of 16384 is larger than any scaled result.
            tmp.max = 16384;
            tmp.length = 2;
            tmp.mul = 100;
            tmp.div = 16384;
            parameters.Add(tmp);
            //end of pAnalog_Window_Beg

            tmp = new Parameter60x();
            tmp.name = "pAnalog_Window_End";
            tmp.address = 14;
            tmp.min = 0;
            tmp.max = 16384;
            tmp.length = 2;
            tmp.mul = 100;
            tmp.div = 16384;
            parameters.Add(tmp);
            //end of pAnalog_Window_End
            //end analog



            //CAN
            tmp = new Parameter60x();
            tmp.name = "pCAN_On_Off";
            tmp.address = 41;
            tmp.min = 0;
            tmp.max = 1;
            tmp.length = 1;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of pCAN_On_Off



            tmp = new Parameter60x();
            tmp.name = "pCAN_Baud_Rate";
            tmp.address = 32;
            // mul and div are 1 here, so min 10 and max 200 are compared with the raw code. The
            // read loop multiplies by 5000 only after that check.
            tmp.min = 10;
            tmp.max = 200;
            tmp.length = 1;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of pCAN_Baud_Rate

            tmp = new Parameter60x();
            tmp.name = "pCAN_Standard_Ident";
            tmp.address = 34;
            tmp.min = 0;
            // 2047 is the largest 11-bit value, and 536870911 in the next entry is the largest
            // 29-bit value. These are the standard and extended CAN identifier widths.
            tmp.max = 2047;
            tmp.length = 2;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of pCAN_Standart_Ident

            tmp = new Parameter60x();
            tmp.name = "pCAN_Extended_Ident";
            tmp.address = 36;
            tmp.min = 0;
            tmp.max = 536870911;
            tmp.length = 4;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of pCAN_Extended_Ident

            tmp = new Parameter60x();
            tmp.name = "pCAN_Ident";
            tmp.address = 40;
            tmp.min = 0;
            tmp.max = 1;
            tmp.length = 1;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of pCAN_Ident

            tmp = new Parameter60x();
            tmp.name = "pCAN_Mode";
            tmp.address = 2;
            tmp.min = 0;
            tmp.max = 255;
            tmp.length = 1;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of pCAN_Mode
            //end CAN

            //ethernet

            tmp = new Parameter60x();
            tmp.name = "pLAN_Destination_IP_Addr";
            // The four LAN addresses sit in 4-byte registers at 108, 112, 116 and 120. The reader
            // turns each value into dotted text.
            tmp.address = 108;
            tmp.min = 0;
            tmp.max = uint.MaxValue;
            tmp.length = 4;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of LAN_Destination_IP_Addr

            tmp = new Parameter60x();
            tmp.name = "pLAN_Gateway_IP_Addr";
            tmp.address = 112;
            tmp.min = 0;
            tmp.max = uint.MaxValue;
            tmp.length = 4;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of LAN_Gatewa_IP_Addr

            tmp = new Parameter60x();
            tmp.name = "pLAN_Subnet_Mask";
            tmp.address = 116;
            tmp.min = 0;
            tmp.max = uint.MaxValue;
            tmp.length = 4;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of LAN_Subnet_Mask

            tmp = new Parameter60x();
            tmp.name = "pLAN_Source_IP_Addr";
            tmp.address = 120;
            tmp.min = 0;
            tmp.max = uint.MaxValue;
            tmp.length = 4;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of pLAN_Source_IP_Addr

            tmp = new Parameter60x();
            tmp.name = "pLAN_Mode";
            tmp.address = 136;
            tmp.min = 0;
            tmp.max = 1;
            tmp.length = 1;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of pLAN_Mode
            //end of ethernet
            
            //autoStream
            tmp = new Parameter60x();
            tmp.name = "pAS";
            tmp.address = 137;
            tmp.min = 0;
            tmp.max = 1;
            tmp.length = 1;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of autoStream

            //Zero Point
            tmp = new Parameter60x();
            tmp.name = "pZero_Point";
            // testSensor also reads this register, with the same two bytes, as its probe of the
            // device.
            tmp.address = 23; //Zero Point
            tmp.min = 0;
            tmp.max = 65535;
            tmp.length = 2;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of Zero Point

            tmp = new Parameter60x();
            tmp.name = "nLaserTopH";
            // High byte of LaserTop. The length of 1 means one register byte per write.
            tmp.address = 5; 
            tmp.min = 0;
            tmp.max = 16383;
            tmp.length = 1;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of nLaserTopH

            tmp = new Parameter60x();
            tmp.name = "nLaserTopL";
            // Low byte of LaserTop, kept in a separate register from the high byte.
            tmp.address = 129; 
            tmp.min = 0;
            tmp.max = 16383;
            tmp.length = 1;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of nLaserTopL


            tmp = new Parameter60x();
            tmp.name = "nLaserBottom";
            tmp.address = 133; 
            tmp.min = 0;
            tmp.max = 16383;
            tmp.length = 2;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of nLaserBottom


            tmp = new Parameter60x();
            tmp.name = "nNonLineCW";
            tmp.address = 7; 
            tmp.min = 0;
            tmp.max = 5;
            tmp.length = 1;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of nNonLineCW

            tmp = new Parameter60x();
            tmp.name = "nAnalogOutLo";
            tmp.address = 25; 
            tmp.min = 0;
            tmp.max = 16383;
            tmp.length = 2;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of nAnalogOutLo

            tmp = new Parameter60x();
            tmp.name = "nAnalogOutHi";
            tmp.address = 27; 
            tmp.min = 0;
            tmp.max = 16383;
            tmp.length = 2;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of nAnalogOutHi

            tmp = new Parameter60x();
            tmp.name = "nConstLevelLaser";
            tmp.address = 29; 
            tmp.min = 0;
            tmp.max = 1;
            tmp.length = 1;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of nConstLevelLaser

            tmp = new Parameter60x();
            tmp.name = "nNodeID";
            tmp.address = 48; 
            tmp.min = 0;
            tmp.max = 65555;
            tmp.length = 1;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of nNodeID

            tmp = new Parameter60x();
            tmp.name = "nPowerOptim";
            tmp.address = 130; 
            tmp.min = 0;
            tmp.max = 16383;
            tmp.length = 2;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of nPowerOptim

            tmp = new Parameter60x();
            tmp.name = "nLevelCmp";
            tmp.address = 132; 
            tmp.min = 0;
            tmp.max = 255;
            tmp.length = 1;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of nLevelCmp

            tmp = new Parameter60x();
            tmp.name = "nBegBorderCCD";
            tmp.address = 140; 
            tmp.min = 0;
            tmp.max = 22000;
            tmp.length = 2;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of nBegBorderCCD

            tmp = new Parameter60x();
            tmp.name = "nEndBorderCCD";
            tmp.address = 142; 
            tmp.min = 0;
            tmp.max = 22000;
            tmp.length = 2;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of nEndBorderCCD

            tmp = new Parameter60x();
            tmp.name = "nTypeDev";
            tmp.address = 144; 
            tmp.min = 0;
            tmp.max = 645550;
            tmp.length = 1;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of nTypeDev

            tmp = new Parameter60x();
            tmp.name = "nSerNum";
            tmp.address = 146; 
            tmp.min = 0;
            tmp.max = 645550;
            tmp.length = 2;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of nSerNum

            tmp = new Parameter60x();
            tmp.name = "nBaseSens";
            tmp.address = 148; 
            tmp.min = 0;
            tmp.max = 645550;
            tmp.length = 2;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of nBaseSens

            tmp = new Parameter60x();
            tmp.name = "nRangeSens";
            tmp.address = 150; 
            tmp.min = 0;
            tmp.max = 645550;
            tmp.length = 2;
            tmp.mul = 1;
            tmp.div = 1;
            parameters.Add(tmp);
            //end of nRangeSens
        }
        /// <summary>
        /// Read all parameters.
        /// </summary>
        public void readParametersStructure()
        {
            // Reads every table entry in list order and decodes each one into its field. An entry
            // whose read fails is skipped, and its field keeps its previous value. writeBlock
            // stays true for the whole loop, so setters used here, such as SensorOn, AverageMode
            // and ConALMode, store values without sending them straight back.
            writeBlock = true;
            foreach (Parameter60x par in parameters)
            {
                if (readParameter(par))
                {
                    // The two LaserTop halves arrive as separate entries, so they are stored as
                    // bytes and combined after the loop.
                    if (par.name == "nLaserTopH")
                    {
                        nLaserTop1 = (byte)par.value;
                    }
                    if (par.name == "nLaserTopL")
                    {
                        nLaserTop2 = (byte)par.value;
                    }
                    if (par.name == "nLaserBottom")
                    {
                        LaserBottom = par.value;
                    }
                    if (par.name == "nNonLineCW")
                    {
                        NonLineCW = (UInt16)par.value;
                    }
                    if (par.name == "nAnalogOutLo")
                    {
                        AnalogOutLo = par.value;
                    }
                    if (par.name == "nAnalogOutHi")
                    {
                        AnalogOutHi = par.value;
                    }
                    if (par.name == "nConstLevelLaser")
                    {
                        ConstLevelLaser = (UInt16)par.value;
                    }
                    if (par.name == "nNodeID")
                    {
                        NodeID = (UInt16)par.value;
                    }
                    if (par.name == "nPowerOptim")
                    {
                        PowerOptim = par.value;
                    }
                    if (par.name == "nLevelCmp")
                    {
                        LevelCmp = (UInt16)par.value;
                    }
                    if (par.name == "nBegBorderCCD")
                    {
                        BegBorderCCD = par.value;
                    }
                    if (par.name == "nEndBorderCCD")
                    {
                        EndBorderCCD = par.value;
                    }
                    if (par.name == "nTypeDev")
                    {
                        TypeDev = par.value;
                    }
                    if (par.name == "nSerNum")
                    {
                        SerNum = par.value;
                    }
                    if (par.name == "nBaseSens")
                    {
                        BaseSens = par.value;
                    }
                    if (par.name == "nRangeSens")
                    {
                        RangeSens = par.value;
                    }
                    if (par.name == "pModeTransferData")
                    {
                        pModeTransferData = (UInt16)par.value;
                    }
                    if(par.name == "pZero_Point")
                    {
                        zero = par.value;
                    }

                    if (par.name == "pSensor_On_Off")
                    {
                        if (par.value == 0) SensorOn = false;
                        else SensorOn = true;
                    }
                    if (par.name == "pAS")
                    {
                        if (par.value == 0) autoStream = false;
                        else autoStream = true;
                    }
                    // pCon_AL_Out is handled twice. Here analogOut becomes true for any nonzero
                    // value of register 2. Further down, the same value is decoded into ConALMode
                    // from bits 2 and 3.
                    if (par.name == "pCon_AL_Out")
                    {
                        if (par.value == 0) analogOut = false;
                        else analogOut = true;
                    }
                    if (par.name == "pNum_Averag_Val")
                    {
                        averagedValue = (UInt16)par.value;
                    }
                    // Bit 5 (value 32) selects time averaging. Take register 2 = 45, binary
                    // 101101. Bit 5 gives TimeAveraging, bit 0 gives Trigger, 45 & 12 = 12 gives
                    // LaserOnOff, the clear bit 4 gives CAN single mode, and the clear bit 1 gives
                    // the Window type.
                    if (par.name == "pMode_Averag_Val")
                    {
                        UInt16 mode = (UInt16)par.value;
                        if ((mode & 32) == 0)
                        {
                            AverageMode = _AverageMode.NumberOfResults;
                        }
                        if ((mode & 32) == 32)
                        {
                            AverageMode = _AverageMode.TimeAveraging;
                        }
                    }
                    if (par.name == "pLock_Time_Result")
                    {                       
                            // readParameter has already applied mul 5, so register value 20
                            // arrives here as 100.
                            lockTimeResult = (UInt16)par.value;   
                    }
                    if (par.name == "pMax_Integrat_Time")
                    {
                        maxIntegrationTime = par.value;
                    }
                    if (par.name == "pSampl_Period")
                    {
                        samplingPeriod = par.value;                        
                    }
                    if (par.name == "pSampl_Synch")
                    {
                        UInt16 mode = (UInt16)par.value;
                        if ((mode & 1) == 0)
                        {
                            TypeOfSynchronization = _SampleSync.Time;
                        }
                        if ((mode & 1) == 1)
                        {
                            TypeOfSynchronization = _SampleSync.Trigger;
                        }
                    }
                    if (par.name == "pCon_AL_Out")
                    {
                        UInt16 mode = (UInt16)par.value;
                        if ((mode & 12) == 0)
                        {
                            ConALMode = _ConAlMode.BeyondTheRange;

                        }
                        if ((mode & 12) == 4)
                        {
                            ConALMode = _ConAlMode.MutualSynchronization;
                        }
                        if ((mode & 12) == 8)
                        {
                            ConALMode = _ConAlMode.ZeroSet;
                        }
                        if ((mode & 12) == 12)
                        {
                            ConALMode = _ConAlMode.LaserOnOff;
                        }
                    }
                    if (par.name == "pCAN_On_Off")
                    {
                        UInt16 mode = (UInt16)par.value;
                        if (mode > 0)
                        {
                            pCANOnOff = true;
                        }
                        else
                        {
                            pCANOnOff = false;
                        }
                    }
                    // Register code times 5000: 25 gives 125000, which matches _CANBR.br_125000.
                    if (par.name == "pCAN_Baud_Rate")
                    {
                        pCANBR = (UInt32)((UInt16)par.value * 5000);
                    }
                    if (par.name == "pCAN_Standard_Ident")
                    {
                        pCAN_Standard_Ident = (UInt16)par.value;
                    }
                    if (par.name == "pCAN_Extended_Ident")
                    {
                        pCAN_Extended_Ident = par.value;
                    }
                    if (par.name == "pCAN_Ident")
                    {
                        pCAN_Ident = (UInt16)par.value;
                    }
                    // Bit 4 (value 16) selects stream mode; all other bits are ignored.
                    if (par.name == "pCAN_Mode")
                    {
                        UInt16 mode = (UInt16)par.value;
                        if ((mode & 16) == 0)
                        {
                            pCAN_Mode = 0;
                        }
                        if ((mode & 16) == 16)
                        {
                            pCAN_Mode = 1;
                        }
                    }
                    // GetBytes follows the machine's byte order; on a little-endian machine
                    // addr[3] is the most significant byte. The text is therefore built most
                    // significant byte first. A register value of (a << 24) + (b << 16) + (c << 8)
                    // + d reads back as a.b.c.d, matching the writers' packing.
                    byte[] addr = new byte[4];
                    if (par.name == "pLAN_Destination_IP_Addr")
                    {
                        int val = (int)par.value;
                        addr = BitConverter.GetBytes(val);
                        pLAN_Destination_IP_Addr = addr[3] + "." + addr[2] + "." + addr[1] + "." + addr[0];
                    }
                    if (par.name == "pLAN_Gateway_IP_Addr")
                    {
                        int val = (int)par.value;
                        addr = BitConverter.GetBytes(val);
                        pLAN_Gateway_IP_Addr = addr[3] + "." + addr[2] + "." + addr[1] + "." + addr[0];
                    }
                    if (par.name == "pLAN_Subnet_Mask")
                    {
                        int val = (int)par.value;
                        addr = BitConverter.GetBytes(val);
                        pLAN_Subnet_Mask = addr[3] + "." + addr[2] + "." + addr[1] + "." + addr[0];
                    }
                    if (par.name == "pLAN_Source_IP_Addr")
                    {
                        int val = (int)par.value;
                        addr = BitConverter.GetBytes(val);
                        pLAN_Source_IP_Addr = addr[3] + "." + addr[2] + "." + addr[1] + "." + addr[0];
                    }
                    if (par.name == "pLAN_Mode")
                    {
                        pLAN_Mode = (UInt16)par.value;
                    }
                    if (par.name == "pAnalog_Output_On_Off")
                    {
                        UInt16 mode = (UInt16)par.value;
                        if (mode == 1)
                        {
                            AnalogOutput = true;
                        }
                        else
                        {
                            AnalogOutput = false;
                        }
                    }
                    // Bit 1 (value 2) selects the Full window type; a clear bit gives Window.
                    if (par.name == "pAnalog_Window_Con")
                    {
                        UInt16 mode = (UInt16)par.value;
                        if ((mode & 2) == 0)
                        {
                            pAnalog_Window_Con = 0;
                        }
                        else if ((mode & 2) == 2)
                        {
                            pAnalog_Window_Con = 1;
                        }
                    }
                    // readParameter has already converted it to 0 to 100 with rounding, so
                    // register 8192 arrives as 50.
                    if (par.name == "pAnalog_Window_Beg")
                    {
                        pAnalog_Window_Beg = (UInt16)par.value;
                    }
                    if (par.name == "pAnalog_Window_End")
                    {
                        pAnalog_Window_End = (UInt16)par.value;
                    }
                }
            }
            //Количество импульсов не умножается на 10!!!
            if (TypeOfSynchronization == _SampleSync.Time) samplingPeriod *= 10;

            // Combines the two bytes read in the loop. The LaserTop setter runs here while
            // writeBlock is still true, so nothing is sent. writeBlock is cleared only after this
            // line.
            LaserTop = (uint)(nLaserTop2 + (nLaserTop1 << 8));
            writeBlock = false;
        }
        /// <summary>
        /// Get parameter from list.
        /// </summary>
        /// <param name="str">Parameter name.</param>
        /// <returns>Parameter.</returns>
        public Parameter60x getParameter(string str)
        {
            // Linear search by exact, case-sensitive name. It returns the first match, or null
            // when no name matches. Every property setter passes the result straight to
            // writeParametersStructure.
            for (int i = 0; i < parameters.Count; i++)
            {
                if (parameters[i].name == str)
                    return parameters[i];
            }
            return null;
        }
        /// <summary>
        /// Write one parameter. In error way message removed (use this for cycle).
        /// </summary>
        /// <param name="parameter">Parameter.</param>
        public void writeParametersStructure(Parameter60x parameter)
        {
            // Sends one table entry. The branch whose name matches picks the field, converts it to
            // register form and calls the helper for its width; a name that matches no branch
            // sends nothing. Both LaserTop bytes are recomputed from LaserTop first, because
            // either half may be the one being written.
            nLaserTop2 = (byte)(0xFF & LaserTop);
            nLaserTop1 = (byte)(0xFF & (LaserTop >> 8));
            if (parameter.name == "nLaserTopH")
            {
                object value;
                // writeParameterByte unboxes a byte, so value must hold a boxed byte. A boxed
                // ushort here would make the unbox throw InvalidCastException.
                value = nLaserTop1;
                writeParameterByte(parameter, ref value);
            }
            if (parameter.name == "nLaserTopL")
            {

                object value;
                value = nLaserTop2;
                writeParameterByte(parameter, ref value);
            }
            if (parameter.name == "nLaserBottom")
            {

                object value;
                value = LaserBottom;
                // Each helper unboxes one exact type, UInt32 here, so the value is taken from a
                // property of that type.
                writeParameterUInt32(parameter, ref value);
            }
            if (parameter.name == "nNonLineCW")
            {

                object value;
                value = NonLineCW;
                writeParameterUshort(parameter, ref value);
            }
            if (parameter.name == "nAnalogOutLo")
            {

                object value;
                value = AnalogOutLo;
                writeParameterUInt32(parameter, ref value);
            }
            if (parameter.name == "nAnalogOutHi")
            {

                object value;
                value = AnalogOutHi;
                writeParameterUInt32(parameter, ref value);
            }
            if (parameter.name == "nConstLevelLaser")
            {

                object value;
                value = ConstLevelLaser;
                writeParameterUshort(parameter, ref value);
            }
            if (parameter.name == "nNodeID")
            {

                object value;
                value = NodeID;
                writeParameterUshort(parameter, ref value);
            }
            if (parameter.name == "nPowerOptim")
            {

                object value;
                value = PowerOptim;
                writeParameterUInt32(parameter, ref value);
            }
            if (parameter.name == "nLevelCmp")
            {

                object value;
                value = LevelCmp;
                writeParameterUshort(parameter, ref value);
            }
            if (parameter.name == "nBegBorderCCD")
            {

                object value;
                value = BegBorderCCD;
                writeParameterUInt32(parameter, ref value);
            }
            if (parameter.name == "nEndBorderCCD")
            {

                object value;
                value = EndBorderCCD;
                writeParameterUInt32(parameter, ref value);
            }
            if (parameter.name == "nTypeDev")
            {

                object value;
                value = TypeDev;
                writeParameterUInt32(parameter, ref value);
            }
            if (parameter.name == "nSerNum")
            {

                object value;
                value = SerNum;
                writeParameterUInt32(parameter, ref value);
            }
            if (parameter.name == "nBaseSens")
            {

                object value;
                value = BaseSens;
                writeParameterUInt32(parameter, ref value);
            }
            if (parameter.name == "nRangeSens")
            {

                object value;
                value = RangeSens;
                writeParameterUInt32(parameter, ref value);
            }
            if (parameter.name == "pModeTransferData")
            {
                object value = pModeTransferData;
                writeParameterUshort(parameter, ref value);
            }
            if (parameter.name == "pSensor_On_Off")
            {

                object value;
                value = pSensor_On_Off;
                writeParameterUshort(parameter, ref value);
            }
            if (parameter.name == "pCon_AL_Out")
            {
                // This branch sends only 0 or 1 to register 2. When called alone, it replaces the
                // bit composite that pMode_Averag_Val keeps in the same register.
                UInt16 conal = 0;
                if (analogOut) conal = 1;
                object value = conal;
                writeParameterUshort(parameter, ref value);
            }
            if (parameter.name == "pAS")
            {
                UInt16 autostr = 0;
                if (autoStream) autostr = 1;
                object value = autostr;
                writeParameterUshort(parameter, ref value);
            }
            if (parameter.name == "pNum_Averag_Val")
            {

                object value;
                value = averagedValue;
                writeParameterUshort(parameter, ref value);
            }
            if (parameter.name == "pLock_Time_Result")
            {
                object value;
                // Converts back to register units: div 1 × 100 / mul 5 = 20. The cast truncates,
                // so 12 gives 2.
                value = (UInt16)(((float)parameter.div * (float)lockTimeResult) / (float)parameter.mul);
                writeParameterUshort(parameter, ref value);
            }
            if (parameter.name == "pMax_Integrat_Time")
            {

                object value;
                value = maxIntegrationTime;
                writeParameterUInt32(parameter, ref value);
            }
            if (parameter.name == "pSampl_Period")
            {

                object value;
                // With mul and div both 1 this is samplingPeriod itself. In Time mode it is then
                // divided by 10 with integer truncation, so 1005 sends 100.
                value = (UInt32)((parameter.div * samplingPeriod) / parameter.mul);
                //Количество импульсов не умножается на 10!!!
                if (TypeOfSynchronization == _SampleSync.Time) value = (UInt32)value / 10;
                writeParameterUInt32(parameter, ref value);
            }
            if (parameter.name == "pMode_Averag_Val")
            {
                // Builds register 2 from five fields: bit 0 for Trigger, bit 1 for Full window,
                // bits 2 and 3 for ConALMode, bit 4 for CAN stream mode, bit 5 for time averaging.
                // temp starts at 0, so the clearing masks change nothing and only the setting
                // branches add bits. Trigger, Full, ZeroSet, Stream and TimeAveraging give 1 + 2 +
                // 8 + 16 + 32 = 59.
                UInt16 sampleSync__ = 0;
                if (TypeOfSynchronization == _SampleSync.Trigger) sampleSync__ = 1;
                //bit 0
                int temp = 0;
                if (sampleSync__ == 0)
                    temp &= 254;
                else if (sampleSync__ != 0)
                    temp |= 1;
                //bit 5
                if (AverageMode == _AverageMode.NumberOfResults)
                    temp &= 223;
                else if (AverageMode == _AverageMode.TimeAveraging)
                    temp |= 32;
                //bit 2 3
                if (ConALMode == _ConAlMode.BeyondTheRange)
                    temp &= 243;
                else if (ConALMode == _ConAlMode.MutualSynchronization)
                    temp = (temp & 243) | 4;
                else if (ConALMode == _ConAlMode.ZeroSet)
                    temp = (temp & 243) | 8;
                else if (ConALMode == _ConAlMode.LaserOnOff)
                    temp = (temp & 243) | 12;
                //bit 4
                if (pCAN_Mode == 0)
                    temp &= 239;
                else if (pCAN_Mode != 0)
                    temp |= 16; //1 in bit
               
                if(pAnalog_Window_Con == 0)
                    temp &= 253;
                else temp |= 2;

                object value = (UInt16)temp;                
                writeParameterUshort(parameter, ref value);
            }
            if (parameter.name == "pCAN_On_Off")
            {

                object value;
                UInt16 can = 0;
                if (pCANOnOff) can = 1;
                value = can;
                writeParameterUshort(parameter, ref value);
            }
            if (parameter.name == "pCAN_Baud_Rate")
            {
                object value;
                // Integer division: 125000 sends 25. A rate that is not a multiple of 5000 is
                // rounded down.
                value = (UInt16)(pCANBR / 5000);
                writeParameterUshort(parameter, ref value);
               
            }
            if (parameter.name == "pCAN_Standard_Ident")
            {
                object value;
                // The 16-bit identifier is widened to UInt32 because writeParameterUInt32 unboxes
                // exactly that type. The entry's length of 2 is passed along with it.
                value = (UInt32)pCAN_Standard_Ident;
                writeParameterUInt32(parameter, ref value);                
            }
            if (parameter.name == "pCAN_Extended_Ident")
            {
                object value;
                value = pCAN_Extended_Ident;
                writeParameterUInt32(parameter, ref value);             
            }
            if (parameter.name == "pCAN_Ident")
            {
                object value;
                value = pCAN_Ident;
                writeParameterUshort(parameter, ref value);
            }
            if (parameter.name == "pLAN_Destination_IP_Addr")
            {
                // Packs the dotted address with the most significant byte first: a.b.c.d becomes
                // (a << 24) + (b << 16) + (c << 8) + d. A top byte of 128 or more makes the int
                // negative. The cast to UInt32 keeps the same bit pattern. The setters store only
                // text that TryParse accepted, and the defaults are 0.0.0.0.
                byte[] addr = IPAddress.Parse(pLAN_Destination_IP_Addr).GetAddressBytes();
                int addr_ = addr[3];
                addr_ += addr[2] << 8;
                addr_ += addr[1] << 16;
                addr_ += addr[0] << 24;
                object value = (UInt32)addr_;
                writeParameterUInt32(parameter, ref value);
            }
            if (parameter.name == "pLAN_Gateway_IP_Addr")
            {
                byte[] addr = IPAddress.Parse(pLAN_Gateway_IP_Addr).GetAddressBytes();
                int addr_ = addr[3];
                addr_ += addr[2] << 8;
                addr_ += addr[1] << 16;
                addr_ += addr[0] << 24;
                object value = (UInt32)addr_;
                writeParameterUInt32(parameter, ref value);                
            }
            if (parameter.name == "pLAN_Subnet_Mask")
            {
                byte[] addr = IPAddress.Parse(pLAN_Subnet_Mask).GetAddressBytes();
                int addr_ = addr[3];
                addr_ += addr[2] << 8;
                addr_ += addr[1] << 16;
                addr_ += addr[0] << 24;
                object value = (UInt32)addr_;
                writeParameterUInt32(parameter, ref value);                
            }
            if (parameter.name == "pLAN_Source_IP_Addr")
            {
                byte[] addr = IPAddress.Parse(pLAN_Source_IP_Addr).GetAddressBytes();
                int addr_ = addr[3];
                addr_ += addr[2] << 8;
                addr_ += addr[1] << 16;
                addr_ += addr[0] << 24;
                object value = (UInt32)addr_;
                writeParameterUInt32(parameter, ref value);                
            }
            if (parameter.name == "pLAN_Mode")
            {
                object value;
                value = pLAN_Mode;
                writeParameterUshort(parameter, ref value);
            }
            
            if (parameter.name == "pAnalog_Output_On_Off")
            {                
                object value;
                value = pAnalog_Output_On_Off;
                writeParameterUshort(parameter, ref value);
            }
            if (parameter.name == "pAnalog_Window_Beg")
            {
                // Rounds value × 16384 / 100 half away from zero: 25 gives 4096, and 33 gives
                // 5406.72, which rounds to 5407.
                object value = (UInt32)Math.Round((double)((pAnalog_Window_Beg * 16384F) / 100F), MidpointRounding.AwayFromZero);
                writeParameterUInt32(parameter, ref value);
            }
            if (parameter.name == "pAnalog_Window_End")
            {
                object value = (UInt32)Math.Round((double)((pAnalog_Window_End * 16384F) / 100F), MidpointRounding.AwayFromZero);
                writeParameterUInt32(parameter, ref value);
            }
        }
        /// <summary>
        /// Write all parameters. In error way message displayed.
        /// </summary>
        public void writeParametersStructure()
        {
            // Sends every table entry in list order, which fixes what shared registers end up
            // holding. Register 2 is written by pCon_AL_Out before pMode_Averag_Val, so the bit
            // composite stays. Register 137 is written by pModeTransferData before pAS, so the
            // auto-stream flag stays. Reordering loadParametersStructure changes these outcomes.
            nLaserTop2 = (byte)(0xFF & LaserTop);
            nLaserTop1 = (byte)(0xFF & (LaserTop >> 8));

            object value;

            foreach (Parameter60x par in parameters)
            {
                // The first sixteen checks are independent ifs; from pModeTransferData onward they
                // form one else-if chain. Every name is distinct, so each entry still takes at
                // most one branch.
                if (par.name == "nLaserTopH")
                {
                    value = nLaserTop1;
                    writeParameterByte(par, ref value);
                }
                if (par.name == "nLaserTopL")
                {

                    value = nLaserTop2;
                    writeParameterByte(par, ref value);
                }
                if (par.name == "nLaserBottom")
                {

                    value = LaserBottom;
                    writeParameterUInt32(par, ref value);
                }
                if (par.name == "nNonLineCW")
                {

                    value = NonLineCW;
                    writeParameterUshort(par, ref value);
                }
                if (par.name == "nAnalogOutLo")
                {

                    value = AnalogOutLo;
                    writeParameterUInt32(par, ref value);
                }
                if (par.name == "nAnalogOutHi")
                {

                    value = AnalogOutHi;
                    writeParameterUInt32(par, ref value);
                }
                if (par.name == "nConstLevelLaser")
                {

                    value = ConstLevelLaser;
                    writeParameterUshort(par, ref value);
                }
                if (par.name == "nNodeID")
                {

                    value = NodeID;
                    writeParameterUshort(par, ref value);
                }
                if (par.name == "nPowerOptim")
                {

                    value = PowerOptim;
                    writeParameterUInt32(par, ref value);
                }
                if (par.name == "nLevelCmp")
                {

                    value = LevelCmp;
                    writeParameterUshort(par, ref value);
                }
                if (par.name == "nBegBorderCCD")
                {

                    value = BegBorderCCD;
                    writeParameterUInt32(par, ref value);
                }
                if (par.name == "nEndBorderCCD")
                {

                    value = EndBorderCCD;
                    writeParameterUInt32(par, ref value);
                }
                if (par.name == "nTypeDev")
                {

                    value = TypeDev;
                    writeParameterUInt32(par, ref value);
                }
                if (par.name == "nSerNum")
                {

                    value = SerNum;
                    writeParameterUInt32(par, ref value);
                }
                if (par.name == "nBaseSens")
                {

                    value = BaseSens;
                    writeParameterUInt32(par, ref value);
                }
                if (par.name == "nRangeSens")
                {

                    value = RangeSens;
                    writeParameterUInt32(par, ref value);
                }
                if (par.name == "pModeTransferData")
                {
                    value = pModeTransferData;
                    writeParameterUshort(par, ref value);
                }
                else if (par.name == "pSensor_On_Off")
                {

                    value = pSensor_On_Off;
                    writeParameterUshort(par, ref value);
                    
                }
                else if (par.name == "pCon_AL_Out")
                {
                    UInt16 conal = 0;
                    if (analogOut) conal = 1;
                    value = conal;
                    writeParameterUshort(par, ref value);
                }
                else if (par.name == "pAS")
                {
                    UInt16 autostr = 0;
                    if (autoStream) autostr = 1;
                     value = autostr;
                    writeParameterUshort(par, ref value);
                }
                else if (par.name == "pNum_Averag_Val")
                {

                    value = averagedValue;
                    writeParameterUshort(par, ref value);

                    
                }
                else if (par.name == "pLock_Time_Result")
                {
                    value = (UInt16)(((float)par.div * (float)lockTimeResult) / (float)par.mul);
                    writeParameterUshort(par, ref value);                    
                }
                else if (par.name == "pMax_Integrat_Time")
                {

                    value = maxIntegrationTime;
                    writeParameterUInt32(par, ref value);
                }
                else if (par.name == "pSampl_Period")
                {

                    value = (UInt32)((par.div * samplingPeriod) / par.mul);
                    // The read multiplies the period by 10 in time mode; the write undoes it.
                    if (TypeOfSynchronization == _SampleSync.Time) value = (UInt32)value / 10;
                    writeParameterUInt32(par, ref value);
                }
                else if (par.name == "pMode_Averag_Val")
                {
                    // Builds the same bit composite as the single-parameter writer. The two must
                    // stay identical, because either one may be the last to write register 2.
                    UInt16 sampleSync__=0;
                    if (TypeOfSynchronization == _SampleSync.Trigger) sampleSync__ = 1;
                   //bit 0
                    int temp = 0;
                    if (sampleSync__ == 0)
                        temp &= 254;
                    else if (sampleSync__ != 0)
                       temp |= 1;
                    //bit 5
                    if (AverageMode == _AverageMode.NumberOfResults)
                        temp &= 223;
                    else if (AverageMode == _AverageMode.TimeAveraging)
                        temp |= 32;
                    //bit 2 3
                    if (ConALMode == _ConAlMode.BeyondTheRange)
                       temp &= 243;
                    else if (ConALMode == _ConAlMode.MutualSynchronization)
                        temp = (temp & 243) | 4;
                    else if (ConALMode == _ConAlMode.ZeroSet)
                       temp = (temp & 243) | 8;
                    else if (ConALMode == _ConAlMode.LaserOnOff)
                       temp = (temp & 243) | 12;
                   //bit 4
                    if (pCAN_Mode == 0)
                        temp &= 239;
                    else if (pCAN_Mode != 0)
                       temp |= 16; //1 in bit
               
                    if(pAnalog_Window_Con == 0)
                        temp &= 253;
                    else temp |= 2;
                    value = (UInt16)temp;
                    
                    writeParameterUshort(par, ref value);
                }
                else if (par.name == "pCAN_On_Off")
                {
                    UInt16 can = 0;
                    if (pCANOnOff) can = 1;
                    value = can;
                    writeParameterUshort(par, ref value);
                }
                else if (par.name == "pCAN_Baud_Rate")
                {

                    value = (UInt16)(pCANBR / 5000);
                    writeParameterUshort(par, ref value);
                }
                else if (par.name == "pCAN_Standard_Ident")
                {
                    value = (UInt32)pCAN_Standard_Ident;
                    writeParameterUInt32(par, ref value);
                }
                else if (par.name == "pCAN_Extended_Ident")
                {
                    value = pCAN_Extended_Ident;
                    writeParameterUInt32(par, ref value);
                }
                else if (par.name == "pCAN_Ident")
                {
                    value = pCAN_Ident;
                    writeParameterUshort(par, ref value);
                }
                else if (par.name == "pLAN_Destination_IP_Addr")
                {
                    byte[] addr = IPAddress.Parse(pLAN_Destination_IP_Addr).GetAddressBytes();
                    int addr_ = addr[3];
                    addr_ += addr[2] << 8;
                    addr_ += addr[1] << 16;
                    addr_ += addr[0] << 24;
                    value = (UInt32)addr_;
                    writeParameterUInt32(par, ref value);
                }
                else if (par.name == "pLAN_Gateway_IP_Addr")
                {
                    byte[] addr = IPAddress.Parse(pLAN_Gateway_IP_Addr).GetAddressBytes();
                    int addr_ = addr[3];
                    addr_ += addr[2] << 8;
                    addr_ += addr[1] << 16;
                    addr_ += addr[0] << 24;
                    value = (UInt32)addr_;
                    writeParameterUInt32(par, ref value);
                }
                else if (par.name == "pLAN_Subnet_Mask")
                {
                    byte[] addr = IPAddress.Parse(pLAN_Subnet_Mask).GetAddressBytes();
                    int addr_ = addr[3];
                    addr_ += addr[2] << 8;
                    addr_ += addr[1] << 16;
                    addr_ += addr[0] << 24;
                    value = (UInt32)addr_;
                    writeParameterUInt32(par, ref value);
                }
                else if (par.name == "pLAN_Source_IP_Addr")
                {
                    byte[] addr = IPAddress.Parse(pLAN_Source_IP_Addr).GetAddressBytes();
                    int addr_ = addr[3];
                    addr_ += addr[2] << 8;
                    addr_ += addr[1] << 16;
                    addr_ += addr[0] << 24;
                    value = (UInt32)addr_;
                    writeParameterUInt32(par, ref value);
                }
                else if (par.name == "pLAN_Mode")
                {
                    value = pLAN_Mode;
                    writeParameterUshort(par, ref value);
                }
                else if (par.name == "pAnalog_Output_On_Off")
                {
                    value = pAnalog_Output_On_Off;
                    writeParameterUshort(par, ref value);
                }
                else if (par.name == "pAnalog_Window_Beg")
                {
                    value = (UInt32)Math.Round((double)(0.5F + pAnalog_Window_Beg * 16384F / 100F), MidpointRounding.AwayFromZero);
                    writeParameterUInt32(par, ref value);
                }
                else if (par.name == "pAnalog_Window_End")
                {
                    value = (UInt32)Math.Round((double)(0.5F + pAnalog_Window_End * 16384F / 100F), MidpointRounding.AwayFromZero);
                    writeParameterUInt32(par, ref value);
                }
            }
        }
        /// <summary>
        /// Write one parameter (for general access).
        /// </summary>
        /// <param name="par">Parameter.</param>
        /// <param name="value">Value to write.</param>
        /// <returns>True, if ok.</returns>
        public bool writeParameter(Parameter60x par, ref object value)
        {
            // General write entry that acts only on pZero_Point; for any other name it returns
            // true without sending anything. A value of 0 writes 0 and returns the native result.
            // Any other value first reads the current zero point into par.value, scaled and
            // clamped as in readParameter. It then writes value, wrapped to signed 16 bits, and
            // reads the register back. On that path the method returns true once the calls finish.
            // An exception, such as value not being a boxed UInt16, gives false.
            IntPtr v=new IntPtr();
            try
            {
                if (par.name == "pZero_Point")
                {
                    if ((UInt16)value == 0)
                    {
                        IntPtr v1 = Marshal.AllocHGlobal(4);
                        Marshal.WriteInt16(v1, (Int16)0);
                        bool l = RF60x_WriteCustomParameter(hRF60x, address, (byte)par.address, par.length, v1);
                        Marshal.FreeHGlobal(v1);
                        return l;
                    }
                    bool k = RF60x_ReadCustomParameter(hRF60x, address, (byte)par.address, par.length, ref v);
                    if (k)
                    {
                        // The slot's bits are taken as a signed 32-bit number and scaled; the next
                        // two lines then clamp the result to 0 to 65535.
                        par.value = (UInt32)(((Int32)v * par.mul) / par.div);
                    }
                    if (par.value > par.max) par.value = par.max;
                    if (par.value < par.min) par.value = par.min;
                    UInt16 val = (UInt16)((UInt16)value + (UInt16)par.value);


                    IntPtr v_ = Marshal.AllocHGlobal(4);
                    UInt16 m = (UInt16)value;
                    Int16 n = 0;
                    // Values above 32000 have 65536 subtracted, which keeps the low 16 bits the
                    // same. 65000 becomes -536, and both are 0xFDE8 as 16 bits.
                    if (m > 32000) n = (Int16)(m - 65536);
                    else n = (Int16)m;
                    Marshal.WriteInt16(v_, n);
                    k = RF60x_WriteCustomParameter(hRF60x, address, (byte)par.address, par.length, v_);
                    Marshal.FreeHGlobal(v_);
                    k = RF60x_ReadCustomParameter(hRF60x, address, (byte)par.address, par.length, ref v);
                }
                return true;
            }
            catch (Exception)
            {
                return false;                
            }
        }
        /// <summary>
        /// Unboxes a UInt16, so any other boxed type throws. It stores the value as 16 bits in a
        /// fresh block, then passes the entry's register and length to the native write and returns
        /// its result. The 32000 wrap only keeps the Int16 cast in range: 40000 is stored as
        /// -25536, which is 0x9C40 either way.
        /// </summary>
        public bool writeParameterUshort(Parameter60x par, ref object value)
        {
            IntPtr v = new IntPtr();
            // Four bytes hold the widest value these helpers write; each frees its block after the
            // write.
            v = Marshal.AllocHGlobal(4);
            UInt16 m = (UInt16)value;
            Int16 n = 0;
            if (m > 32000) n = (Int16)(m - 65536);
            else n = (Int16)m;
            Marshal.WriteInt16(v, n);

            bool i = RF60x_WriteCustomParameter(hRF60x, address, (byte)par.address, par.length, v);
            Marshal.FreeHGlobal(v);
            return i;
        }
        /// <summary>
        /// Unboxes a byte, so callers must box a byte value. The byte is widened and stored as 16
        /// bits before the native write.
        /// </summary>
        public bool writeParameterByte(Parameter60x par, ref object value)
        {
            IntPtr v = Marshal.AllocHGlobal(4);
            UInt16 m = (byte)value;
            Int16 n = 0;
            if (m > 32000) n = (Int16)(m - 65536);
            else n = (Int16)m;
            Marshal.WriteInt16(v, n);
            bool i = RF60x_WriteCustomParameter(hRF60x, address, (byte)par.address, par.length, v);
            Marshal.FreeHGlobal(v);
            return i;
        }
        /// <summary>
        /// Stores the value as a 32-bit integer. Casting m - 65536 back to UInt16 gives m again, so
        /// both branches produce the same number: 40000 is written as 40000.
        /// </summary>
        public bool writeParameterUInt16(Parameter60x par, ref object value)
        {
            IntPtr v = Marshal.AllocHGlobal(4);
            UInt16 m = (UInt16)value;
            int n = 0;
            if (m > 32000) n = (UInt16)(m - 65536);
            else n = (UInt16)m;
            Marshal.WriteInt32(v, n);

            bool i = RF60x_WriteCustomParameter(hRF60x, address, (byte)par.address, par.length, v);
            Marshal.FreeHGlobal(v);
            return i;
        }
        /// <summary>
        /// Reinterprets the unsigned value as Int32 for Marshal.WriteInt32. In the default
        /// unchecked context the cast keeps all 32 bits, so 4294967295 goes out as -1 with the same
        /// bytes.
        /// </summary>
        public bool writeParameterUInt32(Parameter60x par, ref object value)
        {
            IntPtr v = Marshal.AllocHGlobal(4);
            UInt32 m = (UInt32)value;
            Int32 n = (Int32)m;
            Marshal.WriteInt32(v, n);

            bool i = RF60x_WriteCustomParameter(hRF60x, address, (byte)par.address, par.length, v);
            Marshal.FreeHGlobal(v);
            return i;
        }
        /// <summary>
        /// Unboxes an Int32. Values above 32000 have 65536 subtracted, so 40000 is written as
        /// -25536, which is 0xFFFF9C40 in 32 bits; its low 16 bits match an unsigned 40000.
        /// </summary>
        public bool writeParameterInt(Parameter60x par, ref object value)
        {
            IntPtr v = Marshal.AllocHGlobal(4);
            Int32 m = (Int32)value;
            int n = 0;
            if (m > 32000) n = m - 65536;
            else n = m;
            Marshal.WriteInt32(v, n);
            bool i = RF60x_WriteCustomParameter(hRF60x, address, (byte)par.address, par.length, v);
            Marshal.FreeHGlobal(v);
            return i;
        }
        /// <summary>
        /// Unboxes a UInt16, not a bool, so a boxed bool passed here throws InvalidCastException.
        /// It stores the value the same way writeParameterUshort does.
        /// </summary>
        public bool writeParameterBool(Parameter60x par, ref object value)
        {
            IntPtr v = Marshal.AllocHGlobal(4);
            UInt16 m = (UInt16)value;
            Int16 n = 0;
            if (m > 32000) n = (Int16)(m - 65536);
            else n = (Int16)m;
            Marshal.WriteInt16(v, n);
            bool i = RF60x_WriteCustomParameter(hRF60x, address, (byte)par.address, par.length, v);
            Marshal.FreeHGlobal(v);
            return i;
        }
        /// <summary>
        /// Read one parameter.
        /// </summary>
        /// <param name="par">Parameter.</param>
        /// <returns>True, if ok.</returns>
        public bool readParameter(Parameter60x par)
        {
            // Reads the entry's register into the pointer-sized slot v, converts it to displayed
            // units in par.value, and clamps it to min and max. It returns false when the native
            // read fails or throws. With scaling, the result is raw × mul / div in float. The two
            // window entries add 0.5 before truncation, which rounds to nearest: 4915 × 100 /
            // 16384 = 29.998, and adding 0.5 gives 30.
            IntPtr v = new IntPtr();
            try
            {

                bool k = RF60x_ReadCustomParameter(hRF60x, address, (byte)par.address, par.length, ref v);
                if (k)
                {

                    try
                    {
                        if (par.mul != 1 || par.div != 1)
                        {
                            if (par.name == "pAnalog_Window_Beg" || par.name == "pAnalog_Window_End")
                            {
                                par.value = (UInt32)((((long)v * (float)par.mul) / (float)par.div) + 0.5F);
                            }
                            else
                            {
                                par.value = (UInt32)(((long)v * (float)par.mul) / (float)par.div);
                            }
                        }
                        else
                        {
                            par.value = (UInt32)((Int32)v);
                        }
                    }
                     catch (ExecutionEngineException)
                     {
                        par.value = 0;
                    }
                }
                else
                {
                    return false;
                }
                // Clamped after scaling, so register 9 for nNonLineCW, whose max is 5, is stored
                // as 5.
                if (par.value > par.max) par.value = par.max;
                if (par.value < par.min) par.value = par.min;
                return true;
            }
            catch (ExecutionEngineException) //special handle
            {
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Managed result of getImpulse: the pulse values as a list plus pixel count and exposure.
        /// </summary>
        public struct con_DR
        {
            public List<UInt16> pulse;
            public UInt16 npix;
            public UInt16 nexp;
        }
        /// <summary>
        /// 128 pulse values of 16 bits followed by the pixel count and exposure, 260 bytes in all,
        /// filled in place by the native call.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public unsafe struct con_DEBUG_REGISTERS
        {
            public fixed UInt16 Pulse[128];
            public UInt16 Number_Pixel;
            public UInt16 Exposure;            
        }
        /// <summary>
        /// Reads the debug registers once and copies them into a managed con_DR: all 128 pulse
        /// values, the pixel count, and the exposure divided by 10 with the fraction dropped, so
        /// 1234 gives 123. On an exception it returns a default con_DR whose pulse list is null, so
        /// callers must check the list before iterating.
        /// </summary>
        public unsafe con_DR getImpulse()
        {
            try
            {
                con_DEBUG_REGISTERS cDR = new con_DEBUG_REGISTERS();
                RF60x_con_DEBUG_REGISTERS(hRF60x, address, ref cDR);
                con_DR resD = new con_DR();
                resD.pulse = new List<UInt16>();
                resD.npix = cDR.Number_Pixel;
                resD.nexp = (UInt16)((double)cDR.Exposure / 10d);
                for (int i = 0; i < 128; i++)
                    resD.pulse.Add(cDR.Pulse[i]);

                return resD;
            }
            catch (Exception)
            {
                return new con_DR();
            }
        }
        #endregion parameters
        /// <summary>
        /// Test sensor connection (use this in thread).
        /// </summary>
        /// <returns>True, if ok.</returns>
        public bool testSensor()
        {
            // Issues a two-byte read of register 23, the pZero_Point register, as a short exchange
            // with the device, then returns true.
            IntPtr v = new IntPtr();
            RF60x_ReadCustomParameter(hRF60x, address, 23, 2, ref v);
            return true;
        }

        private void set_bit(int value, int index, bool bit)
        {
            
        }

        /// <summary>
        /// Sets or clears one bit of dw in place. With dw = 5, bit 1 and value 1 give 7; bit 0 and
        /// value 0 give 4.
        /// </summary>
        private void SetBit(ref int dw, int nBitNumber, int nBitValue)
        {
            // создаём битовую маску.
            // сдвигаем единицу влево на нужное
            // количество бит
            int nBitMask = 1 << nBitNumber;

            // если нужно нулевое значение
            if (nBitValue == 0)
            {
                nBitMask = ~nBitMask;
                dw = dw & nBitMask;
                // в противном случае выполняем
                // побитовое или.
            }
            else
            {
                dw = dw | nBitMask;
            }
        }


        /// <summary>
        /// Try to connect with sensor.
        /// </summary>
        /// <param name="port_">Port (examle:"COM1").</param>
        /// <param name="speed_">Speed (examle:9600).</param>
        /// <param name="adress_">RS485 network adress.</param>
        /// <returns>True, if ok.</returns>
        public bool tryConnect(string port_, int speed_, byte adress_)
        {
            // When the first open fails, it is retried once with the same port and speed.
            hRF60x = new IntPtr();
            // The port name goes to the native call exactly as given, unlike connect, which adds
            // the device path prefix. speed_ is a rate in bits per second, and it is later cast to
            // _BaudRate even when it matches no member.
            bool k = RF60x_OpenPort(port_, speed_, ref hRF60x);
            if (k == false)
            {
               RF60x_ClosePort(hRF60x);
                Thread.Sleep(10);
                k = RF60x_OpenPort(port_, speed_, ref hRF60x);
            }
            if (k)
            {

                // sensorConnected is raised only when the hello exchange itself succeeds. A failed
                // open or a failed hello closes the handle and returns false without raising it.
                if (RF60x_HelloCmd(hRF60x, adress_, ref ha))
                {
                    // The device counts as present only when the hello answer has a nonzero range
                    // and a nonzero serial. The fields are committed only in that case.
                    if (ha.wDeviceMeasureRange > 0 && ha.wDeviceSerial > 0)
                    {
                        port = port_;
                        speed = (_BaudRate)speed_;
                        address = adress_;
                        isConnected = true;
                    }
                    else
                    {
                        k = false;
                        RF60x_ClosePort(hRF60x);
                    }
                    if (sensorConnected != null)
                    {
                        sensorConnected(k, new EventArgs());
                    }
                    return k;

                }
                else
                {
                    RF60x_ClosePort(hRF60x);
                }
                return false;
            }
            else
            {
                RF60x_ClosePort(hRF60x);
            }
            return k;
        }
        /// <summary>
        /// Helper function.
        /// </summary>
        /// <param name="timeout"></param>
        public void setTimeOuts(long timeout)
        {
            CommTimeOuts TimeOuts = new CommTimeOuts();
            GetCommTimeouts(hRF60x, ref TimeOuts);
            TimeOuts.ReadIntervalTimeout = timeout;
            TimeOuts.ReadTotalTimeoutMultiplier = timeout;
            TimeOuts.ReadTotalTimeoutConstant = timeout * 2;
            TimeOuts.WriteTotalTimeoutMultiplier = 0;
            TimeOuts.WriteTotalTimeoutConstant = 0;
            SetCommTimeouts(hRF60x, ref TimeOuts);
        }
        /// <summary>
        /// Try to connect with sensor using current port and speed.
        /// </summary>
        /// <returns>True if ok, false otherwise.</returns>
        public bool connect()
        {
            // Opens port at speed for the stored address. The port stays open only when the hello
            // answer is accepted; on every other path the handle is closed and the method returns
            // false. The prefix is the Win32 device path form, which serial ports numbered above 9
            // need.
            hRF60x = new IntPtr();
            isConnected = false;
            try
            {
                bool k = RF60x_OpenPort(@"\\.\" + port, (int)speed, ref hRF60x);
                // Through setTimeOuts this sets ReadIntervalTimeout to 100,
                // ReadTotalTimeoutMultiplier to 100 and ReadTotalTimeoutConstant to 200. The block
                // below sets the multiplier again, to 200.
                setTimeOuts(100);
                if (k==false)
                {
                    RF60x_ClosePort(hRF60x);
                    k = RF60x_OpenPort(@"\\.\" + port, (int)speed, ref hRF60x);
                    if (k)
                    {
                        // The queues are set twice, first with sizes of 0 and then with 100000
                        // bytes for both directions; the same pair repeats on the normal path
                        // below.
                        SetupComm(hRF60x, 0, 0);
                        SetupComm(hRF60x, 100000, 100000);
                    }
                }
                if (k)
                {                    
                    SetupComm(hRF60x, 0, 0);
                    SetupComm(hRF60x, 100000, 100000);
 
                    try
                    {
                        CommTimeOuts TimeOuts = new CommTimeOuts();

                        GetCommTimeouts(hRF60x, ref TimeOuts);
                        TimeOuts.ReadIntervalTimeout = 100;
                        if (TimeOuts.ReadIntervalTimeout == 0) TimeOuts.ReadIntervalTimeout = 1;
                        TimeOuts.ReadTotalTimeoutMultiplier = 2 * TimeOuts.ReadIntervalTimeout;
                        SetCommTimeouts(hRF60x, ref TimeOuts);
                        if (RF60x_HelloCmd(hRF60x, address, ref ha))
                        {
                            // A nonzero measure range marks a real answer. The next check then
                            // rejects an answer whose range, base distance and serial are all
                            // equal, all zero for example.
                            if (ha.wDeviceMeasureRange > 0)
                            {
                                isConnected = true;
                            }
                            else
                            {
                                k = false;
                            }
                            if (ha.wDeviceMeasureRange == ha.wDeviceBaseDistance && ha.wDeviceMeasureRange == ha.wDeviceSerial)
                            {
                                isConnected = false;
                                k = false;
                            }
                            if (ha.bDeviceType < 60 && ha.bDeviceType > 65)
                            {
                                RF60x_ClosePort(hRF60x);
                                k = RF60x_OpenPort(@"\\.\" + port, (int)speed, ref hRF60x);
                                TimeOuts = new CommTimeOuts();

                                GetCommTimeouts(hRF60x, ref TimeOuts);                                
                                TimeOuts.ReadIntervalTimeout = 10;
                                if (TimeOuts.ReadIntervalTimeout == 0) TimeOuts.ReadIntervalTimeout = 1;
                                TimeOuts.ReadTotalTimeoutMultiplier = 2 * TimeOuts.ReadIntervalTimeout;
                                SetCommTimeouts(hRF60x, ref TimeOuts);
                                SetupComm(hRF60x, 0, 0);
                                SetupComm(hRF60x, 100000, 100000);
                                if (RF60x_HelloCmd(hRF60x, address, ref ha))
                                {
                                    if (ha.wDeviceMeasureRange > 0)
                                    {
                                        isConnected = true;
                                    }
                                    if (ha.bDeviceType < 60 && ha.bDeviceType > 65)
                                    {
                                        isConnected = false;
                                        k = false;
                                    }
                                    else
                                    {
                                        isConnected = true;
                                        k = true;
                                    }
                                }
                            }
                            // Raised with the final verdict before the port is either kept open (k
                            // true) or closed.
                            if (sensorConnected != null)
                            {
                                sensorConnected(k, new EventArgs());
                            }
                            if (k)
                            {

                                return k;
                            }
                        }
                        RF60x_ClosePort(hRF60x);
                    }
                    catch (Exception)
                    {
                        isConnected = false;
                        RF60x_ClosePort(hRF60x);
                        return false;
                    }
                }
                RF60x_ClosePort(hRF60x);
            }
            catch(Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// Close connection with sensor.
        /// </summary>
        /// <returns>True, if ok.</returns>
        public bool close()
        {
            // Clears isConnected and raises sensorConnected(false) while the handle is still open.
            // It then closes the port, resets the handle to zero and returns the native close
            // result.
            try
            {
                isConnected = false;
                if (sensorConnected != null)
                {
                    sensorConnected(false, new EventArgs());
                }
                bool k = RF60x_ClosePort(hRF60x);
                hRF60x = (IntPtr)0;
                return k;
            }
            catch (Exception)
            {
            }
            return false;
        }
        /// <summary>
        /// Measure value from sensor.
        /// </summary>
        /// <returns>Measure value in millimeters, if ok. If error code = 19191919. Especially for "laser off".</returns>
        public UInt32 measure()
        {
            // Returns the raw unsigned 16-bit reading, or 19191919 when the native call fails. The
            // polling loop in scanMeasureThread tests for that number, makes readings above 32000
            // negative, and scales them by ha.wDeviceMeasureRange / 16384.
            if (RF60x_Measure(hRF60x, address, ref currentMeasure))
            {
                return currentMeasure;
            }
            return 19191919;
        }
        /// <summary>
        /// Measure value from sensor. For testing.
        /// </summary>
        /// <returns>Measure value in millimeters, if ok. If error code = 0.</returns>
        public UInt32 measure2()
        {
            // Same read as measure(), but a failure returns 0, which cannot be told apart from a
            // zero reading.
            if (RF60x_Measure(hRF60x, address, ref currentMeasure))
            {
                return currentMeasure;
            }
            return 0;
        }
        /// <summary>
        /// Flush all settings to flash memory.
        /// </summary>
        /// <returns>True, if ok.</returns>
        public bool flushToFlash()
        {
            // Returns the native call's flag for the device at address over the current handle.
            return RF60x_FlushToFlash(hRF60x, address);
        }
        /// <summary>
        /// Restores all settings from flash memory.
        /// </summary>
        /// <returns>True, if ok.</returns>
        public bool restoreFromFlash()
        {
            return RF60x_RestoreFromFlash(hRF60x, address);
        }
        /// <summary>
        /// Write starts before measure.
        /// </summary>
        /// <param name="writeThread">True, if need measure. False, if no need.</param>
        public void setMeasThr(bool writeThread)
        {
            // Only sets the static flag. It takes effect when the next scanMeasureThread starts,
            // because the thread reads the flag once to choose its branch.
            isWriteThread = writeThread;
        }


        /// <summary>
        /// Scan thread (not for user using!).
        /// </summary>
         [STAThread]
        public  void scanMeasureThread()
        {
            // Runs on MeasureThread in three stages. First a stream stage pulls batches of up to
            // 3000 values until isMeasureThread clears. Then the stream is stopped. Last, a
            // polling stage takes single measures while the flag is true. Every event raised here
            // runs on this thread. Errors add to cntErr; once it passes 50 the stream is stopped
            // and restarted, and a failed restart ends the thread with sensorMeasureThreadStop.
            SetupComm(hRF60x, 0, 0);
            SetupComm(hRF60x, 100000, 100000);
            currentSpeedInThread = 0;
            currentRealSpeedInThread = 0;
            // If the stream cannot start, the thread raises the stop event and ends at once; vv
            // has not been allocated yet, so there is nothing to free.
            if (!RF60x_StartStream(hRF60x, address))
            {
                if (sensorMeasureThreadStop != null) sensorMeasureThreadStop(new EventArgs());
                return;
            }
            Int64 tdl, tdlNow;
            UInt32 cntErr = 0;
            dt1 = DateTime.Now;
            // tdl marks the start of the current rate window in 100 ns file-time ticks.
            tdl = dt1.ToFileTimeUtc();
            float measured = 0;

            bool needsAverage = false;
            // vstr receives the decoded values of the latest batch in the non-averaging branch;
            // its 3000 slots match the 3000 values requested per call.
            Profile.RF60x_STREAM_VALUE[] vstr = new Profile.RF60x_STREAM_VALUE[3000];
            UInt32 cntLast = 0;
            // Count of valid values from the previous batch. It is added to speedInThreadR before
            // the current batch is decoded, so the real rate lags one batch behind.
            UInt16 realspeed = 0;
            byte[] cV = new byte[9000];
            IntPtr vv = new IntPtr();
            // Each stream value takes 3 bytes, a 16-bit measure followed by a status byte. The
            // buffer is sized for the 3000 values requested, which is 9000 bytes, matching cV. One
            // buffer serves every pass and is freed when the stream stage ends.
            vv = Marshal.AllocHGlobal(3 * 3000);
            // The branch is chosen once here. Changing isWriteThread during a run has no effect
            // until the next start.
            if (!isWriteThread)
            {
                while (isMeasureThread)
                {
                    // cntErr grows for each batch that arrives while currentSpeedInThread is 0.
                    // That includes every batch of the first second, since the first rate is
                    // computed only after one second. More than 50 such batches cause a stream
                    // restart.
                    if (cntErr > 50)
                    {
                        RF60x_StopStream(hRF60x, address);
                        currentSpeedInThread = 0;
                        if (!RF60x_StartStream(hRF60x, address))
                        {
                            Marshal.FreeHGlobal(vv);
                            if (sensorMeasureThreadStop != null) sensorMeasureThreadStop(new EventArgs());
                            return;
                        }
                        cntErr = 0;
                    }
                    uint res, err;
                    res = err = 0;
                    // res is set to 0 before the call, so a call that reports no values leaves it
                    // at 0 and the pass does nothing.
                    bool sd = RF60x_GetStreamMeasures(hRF60x, vv, 3000, ref res, ref err);
                    if (res != 0)
                    {                       
                        if (res > 0)
                        {
                            // When the call fails but still reports values, the stream is started
                            // again without stopping it first, and the batch is dropped.
                            if (sd==false)
                            {                                
                                RF60x_StartStream(hRF60x, address);
                                continue;
                            }
                            dt2 = DateTime.Now;
                            Int64 tdl_ = dt2.ToFileTimeUtc();
                            speedInThread += res;
                            speedInThreadR += realspeed;
                            // 10,000,000 ticks of 100 ns make one second. The rate is values per
                            // millisecond: 3000 values over 10,500,000 ticks give 3000 /
                            // 10,500,000 × 10000 ≈ 2.86.
                            if ((tdl_ - tdl) > 10000000)
                            {
                                Int64 deltaT = tdl_ - tdl;
                                currentSpeedInThread = ((float)speedInThread / deltaT) * 10000F;
                                if (speedInThreadR != 0)
                                {
                                    currentRealSpeedInThread = ((float)speedInThreadR / deltaT) * 10000F;
                                }
                                if (sensorMeasureThreadTime != null)
                                    sensorMeasureThreadTime(currentSpeedInThread, new EventArgs());
                                if (currentRealSpeedInThread > 0 && sensorMeasureThreadTimeReal != null)
                                {
                                    sensorMeasureThreadTimeReal(currentRealSpeedInThread, new EventArgs());
                                }
                                // Above 0.5 values per millisecond, later batches take the
                                // averaging branch; otherwise they take the branch that stores
                                // values in vstr.
                                if (currentSpeedInThread <= 0.5F)
                                {
                                    needsAverage = false;
                                }
                                else if (currentSpeedInThread > 0.5F)
                                {
                                    needsAverage = true;
                                }

                                speedInThread = 0;
                                tdl = tdl_;
                                speedInThreadR = 0;
                            }
                            // A zero rate means no full window has ended yet since the start or
                            // the last restart, so the batch is dropped and counted as an error.
                            if (currentSpeedInThread == 0)
                            {
                                cntErr++;
                                continue;
                            }
                            // Copies the whole 9000-byte buffer into managed memory; only the
                            // first res × 3 bytes belong to this batch.
                            Marshal.Copy(vv, cV, 0, cV.Length);
                            if (needsAverage)
                            {
                                if (currentSpeedInThread <= 0.5F)
                                    continue;
                                float avgR = 0;
                                // Each 3-byte value is copied into a small unmanaged block and
                                // marshaled as one RF60x_STREAM_VALUE. The block is freed after
                                // the batch.
                                IntPtr yy = Marshal.AllocHGlobal(3);
                                int cyy = 0;
                                realspeed = 0;
                                for (int i_a = 0; i_a < res; i_a++)
                                {
                                    Marshal.Copy(cV, i_a * 3, yy, 3);
                                    Profile.RF60x_STREAM_VALUE pp = (Profile.RF60x_STREAM_VALUE)Marshal.PtrToStructure(yy, typeof(Profile.RF60x_STREAM_VALUE));
                                    // Raw values are scaled by this sensor's ha.wDeviceMeasureRange,
                                    // divided by 16384. For example, a factor of 50 and a raw 8192
                                    // give 25.
                                    avgR += ((float)ha.wDeviceMeasureRange * (float)pp.wMeasure) / 16384F;
                                    if (pp.wMeasure > 0 && pp.bStatus > 0)
                                    {                                        
                                        realspeed++;
                                    }
                                    cyy++;
                                    // Only the first value of each batch is reported through
                                    // sensorMeasureThread.
                                    if (i_a == 0 && this.sensorMeasureThread != null)
                                        sensorMeasureThread((((float)ha.wDeviceMeasureRange * (float)pp.wMeasure) / 16384f), new EventArgs());
                                }
                                avgR /= cyy;
                                Marshal.FreeHGlobal(yy);
                            }
                            else
                            {
                                IntPtr cB = Marshal.AllocHGlobal(3);
                                realspeed = 0;
                                for (int i_ = 0; i_ < res; i_++)
                                {
                                    Marshal.Copy(cV, i_ * 3, cB, 3);
                                    vstr[i_] = (Profile.RF60x_STREAM_VALUE)Marshal.PtrToStructure(cB, typeof(Profile.RF60x_STREAM_VALUE));
                                    if (vstr[i_].wMeasure > 0 && vstr[i_].bStatus > 0)
                                    {
                                        realspeed++;
                                    }
                                    if (i_ == 0 && sensorMeasureThread != null)
                                        sensorMeasureThread((((float)ha.wDeviceMeasureRange * (float)vstr[i_].wMeasure) / 16384f), new EventArgs());
                                }
                                Marshal.FreeHGlobal(cB);
                                if (currentSpeedInThread != 0 && currentSpeedInThread <= 0.5F && cntLast <= 2 && res > 0)
                                    cntLast++;
                            }
                        }
                    }
                }
            }
            else
            {
                // Recording branch. A Profile with the largest capacity collects every value as a
                // point: x is its index in the profile, y the scaled measure and z 0. SaveSpecial
                // is called on tmpfileName after each batch.
                Profile recorded = new Profile();
                recorded.setCapacity(UInt32.MaxValue);
                recorded.PrepareSave(tmpfileName);
                while (isMeasureThread)
                {
                    if (cntErr > 50)
                    {
                        RF60x_StopStream(hRF60x, address);
                        currentSpeedInThread = 0;
                        if (!RF60x_StartStream(hRF60x, address))
                        {
                            Marshal.FreeHGlobal(vv);
                            if (sensorMeasureThreadStop != null) sensorMeasureThreadStop(new EventArgs());
                            return;
                        }
                        cntErr = 0;
                    }
                    uint res, err;
                    res = err = 0;
                    // This branch ignores the call's return value and decodes as many values as
                    // res reports.
                    RF60x_GetStreamMeasures(hRF60x, vv, 3000, ref res, ref err);
                    if (res != 0)
                    {
                        dt2 = DateTime.Now;
                        Int64 tdl_ = dt2.ToFileTimeUtc();
                        speedInThread += res;
                        speedInThreadR += realspeed;
                        if ((tdl_ - tdl) > 10000000)
                        {
                            Int64 deltaT = tdl_ - tdl;
                            currentSpeedInThread = ((float)speedInThread / deltaT) * 10000F;
                            if (speedInThreadR != 0)
                            {
                                currentRealSpeedInThread = ((float)speedInThreadR / deltaT) * 10000F;
                            }
                            if (sensorMeasureThreadTime != null)
                                sensorMeasureThreadTime(currentSpeedInThread, new EventArgs());
                            if (currentRealSpeedInThread > 0 && sensorMeasureThreadTimeReal != null)
                            {
                                sensorMeasureThreadTimeReal(currentRealSpeedInThread, new EventArgs());
                            }
                            if (currentSpeedInThread <= 0.5F)
                            {
                                needsAverage = false;
                            }
                            else if (currentSpeedInThread > 0.5F)
                            {
                                needsAverage = true;
                            }

                            speedInThread = 0;
                            tdl = tdl_;
                            speedInThreadR = 0;
                        }
                        if (currentSpeedInThread == 0)
                        {
                            cntErr++;
                            continue;
                        }
                        Marshal.Copy(vv, cV, 0, cV.Length);

                        IntPtr cB = Marshal.AllocHGlobal(3);
                        realspeed = 0;
                        for (int i_ = 0; i_ < res; i_++)
                        {
                            Marshal.Copy(cV, i_ * 3, cB, 3);
                            vstr[i_] = (Profile.RF60x_STREAM_VALUE)Marshal.PtrToStructure(cB, typeof(Profile.RF60x_STREAM_VALUE));
                            float meascur = ((float)ha.wDeviceMeasureRange * (float)vstr[i_].wMeasure) / 16384f;
                            recorded.AddPoint(new Core.Structure.Point2D((float)recorded.points.Count, meascur, 0));
                            // meascur == meascur is false only for NaN, so a NaN value would be
                            // recorded but not reported.
                            if (i_ == 0 && meascur == meascur && this.sensorMeasureThread != null)
                                sensorMeasureThread(meascur, new EventArgs());
                        }
                        recorded.SaveSpecial(tmpfileName);
                        Marshal.FreeHGlobal(cB);
                        if (currentSpeedInThread != 0 && currentSpeedInThread <= 0.5F && cntLast <= 2 && res > 0)
                            cntLast++;
                    }
                }
            }
            Marshal.FreeHGlobal(vv);
            SetupComm(hRF60x, 100000, 100000);
            // A failed stop ends the thread. It clears isMeasureThread, raises the stop event and
            // returns without reaching the polling stage.
            if (!RF60x_StopStream(hRF60x, address))
            {
                isMeasureThread = false;
                if (sensorMeasureThreadStop != null) sensorMeasureThreadStop(new EventArgs());
                testSensor();
                System.Threading.Thread.Sleep(10);                
                return;
            }
            // The stream loops end only when isMeasureThread reads false. This block and the
            // polling loop below therefore run only if the flag is true again when it is checked
            // here.
            if (isMeasureThread == true)
            {
                if (sensorMeasureThreadRepaint != null) sensorMeasureThreadRepaint(new EventArgs());
                testSensor();
                System.Threading.Thread.Sleep(10);
            }
            
            try
            {
                if (isMeasureThread)
                {
                    // profile is the object given to startMeasureThread. Any exception here, a
                    // null profile for example, is swallowed.
                    profile.Clear();
                }
            }
            catch (Exception)
            {
            }

            while (isMeasureThread == true)
            {
                // Polling stage: about one measure every 10 ms, each reported through
                // sensorMeasureThread, until the flag clears or a measure fails. On a failed
                // measure the thread waits, sends a probe read, raises the stop event and ends.
                UInt32 r = measure();
                if (r == 19191919)
                {
                    Thread.Sleep(10);
                    if (!testSensor())
                        return;
                    Thread.Sleep(10);
                    if (sensorMeasureThreadStop != null) sensorMeasureThreadStop(new EventArgs());
                    return;
                }
                else
                {
                    int r_ = (int)r;
                    // Readings above 32000 are treated as negative, so 65000 becomes -536.
                    if(r_>32000) r_ -= 65536;
                    dt2 = DateTime.Now;
                    tdlNow = dt2.ToFileTimeUtc();
                    speedInThread++; //для расчета измерений в секунду
                    if ((tdlNow - tdl) > 10000000)
                    {
                        Int64 deltaT = tdlNow - tdl;
                        // Here the rate is readings per second: 95 readings over 10,500,000 ticks
                        // give 95 × 10,000,000 / 10,500,000 ≈ 90.5.
                        currentSpeedInThread = ((float)speedInThread * 10000000F) / deltaT;
                        if (sensorMeasureThreadTime != null)
                            sensorMeasureThreadTime(currentSpeedInThread, new EventArgs());
                        speedInThread = 0;
                        tdl = tdlNow;
                    }
                    // Scaled the same way as the stream values: with a range of 100, raw -536
                    // gives 100 × -536 / 16384 ≈ -3.27.
                    measured = ((float)ha.wDeviceMeasureRange * (float)r_) / 16384F;
                    if (measured == measured && this.sensorMeasureThread != null)
                        sensorMeasureThread(measured, new EventArgs());
                    Thread.Sleep(10);
                }
            }
            
        }
        /// <summary>
        /// Test state.
        /// </summary>
        /// <returns>True, if thread still working.</returns>
        public bool isInMeasureThreadNow()
        {
            // Returns the static run flag. The flag stays true from startMeasureThread until
            // scanMeasureStop or a failed stream stop clears it; this does not check whether
            // MeasureThread is alive.
            return isMeasureThread;
        }

        /// <summary>
        /// Start scanning. This is main function.
        /// </summary>
        /// <param name="profile_">Profile for measure.</param>
        public void startMeasureThread(Profile profile_)
        {
            // Sends a probe read, stores profile_, sets the static run flag and starts
            // scanMeasureThread on a new thread. The flag has to be set before Start, because the
            // thread's loops leave as soon as they see it false.
            if (!testSensor())
                return;
            profile = profile_;            
            isMeasureThread = true;
            MeasureThread = new Thread(new ThreadStart(this.scanMeasureThread));
            // Highest priority lets the streaming loop keep up with the device while the UI thread
            // handles its events.
            MeasureThread.Priority = ThreadPriority.Highest;
            MeasureThread.Start();
        }
        /// <summary>
        /// Stop scanning.
        /// </summary>
        public void scanMeasureStop()
        {
            // Stops the stream on the device first. It clears the run flag only when a thread was
            // started, waits 100 ms, then drops the thread reference without joining it, so the
            // thread finishes its current pass and its exit path on its own.
            RF60x_StopStream(hRF60x, address);
            if (MeasureThread != null)
            {
                isMeasureThread = false;
            }
            Thread.Sleep(100);
            if (MeasureThread != null)
            {
                MeasureThread = null;
            }
        }
    }

}
