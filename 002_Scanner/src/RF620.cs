/*
 * Wraps a native laser-sensor library through P/Invoke so the rest of the program can find a
 * sensor, connect to it over a handle in socket or a UDP stream in socket_UDP, move its 512-byte
 * parameter block in both directions and fetch profiles and camera images. GetDeviceInformation
 * unpacks device info bytes into public fields, and the profile methods later use zRange, xRangeE,
 * discreeteValue and errValue from those fields to turn raw counts into coordinates, so it has to
 * run first. ReadParameters and setEmulatorParametersNew unpack paramArr into parameters, while
 * getParamArr and WriteParameters pack parameters back into that same shared array, which keeps
 * any bytes they do not map. The emulator methods fill devInfoBlock and parameters with fixed
 * values without calling the device.
 */
using System;
using System.Text;
using System.Drawing;
using System.Runtime.InteropServices;

namespace Scanner
{
    //структура с данными о подключении устройств в сети
    public unsafe struct UDP_DEVINFOBLOCK_PC
    {

        public ushort sInfoSize;
        public ushort sVerMajor;
        public ushort sVerMinor;
        public ushort sEEPROM_Ini;
        public ushort usBootMode;
        public ushort usFirstHashID;	//first MAC identified with the txt-file
        public ushort usHashLength;
        public ushort usLoadInfoLength;	//length found in eeprom
        public ushort usDeviceType;

        /// <summary>
        /// IPv4 address bytes, written by the emulator methods with the first octet at index 0.
        /// </summary>
        public fixed byte ucIP[4];

        public fixed byte ucMAC[6];

        /// <summary>
        /// The emulator setup fills only the first 20 bytes, in the layout GetDeviceInformation
        /// decodes, and zeroes the rest.
        /// </summary>
        public fixed byte ucInfo[256];

    }

    //параметры датчика: поля названы по элементам окна настроек, упакованы в блок 512 байт
    public struct RF620_Parameters
    {
        public byte level;
        /// <summary>
        /// Holds a 16-bit value built from block bytes 1 and 2, so it stays in 0..65535 after a
        /// read.
        /// </summary>
        public int integration;
        public byte leftBorder;
        public byte widthWindow;
        public byte upBorder;
        public byte heightWindow;
        public short angle;

        /// <summary>
        /// Each sync group is an enable bit plus one edge bit in block byte 12; after a read
        /// exactly one of Rising and Falling is true, and only Enable, Falling and AnalogSyncLevel
        /// are written back.
        /// </summary>
        public bool ResultSyncEnable;
        public bool ResultSyncRising;
        public bool ResultSyncFalling;
        public bool MeasureSyncEnable;
        public bool MeasureSyncRising;
        public bool MeasureSyncFalling;
        public bool AnalogSyncEnable;
        public bool AnalogSyncRising;
        public bool AnalogSyncFalling;
        public bool AnalogSyncLevel;

        public byte divider;
        public byte delay;
        public byte ComboBoxAnalogOutPoints;
        public byte ComboBoxAnalogOutTime;

        /// <summary>
        /// The four interface, mask and UDP address octets are stored in reverse in the block: for
        /// example block bytes 18..21 = 4,3,2,1 give IP0..IP3 = 1,2,3,4.
        /// </summary>
        public byte EditInterfaceIP0;
        public byte EditInterfaceIP1;
        public byte EditInterfaceIP2;
        public byte EditInterfaceIP3;
        public byte EditInterfaceMask0;
        public byte EditInterfaceMask1;
        public byte EditInterfaceMask2;
        public byte EditInterfaceMask3;
        public byte EditUDPIP0;
        public byte EditUDPIP1;
        public byte EditUDPIP2;
        public byte EditUDPIP3;
        /// <summary>
        /// Little-endian in block bytes 30 and 31: 6003 is 0x1773, so byte 30 is 0x73 and byte 31
        /// is 0x17.
        /// </summary>
        public int EditUDPPort;
        public byte ComboBoxUDPFrequency;

        /// <summary>
        /// Derived from angle on each read as angle * 60 / 32767; it is not packed back into the
        /// block.
        /// </summary>
        public float fCurrAngle;
    }

    public class RF620
    {
        /// <summary>
        /// Every import uses the Cdecl convention; a Boolean return is marshalled as a 4-byte Win32
        /// BOOL by default, so any non-zero native result reads as true.
        /// </summary>
        [DllImport("rf620LanLib.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 RF620_UDP_Connect(System.UInt16 addr);

        [DllImport("rf620LanLib.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        private static extern UInt32 RF620_Connect(ref UDP_DEVINFOBLOCK_PC dib);

        [DllImport("rf620LanLib.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean RF620_UDP_Disconnect(uint sock);

        [DllImport("rf620LanLib.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean RF620_Disconnect(uint sock);

        [DllImport("rf620LanLib.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean RF620_ReadParams(uint sock, IntPtr p);

        [DllImport("rf620LanLib.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean RF620_WriteParams(uint sock, IntPtr p);

        [DllImport("rf620LanLib.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean RF620_FlushParams(uint sock, Boolean defaults);

        /// <summary>
        /// The returned pointer is read as one UDP_DEVINFOBLOCK_PC by testUDP.
        /// </summary>
        [DllImport("rf620LanLib.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr RF_Search(System.UInt16 type, System.UInt16 timeout);

        [DllImport("rf620LanLib.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean RF620_GetResult(System.UInt32 sock, IntPtr buf);

        [DllImport("rf620LanLib.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean RF620_UDP_GetResult(System.UInt32 sock, IntPtr buf);

        [DllImport("rf620LanLib.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean RF620_CalcAngle(uint sock, IntPtr angle);

        [DllImport("rf620LanLib.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        private static extern Boolean RF620_GetImage(uint sock, IntPtr buf);
        
        /// <summary>
        /// Decodes the device info bytes into the public fields. Byte 0 is a bit field: bits 0-1
        /// select protocol and syncronization, bit 2 measureSync, bits 3-4 analogOut, bits 5-6
        /// laserBeamModulation; a value with no case (analogOut 3, laserBeamModulation 2 or 3)
        /// leaves that field unchanged. Example: byte 0 = 0x0E gives protocol 2, syncronization 1,
        /// measureSync 2, analogOut 1, laserBeamModulation 0.
        /// </summary>
        public unsafe void GetDeviceInformation(byte* lpInfo)
        {

            uint val = lpInfo[0];

            uint flags = val & 0x03;
            switch (flags) { case 0: protocol = 1; syncronization = 1; break; case 1: protocol = 1; syncronization = 1; break; case 2: protocol = 2; syncronization = 1; break; case 3: protocol = 2; syncronization = 2; break; }
            flags = (val >> 2) & 0x01;
            switch (flags) { case 0: measureSync = 1; break; case 1: measureSync = 2; break; }
            flags = (val >> 3) & 0x03;
            switch (flags) { case 0: analogOut = 0; break; case 1: analogOut = 1; break; case 2: analogOut = 2; break; }
            flags = (val >> 5) & 0x03;
            switch (flags) { case 0: laserBeamModulation = 0; break; case 1: laserBeamModulation = 1; break; }

            // Serial number is 24 bits, little-endian in bytes 1..3: bytes 1,1,1 give 0x010101 =
            // 65793.
            int temp;
            temp = lpInfo[3];
            temp <<= 8;
            temp |= lpInfo[2];
            temp <<= 8;
            temp |= lpInfo[1];
            serialNumber = temp;

            temp = lpInfo[5];
            temp <<= 8;
            temp |= lpInfo[4];
            measuringRange = temp;

            // The 16-bit ranges are read unsigned into int, so 0xFFFF becomes 65535, not -1.
            zRange = lpInfo[7];
            zRange <<= 8;
            zRange |= lpInfo[6];

            xRange = lpInfo[9];
            xRange <<= 8;
            xRange |= lpInfo[8];

            xRangeE = lpInfo[11];
            xRangeE <<= 8;
            xRangeE |= lpInfo[10];

            discreeteValue = lpInfo[13];
            discreeteValue <<= 8;
            discreeteValue |= lpInfo[12];

            errValue = lpInfo[15];
            errValue <<= 8;
            errValue |= lpInfo[14];

            // Firmware takes all 32 bits from bytes 16..19, with byte 19 landing in the top byte
            // of the int, so a byte 19 of 0x80 or more makes it negative; bytes 1,1,1,1 give
            // 16843009.
            firmware = lpInfo[19];
            firmware <<= 8;
            firmware |= lpInfo[18];
            firmware <<= 8;
            firmware |= lpInfo[17];
            firmware <<= 8;
            firmware |= lpInfo[16];
        }

        /// <summary>
        /// RF620_Connect receives this block by ref, so the connection target is whatever the
        /// emulator methods or a caller last stored here.
        /// </summary>
        public UDP_DEVINFOBLOCK_PC devInfoBlock;

        /// <summary>
        /// Copies only the interface IP from parameters into devInfoBlock.ucIP, IP0 first; fixed
        /// pins this object while the pointer writes run.
        /// </summary>
        public unsafe void setEmulatorParametersA()
        {
            fixed (byte* thp = devInfoBlock.ucIP)
            {
                *thp = parameters.EditInterfaceIP0;
                *(thp + 1) = parameters.EditInterfaceIP1;
                *(thp + 2) = parameters.EditInterfaceIP2;
                *(thp + 3) = parameters.EditInterfaceIP3;
            }
        }

        /// <summary>
        /// Builds a fake device without any native call: device type 620, fixed IP and MAC, an info
        /// block and default parameters. The interface IP in parameters matches ucIP, so a later
        /// setEmulatorParametersA keeps the address unchanged.
        /// </summary>
        public unsafe void setEmulatorParameters()
        {

            devInfoBlock.usDeviceType = 620;

            fixed (byte* thp = devInfoBlock.ucIP)
            {
                *thp = 182;
                *(thp + 1) = 173;
                *(thp + 2) = 170;
                *(thp + 3) = 114;
            }
            fixed (byte* thp = devInfoBlock.ucMAC)
            {
                *thp = 0;
                *(thp + 1) = 1;
                *(thp + 2) = 2;
                *(thp + 3) = 3;
                *(thp + 4) = 4;
                *(thp + 5) = 5;
            }
            // Clears all 256 bytes, then writes the first 20 in GetDeviceInformation's layout.
            // Byte 0 stays 0, so decoding gives protocol 1, syncronization 1, measureSync 1,
            // analogOut 0 and laserBeamModulation 0. Serial 65793, measuringRange 150, zRange 500,
            // xRange and xRangeE 700, discreeteValue 16348, errValue 32767 and firmware 16843009
            // follow. BitConverter uses machine byte order, so [0] is the low byte only on a
            // little-endian machine.
            fixed (byte* thp = devInfoBlock.ucInfo)
            {
                for (int i = 0; i < 256; i++)
                {
                    *(thp + i) = 0;
                }
                *(thp + 1) = 1;
                *(thp + 2) = 1;
                *(thp + 3) = 1;
                *(thp + 4) = BitConverter.GetBytes(150)[0];
                *(thp + 5) = BitConverter.GetBytes(150)[1];
                *(thp + 6) = BitConverter.GetBytes(500)[0];
                *(thp + 7) = BitConverter.GetBytes(500)[1];
                *(thp + 8) = BitConverter.GetBytes(700)[0];
                *(thp + 9) = BitConverter.GetBytes(700)[1];
                *(thp + 10) = BitConverter.GetBytes(700)[0];
                *(thp + 11) = BitConverter.GetBytes(700)[1];
                *(thp + 12) = BitConverter.GetBytes(16348)[0];
                *(thp + 13) = BitConverter.GetBytes(16348)[1];
                *(thp + 14) = BitConverter.GetBytes(32767)[0];
                *(thp + 15) = BitConverter.GetBytes(32767)[1];
                *(thp + 16) = 1;
                *(thp + 17) = 1;
                *(thp + 18) = 1;
                *(thp + 19) = 1;
            }

            // Edge flags are set Rising true and Falling false, the same state ReadParameters
            // produces when the falling bits are clear.
            parameters.level = 27;
            parameters.integration = 127;
            parameters.leftBorder = 0;
            parameters.widthWindow = 100;
            parameters.upBorder = 0;
            parameters.heightWindow = 100;
            parameters.angle = 0;

            parameters.ResultSyncEnable = false;
            parameters.ResultSyncRising = true;
            parameters.ResultSyncFalling = false;

            parameters.MeasureSyncEnable = false;
            parameters.MeasureSyncRising = true;
            parameters.MeasureSyncFalling = false;

            parameters.AnalogSyncEnable = false;
            parameters.AnalogSyncRising = true;
            parameters.AnalogSyncFalling = false;
            parameters.AnalogSyncLevel = false;

            parameters.divider = 0;
            parameters.delay = 0;

            parameters.ComboBoxAnalogOutPoints = 0;
            parameters.ComboBoxAnalogOutTime = 0;

            parameters.EditInterfaceIP0 = 182;
            parameters.EditInterfaceIP1 = 173;
            parameters.EditInterfaceIP2 = 170;
            parameters.EditInterfaceIP3 = 114;
            parameters.EditInterfaceMask0 = 255;
            parameters.EditInterfaceMask1 = 255;
            parameters.EditInterfaceMask2 = 255;
            parameters.EditInterfaceMask3 = 255;

            parameters.EditUDPIP0 = 255;
            parameters.EditUDPIP1 = 255;
            parameters.EditUDPIP2 = 255;
            parameters.EditUDPIP3 = 255;
            parameters.EditUDPPort = 6003;
            parameters.ComboBoxUDPFrequency = 50;

            parameters.fCurrAngle = 0.0f;
        }

        /// <summary>
        /// Searches for device type 620 with a timeout argument of 2000, then opens a UDP
        /// connection on port 6003, reads one result into an 8192-byte buffer, copies its first
        /// four floats, frees the buffer and disconnects. The search block and the floats stay in
        /// locals, so no field of this object changes.
        /// </summary>
        public void testUDP()
        {

            IntPtr ptr = RF_Search(620, 2000);
            try
            {
                // Any exception thrown while reading the search result is caught and ignored, so
                // the UDP part below still runs.
                UDP_DEVINFOBLOCK_PC ff = (UDP_DEVINFOBLOCK_PC)Marshal.PtrToStructure(ptr, typeof(UDP_DEVINFOBLOCK_PC));

            }
            catch (Exception e)
            {


            }
            uint hMain = RF620_UDP_Connect(6003);
            IntPtr ptrRes = System.Runtime.InteropServices.Marshal.AllocHGlobal(8192);
            float[] fo = new float[2048];
            RF620_UDP_GetResult(hMain, ptrRes);

            Marshal.Copy(ptrRes, fo, 0, 4);
            Marshal.FreeHGlobal(ptrRes);
            RF620_UDP_Disconnect(hMain);



        }

        /// <summary>
        /// socket takes the native result even when it is 0, but connected is only set, never
        /// cleared here, so after a failed connect it keeps its earlier value.
        /// </summary>
        public void Connect()
        {

            socket = RF620_Connect(ref devInfoBlock);
         
            if (socket != 0)
            {
                connected = true;
            }

        }

        /// <summary>
        /// The UDP port comes from the sensor's own parameters, so they are read first: over the
        /// open connection if there is one, otherwise through a temporary connection that is closed
        /// again. ReadParameters' result is not checked; if it fails, parameters keep their old
        /// values and the port falls back to whatever EditUDPPort already held.
        /// </summary>
        public void ConnectUDP()
        {

            if (connected && (socket != 0))
                ReadParameters();
            else
            {
                socket = RF620_Connect(ref devInfoBlock);
                ReadParameters();
                // Disconnect also clears connected; it is set again below only if the UDP
                // connection succeeds.
                Disconnect();
                socket = 0;
            }
            
            // The cast keeps the low 16 bits, which covers every value ReadParameters can produce.
            socket_UDP = RF620_UDP_Connect((ushort)parameters.EditUDPPort);

            if (socket_UDP != 0)
            {
                connected = true;
            }

        }

        /// <summary>
        /// connected is cleared before the native call and socket is zeroed whatever the call
        /// returns. connected is shared with the UDP connection, so this clears it even while
        /// socket_UDP is still open.
        /// </summary>
        public Boolean Disconnect()
        {
            connected = false;
            bool retVal = RF620_Disconnect(socket);
            socket = 0;
            
            return retVal;
        }

        /// <summary>
        /// Same pattern as Disconnect for the UDP handle, and it also clears the shared connected
        /// flag.
        /// </summary>
        public Boolean DisconnectUDP()
        {
            connected = false;
            bool retVal = RF620_UDP_Disconnect(socket_UDP);
            socket_UDP = 0;
            
            return retVal;
        }

        /// <summary>
        /// Managed image of the 512-byte parameter block, shared by ReadParameters, getParamArr,
        /// WriteParameters and setEmulatorParametersNew. Bytes no method maps (3, 4, 9, 13 and 33
        /// onward) and bit 7 of byte 12 keep whatever was last read, so a write after a read sends
        /// them back unchanged.
        /// </summary>
        byte[] paramArr = new byte[512];
        public Boolean ReadParameters()
        {
            // выделяем память под параметры
            IntPtr ptrPar = Marshal.AllocHGlobal(512);
            // считываем параметры; при неудаче прежние параметры остаются
            if (!RF620_ReadParams(socket , ptrPar))
            {
                Marshal.FreeHGlobal(ptrPar);
                return false;
            }
            // копируем параметры из неуправляемой памяти в управляемую
            Marshal.Copy(ptrPar , paramArr , 0 , 512);
            // освобождаем неуправляемую память
            Marshal.FreeHGlobal(ptrPar);

            // записываем считанные из датчика параметры в структуру
            parameters.level = paramArr[0];

            // Byte 2 is the high byte and byte 1 the low byte: bytes 1 = 0x7F and 2 = 0x00 give
            // 127. The 0xFFFF mask keeps the result to 16 bits.
            parameters.integration = paramArr[2];
            parameters.integration = parameters.integration << 8;
            parameters.integration = parameters.integration | paramArr[1];
            parameters.integration = parameters.integration & 0x0ffff;

            parameters.leftBorder = paramArr[5];
            parameters.widthWindow = paramArr[6];
            parameters.upBorder = paramArr[7];
            parameters.heightWindow = paramArr[8];

            // The cast makes the value signed: bytes 10 = 0x00 and 11 = 0x80 give -32768.
            parameters.angle = (short)((paramArr[11] << 8) | paramArr[10]);

            // Byte 12 packs the sync flags: bit 0 result enable, bit 1 result falling edge, bit 2
            // measure enable, bit 3 measure falling, bit 4 analog enable, bit 5 analog falling,
            // bit 6 analog level. For example, 0x15 enables all three groups, all on rising edges,
            // with level off.
            if ((paramArr[12] & 0x01) == 0x01)
                parameters.ResultSyncEnable = true;
            else
                parameters.ResultSyncEnable = false;

            // Rising is set first and overwritten only when the falling bit is present, so the two
            // flags never end up equal after a read.
            parameters.ResultSyncRising = true;
            parameters.ResultSyncFalling = false;
            if ((paramArr[12] & 0x02) == 0x02)
            {
                parameters.ResultSyncRising = false;
                parameters.ResultSyncFalling = true;
            }

            if ((paramArr[12] & 0x04) == 0x04)
                parameters.MeasureSyncEnable = true;
            else
                parameters.MeasureSyncEnable = false;

            parameters.MeasureSyncRising = true;
            parameters.MeasureSyncFalling = false;
            if ((paramArr[12] & 0x08) == 0x08)
            {
                parameters.MeasureSyncRising = false;
                parameters.MeasureSyncFalling = true;
            }

            if ((paramArr[12] & 0x10) == 0x10)
                parameters.AnalogSyncEnable = true;
            else
                parameters.AnalogSyncEnable = false;

            parameters.AnalogSyncRising = true;
            parameters.AnalogSyncFalling = false;
            if ((paramArr[12] & 0x20) == 0x20)
            {
                parameters.AnalogSyncRising = false;
                parameters.AnalogSyncFalling = true;
            }
            if ((paramArr[12] & 0x40) == 0x40)
                parameters.AnalogSyncLevel = true;
            else
                parameters.AnalogSyncLevel = false;

            parameters.divider = paramArr[14];
            parameters.delay = paramArr[15];

            parameters.ComboBoxAnalogOutPoints = paramArr[16];
            parameters.ComboBoxAnalogOutTime = paramArr[17];

            // The octet order is reversed from the block: byte 21 is the first octet shown, byte
            // 18 the last.
            parameters.EditInterfaceIP0 = paramArr[21];
            parameters.EditInterfaceIP1 = paramArr[20];
            parameters.EditInterfaceIP2 = paramArr[19];
            parameters.EditInterfaceIP3 = paramArr[18];
            parameters.EditInterfaceMask0 = paramArr[25];
            parameters.EditInterfaceMask1 = paramArr[24];
            parameters.EditInterfaceMask2 = paramArr[23];
            parameters.EditInterfaceMask3 = paramArr[22];

            parameters.EditUDPIP0 = paramArr[29];
            parameters.EditUDPIP1 = paramArr[28];
            parameters.EditUDPIP2 = paramArr[27];
            parameters.EditUDPIP3 = paramArr[26];
            // Little-endian port; << binds tighter than |, so byte 31 is the high byte.
            parameters.EditUDPPort = paramArr[31] << 8 | paramArr[30];
            parameters.ComboBoxUDPFrequency = paramArr[32];

            // A scale where 32767 maps to 60.0 and -32767 to -60.0; 16384 gives about 30.0.
            parameters.fCurrAngle = parameters.angle * 60.0f / 32767.0f;

           
            return true;

        }

        /// <summary>
        /// Packs parameters into paramArr and returns that same array, not a copy, so changes a
        /// caller makes to it go out with the next WriteParameters. Byte 12 is changed bit by bit,
        /// OR to set and AND with the complement to clear, so bit 7 keeps its previous value. The
        /// Rising flags are not written, so only the Falling flag chooses the edge.
        /// </summary>
        public byte[] getParamArr()
        {
            paramArr[0] = parameters.level;
            paramArr[1] = (byte)(parameters.integration & 0xff);
            paramArr[2] = (byte)((parameters.integration >> 8) & 0xff);
            paramArr[5] = parameters.leftBorder;
            paramArr[6] = parameters.widthWindow;
            paramArr[7] = parameters.upBorder;
            paramArr[8] = parameters.heightWindow;
            // Shifting a short sign-extends and the mask keeps one byte, so -1 packs as 0xFF,
            // 0xFF.
            paramArr[10] = (byte)(parameters.angle & 0xff);
            paramArr[11] = (byte)((parameters.angle >> 8) & 0xff);
            if (parameters.ResultSyncEnable)
            {
                paramArr[12] |= 0x01;
            }
            else
            {
                // 0xfe is the complement of 0x01, clearing bit 0 only; each else branch below uses
                // the complement of its own bit the same way.
                paramArr[12] &= 0xfe;
            }
            if (parameters.ResultSyncFalling)
            {
                paramArr[12] |= 0x02;
            }
            else
            {
                paramArr[12] &= 0xfd;
            }
            if (parameters.MeasureSyncEnable)
            {
                paramArr[12] |= 0x04;
            }
            else
            {
                paramArr[12] &= 0xfb;
            }
            if (parameters.MeasureSyncFalling)
            {
                paramArr[12] |= 0x08;
            }
            else
            {
                paramArr[12] &= 0xf7;
            }
            if (parameters.AnalogSyncEnable)
            {
                paramArr[12] |= 0x10;
            }
            else
            {
                paramArr[12] &= 0xef;
            }
            if (parameters.AnalogSyncFalling)
            {
                paramArr[12] |= 0x20;
            }
            else
            {
                paramArr[12] &= 0xdf;
            }
            if (parameters.AnalogSyncLevel)
            {
                paramArr[12] |= 0x40;
            }
            else
            {
                paramArr[12] &= 0xbf;
            }
            paramArr[14] = parameters.divider;
            paramArr[15] = parameters.delay;
            paramArr[16] = parameters.ComboBoxAnalogOutPoints;
            paramArr[17] = parameters.ComboBoxAnalogOutTime;
            paramArr[21] = parameters.EditInterfaceIP0;
            paramArr[20] = parameters.EditInterfaceIP1;
            paramArr[19] = parameters.EditInterfaceIP2;
            paramArr[18] = parameters.EditInterfaceIP3;
            paramArr[25] = parameters.EditInterfaceMask0;
            paramArr[24] = parameters.EditInterfaceMask1;
            paramArr[23] = parameters.EditInterfaceMask2;
            paramArr[22] = parameters.EditInterfaceMask3;
            paramArr[29] = parameters.EditUDPIP0;
            paramArr[28] = parameters.EditUDPIP1;
            paramArr[27] = parameters.EditUDPIP2;
            paramArr[26] = parameters.EditUDPIP3;
            // Written little-endian, the reverse of the unpacking in ReadParameters.
            paramArr[30] = (byte)(parameters.EditUDPPort & 0xff);
            paramArr[31] = (byte)((parameters.EditUDPPort >> 8) & 0xff);

            paramArr[32] = parameters.ComboBoxUDPFrequency;

            return paramArr;
        }

        /// <summary>
        /// Decodes a caller-supplied block the same way ReadParameters decodes a device block,
        /// without any native call. The array itself becomes paramArr, so later packing writes into
        /// the caller's array. Decoding needs at least 33 bytes, and WriteParameters copies 512
        /// bytes from it, so a shorter array makes that copy throw.
        /// </summary>
        public void setEmulatorParametersNew(byte[] arr)
        {
            paramArr = arr;
            parameters.level = paramArr[0];

            parameters.integration = paramArr[2];
            parameters.integration = parameters.integration << 8;
            parameters.integration = parameters.integration | paramArr[1];
            parameters.integration = parameters.integration & 0x0ffff;

            parameters.leftBorder = paramArr[5];
            parameters.widthWindow = paramArr[6];
            parameters.upBorder = paramArr[7];
            parameters.heightWindow = paramArr[8];

            parameters.angle = (short)((paramArr[11] << 8) | paramArr[10]);

            if ((paramArr[12] & 0x01) == 0x01)
                parameters.ResultSyncEnable = true;
            else
                parameters.ResultSyncEnable = false;

            parameters.ResultSyncRising = true;
            parameters.ResultSyncFalling = false;
            if ((paramArr[12] & 0x02) == 0x02)
            {
                parameters.ResultSyncRising = false;
                parameters.ResultSyncFalling = true;
            }

            if ((paramArr[12] & 0x04) == 0x04)
                parameters.MeasureSyncEnable = true;
            else
                parameters.MeasureSyncEnable = false;

            parameters.MeasureSyncRising = true;
            parameters.MeasureSyncFalling = false;
            if ((paramArr[12] & 0x08) == 0x08)
            {
                parameters.MeasureSyncRising = false;
                parameters.MeasureSyncFalling = true;
            }

            if ((paramArr[12] & 0x10) == 0x10)
                parameters.AnalogSyncEnable = true;
            else
                parameters.AnalogSyncEnable = false;

            parameters.AnalogSyncRising = true;
            parameters.AnalogSyncFalling = false;
            if ((paramArr[12] & 0x20) == 0x20)
            {
                parameters.AnalogSyncRising = false;
                parameters.AnalogSyncFalling = true;
            }

            if ((paramArr[12] & 0x40) == 0x40)
                parameters.AnalogSyncLevel = true;
            else
                parameters.AnalogSyncLevel = false;

            parameters.divider = paramArr[14];
            parameters.delay = paramArr[15];

            parameters.ComboBoxAnalogOutPoints = paramArr[16];
            parameters.ComboBoxAnalogOutTime = paramArr[17];

            parameters.EditInterfaceIP0 = paramArr[21];
            parameters.EditInterfaceIP1 = paramArr[20];
            parameters.EditInterfaceIP2 = paramArr[19];
            parameters.EditInterfaceIP3 = paramArr[18];
            parameters.EditInterfaceMask0 = paramArr[25];
            parameters.EditInterfaceMask1 = paramArr[24];
            parameters.EditInterfaceMask2 = paramArr[23];
            parameters.EditInterfaceMask3 = paramArr[22];


            parameters.EditUDPIP0 = paramArr[29];
            parameters.EditUDPIP1 = paramArr[28];
            parameters.EditUDPIP2 = paramArr[27];
            parameters.EditUDPIP3 = paramArr[26];
            parameters.EditUDPPort = paramArr[31] << 8 | paramArr[30];
            parameters.ComboBoxUDPFrequency = paramArr[32];

            parameters.fCurrAngle = parameters.angle * 60.0f / 32767.0f;

            
        }

        /// <summary>
        /// Packs the same way getParamArr does, then copies all 512 bytes to unmanaged memory and
        /// sends them over socket, returning the native result. The buffer is freed after the call
        /// whether it succeeded or not.
        /// </summary>
        public Boolean WriteParameters()
        {
            paramArr[0] = parameters.level;
            paramArr[1] = (byte)(parameters.integration & 0xff);
            paramArr[2] = (byte)((parameters.integration >> 8) & 0xff);
            paramArr[5] = parameters.leftBorder;
            paramArr[6] = parameters.widthWindow;
            paramArr[7] = parameters.upBorder;
            paramArr[8] = parameters.heightWindow;
            paramArr[10] = (byte)(parameters.angle & 0xff);
            paramArr[11] = (byte)((parameters.angle >> 8) & 0xff);
            if (parameters.ResultSyncEnable) 
            {
                paramArr[12] |= 0x01;
            }
            else
            {
                paramArr[12] &= 0xfe;
            }
            if (parameters.ResultSyncFalling)
            {
                paramArr[12] |= 0x02;
            }
            else
            {
                paramArr[12] &= 0xfd;
            }
            if (parameters.MeasureSyncEnable)
            {
                paramArr[12] |= 0x04;
            }
            else
            {
                paramArr[12] &= 0xfb;
            }
            if (parameters.MeasureSyncFalling) 
            {
                paramArr[12] |= 0x08;
            }
            else
            {
                paramArr[12] &= 0xf7;
            }
            if (parameters.AnalogSyncEnable)
            {
                paramArr[12] |= 0x10;
            }
            else
            {
                paramArr[12] &= 0xef;
            }
            if (parameters.AnalogSyncFalling) 
            {
                paramArr[12] |= 0x20;
            }
            else
            {
                paramArr[12] &= 0xdf;
            }
            if (parameters.AnalogSyncLevel)
            {
                paramArr[12] |= 0x40;
            }
            else
            {
                paramArr[12] &= 0xbf;
            }
            paramArr[14] = parameters.divider;
            paramArr[15] = parameters.delay;
            paramArr[16] = parameters.ComboBoxAnalogOutPoints;
            paramArr[17] = parameters.ComboBoxAnalogOutTime;
            paramArr[21] = parameters.EditInterfaceIP0;
            paramArr[20] = parameters.EditInterfaceIP1;
            paramArr[19] = parameters.EditInterfaceIP2;
            paramArr[18] = parameters.EditInterfaceIP3;
            paramArr[25] = parameters.EditInterfaceMask0;
            paramArr[24] = parameters.EditInterfaceMask1;
            paramArr[23] = parameters.EditInterfaceMask2;
            paramArr[22] = parameters.EditInterfaceMask3;
            paramArr[29] = parameters.EditUDPIP0;
            paramArr[28] = parameters.EditUDPIP1;
            paramArr[27] = parameters.EditUDPIP2;
            paramArr[26] = parameters.EditUDPIP3;
            paramArr[30] = (byte)(parameters.EditUDPPort & 0xff);
            paramArr[31] = (byte)((parameters.EditUDPPort >> 8) & 0xff);
            paramArr[32] = parameters.ComboBoxUDPFrequency;

            // выделяем память под параметры
            IntPtr ptrPar = Marshal.AllocHGlobal(512);
            // копируем параметры из управляемой памяти в неуправляемую
            Marshal.Copy(paramArr , 0 , ptrPar , 512);
            // пишем в сектор памяти, на который указывает sock
            bool ret = RF620_WriteParams(socket , ptrPar);
            // освобождаем память
            Marshal.FreeHGlobal(ptrPar);
             
            return ret;
        }

        /// <summary>
        /// FlushParameters and SetDefaultParameters call the same native function and differ only
        /// in the flag passed: false here, true there.
        /// </summary>
        public Boolean FlushParameters()
        {
            return RF620_FlushParams(socket , false);
        }

        public Boolean SetDefaultParameters()
        {
            return RF620_FlushParams(socket , true);
        }

        /// <summary>
        /// macAddr and deviceType are public fields this class never assigns, so they show whatever
        /// a caller stored; a null one adds empty text to the string.
        /// </summary>
        public String getDescription()
        {
            String res = "Serial: " + serialNumber + "\n" +
                "Firmware: "+ firmware + "\n"+
                "Mac addr.: " + macAddr + "\n"+
                "Type: " + deviceType;
            return res;
        }

        /// <summary>
        /// The native call writes the result through a pointer to the local short, which is then
        /// copied into parameters.angle. The return value is not checked, and fCurrAngle is not
        /// recomputed here, so it keeps the value from the last decode.
        /// </summary>
        public unsafe void calculateAngle()
        {
            short angl;
            IntPtr ptr = new IntPtr(&angl);
            RF620_CalcAngle(socket, ptr);
            parameters.angle = angl;
        }

        /// <summary>
        /// Returns the raw 4100-byte result, or null after freeing the buffer when the native call
        /// fails.
        /// </summary>
        public byte[] GetProfileA()

        {
            byte[] profile = new byte[4100];
           
            IntPtr fl = Marshal.AllocHGlobal(4100);
            bool ret = RF620_GetResult(socket, fl);
            if (!ret) { Marshal.FreeHGlobal(fl); return null; }
            Marshal.Copy(fl, profile, 0, 4100);
            Marshal.FreeHGlobal(fl);

            return profile;
        }
        
        /// <summary>
        /// Reads one 4100-byte result and views it as 2050 little-endian shorts; 1024 points follow
        /// the first two shorts, each stored as a pair of shorts. It relies on GetDeviceInformation
        /// having set the scaling fields; with discreeteValue still 0 the float division gives
        /// infinities or NaN instead of throwing.
        /// </summary>
        public Core.Profiles.Profile GetProfile()
        {
            Core.Profiles.Profile temp = new Core.Profiles.Profile();
            short[] profile = new short[2050];

            IntPtr fl = Marshal.AllocHGlobal(4100);
            bool ret = RF620_GetResult(socket, fl);
            // The copy and the free run before the result check, so the unmanaged buffer is
            // released on both paths.
            Marshal.Copy(fl, profile, 0, 2050);
            Marshal.FreeHGlobal(fl);
            
            

            if (!ret)  return null;



            for (int i = 0; i < 1024; i++)
            {
                float x = 0.0f;
                float y = 0.0f;
                // In each pair the odd short is the raw x count and the even short the raw z
                // count: point i uses shorts 2i+3 and 2i+2, so point 1023 ends at short 2049.
                int pp0 = profile[2*i+3];
                int pp1 = profile[2*i+2];

                // A raw value of plus or minus errValue marks a missing point, and both
                // coordinates become negative infinity. While errValue is still 0, every zero
                // reading counts as missing.
                if ((pp0 == errValue) || (pp1 == errValue) || (pp0 == -errValue) || (pp1 == -errValue))
                {
                    x = Single.NegativeInfinity;
                    y = Single.NegativeInfinity;
                }
                else
                {
                    // Counts are scaled by range over discreeteValue, and z is flipped from the
                    // top of the range. With emulator values (xRangeE 700, zRange 500,
                    // discreeteValue 16348), pp0 = 8174 gives x = 350, pp1 = 8174 gives y = 250,
                    // and pp1 = 0 gives y = 500.
                    x = ((float)xRangeE * (float)pp0) / discreeteValue;
                    y = zRange - ((float)zRange * (float)pp1) / discreeteValue;
                }
               
                temp.points.Add(new Core.Structure.Point2D(x, y, 0));
                

            }

            return temp;
        }

        /// <summary>
        /// Same as GetProfileA but reads from the UDP handle socket_UDP.
        /// </summary>
        public byte[] GetProfileUDPA()
        {

            byte[] profile = new byte[4100];
            
            IntPtr fl = Marshal.AllocHGlobal(4100);
            bool ret = RF620_UDP_GetResult(socket_UDP, fl);
            if (!ret) { Marshal.FreeHGlobal(fl); return null; }
            Marshal.Copy(fl, profile, 0, 4100);
            Marshal.FreeHGlobal(fl);

            return profile;
        }

        /// <summary>
        /// Same buffer layout, error marking and scaling as GetProfile, but the result is read from
        /// socket_UDP.
        /// </summary>
        public Core.Profiles.Profile GetProfileUDP(String str)
        {
            Core.Profiles.Profile temp = new Core.Profiles.Profile();
            short[] profile = new short[2050];


            IntPtr fl = Marshal.AllocHGlobal(4100);
            bool ret = RF620_UDP_GetResult(socket_UDP, fl);
            Marshal.Copy(fl, profile, 0, 2050);
            Marshal.FreeHGlobal(fl);

            if (!ret) return null;

            for (int i = 0; i < 1024; i++)
            {
                float x = 0.0f;
                float y = 0.0f;
                int pp0 = profile[2 * i + 3];
                int pp1 = profile[2 * i + 2];

                if ((pp0 == errValue) || (pp1 == errValue) || (pp0 == -errValue) || (pp1 == -errValue))
                {
                    x = Single.NegativeInfinity;
                    y = Single.NegativeInfinity;
                }
                else
                {
                    x = ((float)xRangeE * (float)pp0) / discreeteValue;
                    y = zRange - ((float)zRange * (float)pp1) / discreeteValue;
                }

                temp.points.Add(new Core.Structure.Point2D(x, y, 0));

            }
            return temp;
        }

        /// <summary>
        /// Handle from RF620_Connect, where 0 means none; the parameter, angle, profile and image
        /// calls pass it as is.
        /// </summary>
        public uint socket;
        /// <summary>
        /// Handle from RF620_UDP_Connect, used only by the UDP profile calls and DisconnectUDP.
        /// </summary>
        public uint socket_UDP;
        public String ipAddr;
        public String macAddr;
        public String deviceType;
        /// <summary>
        /// protocol through laserBeamModulation are decoded by GetDeviceInformation from byte 0 of
        /// the info block.
        /// </summary>
        public byte protocol;
        public byte syncronization;
        public byte measureSync;
        public byte analogOut;
        public byte laserBeamModulation;
        public int serialNumber;
        public int measuringRange;
        /// <summary>
        /// zRange, xRangeE, discreeteValue and errValue drive the profile conversion; xRange and
        /// measuringRange are only stored.
        /// </summary>
        public int zRange;
        public int xRange;
        public int xRangeE;
        public int discreeteValue;
        public int errValue;
        public int firmware;
        /// <summary>
        /// One flag for both connection kinds: Connect and ConnectUDP set it, and either disconnect
        /// method clears it.
        /// </summary>
        public bool connected;
        public int laserIntegration;
        public int laserPosition;


        /// <summary>
        /// Fetches a 640x512 frame into a buffer of 640*512*2 bytes but uses only the first 640*512
        /// bytes, one byte per pixel.
        /// </summary>
        public Bitmap GetImage()
        {
            Bitmap image = new Bitmap(640, 512);

            byte[] profile = new byte[640 * 512 * 2];

            IntPtr fl = Marshal.AllocHGlobal(640 * 512 * 2);
            bool ret = RF620_GetImage(socket, fl);
            Marshal.Copy(fl, profile, 0, 640 * 512 * 2);
            Marshal.FreeHGlobal(fl);


            // The copy runs before this check, so the unmanaged buffer is freed even when the call
            // fails; the unused image is released too.
            if (!ret)
            {
                image.Dispose();
                return null;
            }



            // Pixel (i, j) takes byte j*640+i, so the data is row-major with 640 bytes per row;
            // each byte becomes the red channel, with green and blue left at 0.
            for (int i = 0; i < 640; i++)
            {
                for (int j = 0; j < 512; j++)
                {
                    image.SetPixel(i, j, Color.FromArgb(((int)profile[j*640+i]),0,0));
                }
            }

        return image;

        }

        

        /// <summary>
        /// A value-type field, so code such as parameters.level = 27 changes this object's copy in
        /// place. Reading parameters from outside the class gives a copy.
        /// </summary>
        public RF620_Parameters parameters;

    }
}
