/*
 * Starts and stops measurement streaming for the form, either as an Ethernet stream through
 * SensorCollection or as a stream from the current serial sensor. Starting subscribes the form's
 * handlers and hands the shared profile to the measuring thread, and stopping removes those
 * handlers. The handlers run on sensor threads, so they store each reading, buffer or speed in
 * form fields and post UI methods with BeginInvoke, and those methods add points to the profile
 * and update the labels and the graph. When a stream stops with isWriteThread set, the profile is
 * reloaded from tmpfileName before the stats are recalculated. The file also detaches the sensor
 * when port settings change, imports, exports and inverts the profile, zooms the graph and saves
 * sensor settings to addons.xml.
 */
using System;
using System.Threading;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Scanner;
using Core;
using Core.Structure;
using Core.Profiles;
using System.IO;
using System.Resources;
using System.Text;
using System.Xml;
using ZedGraph;

namespace LannoVel
{
    public partial class SensorForm3 : Form
    {
        /// <summary>
        /// Ends an Ethernet stream and undoes startStreamEth. It re-enables the controls when a
        /// connected serial sensor is selected, stops the collection's measuring, unhooks the five
        /// collection handlers, and resets the button text. It then clears or reloads the profile
        /// and redraws.
        /// </summary>
        private void stopStreamEth()
        {
            
            if (SensorCollection.Instance.currentSensor != null && SensorCollection.Instance.currentSensor.isConnected)
            {
                groupBox5.Enabled = true;
                bInvert.Enabled = true;
                checkBox3.Enabled = true;
                groupBox.Enabled = true;
                groupBox4.Enabled = true;
                groupBox6.Enabled = true;
                tlbCAN.Enabled = true;
                tlbAnalog.Enabled = true;
            }
           
            // Measuring is stopped before the handlers are removed, so events raised while it
            // winds down can still reach the form.
            SensorCollection.Instance.scanEthernetMeasureStop();
            SensorCollection.Instance.sensorMeasureThread -= SensorCollection_sensorMeasureThread;
            SensorCollection.Instance.sensorMeasureThreadTime -= SensorCollection_sensorMeasureThreadTime;
            SensorCollection.Instance.sensorMeasureThreadTimeR -= SensorCollection_sensorMeasureThreadTimeR;
            SensorCollection.Instance.sensorMeasureThreadStop -= SensorCollection_sensorMeasureThreadStop;
            SensorCollection.Instance.sensorMeasureThreadSN -= SensorCollection_sensorMeasureThreadSN;
            startMeasureThreadBtn.Text = resourceManager.GetString("MeasureStream");
            // A profile with two points or fewer is treated as holding no useful data and is
            // emptied.
            if (profile.points.Count <= 2)
                profile.Clear();

            // In write-thread mode the points come from the temporary file written by the
            // measuring thread, not from memory.
            if (isWriteThread)
            {
                // Each of the two passes calls LoadSpecial. An IOException waits one second before
                // the next pass, which gives the writer time to release the file.
                for (int i = 0; i < 2; i++)
                {
                    try
                    {
                        profile.LoadSpecial(tmpfileName);
                    }
                    catch (System.IO.IOException)
                    {
                        System.Threading.Thread.Sleep(1000);
                    }
                }
            }
            
            
            // Stats are recalculated before the redraw, so the graph and the stat labels show the
            // same data.
            calculateStats();
            DrawGraph();
        }

        /// <summary>
        /// Starts an Ethernet stream. Controls that change sensor settings are locked while a
        /// connected serial sensor is selected. The ID typed in textEthernet picks the sensor, and
        /// 0 means any sensor.
        /// </summary>
        private void startStreamEth()
        {
            if (SensorCollection.Instance.currentSensor != null && SensorCollection.Instance.currentSensor.isConnected)
            {
                groupBox5.Enabled = false;

                checkBox3.Enabled = false;
                bInvert.Enabled = false;
                groupBox.Enabled = false;
                groupBox4.Enabled = false;
                groupBox6.Enabled = false;
                tlbCAN.Enabled = false;
                tlbAnalog.Enabled = false;
            }
            
            // For example, a text of " 12 " gives sensorID 12 and the status prefix, 12 and
            // ethStartSuffix. A text of "0" shows ethStartAnySensorText instead.
            SensorCollection.Instance.sensorID = Int32.Parse(textEthernet.Text.Trim());
            if (SensorCollection.Instance.sensorID != 0)
                statusLbl.Text = ethStatusPrefix + SensorCollection.Instance.sensorID.ToString() + ethStartSuffix;
            else
                statusLbl.Text = ethStartAnySensorText;

            // The clear is posted rather than called, so it runs on the UI thread only after this
            // click handler has returned.
            BeginInvoke(new InvokeDelegate(clearProfileSafe));
            measureCountLbl.Text = "-";

            // This tells the collection whether the measuring thread writes to the temporary file
            // that stopStreamEth reloads.
            SensorCollection.Instance.setMeasThr(isWriteThread);
            
            // The handlers are attached before the thread starts, so the first readings and the
            // serial-number event reach the form.
            SensorCollection.Instance.sensorMeasureThread += SensorCollection_sensorMeasureThread;
            SensorCollection.Instance.sensorMeasureThreadTime += SensorCollection_sensorMeasureThreadTime;
            SensorCollection.Instance.sensorMeasureThreadTimeR += SensorCollection_sensorMeasureThreadTimeR;
            SensorCollection.Instance.sensorMeasureThreadStop += SensorCollection_sensorMeasureThreadStop;
            SensorCollection.Instance.sensorMeasureThreadSN += SensorCollection_sensorMeasureThreadSN;

            // Capacity is applied before the profile is handed to the measuring thread.
            // capacityText_TextChanged keeps the text an unsigned number.
            profile.setCapacity(UInt32.Parse(capacityText.Text.Trim()));
            // The measuring thread gets the same profile object that setRes and the graph use.
            SensorCollection.Instance.startEthernetMeasureThread(profile);
            startMeasureThreadBtn.Text = resourceManager.GetString("MeasureStreamStop");

            // Stats are reset at the start of each stream, so the previous run's values are not
            // mixed in.
            clearStats();
        }
         
        /// <summary>
        /// Toggles streaming. When Ethernet is checked, the collection's thread state picks between
        /// start and stop. Otherwise the current serial sensor is handled in three cases: not
        /// connected, already measuring, or idle and ready to start.
        /// </summary>
        private void startMeasureThreadBtn_Click(object sender, EventArgs e)
        {
            currentMeasureLbl.Visible = false;

            if (checkEthernet.Checked)
            {
                if (!SensorCollection.Instance.isInEthernetMeasureThreadNow())
                {
                    startStreamEth();
                }
                else
                {
                    stopStreamEth();
                }
            }
            else
            {
                // With no sensor selected there is nothing to start or stop.
                if (SensorCollection.Instance.currentSensor == null)
                    return;

                // For a sensor that is no longer connected, the handlers are unhooked and the
                // controls restored, as after a stop. The profile is then reloaded and the stats
                // recalculated, but the graph is not redrawn here.
                if (SensorCollection.Instance.currentSensor == null || !SensorCollection.Instance.currentSensor.isConnected)
                {
                    SensorCollection.Instance.currentSensor.setTimeOuts(100);
                    checkBox3.Enabled = false;

                    startMeasureThreadBtn.Text = resourceManager.GetString("MeasureStream");

                    SensorCollection.Instance.currentSensor.sensorMeasureThread -= currentSensor_sensorMeasureThread;
                    SensorCollection.Instance.currentSensor.sensorMeasureThreadStop -= currentSensor_sensorMeasureThreadStop;
                    SensorCollection.Instance.currentSensor.sensorMeasureThreadRepaint -= currentSensor_sensorMeasureThreadRepaint;
                    SensorCollection.Instance.currentSensor.sensorMeasureThreadBuffer -= currentSensor_sensorMeasureThreadBuffer;
                    SensorCollection.Instance.currentSensor.sensorMeasureThreadTime -= currentSensor_sensorMeasureThreadTime;
                    SensorCollection.Instance.currentSensor.sensorMeasureThreadTimeReal -= currentSensor_sensorMeasureThreadTimeReal;
                    SensorCollection.Instance.currentSensor.sensorMeasureThreadTimeStopVisualisation -= currentSensor_sensorMeasureThreadTimeStopVisualisation;

                    groupBox.Enabled = true;
                    groupBox4.Enabled = true;
                    groupBox6.Enabled = true;
                    tlbCAN.Enabled = true;
                    tlbAnalog.Enabled = true;
                    if (profile.points.Count <= 2)
                        profile.Clear();

                    if (isWriteThread)
                    {
                        // In this case the reload loop makes up to twenty passes, each followed by
                        // a one-second wait on IOException.
                        for (int i = 0; i < 20; i++)
                        {
                            try
                            {
                                profile.LoadSpecial(tmpfileName);
                            }
                            catch (System.IO.IOException)
                            {
                                System.Threading.Thread.Sleep(1000);
                            }
                        }
                    }
                    
                    calculateStats();
                    return;
                }

                // A sensor that is still measuring is stopped first. Then the longer 100 timeout
                // is restored, the handlers are removed, and the controls are unlocked.
                if (SensorCollection.Instance.currentSensor.isInMeasureThreadNow())
                {
                    SensorCollection.Instance.currentSensor.scanMeasureStop();
                    SensorCollection.Instance.currentSensor.setTimeOuts(100);
                    checkBox3.Enabled = true;

                    SensorCollection.Instance.currentSensor.sensorMeasureThread -= currentSensor_sensorMeasureThread;
                    SensorCollection.Instance.currentSensor.sensorMeasureThreadStop -= currentSensor_sensorMeasureThreadStop;
                    SensorCollection.Instance.currentSensor.sensorMeasureThreadRepaint -= currentSensor_sensorMeasureThreadRepaint;
                    SensorCollection.Instance.currentSensor.sensorMeasureThreadBuffer -= currentSensor_sensorMeasureThreadBuffer;
                    SensorCollection.Instance.currentSensor.sensorMeasureThreadTime -= currentSensor_sensorMeasureThreadTime;
                    SensorCollection.Instance.currentSensor.sensorMeasureThreadTimeReal -= currentSensor_sensorMeasureThreadTimeReal;
                    SensorCollection.Instance.currentSensor.sensorMeasureThreadTimeStopVisualisation -= currentSensor_sensorMeasureThreadTimeStopVisualisation;

                    startMeasureThreadBtn.Text = resourceManager.GetString("MeasureStream");
                    bInvert.Enabled = true;
                    groupBox.Enabled = true;
                    groupBox4.Enabled = true;
                    groupBox6.Enabled = true;
                    tlbCAN.Enabled = true;
                    tlbAnalog.Enabled = true;
                    if (profile.points.Count <= 2)
                        profile.Clear();

                    if (isWriteThread)
                    {
                        for (int i = 0; i < 2; i++)
                        {
                            try
                            {
                                profile.LoadSpecial(tmpfileName);
                            }
                            catch (System.IO.IOException)
                            {
                                System.Threading.Thread.Sleep(1000);
                            }
                        }
                    }
                    
                    calculateStats();
                    DrawGraph();

                    return;
                }

                // time is reset so each new run starts its own time count.
                time = 0;

                // The sampling mode's text is compared with the localized CPSMTrigger string, so
                // trigger mode is detected in the current language.
                if (samplingMode.Text == resourceManager.GetString("CPSMTrigger"))
                {
                    currentMeasureLbl.Text = "The sensor is waiting for trigger";
                    currentMeasureLbl.Visible = true;
                    SensorCollection.Instance.currentSensor.isIntTriggerMode = true;
                }
                else
                {
                    SensorCollection.Instance.currentSensor.isIntTriggerMode = false;
                }
                BeginInvoke(new InvokeDelegate(clearProfileSafe));
                measureCountLbl.Text = "-";

                // This tells the sensor whether its thread writes readings to tmpfileName, which
                // the stop paths reload.
                SensorCollection.Instance.currentSensor.setMeasThr(isWriteThread);

                // The short timeout of 10 is used only while the stream runs. Both stop paths set
                // it back to 100.
                SensorCollection.Instance.currentSensor.setTimeOuts(10);
                checkBox3.Enabled = false;
                // The handlers are attached before startMeasureThread, so the first events are not
                // missed. Both stop paths remove the same handlers, so a new start does not find
                // any left over.
                SensorCollection.Instance.currentSensor.sensorMeasureThread += currentSensor_sensorMeasureThread;
                SensorCollection.Instance.currentSensor.sensorMeasureThreadBuffer += currentSensor_sensorMeasureThreadBuffer;
                SensorCollection.Instance.currentSensor.sensorMeasureThreadTime += currentSensor_sensorMeasureThreadTime;
                SensorCollection.Instance.currentSensor.sensorMeasureThreadTimeStopVisualisation += currentSensor_sensorMeasureThreadTimeStopVisualisation;
                SensorCollection.Instance.currentSensor.sensorMeasureThreadStop += currentSensor_sensorMeasureThreadStop;
                SensorCollection.Instance.currentSensor.sensorMeasureThreadTimeReal += currentSensor_sensorMeasureThreadTimeReal;
                SensorCollection.Instance.currentSensor.sensorMeasureThreadRepaint += currentSensor_sensorMeasureThreadRepaint;

                // The capacity is applied before the profile is handed to the measuring thread, as
                // in startStreamEth.
                profile.setCapacity(UInt32.Parse(capacityText.Text.Trim()));
                SensorCollection.Instance.currentSensor.startMeasureThread(profile);
                startMeasureThreadBtn.Text = resourceManager.GetString("MeasureStreamStop");

                // Settings controls stay locked while the sensor streams and are unlocked by the
                // stop branch.
                bInvert.Enabled = false;
                groupBox.Enabled = false;
                groupBox4.Enabled = false;
                groupBox6.Enabled = false;
                tlbCAN.Enabled = false;
                tlbAnalog.Enabled = false;
                clearStats();
            }
        }

        public void setNewPoint()
        {
        }

        /// <summary>
        /// Runs on the UI thread through BeginInvoke from the buffer event. It reads the shared
        /// fields bufferCount and values, which the sensor thread sets just before posting, so a later
        /// event can overwrite them before this runs. Every exception is swallowed, so one bad
        /// buffer does not stop the stream.
        /// </summary>
        public void setResBuffer()
        {
            try
            {
                // The buffer handler may already store the next buffer, so count and array are
                // taken together under its lock.
                uint bufferCount;
                Core.Profiles.Profile.RF60x_STREAM_VALUE[] values;
                // This lock pairs with the one in currentSensor_sensorMeasureThreadBuffer, so the
                // count and the array read here belong to the same buffer.
                lock (this)
                {
                    bufferCount = this.bufferCount;
                    values = this.values;
                }
                // The body runs once for a non-empty buffer, which becomes one averaged point. x
                // is computed but never read afterwards.
                if (bufferCount > 0)
                {
                    float x;
                    if (profile.points.Count > 0)
                    {
                        x = profile.points[profile.points.Count - 1].X;
                    }
                    else
                        x = 0;

                    // The profile converts the raw buffer with the same range and the 0x4000
                    // full-scale value that the label uses below.
                    if (profile != null)
                        profile.AddPointRange(bufferCount, values, (float)SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange, 0x4000);

                    // The displayed reading is the raw value scaled by ha.wDeviceMeasureRange over
                    // 0x4000 (16384). For example, wMeasure 8192 with wDeviceMeasureRange 50 gives 8192
                    // * 50 / 16384 = 25.0. Only values[0] is shown, even when the buffer holds
                    // more points.
                    lastReading = (float)values[0].wMeasure * (float)SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange / (float)0x4000;
                    // bufferCount is set to 0 by the buffer handler when the sensor reports an empty
                    // buffer; that case does not reach this block, so the label keeps its reading.
                    if (bufferCount == 0)
                        measureLbl.Text = " - " + resourceManager.GetString("mm");
                    else
                    {
                        // Only digit counts 2 to 5 change the text. Any other value leaves the
                        // previous reading on the label.
                        if (digitCapacity == 5)
                            measureLbl.Text = lastReading.ToString(" 0.00000 ") + resourceManager.GetString("mm");
                        if (digitCapacity == 4)
                            measureLbl.Text = lastReading.ToString(" 0.0000 ") + resourceManager.GetString("mm");
                        if (digitCapacity == 3)
                            measureLbl.Text = lastReading.ToString(" 0.000 ") + resourceManager.GetString("mm");
                        if (digitCapacity == 2)
                            measureLbl.Text = lastReading.ToString(" 0.00 ") + resourceManager.GetString("mm");
                    }

                }
                // The label and the graph repaint even for an empty buffer. Invalidate only
                // schedules the repaint of the graph and does not rebuild it, unlike DrawGraph in
                // setRes.
                measureLbl.Refresh();
                zedGraph.Invalidate();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Runs on the UI thread through BeginInvoke. It appends lastReading as the next point, one step
        /// past the last X value, and redraws. X starts at 1 for an empty profile. The sentinel
        /// 191919.0 is still added as a point, but the label shows a dash.
        /// </summary>
        public void setRes()
        {
                int i = 0;
                try
                {
                    if (profile.points.Count > 0)
                    {
                        i = (int)profile.points[profile.points.Count - 1].X;
                    }
                    // The cast truncates the last X value. For example, a last X of 41.7 becomes
                    // 41, so the new point goes at X 42.
                    profile.AddPoint(new Point2D(i + 1, (float)lastReading, 0));
                    if (lastReading == 191919.0)
                        measureLbl.Text = " - " + resourceManager.GetString("mm");
                    else
                    {
                        // The number of decimals follows digitCapacity, which setDG sets. For
                        // example, 3 shows 12.5 as " 12.500 " followed by the mm text.
                        if (digitCapacity == 5)
                            measureLbl.Text = lastReading.ToString(" 0.00000 ") + resourceManager.GetString("mm");
                        if (digitCapacity == 4)
                            measureLbl.Text = lastReading.ToString(" 0.0000 ") + resourceManager.GetString("mm");
                        if (digitCapacity == 3)
                            measureLbl.Text = lastReading.ToString(" 0.000 ") + resourceManager.GetString("mm");
                        if (digitCapacity == 2)
                            measureLbl.Text = lastReading.ToString(" 0.00 ") + resourceManager.GetString("mm");
                    }

                    measureLbl.Refresh();
                    DrawGraph();
                }
                catch (Exception)
                {
                }
        }

        /// <summary>
        /// The trigger message appears only in trigger mode and only after more than five points
        /// have arrived. This replaces the waiting text set when the stream started.
        /// </summary>
        private void setTriggerMode()
        {
            if (samplingMode.Text == resourceManager.GetString("CPSMTrigger") && profile.points.Count > 5)
            {
                currentMeasureLbl.Text = "Sensor in trigger mode.";
                currentMeasureLbl.Visible = true;
            }
        }

        /// <summary>
        /// currentSpeedInThread is read when this posted method runs, so it shows the latest value
        /// stored by a speed handler.
        /// </summary>
        private void setSpeedThread()
        {
            
            measureCountLbl.Text = currentSpeedInThread.ToString(" 0.000 ");
            measureCountLbl.Invalidate();
        }

        /// <summary>
        /// setSpeedThread replaces the label text, so this appends the real frequency after the
        /// speed. It skips the append while the label already contains "Measurement frequency", so
        /// repeated events do not stack the text.
        /// </summary>
        private void setSpeedThreadReal()
        {
            
            if (!measureCountLbl.Text.Contains("Measurement frequency"))
            {
                measureCountLbl.Text += realFrequencyText + currentSpeedRealInThread.ToString(" 0.000 ");
                measureCountLbl.Invalidate();
                statusStrip.Refresh();
            }
        }

        void currentSensor_sensorMeasureThreadTimeStopVisualisation(EventArgs args)
        {
        }

        /// <summary>
        /// The value is stored first and the UI update is posted afterwards, so setSpeedThread
        /// reads it on the UI thread.
        /// </summary>
        void currentSensor_sensorMeasureThreadTime(float res, EventArgs args)
        {
            currentSpeedInThread = res;
            BeginInvoke(new InvokeDelegate(setSpeedThread));
        }

        void currentSensor_sensorMeasureThreadTimeReal(float res, EventArgs args)
        {
            currentSpeedRealInThread = res;
            BeginInvoke(new InvokeDelegate(setSpeedThreadReal));
        }

        /// <summary>
        /// This is the Ethernet counterpart of currentSensor_sensorMeasureThreadTime and uses the
        /// same field and UI method.
        /// </summary>
        void SensorCollection_sensorMeasureThreadTime(float res, EventArgs args)
        {
            currentSpeedInThread = res;
            BeginInvoke(new InvokeDelegate(setSpeedThread));
        }

        void SensorCollection_sensorMeasureThreadTimeR(float res, EventArgs args)
        {
            currentSpeedRealInThread = res;
            BeginInvoke(new InvokeDelegate(setSpeedThreadReal));
        }

        /// <summary>
        /// When the Ethernet thread stops, the stats and the button text are refreshed on the UI
        /// thread. Any exception from BeginInvoke is ignored.
        /// </summary>
        void SensorCollection_sensorMeasureThreadStop(EventArgs args)
        {
            try
            {
                BeginInvoke(new InvokeDelegate(reloadStreamSafety));
            }
            catch (Exception)
            { }
        }

        /// <summary>
        /// Picks a default number of decimals from the sensor range, but only when no digit count
        /// is selected. For example, range 0.5 gives 5, range 5 gives 4, range 25 gives 3 and range
        /// 250 gives 2.
        /// </summary>
        private void setDG()
        {
            if ((dCapacity.Text == "") || (dCapacity.SelectedItem == null))
            {
                if (range < 1)
                {
                    digitCapacity = 5;
                }
                else if ((range < 10) && (range >= 1))
                {
                    digitCapacity = 4;
                }
                else if ((range < 100) && (range >= 10))
                {
                    digitCapacity = 3;
                }
                else if (range >= 100)
                {
                    digitCapacity = 2;
                }

                // The list is indexed from the 2-digit entry. For example, 3 digits selects
                // Items[1].
                dCapacity.SelectedItem = dCapacity.Items[digitCapacity - 2];
            } 
        }

        /// <summary>
        /// Raised from the Ethernet measuring thread, so the status text is posted to the UI thread
        /// too. A serial number of 0 falls back to the ID the user typed. range is stored first and
        /// setDG is posted afterwards, so setDG sees the new range.
        /// </summary>
        void SensorCollection_sensorMeasureThreadSN(int res, UInt16 range_, EventArgs args)
        {
            BeginInvoke(new InvokeDelegate(delegate
            {
                if (res == 0)
                    statusLbl.Text = ethStatusPrefix + SensorCollection.Instance.sensorID.ToString() + ethSerialSuffix;
                else
                    statusLbl.Text = ethStatusPrefix + res.ToString() + ethSerialSuffix;
            }));

            range = range_;
            BeginInvoke(new InvokeDelegate(setDG));
        }

        /// <summary>
        /// Both branches store the reading in lastReading and post setRes. The sentinel 191919.0 is
        /// passed on unchanged, so setRes shows a dash for it.
        /// </summary>
        void SensorCollection_sensorMeasureThread(double res, EventArgs args)
        {
            try
            {
                if (res == 191919.0)
                {
                    lastReading = 191919.0;
                    BeginInvoke(new InvokeDelegate(setRes));
                }
                else
                {
                    lastReading = res;
                    BeginInvoke(new InvokeDelegate(setRes));
                }

            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Each reading also posts setTriggerMode, so the trigger message updates as points arrive.
        /// </summary>
        void currentSensor_sensorMeasureThread(double res, EventArgs args)
        {
            try
            {
                BeginInvoke(new InvokeDelegate(setTriggerMode));
                if (res == 191919.0)
                {
                    lastReading = 191919.0;
                    BeginInvoke(new InvokeDelegate(setRes));
                }
                else
                {
                    lastReading = res;
                    BeginInvoke(new InvokeDelegate(setRes));
                }

            }
            catch (Exception)
            {
            }
        }

        void currentSensor_sensorMeasureThreadBuffer(UInt32 cnt, Profile.RF60x_STREAM_VALUE[] values_, EventArgs args)
        {
            try
            {
                BeginInvoke(new InvokeDelegate(setTriggerMode));
                // A zero count is passed through as bufferCount = 0 without replacing values, and the
                // previous array is kept.
                if (cnt == 0)
                {
                    bufferCount = 0;
                    BeginInvoke(new InvokeDelegate(setResBuffer));
                }
                else
                {
                    // The array and the count are replaced together under the lock that
                    // setResBuffer takes when it reads them.
                    lock (this)
                    {
                        values = values_;
                        bufferCount = cnt;
                    }
                    BeginInvoke(new InvokeDelegate(setResBuffer));
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Runs on the UI thread after a stop event. It recalculates the stats and resets the
        /// button to its start text.
        /// </summary>
        private void reloadStreamSafety()
        {
            calculateStats();
            startMeasureThreadBtn.Text = resourceManager.GetString("MeasureStream");
        }

        void currentSensor_sensorMeasureThreadStop(EventArgs args)
        {
            try
            {
                BeginInvoke(new InvokeDelegate(reloadStreamSafety));
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// Posted when the sensor thread raises its repaint event, which this form treats as a
        /// change of visualization mode caused by a high frequency.
        /// </summary>
        private void reloadStreamMethodSafety()
        {
            currentMeasureLbl.Text = "Too big frequency! The visualization mode is changed.";
            currentMeasureLbl.Visible = true;
            currentMeasureLbl.Invalidate();
        }

        void currentSensor_sensorMeasureThreadRepaint(EventArgs args)
        {
            try
            {
                BeginInvoke(new InvokeDelegate(reloadStreamMethodSafety));
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A cyclic profile has both point lists emptied before the new capacity is set. If the
        /// serial sensor is still measuring, a clear is also posted to the UI thread.
        /// </summary>
        private void setCapacity_Click(object sender, EventArgs e)
        {
            if (profile.cyclic)
            {
                profile.list.Clear();
                profile.points.Clear();
            }
            profile.setCapacity(UInt32.Parse(capacityText.Text.Trim()));

            if ((SensorCollection.Instance.currentSensor != null) && (SensorCollection.Instance.currentSensor.isInMeasureThreadNow()))
            {
                BeginInvoke(new InvokeDelegate(clearProfileSafe));
            }
        }

        /// <summary>
        /// Switches the profile to cyclic mode. setCapacity_Click then treats it as cyclic.
        /// </summary>
        private void refreshBtn_Click(object sender, EventArgs e)
        {
            profile.setCyclic();
        }

        /// <summary>
        /// Changing the port always detaches. Baud rate and address changes detach only when the
        /// current sensor is not connected.
        /// </summary>
        private void comPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            detach();
        }

        private void baudRate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SensorCollection.Instance.currentSensor != null && !SensorCollection.Instance.currentSensor.isConnected)
            {
                detach();
            }
        }

        /// <summary>
        /// Text that does not parse as an integer is reset to "1".
        /// </summary>
        private void comAddress_TextChanged(object sender, EventArgs e)
        {
            int z;

            if (!Int32.TryParse(comAddress.Text, out z))
            {
                comAddress.Text = "1";
            }

            if (SensorCollection.Instance.currentSensor != null && !SensorCollection.Instance.currentSensor.isConnected)
            {
                detach();
            }
        }

        /// <summary>
        /// Drops the current sensor and locks the controls that need one. blockDetach suppresses
        /// the whole method.
        /// </summary>
        private void detach()
        {
            if (blockDetach)
                return;

            if (SensorCollection.Instance.currentSensor != null)
            {
                // Measuring is stopped before the port is closed.
                if (SensorCollection.Instance.currentSensor.isInMeasureThreadNow())
                    SensorCollection.Instance.currentSensor.scanMeasureStop();
                if (SensorCollection.Instance.currentSensor.isConnected)
                    SensorCollection.Instance.currentSensor.close();
            }

            // An Ethernet stream is stopped as well, through the same path as the stop button.
            if (SensorCollection.Instance.isInEthernetMeasureThreadNow())
            {
                stopStreamEth();
            }

            setParametersStructure(null);
            // The sensor is cleared after the parameter view is reset, and the user must identify
            // a device again before measuring.
            SensorCollection.Instance.currentSensor = null;

            connectBtn.Text = resourceManager.GetString("DeviceIdentification");
            tlbSensorData.Enabled = false;
            groupBox.Enabled = false;
            groupBox4.Enabled = false;
            groupBox6.Enabled = false;
            tlbCAN.Enabled = false;
            tlbAnalog.Enabled = false;
            getSingleMeasureBtn.Enabled = false;
            startMeasureThreadBtn.Enabled = false;
        }

        private void zoomIn_Click(object sender, EventArgs e)
        {

        }

        private void zoomDefault_Click(object sender, EventArgs e)
        {

        }

        private void zoomIn_Click_1(object sender, EventArgs e)
        {
            GraphPane pane = zedGraph.GraphPane;
            // Each bound moves by a tenth of its own value. For example, X from 0 to 100 becomes 0
            // to 90, and Y from -10 to 10 becomes -11 to 9.
            pane.XAxis.Scale.Min = pane.XAxis.Scale.Min + pane.XAxis.Scale.Min / 10;
            pane.XAxis.Scale.Max = pane.XAxis.Scale.Max - pane.XAxis.Scale.Max / 10;

            pane.YAxis.Scale.Min = pane.YAxis.Scale.Min + pane.YAxis.Scale.Min / 10;
            pane.YAxis.Scale.Max = pane.YAxis.Scale.Max - pane.YAxis.Scale.Max / 10;

            // AxisChange applies the new scale before Invalidate repaints the graph.
            zedGraph.AxisChange();
            zedGraph.Invalidate();
        }

        private void streamView_Click(object sender, EventArgs e)
        {
            streamView = !streamView;
        }

        /// <summary>
        /// Import is blocked while the serial sensor streams. Export and invert are enabled only
        /// when the loaded profile has points.
        /// </summary>
        private void bImport_Click(object sender, EventArgs e)
        {
            if ((SensorCollection.Instance.currentSensor != null) && (SensorCollection.Instance.currentSensor.isInMeasureThreadNow()))
            {
                return;
            }

            profile.Load();

            if (profile.points.Count > 0)
            {
                DrawGraph();
                bExport.Enabled = true;
                bInvert.Enabled = true;
            }
        }

        /// <summary>
        /// Export is skipped while the serial sensor is measuring.
        /// </summary>
        private void bExport_Click(object sender, EventArgs e)
        {
            if ((SensorCollection.Instance.currentSensor != null) && (SensorCollection.Instance.currentSensor.isInMeasureThreadNow()))
                return;

            profile.Save();
        }

        /// <summary>
        /// Inverting is skipped while the serial sensor is measuring. Otherwise the profile's Z
        /// values are inverted and the graph is redrawn.
        /// </summary>
        private void bInvert_Click(object sender, EventArgs e)
        {
            if ((SensorCollection.Instance.currentSensor != null) && (SensorCollection.Instance.currentSensor.isInMeasureThreadNow()))
                return;

            profile.invertZ();
            DrawGraph();
        }

        /// <summary>
        /// Toggles streamView like streamView_Click, and also changes the button text to name the
        /// view it will switch to next.
        /// </summary>
        private void bStream_Click(object sender, EventArgs e)
        {
            streamView = !streamView;
            if (streamView)
            {
                bStream.Text = "Full view";
            }
            else
            {
                bStream.Text = "Stream view";
            }
        }

        private void SensorForm3_MaximizedBoundsChanged(object sender, EventArgs e)
        {

        }

        private void SensorForm3_RegionChanged(object sender, EventArgs e)
        {

        }

        private void SensorForm3_Resize(object sender, EventArgs e)
        {
            this.Refresh();
        }

        /// <summary>
        /// Adds the connected sensor's port, speed and address to setList unless an entry already
        /// matches on all compared fields. The list is saved only when something was added, and it
        /// is reopened whenever a sensor is selected.
        /// </summary>
        private void addCurrentSensorSettingsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SensorCollection.Instance.currentSensor != null)
            {
                if (SensorCollection.Instance.currentSensor.isConnected)
                {
                    RF603Set rSet = new RF603Set();
                    // The name joins the serial number, port, speed and address. For example,
                    // serial 1234 on COM3 at 9600 with address 1 gives "1234 COM3-9600-1".
                    rSet.name = SensorCollection.Instance.currentSensor.ha.wDeviceSerial.ToString() + " " + SensorCollection.Instance.currentSensor.port + "-" + SensorCollection.Instance.currentSensor.speed + "-" + SensorCollection.Instance.currentSensor.address;
                    rSet.port = SensorCollection.Instance.currentSensor.port;
                    rSet.speed = (int)SensorCollection.Instance.currentSensor.speed;
                    rSet.address = SensorCollection.Instance.currentSensor.address;
                    bool check = false;
                    foreach (RF603Set set in setList)
                    {
                        if (set.rs_ == rSet.rs_ && set.name == rSet.name && set.port == rSet.port && set.address == rSet.address && set.speed == rSet.speed)
                        {
                            check = true;
                        }
                    }
                    if (!check)
                    {
                        setList.Add(rSet);
                        saveSetList();
                    }
                }
                openSetList();
            }
        }

        /// <summary>
        /// Rewrites addons.xml with one RF603Set element per entry in setList, holding its name,
        /// port, speed and address as attributes. rs_ is not written.
        /// </summary>
        private void saveSetList()
        {
            // A missing file is first created holding only an empty LannoVels root.
            if (!File.Exists("addons.xml"))
            {
                File.Create("addons.xml").Dispose();
                using (XmlWriter writer = XmlWriter.Create("addons.xml"))
                {
                    writer.WriteStartElement("LannoVels");
                    writer.WriteEndElement();
                }
            }

            // XmlWriter.Create replaces the file's contents, so the whole list is written each
            // time.
            using (XmlWriter writer = XmlWriter.Create("addons.xml"))
            {
                writer.WriteStartElement("LannoVels");
                foreach (RF603Set set in setList)
                {
                    writer.WriteStartElement("RF603Set");
                    writer.WriteAttributeString("name", set.name);
                    writer.WriteAttributeString("port", set.port);
                    writer.WriteAttributeString("speed", set.speed.ToString());
                    writer.WriteAttributeString("address", set.address.ToString());
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }
    }
}
