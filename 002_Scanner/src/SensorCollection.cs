/*
 * Keeps a single shared list of sensors and runs two kinds of background work on it, reporting
 * results only through its events. discover stores the scan ranges in static fields and starts
 * discoverTH on a new thread, which tries addresses, serial ports and baud rates until a sensor
 * connects or the static flags runDiscover and inthr are cleared by discoverStop.
 * startEthernetMeasureThread sets isEthernetMeasureThread and starts scanEthernetMeasureThread,
 * which opens the Ethernet port, reads stream packets of 168 three-byte values, and raises value
 * and rate events until the flag is cleared. While isWriteThread is set, that loop also writes
 * every value to a profile file. The parameter, flush, restore and measure methods act on
 * currentSensor and return at once while it is null.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Runtime.InteropServices;
using System.Threading;
using Core;
using Core.Profiles;

namespace Scanner
{
	public class SensorCollection
	{
		#region VARIABLES
        /// <summary>
        /// Lazily created by Instance; the private constructor means this is the only instance.
        /// </summary>
        private static volatile SensorCollection sensors;
		/// <summary>
		/// Set by discover and cleared by discoverStop or when a sensor connects; discoverTH checks
		/// it after each failed attempt to decide whether to keep scanning.
		/// </summary>
		public static bool runDiscover = false;

		private static byte comStart = 1;
        private static byte comEnd = 32;
        /// <summary>
        /// Inclusive range of device addresses that discoverTH tries; it drives the outer loop.
        /// </summary>
        private static byte ipStart = 1;
        private static byte ipEnd = 127;
        /// <summary>
        /// Inclusive range of indexes into the baud table in discoverTH; the defaults 0x00 to 0x0A
        /// cover all 11 entries, and an end index above 10 would index past the table.
        /// </summary>
        private static byte bRateStart = 0x00;
        private static byte bRateEnd = 0x0A;
        private readonly int[] brates = new int[]
        {
            2400,
            4800,
            9600,
            14400,
            19200,
            38400,
            57600,
            115200,
            230400,
            460800,
            921600
        };
        /// <summary>
        /// Filled by discoverTH and addSensor, cleared at the start of every scan and by
        /// setDefault; getSensor and setCurrent(string) search it by measure range.
        /// </summary>
        public List<Sensor> sensorsList = new List<Sensor>();
        /// <summary>
        /// Used only by Instance to serialize first creation.
        /// </summary>
        private static readonly Object sync = new Object();
        /// <summary>
        /// True while discoverTH runs; a second discoverTH returns at once while it is set, and
        /// discoverStop clears it so the scan loops exit.
        /// </summary>
        public static bool inthr = false;
        private static bool if485 = false;
		/// <summary>
		/// Target of readCurrentParameters, writeCurrentParameters, flushCurrent, restoreCurrent
		/// and measureCurrent; set by setCurrent and addSensor, cleared by setDefault.
		/// </summary>
		public Sensor currentSensor;
        public Thread discoverThread;
        public EventArgs e;


        #region ETHERNET
		/// <summary>
		/// Loop condition of scanEthernetMeasureThread; set by startEthernetMeasureThread and
		/// cleared by scanEthernetMeasureStop, by the loop after more than 50 exceptions, or when
		/// the port cannot be opened.
		/// </summary>
		public bool isEthernetMeasureThread = false;
		/// <summary>
		/// Static, set through setMeasThr; the measure loop reads it once before the loop to
		/// prepare the profile file, and again for every value and packet.
		/// </summary>
		public static bool isWriteThread = false;
		[System.Xml.Serialization.XmlIgnore]
		public Thread MeasureThread;
		[System.Xml.Serialization.XmlIgnore]
		public int sensorID = 0;
        [System.Xml.Serialization.XmlIgnore]
        private IntPtr lp60xEth;
        /// <summary>
        /// Copied from each accepted packet, together with measurementRange, so callers can read
        /// the last values the sensor reported.
        /// </summary>
        public ushort baseDistance;
        public ushort measurementRange;
        /// <summary>
        /// File name used for profile saves in the measure loop and copied into each sensor that
        /// discoverTH creates or getSensor returns.
        /// </summary>
        public String tmpfileName = "temporary.profile";
        [System.Xml.Serialization.XmlIgnore]
        private Profile profile = null;
        #endregion
        #endregion

		#region EVENT HANDLER FOR SENSOR SELECTION
		/// <summary>
		/// Raised by both setCurrent overloads and by addSensor with the sensor that became
		/// current.
		/// </summary>
		public delegate void SensorNew(Sensor s, EventArgs e);
		public event SensorNew sensorNew;
		#endregion
		#region EVENT HANDLER FOR DISCOVER READY
		/// <summary>
		/// Raised at the end of discoverTH only when at least one sensor was found.
		/// </summary>
		public delegate void DiscoverReady(EventArgs e);
		public event DiscoverReady discoverReady;
		#endregion
		#region EVENT HANDLER FOR DISCOVER INFO
		/// <summary>
		/// Carries text progress, one line per scan attempt in the form "port : baud address", plus
		/// a final found-count line.
		/// </summary>
		public delegate void DiscoverInfo(string s, EventArgs e);
		public event DiscoverInfo discoverInfo;
		#endregion
		#region EVENT HANDLER FOR DISCOVER INFO
		/// <summary>
		/// Raised once at the end of every discoverTH run that gets past its reentry check, whether
		/// or not anything was found.
		/// </summary>
		public delegate void DiscoverInfoSS(EventArgs e);
		public event DiscoverInfoSS discoverInfoSS;
		#endregion
		#region EVENT HANDLER FOR DISCOVER STATUS
		/// <summary>
		/// Carries scan progress as a fraction: 0 at start, the attempt count over the total during
		/// the scan, and 1.0 at the end even when the scan stopped early.
		/// </summary>
		public delegate void DiscoverStatus(double d, EventArgs e);
		public event DiscoverStatus discoverStatus;
		#endregion
		#region EVENT HANDLER FOR DEFAULT
		/// <summary>
		/// Raised by setDefault after the list and current sensor are cleared.
		/// </summary>
		public delegate void SensorDef(EventArgs e);
		public event SensorDef sensorDef;
		#endregion
		#region EVENT HANDLER FOR SENSOR UPDATED
		/// <summary>
		/// Raised after readCurrentParameters has read the current sensor's parameters.
		/// </summary>
		public delegate void SensorUpdate(Sensor s, EventArgs e);
		public event SensorUpdate sensorUpdate;
		#endregion
		#region EVENT HANDLER FOR SENSOR MEASURED
		/// <summary>
		/// Raised by measureCurrent with the signed reading.
		/// </summary>
		public delegate void SensorMeasure(double s, EventArgs e);
		public event SensorMeasure sensorMeasure;
        /// <summary>
        /// Linear search comparing each sensor's measure range, as text, with num, for example
        /// "250" against a range of 250. The first match wins, so sensors sharing a range cannot be
        /// told apart here. The match also receives this collection's tmpfileName; null when
        /// nothing matches.
        /// </summary>
        public Sensor getSensor(String num)
        {
            foreach (Sensor s in sensorsList)
            {
                if (s.ha.wDeviceMeasureRange.ToString() == num)
                {
                    s.tmpfileName = tmpfileName;
                    return s;
                }
            }
            return null;
        }
		#endregion
        #region EVENT HANDLER FOR SENSOR MEASURE THREAD TIME
		/// <summary>
		/// Carries values per millisecond: the loop counts 168 values per packet and divides by the
		/// elapsed 100 ns ticks times 10000.
		/// </summary>
		public delegate void SensorMeasureThreadTime(float s, EventArgs e);
		public event SensorMeasureThreadTime sensorMeasureThreadTime;
		#endregion
        #region EVENT HANDLER FOR SENSOR MEASURE THREAD TIME R
		/// <summary>
		/// Carries valid values per millisecond. Each packet adds the valid count of the packet
		/// before it, because that count is recomputed later in the same iteration.
		/// </summary>
		public delegate void SensorMeasureThreadTimeR(float s, EventArgs e);
		public event SensorMeasureThreadTimeR sensorMeasureThreadTimeR;
		#endregion
        #region EVENT HANDLER FOR SENSOR MEASURE THREAD SN
		/// <summary>
		/// On the first accepted packet of a run, handlers get the serial and range when sensorID
		/// was 0, and then a call with 0 and the range.
		/// </summary>
		public delegate void SensorMeasureThreadSN(int s, ushort range, EventArgs e);
		public event SensorMeasureThreadSN sensorMeasureThreadSN;
		#endregion
        #region EVENT HANDLER FOR SENSOR MEASURE THREAD STOP
		/// <summary>
		/// Raised when the measure loop ends after a failed port close, when it ends while the flag
		/// was set again, or when the port could not be opened at all.
		/// </summary>
		public delegate void SensorMeasureThreadStop(EventArgs e);
		public event SensorMeasureThreadStop sensorMeasureThreadStop;
		#endregion
		#region EVENT HANDLER FOR SENSOR MEASURE THREAD
		/// <summary>
		/// Carries the first value of each accepted packet scaled to the sensor's measure range.
		/// </summary>
		public delegate void SensorMeasureThread(double s, EventArgs e);
		public event SensorMeasureThread sensorMeasureThread;
		#endregion

        #region ETHERNET FUNCTIONS
        [STAThread]
        public void scanEthernetMeasureThread()
        {
            // Up to three open attempts, with a 10 ms pause only between the first and second.
            bool bIsValid = Sensor.RF60x_Ethernet_OpenPort(ref lp60xEth);
            if (!bIsValid)
            {
                Thread.Sleep(10);
                bIsValid = Sensor.RF60x_Ethernet_OpenPort(ref lp60xEth);
            }
            if (!bIsValid)
            {
                bIsValid = Sensor.RF60x_Ethernet_OpenPort(ref lp60xEth);
            }
            if (bIsValid)
            {
                int iVal = 0;
                Sensor.RF60x_UDP_PACKET fvMeasureData = new Sensor.RF60x_UDP_PACKET();

                // Room for one packet: 168 values of 3 bytes each, 504 bytes.
                byte[] tmpArr = new byte[168 * 3];
                DateTime dt;

                long ticks1 = 0L, ticks2;

                dt = DateTime.Now;
                // FILETIME ticks are 100 ns, so the rate block below runs once more than
                // 10,000,000 ticks (one second) have passed.
                ticks1 = dt.ToFileTimeUtc();

                Profile tmpProfile = new Profile();
                
                // The capacity and the target file are prepared only when writing is on at start;
                // turning it on later adds points without this preparation.
                if (isWriteThread)
                {
                    tmpProfile.setCapacity(uint.MaxValue);
                    tmpProfile.PrepareSave(tmpfileName);
                    lock (tmpProfile)
                    {
                    }
                }
                uint allPacketsCount = 0;
                uint currentFPS = 0;
                uint validData = 0;

                uint allPackets = 0;
                bool isOnceOverHalf = false;
                bool isOnceOverOne = false;
                bool isOnceOverThree = false;
                bool isFirstLoop = true;
                while (isEthernetMeasureThread)
                {
                    try
                    {
                        // A failed read skips the packet without counting toward the exception
                        // limit and without a pause, then the loop condition is checked again.
                        bool bIsValid2 = Sensor.RF603_Ethernet_GetStreamMeasure(lp60xEth, ref fvMeasureData);
                        if (!bIsValid2)
                        {
                            continue;
                        }
                        if (sensorID == 0)
                        {
                            sensorID = fvMeasureData.wDeviceSerial;
                            if (sensorMeasureThreadSN != null)
                            {
                                sensorMeasureThreadSN(sensorID, fvMeasureData.wDeviceMeasureRange, new EventArgs());
                            }
                        }
                        // Packets from any other serial than the locked one are dropped, so
                        // several sensors on the network do not mix.
                        if (sensorID != 0 && sensorID != fvMeasureData.wDeviceSerial)
                        {
                            continue;
                        }
                        if (isFirstLoop)
                        {
                            if (sensorMeasureThreadSN != null)
                            {
                                sensorMeasureThreadSN(0, fvMeasureData.wDeviceMeasureRange, new EventArgs());
                            }
                            isFirstLoop = false;
                        }
                        currentFPS++;
                        if (currentFPS == 11)
                        {
                            currentFPS = 0;
                        }
                        DateTime dt2;

                        dt2 = DateTime.Now;
                        ticks2 = dt2.ToFileTimeUtc();

                        // Counts values, not packets: 168 per accepted packet.
                        allPackets += 168;
                        allPacketsCount += validData;

                        long diff;
                        if (ticks2 - ticks1 > 10000000L)
                        {
                            diff = ticks2 - ticks1;
                            // Example: 1000 packets in exactly one second give 168000 values over
                            // 10,000,000 ticks, so 168000 / 10,000,000 × 10000 = 168 values per
                            // ms.
                            float valueRate = (float)allPackets / (float)diff * 10000.0f;
                            float validRate = (float)allPacketsCount / (float)diff * 10000.0f;

                            if (sensorMeasureThreadTime != null)
                            {
                                sensorMeasureThreadTime(valueRate, new EventArgs());
                            }
                            if (sensorMeasureThreadTimeR != null)
                            {
                                sensorMeasureThreadTimeR(validRate, new EventArgs());
                            }

                            // The three flags record which thresholds the last rate passed (0.5, 1
                            // and 3 values per ms) and all drop together when the rate is 0.5 or
                            // lower.
                            if (valueRate <= 0.5f)
                            {
                                isOnceOverHalf = false;
                                isOnceOverOne = false;
                                isOnceOverThree = false;
                            }
                            else
                            {
                                if (valueRate > 0.5f)
                                {
                                    isOnceOverHalf = true;
                                }
                                if (valueRate > 1.0f)
                                {
                                    isOnceOverOne = true;
                                }
                                if (valueRate > 3.0f)
                                {
                                    isOnceOverThree = true;
                                }
                            }
                            // Counters and the time base restart after each report, so every rate
                            // covers only the last interval.
                            allPackets = 0;
                            allPacketsCount = 0;
                            ticks1 = ticks2;

                        }
                        baseDistance = fvMeasureData.wDeviceBaseDistance;
                        measurementRange = fvMeasureData.wDeviceMeasureRange;
                        IntPtr arrayPtr = new IntPtr();

                        // A 3-byte unmanaged buffer holds one value at a time for unmarshalling
                        // and is freed after the packet's 168 values.
                        arrayPtr = Marshal.AllocHGlobal(3);
                        
                        // Copies the packet's fixed byte buffer into tmpArr, since Marshal.Copy
                        // below needs a managed array.
                        for (int i = 0; i < 168 * 3; i++)
                        {
                            unsafe
                            {
                                tmpArr[i] = fvMeasureData.rf60xValArrayB[i];
                            }
                        }
                        // Recounted per packet; a value is valid only when both its measure and
                        // its status are above zero.
                        validData = 0;
                        for (int i = 0; i < 168; i++)
                        {
                            // Moves value i (bytes i×3 to i×3+2) into the buffer and reads it as
                            // the value struct defined in Sensor.
                            Marshal.Copy(tmpArr, i * 3, arrayPtr, 3);
                            Sensor.RF60x_UDP_VALUE tmpVal = (Sensor.RF60x_UDP_VALUE)Marshal.PtrToStructure(arrayPtr, typeof(Sensor.RF60x_UDP_VALUE));
                            if (tmpVal.wMeasure > 0 && tmpVal.bStatus > 0)
                            {
                                validData++;
                            }
                            // Every branch of this flag nesting raises the same event only for i
                            // == 0, so one value per packet is reported whatever the rate.
                            if (isOnceOverHalf)
                            {
                                if (isOnceOverOne)
                                {
                                    if (isOnceOverThree)
                                    {
                                        if (i == 0)
                                        {
                                            if (sensorMeasureThread != null)
                                            {
                                                // 16384 is the raw full scale: a raw value of 8192
                                                // with a range of 50 gives 8192 × 50 / 16384 = 25.0.
                                                sensorMeasureThread((double)tmpVal.wMeasure * fvMeasureData.wDeviceMeasureRange / 16384.0, new EventArgs());
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (i == 0)
                                        {
                                            if (sensorMeasureThread != null)
                                            {
                                                sensorMeasureThread((double)tmpVal.wMeasure * fvMeasureData.wDeviceMeasureRange / 16384.0, new EventArgs());
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    if (i == 0)
                                    {
                                        if (sensorMeasureThread != null)
                                        {
                                            sensorMeasureThread((double)tmpVal.wMeasure * fvMeasureData.wDeviceMeasureRange / 16384.0, new EventArgs());
                                        }
                                    }
                                }
                            }
                            else
                            {
                                if (i == 0)
                                {
                                    if (sensorMeasureThread != null)
                                    {
                                        sensorMeasureThread((double)tmpVal.wMeasure * fvMeasureData.wDeviceMeasureRange / 16384.0, new EventArgs());
                                    }
                                }
                            }

                            if (isWriteThread)
                            {
                                // The X coordinate is the point count before adding, so points are
                                // numbered 0, 1, 2… in arrival order across all packets of the
                                // run.
                                tmpProfile.AddPoint(new Core.Structure.Point2D(tmpProfile.points.Count, (float)tmpVal.wMeasure * fvMeasureData.wDeviceMeasureRange / 16384.0f, 0.0f));
                            }


                        }
                        Marshal.FreeHGlobal(arrayPtr);
                        if (isWriteThread)
                        {
                            // The profile is saved after every packet, so the file grows with each
                            // of them.
                            tmpProfile.SaveSpecial(tmpfileName);
                        }
                    }
                    catch (Exception)
                    {
                        // Counts exceptions over the whole run, not in a row; the 51st one ends
                        // the loop.
                        iVal++;
                        if (iVal > 50)
                        {
                            isEthernetMeasureThread = false;
                        }
                    }
                }
                // The handle is closed on exit even when scanEthernetMeasureStop closed it already
                // from another thread.
                bool bRes = Sensor.RF60x_Ethernet_ClosePort(lp60xEth);
                if (!bRes)
                {
                    isEthernetMeasureThread = false;
                    if (sensorMeasureThreadStop != null)
                    {
                        sensorMeasureThreadStop(new EventArgs());
                    }
                    Thread.Sleep(10);
                }
                else
                {
                    // The loop ends only once the flag is false, so this branch runs only if
                    // another thread set it true again meanwhile; after a normal stop with a
                    // successful close no stop event is raised.
                    if (isEthernetMeasureThread)
                    {

                        isEthernetMeasureThread = false;
                        if (sensorMeasureThreadStop != null)
                        {
                            sensorMeasureThreadStop(new EventArgs());
                        }
                        Thread.CurrentThread.Abort();
                        Thread.Sleep(10);
                    }
                }
            }
            else
            {
                // All three open attempts failed: the stop event goes out and the thread ends
                // without reading anything.
                if (sensorMeasureThreadStop != null)
                {
                    sensorMeasureThreadStop(new EventArgs());
                }
                isEthernetMeasureThread = false;
                Thread.CurrentThread.Abort();
            }
        }  
        #endregion

        #region FUNCTIONS
        public bool isInEthernetMeasureThreadNow()
        {
            return this.isEthernetMeasureThread;
        }

        /// <summary>
        /// Closes the port first, then clears the loop flag, waits 100 ms for the loop to see it,
        /// and drops the thread reference without joining it.
        /// </summary>
        public void scanEthernetMeasureStop()
        {
            bool bIsValid = Sensor.RF60x_Ethernet_ClosePort(lp60xEth);
            if (MeasureThread != null)
            {
                isEthernetMeasureThread = false;
            }
            Thread.Sleep(100);
            if (MeasureThread != null)
            {
                MeasureThread = null;
            }
        }
        /// <summary>
        /// The flag is set before Start so the new thread's first loop check passes; nothing here
        /// checks whether a measure thread is already running.
        /// </summary>
        public void startEthernetMeasureThread(Profile profile_)
        {
            profile = profile_;
            isEthernetMeasureThread = true;
            MeasureThread = new System.Threading.Thread(this.scanEthernetMeasureThread);
            MeasureThread.Priority = ThreadPriority.Highest;
            MeasureThread.Start();
        }
        /// <summary>
        /// Private so that instances come only from Instance.
        /// </summary>
        private SensorCollection()
        {
            sensorsList = new List<Sensor>();
        }
        /// <summary>
        /// Double-checked creation: the second null check inside the lock keeps two threads that
        /// both saw null from building two instances.
        /// </summary>
        public static SensorCollection Instance
        {
            get
            {
                if (sensors == null)
                {
                    lock (sync)
                    {
                        if (sensors == null)
                            sensors = new SensorCollection();
                    }
                }
                return sensors;
            }
        }
		/// <summary>
		/// Matches by measure range text as getSensor does; with no match nothing changes and no
		/// event is raised.
		/// </summary>
		public void setCurrent(string str)
		{
			foreach (Sensor sensor in this.sensorsList)
			{
                if (sensor.ha.wDeviceMeasureRange.ToString() == str)
				{
					this.currentSensor = sensor;
					if (this.sensorNew != null)
					{
						this.sensorNew(sensor, new EventArgs());
					}
					return;
				}
			}
		}
        /// <summary>
        /// Stores s without a null check and raises sensorNew even for null.
        /// </summary>
        public void setCurrent(Sensor s)
        {
            this.currentSensor = s;
            if (this.sensorNew != null)
            {
                this.sensorNew(s, new EventArgs());
            }
        }
        /// <summary>
        /// Scan body run on discoverThread. For each address it tries every port, and on each port
        /// the baud rates from highest to lowest. It stops entirely at the first sensor that
        /// answers, because runDiscover is cleared. comStart, comEnd and if485 are not used here.
        /// </summary>
        public static void discoverTH()
        {
            // The check and the later set of inthr are separate steps, so it blocks a second scan
            // only once the first has set the flag.
            if (inthr)
            {
                return;
            }

            int[] Brates = {
				2400,
				4800,
				9600,
				14400,
				19200,
				38400,
				57600,
				115200,
				230400,
				460800,
				921600
			};

            // Results of any earlier scan are dropped before this one starts.
            SensorCollection.Instance.sensorsList.Clear();
            Sensor sensor = null;
            inthr = true;
            int c = 0;
            if (SensorCollection.Instance.discoverStatus != null)
            {
                SensorCollection.Instance.discoverStatus(0, new EventArgs());
            }
            List<string> ports = new List<string>();
            string[] portNames = SerialPort.GetPortNames();
            foreach (string portName in portNames)
            {
                // Empty port names are skipped so they count neither as attempts nor toward the
                // total.
                if (portName != null && portName != "")
                {
                    ports.Add(portName);
                }
            }

            // Total attempts for the progress fraction: 2 ports with baud indexes 0 to 10 and
            // addresses 1 to 127 give 2 × 11 × 127 = 2794. With no ports the loops do not run, so
            // the zero total is never divided by.
            int num = ports.Count * (bRateEnd - bRateStart + 1) * (ipEnd - ipStart + 1);

            for (byte i = ipStart; i <= ipEnd; i++)
            {
                foreach (string port in ports)
                {
                    Thread.Sleep(0);

                    // Walks the baud indexes downward, so 921600 is tried before 460800 and so on.
                    for (int j = bRateEnd; j >= bRateStart; j--)
                    {
                        c++;
                        if (SensorCollection.Instance.discoverStatus != null)
                        {
                            SensorCollection.Instance.discoverStatus((double)c / (double)num, new EventArgs());
                        }
                        Thread.Sleep(0);
                        // Each attempt waits 100 ms plus 10 ms after a failure, so 2794 attempts
                        // take over five minutes beyond connect time.
                        Thread.Sleep(100);
                        sensor = new Sensor();
                        sensor.tmpfileName = SensorCollection.Instance.tmpfileName;
                        if (SensorCollection.Instance.discoverInfo != null)
                        {
                            SensorCollection.Instance.discoverInfo(port + " : " + Brates[j] + " " + (int)i, new EventArgs());
                        }
                        sensor.address = i;
                        sensor.speed = (Sensor._BaudRate)Brates[j];
                        sensor.port = port;
                        // A connected sensor stays open and goes into the list; only failed
                        // attempts are closed.
                        if (sensor.connect() == true)
                        {
                            SensorCollection.Instance.sensorsList.Add(sensor);
                            Thread.Sleep(10);
                            runDiscover = false;
                            break;
                        }
                        sensor.close();
                        Thread.Sleep(10);
                        // discoverStop clears inthr, so either flag ends the scan at the next
                        // check.
                        if (!runDiscover || inthr == false)
                        {
                            break;
                        }
                    }
                    if (!runDiscover || inthr == false)
                    {
                        break;
                    }
                }
                if (!runDiscover || inthr == false)
                {
                    break;
                }
            }
            if (SensorCollection.Instance.sensorsList.Count > 0)
            {
                if (SensorCollection.Instance.discoverReady != null)
                {
                    SensorCollection.Instance.discoverReady(new EventArgs());
                }
            }
            if (SensorCollection.Instance.discoverStatus != null)
            {
                SensorCollection.Instance.discoverStatus(1.0, new EventArgs());
            }
            if (SensorCollection.Instance.discoverInfo != null)
            {
                SensorCollection.Instance.discoverInfo("Finished. Items found:" + SensorCollection.Instance.sensorsList.Count.ToString(), new EventArgs());
            }
            if (SensorCollection.Instance.discoverInfoSS != null)
            {
                SensorCollection.Instance.discoverInfoSS(new EventArgs());
            }
            // inthr is cleared last so a new scan can start only after all end events have gone
            // out.
            if (SensorCollection.Instance.discoverThread != null)
            {
                SensorCollection.Instance.discoverThread = null;
            }
            inthr = false;
        }
		/// <summary>
		/// Clears the flags, gives discoverTH 100 ms to notice, and aborts the thread only if it
		/// has not cleared discoverThread itself by then.
		/// </summary>
		public void discoverStop()
		{
            inthr = false;
            if (this.discoverThread != null)
            {
                runDiscover = false;
            }
            Thread.Sleep(100);
            if (SensorCollection.Instance.discoverThread != null)
			{
                if (SensorCollection.Instance.discoverInfo != null)
				{
                    SensorCollection.Instance.discoverInfo("Finished. Items found:" + SensorCollection.Instance.sensorsList.Count.ToString(), new EventArgs());
				}
                SensorCollection.Instance.discoverThread.Abort();
                SensorCollection.Instance.discoverThread = null;
			}
		}
		/// <summary>
		/// cs, ce and if485_ are stored but the scan does not read them; the static ranges are
		/// shared, so a new call changes them for any scan still running.
		/// </summary>
		public void discover(byte cs, byte ce, byte ist, byte ie, byte brs, byte bre, bool if485_)
		{
			SensorCollection.comStart = cs;
			SensorCollection.comEnd = ce;
			SensorCollection.ipStart = ist;
			SensorCollection.ipEnd = ie;
			SensorCollection.bRateStart = brs;
			SensorCollection.bRateEnd = bre;
            SensorCollection.if485 = if485_;
			SensorCollection.runDiscover = true;
			this.discoverThread = new Thread(new ThreadStart(discoverTH));
			this.discoverThread.Start();
		}
		/// <summary>
		/// Null is ignored; the sensor is appended even if already listed, becomes current, and is
		/// announced through sensorNew.
		/// </summary>
		public void addSensor(Sensor sensor)
		{
			if (sensor == null)
			{
				return;
			}
			this.sensorsList.Add(sensor);
			this.currentSensor = sensor;
			if (this.sensorNew != null)
			{
				this.sensorNew(sensor, new EventArgs());
			}
		}
		/// <summary>
		/// testSensor is called first but its result is not checked, so the read runs even when the
		/// test fails.
		/// </summary>
		public void readCurrentParameters()
		{
			if (this.currentSensor == null)
			{
				return;
			}
			this.currentSensor.testSensor();
			this.currentSensor.readParametersStructure();
            if (this.sensorUpdate != null)
            {
                this.sensorUpdate(this.currentSensor, new EventArgs());
            }
		}
		public void writeCurrentParameters()
		{
			if (this.currentSensor == null)
			{
				return;
			}
			this.currentSensor.testSensor();
			this.currentSensor.writeParametersStructure();
		}
		public void flushCurrent()
		{
			if (this.currentSensor == null)
			{
				return;
			}
			this.currentSensor.testSensor();
			this.currentSensor.flushToFlash();
		}
		public void restoreCurrent()
		{
			if (this.currentSensor == null)
			{
				return;
			}
			this.currentSensor.testSensor();
			this.currentSensor.restoreFromFlash();
		}
		/// <summary>
		/// Unlike the other current-sensor methods, this one stops when testSensor returns false.
		/// </summary>
		public void measureCurrent()
		{
			if (this.currentSensor == null)
			{
				return;
			}
			if (!this.currentSensor.testSensor())
			{
				return;
			}
			int iVal = (int)this.currentSensor.measure();
			// measure() returning 19191919 is treated as no reading: the sensor is tested again
			// and no event is raised.
			if (iVal == 19191919)
			{
				this.currentSensor.testSensor();
				return;
			}
			// Readings above 32000 are taken as negative 16-bit values: 65000 becomes 65000 −
			// 65536 = −536.
			if (iVal > 32000)
			{
				iVal -= 65535 + 1;
			}
			double dVal = iVal;
			if (this.sensorMeasure != null)
			{
				this.sensorMeasure(dVal, new EventArgs());
			}
		}
		/// <summary>
		/// Does nothing while no sensor is current; otherwise forgets all sensors and raises
		/// sensorDef.
		/// </summary>
		public void setDefault()
		{
			if (this.currentSensor == null)
			{
				return;
			}
			this.sensorsList.Clear();
			this.currentSensor = null;
			if (this.sensorDef != null)
			{
				this.sensorDef(new EventArgs());
			}
		}
        /// <summary>
        /// Takes effect on the next packet of a running measure loop, but the profile file is
        /// prepared only when the flag is already set as the loop starts.
        /// </summary>
        public void setMeasThr(bool writeThread)
        {
            SensorCollection.isWriteThread = writeThread;
        }


		#endregion
	}
}
