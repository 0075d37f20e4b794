using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Scanner
{
    /// <summary>
    /// Сканеры RF620 в сети. Каждое чтение sensors заново ищет сканеры; найденный раньше
    /// сканер (тот же серийный номер и адрес) остаётся прежним объектом со своим состоянием.
    /// </summary>
    public class RF620Collection
    {
        [DllImport("rf620LanLib.dll", CharSet = CharSet.Auto, CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr RF_Search(System.UInt16 type, System.UInt16 timeout);

        private static readonly RF620Collection instance = new RF620Collection();
        private List<RF620> found = new List<RF620>();

        private RF620Collection() { }

        public static RF620Collection Instance
        {
            get
            {
                return instance;
            }
        }

        public List<RF620> sensors
        {
            get
            {
                search();
                return found;
            }
        }

        /// <summary>
        /// Поиск: библиотека возвращает блоки сведений подряд, последний блок пустой.
        /// </summary>
        private unsafe void search()
        {
            List<RF620> list = new List<RF620>();
            IntPtr ptr = RF_Search(620, 300);
            int size = Marshal.SizeOf(typeof(UDP_DEVINFOBLOCK_PC));
            for (int i = 0; ; i++)
            {
                UDP_DEVINFOBLOCK_PC dib = (UDP_DEVINFOBLOCK_PC)Marshal.PtrToStructure(new IntPtr(ptr.ToInt64() + i * size), typeof(UDP_DEVINFOBLOCK_PC));
                if (dib.sInfoSize == 0)
                    break;
                RF620 rf = new RF620();
                rf.devInfoBlock = dib;
                rf.GetDeviceInformation(dib.ucInfo);
                rf.ipAddr = dib.ucIP[0] + "." + dib.ucIP[1] + "." + dib.ucIP[2] + "." + dib.ucIP[3];
                rf.macAddr = String.Format("{0:X2}:{1:X2}:{2:X2}:{3:X2}:{4:X2}:{5:X2}",
                    dib.ucMAC[0], dib.ucMAC[1], dib.ucMAC[2], dib.ucMAC[3], dib.ucMAC[4], dib.ucMAC[5]);
                rf.deviceType = "RF" + dib.usDeviceType;
                RF620 known = getSensor(rf.serialNumber, rf.ipAddr);
                list.Add(known != null ? known : rf);
            }
            found = list;
        }

        /// <summary>
        /// Сканер из последнего поиска по серийному номеру и адресу; null, если такого нет.
        /// </summary>
        public RF620 getSensor(int serial, string ip)
        {
            foreach (RF620 rf in found)
            {
                if (rf.serialNumber == serial && rf.ipAddr == ip)
                    return rf;
            }
            return null;
        }
    }
}
