/*
 * Manages the serial link to the current sensor held in SensorCollection.Instance and keeps the
 * form's controls in step with it. The connect button stops any serial or Ethernet stream, then
 * does one of three things: it disconnects a connected sensor, connects an idle one, or builds a
 * new Sensor from the port, baud and address fields. When connecting fails it offers a discovery
 * dialog. Baud rate and bus address are changed by writing a sensor parameter over the open link,
 * closing it and reconnecting with the new setting. Parameter menu commands copy the form's fields
 * into the sensor through updateSensorInfo, write them, flush when asked, and read the values
 * back. Closing the form saves connection settings, stops background work and deletes the temp
 * file.
 */
using System;
using System.Data;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Net.Sockets;
using System.Net.NetworkInformation;
using Scanner;

namespace LannoVel
{
    public partial class SensorForm3
    {

 
        #region event handlers
         
        //connect to current sensor
        private void connectBtn_Click(object sender, EventArgs e)
        {
            currentMeasureLbl.Visible = false;
            valCh = 2;
            // A serial stream is stopped only when a current sensor exists, is connected and is
            // streaming right now; the stream button's caption then goes back to its start text.
            if ((SensorCollection.Instance.currentSensor != null) && (SensorCollection.Instance.currentSensor.isConnected) && (SensorCollection.Instance.currentSensor.isInMeasureThreadNow()))              
            {
                SensorCollection.Instance.currentSensor.scanMeasureStop();
                startMeasureThreadBtn.Text = resourceManager.GetString("MeasureStream");
            }
            // The Ethernet stream state is asked of the collection, not of a sensor, so it is
            // stopped even when there is no current sensor and the new-sensor branch below runs.
            if (SensorCollection.Instance.isInEthernetMeasureThreadNow())
            {
                stopStreamEth();
            }
            // The 100 ms pause runs on the UI thread, so the form does not respond during it; it
            // sits between stopping the streams and the close or connect that follows.
            System.Threading.Thread.Sleep(100);
            measureCountLbl.Text = " - ";
            // Three outcomes follow. A connected sensor is disconnected. A known but unconnected
            // sensor is connected, with a fallback to discovery. With no current sensor, a new
            // Sensor is built from the comPort, br2 and ca2 fields.
            if (SensorCollection.Instance.currentSensor != null)
            {
                #region sensor is connected, we wanna disconnect
                if (SensorCollection.Instance.currentSensor.isConnected)
                {
                    // Every close in this handler is preceded by setting the sensor's timeouts to
                    // 100.
                    SensorCollection.Instance.currentSensor.setTimeOuts(100);
                    SensorCollection.Instance.currentSensor.close();

                    // Disconnecting sets the caption back to its identify text and disables every
                    // group that needs a live link, including the menu write and flush items.
                    connectBtn.Text = resourceManager.GetString("DeviceIdentification");
                    tlbSensorData.Enabled = false;
                    groupBox.Enabled = false;
                    groupBox4.Enabled = false;
                    groupBox6.Enabled = false;
                    tlbCAN.Enabled = false;
                    tlbAnalog.Enabled = false;
                    getSingleMeasureBtn.Enabled = false;
                    // In this branch the stream button stays enabled while checkEthernet is
                    // ticked; the other disconnect branch below disables it whatever the checkbox
                    // says.
                    if (!checkEthernet.Checked)
                    {
                    startMeasureThreadBtn.Enabled = false;
                    }                    
                    writeSettingsToolStripMenuItem.Enabled = false;
                    flushSettingsToolStripMenuItem.Enabled = false;
                }
                #endregion


                else
                {
                    #region sensor exist and he isnt connected(try to connect)
                    // On success the caption switches to the disconnect text and the same set of
                    // controls is enabled as in every other successful connect in this handler.
                    if (SensorCollection.Instance.currentSensor.connect())
                    {
                        connectBtn.Text = resourceManager.GetString("DeviceDisconnect");
                        tlbSensorData.Enabled = true;
                        groupBox.Enabled = true;
                        groupBox4.Enabled = true;
                        groupBox6.Enabled = true;
                        tlbCAN.Enabled = true;
                        tlbAnalog.Enabled = true;
                        getSingleMeasureBtn.Enabled = true;
                        startMeasureThreadBtn.Enabled = true;
                        writeSettingsToolStripMenuItem.Enabled = true;
                        flushSettingsToolStripMenuItem.Enabled = true;

                       

                        // The display digit count is set from the measuring range only when the user
                        // has not chosen one. Range < 1 gives 5, 1–9 gives 4, 10–99 gives 3, 100
                        // and above gives 2. The item index is digitCapacity - 2, so dCapacity
                        // must hold at least four items, for 2 to 5 digits.
                        if ((dCapacity.Text == "")|| (dCapacity.SelectedItem == null))
                        {
                            if (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 1)
                            {
                                digitCapacity = 5;
                            }
                            else if ((SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 10) && (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 1))
                            {
                                digitCapacity = 4;
                            }
                            else if ((SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 100) && (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 10))
                            {
                                digitCapacity = 3;
                            }
                            else if ((SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 100))
                            {
                                digitCapacity = 2;
                            }
                            dCapacity.SelectedItem = dCapacity.Items[digitCapacity - 2];
                        }
                        // The status line joins the status text, the serial number, the port and
                        // the speed, separated by " : ".
                        statusLbl.Text = resourceManager.GetString("CurrentSensorStatusString") + " " + SensorCollection.Instance.currentSensor.ha.wDeviceSerial.ToString() + " : " + SensorCollection.Instance.currentSensor.port + " : " + SensorCollection.Instance.currentSensor.speed;
                    }
                    else
                    {
                        // Connect failed while the caption still reads the disconnect text, so the
                        // form last showed the link as open. The link is closed and the controls
                        // reset as in the disconnect branch, and the form's tmpfileName is also
                        // copied to the collection, which no other branch here does.
                        if(connectBtn.Text == resourceManager.GetString("DeviceDisconnect"))
                        {
                            SensorCollection.Instance.currentSensor.setTimeOuts(100);
                            SensorCollection.Instance.currentSensor.close();
                            SensorCollection.Instance.tmpfileName = tmpfileName;

                            connectBtn.Text = resourceManager.GetString("DeviceIdentification");
                            tlbSensorData.Enabled = false;
                            groupBox.Enabled = false;
                            groupBox4.Enabled = false;
                            groupBox6.Enabled = false;
                            tlbCAN.Enabled = false;
                            tlbAnalog.Enabled = false;
                            getSingleMeasureBtn.Enabled = false;
                            startMeasureThreadBtn.Enabled = false;
                            writeSettingsToolStripMenuItem.Enabled = false;
                            flushSettingsToolStripMenuItem.Enabled = false;
                        }
                        else
                        {
                        //sensor isnt connected(try to connect error)
                        statusLbl.Text = resourceManager.GetString("stateLblST1");

                        // Otherwise the status shows offline and a modal yes/no box asks whether
                        // to run discovery. Only Yes leads further; No or any other result leaves
                        // the sensor unconnected.
                        MessageForm messageForm = new MessageForm(this.Location.X, this.Location.Y, resourceManager.GetString("MFFormName"),resourceManager.GetString("MFTXT"), resourceManager.GetString("MFYes"), resourceManager.GetString("MFNo"));
                        messageForm.ShowDialog(this);
                        if (messageForm.result == DialogResult.Yes)
                        {
                            // The discovery dialog is modal and is stored in the shared
                            // discoverForm field. It is disposed as soon as it closes, and
                            // whatever sensor it leaves as currentSensor is what the check below
                            // examines.
                            discoverForm = new DiscoverForm(true, this.Location.X, this.Location.Y, resourceManager.GetString("DFormName_"), resourceManager.GetString("DDiscoverGroup"), resourceManager.GetString("DBaudRate"), resourceManager.GetString("DDiscover"), resourceManager.GetString("DClose"), resourceManager.GetString("DState1"), resourceManager.GetString("DState2"));
                            discoverForm.ShowDialog(this);

                            discoverForm.Dispose();

                            // The wait and the reconnect run only when discovery found a sensor with
                            // a valid serial and range that is not yet connected.
                            if ((SensorCollection.Instance.currentSensor != null) && (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange > 0) && (SensorCollection.Instance.currentSensor.ha.wDeviceSerial > 0) && (!SensorCollection.Instance.currentSensor.isConnected))
                            {
                                System.Threading.Thread.Sleep(100);

                            // If this second connect fails, nothing else changes: the controls
                            // stay disabled and the status keeps its offline text.
                            if (SensorCollection.Instance.currentSensor.connect())
                            {
                                connectBtn.Text = resourceManager.GetString("DeviceDisconnect");
                                tlbSensorData.Enabled = true;
                                groupBox.Enabled = true;
                                groupBox4.Enabled = true;
                                groupBox6.Enabled = true;
                                tlbCAN.Enabled = true;
                                tlbAnalog.Enabled = true;
                                getSingleMeasureBtn.Enabled = true;
                                startMeasureThreadBtn.Enabled = true;
                                writeSettingsToolStripMenuItem.Enabled = true;
                                flushSettingsToolStripMenuItem.Enabled = true;
                                

                                // Same digit rule as in the first connect, e.g. a range of 5 gives
                                // 4 digits and selects item 2.
                                if ((dCapacity.Text == "") || (dCapacity.SelectedItem == null))
                                {
                                    if (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 1)
                                    {
                                        digitCapacity = 5;
                                    }
                                    else if ((SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 10) && (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 1))
                                    {
                                        digitCapacity = 4;
                                    }
                                    else if ((SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 100) && (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 10))
                                    {
                                        digitCapacity = 3;
                                    }
                                    else if ((SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 100))
                                    {
                                        digitCapacity = 2;
                                    }
                                    dCapacity.SelectedItem = dCapacity.Items[digitCapacity - 2];
                                }
                                statusLbl.Text = resourceManager.GetString("CurrentSensorStatusString") + " " + SensorCollection.Instance.currentSensor.ha.wDeviceSerial.ToString() + " : " + SensorCollection.Instance.currentSensor.port + " : " + SensorCollection.Instance.currentSensor.speed;
                            }
                            }
                        }
                        else if (messageForm.result == DialogResult.No)
                        {
                           // no op
                        }
                        #endregion
                    }
                  }
                }
            }
            #region sensor doesnt exist
            else//currentSensor == null
            {
                // With no current sensor, the collection is reset and a fresh Sensor is subscribed
                // to the connected and not-tested events before it is added, so those events reach
                // this form from its first connect.
                SensorCollection.Instance.setDefault();
                Sensor sensor = new Sensor();
                sensor.tmpfileName = tmpfileName;
                sensor.sensorConnected += new Sensor.SensorConnected(s_sensorConnected);
                sensor.sensorNotTested += new Sensor.SensorNotTested(s_sensorNotTested);
                // The list is cleared and currentSensor nulled after setDefault, so the new sensor
                // becomes the only entry when it is added.
                SensorCollection.Instance.sensorsList.Clear();
                SensorCollection.Instance.currentSensor = null;
          
                // The digit-count block below reads SensorCollection.Instance.currentSensor rather
                // than the local sensor, so it relies on addSensor or connect having made this
                // sensor current.
                SensorCollection.Instance.addSensor(sensor);
                try
                {
                    // A non-numeric baud or address field ends the click without connecting: the
                    // sensor just added leaves the collection again and the status shows offline.
                    sensor.speed = (Sensor._BaudRate)int.Parse(br2.Text);
                    // Any integer baud is accepted because casting an int to an enum does no range
                    // check. The address must fit a byte, 0 to 255, so "256" throws and ends the
                    // click like a non-numeric entry.
                    sensor.address = byte.Parse(ca2.Text);
                }
                catch (Exception mer)
                {
                    SensorCollection.Instance.sensorsList.Clear();
                    SensorCollection.Instance.currentSensor = null;
                    statusLbl.Text = resourceManager.GetString("stateLblST1");
                    return;
                }
                // The port name is taken from comPort exactly as typed, and the link then opens
                // with the parsed speed and address.
                sensor.port = comPort.Text;
                if (sensor.connect())
                {
                    sensor.tmpfileName = tmpfileName;
                    connectBtn.Text = resourceManager.GetString("DeviceDisconnect");
                    tlbSensorData.Enabled = true;
                    groupBox.Enabled = true;
                    groupBox4.Enabled = true;
                    groupBox6.Enabled = true;
                    tlbCAN.Enabled = true;
                    tlbAnalog.Enabled = true;
                    getSingleMeasureBtn.Enabled = true;
                    startMeasureThreadBtn.Enabled = true;
                    writeSettingsToolStripMenuItem.Enabled = true;
                    flushSettingsToolStripMenuItem.Enabled = true;


                    // Same digit rule again; e.g. a range of 50 gives 3 digits and selects item 1.
                    if ((dCapacity.Text == "") || (dCapacity.SelectedItem == null))
                    {
                        if (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 1)
                        {
                            digitCapacity = 5;
                        }
                        else if ((SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 10) && (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 1))
                        {
                            digitCapacity = 4;
                        }
                        else if ((SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 100) && (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 10))
                        {
                            digitCapacity = 3;
                        }
                        else if ((SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 100))
                        {
                            digitCapacity = 2;
                        }
                        dCapacity.SelectedItem = dCapacity.Items[digitCapacity - 2];
                    }
                    SensorCollection.Instance.addSensor(sensor);
  
                }
                else
                {
                    #region sensor isnt connected (connect error)
                    // On failure the handlers are detached. Removing a newly built delegate works
                    // because two delegates compare equal when their target and method match.
                    sensor.sensorConnected -= new Sensor.SensorConnected(s_sensorConnected);
                    sensor.sensorNotTested -= new Sensor.SensorNotTested(s_sensorNotTested);
                    // The collection is emptied before the dialog, so afterwards currentSensor is
                    // null unless discovery sets one.
                    SensorCollection.Instance.sensorsList.Clear();
                    SensorCollection.Instance.currentSensor = null;
                    statusLbl.Text = resourceManager.GetString("stateLblST1");

                    MessageForm messageForm = new MessageForm(this.Location.X, this.Location.Y, resourceManager.GetString("MFFormName"), resourceManager.GetString("MFTXT"), resourceManager.GetString("MFYes"), resourceManager.GetString("MFNo"));
                    messageForm.ShowDialog(this);
                    if (messageForm.result == DialogResult.Yes)
                    {
                        // Any exception from the discovery dialog is swallowed, and the check
                        // below still runs on whatever state discovery left behind.
                        try
                        {
                            discoverForm = new DiscoverForm(true, this.Location.X, this.Location.Y, resourceManager.GetString("DFormName_"), resourceManager.GetString("DDiscoverGroup"), resourceManager.GetString("DBaudRate"), resourceManager.GetString("DDiscover"), resourceManager.GetString("DClose"), resourceManager.GetString("DState1"), resourceManager.GetString("DState2"));
                            discoverForm.ShowDialog(this);

                            discoverForm.Dispose();
                        }
                        catch (Exception de)
                        {
                           
                        }
                        // This path mirrors the earlier discovery branch, except that a successful
                        // reconnect here does not update the status line.
                        if ((SensorCollection.Instance.currentSensor != null) && (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange > 0) && (SensorCollection.Instance.currentSensor.ha.wDeviceSerial > 0) && (!SensorCollection.Instance.currentSensor.isConnected))
                        {
                            System.Threading.Thread.Sleep(100);

                            if (SensorCollection.Instance.currentSensor.connect())
                            {
                                connectBtn.Text = resourceManager.GetString("DeviceDisconnect");
                                tlbSensorData.Enabled = true;
                                groupBox.Enabled = true;
                                groupBox4.Enabled = true;
                                groupBox6.Enabled = true;
                                tlbCAN.Enabled = true;
                                tlbAnalog.Enabled = true;
                                getSingleMeasureBtn.Enabled = true;
                                startMeasureThreadBtn.Enabled = true;
                                writeSettingsToolStripMenuItem.Enabled = true;
                                flushSettingsToolStripMenuItem.Enabled = true;


                                // Digit rule once more; e.g. a range of 250 gives 2 digits and
                                // selects item 0.
                                if ((dCapacity.Text == "") || (dCapacity.SelectedItem == null))
                                {
                                    if (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 1)
                                    {
                                        digitCapacity = 5;
                                    }
                                    else if ((SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 10) && (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 1))
                                    {
                                        digitCapacity = 4;
                                    }
                                    else if ((SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 100) && (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 10))
                                    {
                                        digitCapacity = 3;
                                    }
                                    else if ((SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 100))
                                    {
                                        digitCapacity = 2;
                                    }
                                    dCapacity.SelectedItem = dCapacity.Items[digitCapacity - 2];
                                }
                            }
                        }
                    }
                    else if (messageForm.result == DialogResult.No)
                    {
                        // Answering No clears the collection once more, so it stays empty with no
                        // current sensor.
                        SensorCollection.Instance.sensorsList.Clear();
                        SensorCollection.Instance.currentSensor = null;
                        
                    }
                  #endregion
                }
            }

            #endregion            
        }      

        //set sensor baudrate
        private void setBaudRate_Click(object sender, EventArgs e)
        {
            setBR();
        }

        /// <summary>
        /// Changes the sensor's baud rate. The rate typed in baudRate is encoded as rate / 2400, or
        /// as 128 for 921600, and written to parameter 4; the link is then closed and reopened at
        /// the new speed. Nothing is sent when there is no current sensor, when it is not
        /// connected, or when the text is not a number.
        /// </summary>
        private void setBR()
        {


            if (SensorCollection.Instance.currentSensor != null)
            {
                // Handlers are removed before they are added, so repeated baud changes attach each
                // handler once.
                SensorCollection.Instance.currentSensor.sensorConnected -= new Sensor.SensorConnected(s_sensorConnected);
                SensorCollection.Instance.currentSensor.sensorNotTested -= new Sensor.SensorNotTested(s_sensorNotTested);
                SensorCollection.Instance.currentSensor.sensorConnected += new Sensor.SensorConnected(s_sensorConnected);
                SensorCollection.Instance.currentSensor.sensorNotTested += new Sensor.SensorNotTested(s_sensorNotTested);                
                
                if (SensorCollection.Instance.currentSensor.isConnected)
                {
                    // Parameter 4, one word long, is the slot that receives the baud code.
                    Sensor.Parameter60x par = new Sensor.Parameter60x();
                    par.address = 4;
                    par.length = 1;
                    ushort _val = 0;
                    // a rate that is no number is not sent
                    uint rate;
                    if (!uint.TryParse(baudRate.Text.Trim(), out rate))
                        return;

                    // Worked codes: 115200 gives 48, 9600 gives 4, and 921600 is special-cased to
                    // 128. The division truncates, so 10000 gives 4, and any rate below 2400 gives
                    // 0.
                    if (rate == 921600u)
                    {
                        _val = 128;
                    }
                    else 
                    {
                    _val = (ushort)(rate/2400u);                    
                    }
                    object val = _val;
                    // The code is written over the link that is still open at the old rate. Only
                    // after close does the speed property change, and connect then reopens the
                    // link at the new rate.
                    SensorCollection.Instance.currentSensor.writeParameterUshort(par, ref val);
                    SensorCollection.Instance.currentSensor.close();
                    // Decoding reverses the encoding: 128 maps to br_921600 and any other code to
                    // code × 2400. So 48 becomes 115200, a typed 10000 becomes 9600, and 307200,
                    // whose code is also 128, maps to br_921600.
                    if (_val == 128)
                    {
                        SensorCollection.Instance.currentSensor.speed = Sensor._BaudRate.br_921600;
                    }
                    else
                    {
                        SensorCollection.Instance.currentSensor.speed = (Sensor._BaudRate)(_val * 2400u);                        
                    }
                    if (SensorCollection.Instance.currentSensor.connect())
                    {
                        // br2 is updated only after a successful reconnect, and isready is false
                        // while br2 changes and through the 100 ms pause. If connect fails, br2
                        // keeps the old rate while the sensor's speed already holds the new one.
                        isready = false;
                        br2.Text = baudRate.Text;
                        System.Threading.Thread.Sleep(100);                       
                        isready = true;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the sensor's current speed value to parameter 4 as it stands, instead of deriving
        /// a code from the baudRate text. It then closes and reconnects, decoding the value with
        /// the same 128 or × 2400 rule as setBR. Unlike setBR, it does not re-attach the event
        /// handlers.
        /// </summary>
        private void setBR2()
        {
            if (SensorCollection.Instance.currentSensor != null)
            {
               
                if (SensorCollection.Instance.currentSensor.isConnected)
                {
                    Sensor.Parameter60x par = new Sensor.Parameter60x();
                    par.address = 4;
                    par.length = 1;
                    ushort _val = (ushort)SensorCollection.Instance.currentSensor.speed;
                    object val = _val;
                    SensorCollection.Instance.currentSensor.writeParameterUshort(par, ref val);
                    SensorCollection.Instance.currentSensor.close();
                    if (_val == 128)
                    {
                        SensorCollection.Instance.currentSensor.speed = Sensor._BaudRate.br_921600;
                    }
                    else
                    {
                        SensorCollection.Instance.currentSensor.speed = (Sensor._BaudRate)(_val * 2400u);
                    }
                    if (SensorCollection.Instance.currentSensor.connect())
                    {
                        isready = false;
                        br2.Text = baudRate.Text;
                        System.Threading.Thread.Sleep(100);          
                        isready = true;
                    }
                }
            }
        }

        //Set sensor address
        private void setComAddress_Click(object sender, EventArgs e)
        {
            setCA();
        }

        /// <summary>
        /// Changes the bus address. The comAddress value goes to parameter 3 over the open link;
        /// then the link is closed, the host-side address is set and the link is reopened. The
        /// handlers are re-attached first, as in setBR.
        /// </summary>
        private void setCA()
        {
            if (SensorCollection.Instance.currentSensor != null)
            {
                SensorCollection.Instance.currentSensor.sensorConnected -= new Sensor.SensorConnected(s_sensorConnected);
                SensorCollection.Instance.currentSensor.sensorNotTested -= new Sensor.SensorNotTested(s_sensorNotTested);
                SensorCollection.Instance.currentSensor.sensorConnected += new Sensor.SensorConnected(s_sensorConnected);
                SensorCollection.Instance.currentSensor.sensorNotTested += new Sensor.SensorNotTested(s_sensorNotTested);

                if (SensorCollection.Instance.currentSensor.isConnected)
                {
                    Sensor.Parameter60x par = new Sensor.Parameter60x();
                    par.address = 3;
                    par.length = 1;
                    // An address outside 0..65535 is not sent. The value is later cast to byte, so
                    // anything from 256 up wraps (300 becomes 44) on the host side while the full
                    // value goes to the sensor.
                    ushort _val;
                    if (!ushort.TryParse(comAddress.Text.Trim(), out _val))
                        return;
                    object val = _val;
                    SensorCollection.Instance.currentSensor.writeParameterUshort(par, ref val);
                    // The write has already gone out on the old address; the link closes before
                    // the host-side address changes, so connect reopens with the new one.
                    SensorCollection.Instance.currentSensor.close();
                    SensorCollection.Instance.currentSensor.address = (byte)_val;
                    if (SensorCollection.Instance.currentSensor.connect())
                    {
                        // As in setBR, isready is cleared while ca2 takes the new address.
                        isready = false;
                        ca2.Text = comAddress.Text;
                        isready = true;
                    }
                }
            }
        }

        /// <summary>
        /// Sends the sensor's current address back to parameter 3 and cycles the link. The connect
        /// result is ignored and no text box is updated.
        /// </summary>
        private void setCA2()
        {
            if (SensorCollection.Instance.currentSensor != null)
            {
               
                if (SensorCollection.Instance.currentSensor.isConnected)
                {
                    Sensor.Parameter60x par = new Sensor.Parameter60x();
                    par.address = 3;
                    par.length = 1;
                    ushort _val = SensorCollection.Instance.currentSensor.address;
                    object val = _val;
                    SensorCollection.Instance.currentSensor.writeParameterUshort(par, ref val);
                    SensorCollection.Instance.currentSensor.close();
                    SensorCollection.Instance.currentSensor.address = (byte)_val;
                    SensorCollection.Instance.currentSensor.connect();

                }
            }
        }

        //set  baudrate and address
        private void setBRAndCA()
        {
            // Writes the address, then the baud code, over one open link and cycles it once,
            // whereas setCA and setBR each reopen separately. Both texts go through Parse here, so
            // a non-numeric field throws to the caller. If only the baud text is bad, the address
            // has already been written and set on the host while the link stays open.
            if (SensorCollection.Instance.currentSensor != null)
            {


                if (SensorCollection.Instance.currentSensor.isConnected)
                {
                    Sensor.Parameter60x par = new Sensor.Parameter60x();
                    par.address = 3;
                    par.length = 1;
                    ushort _val = ushort.Parse(comAddress.Text.Trim());
                    object val = _val;
                    SensorCollection.Instance.currentSensor.writeParameterUshort(par, ref val);                    
                    SensorCollection.Instance.currentSensor.address = (byte)_val;

                    Sensor.Parameter60x par2 = new Sensor.Parameter60x();
                    par2.address = 4;
                    par2.length = 1;
                    ushort _val2 = 0;

                    if (uint.Parse(baudRate.Text.Trim()) == 921600u)
                    {
                        _val2 = 128;
                    }
                    else
                    {
                        // Same encoding as setBR, with the baud text parsed a second time; e.g.
                        // 57600 gives 24.
                        _val2 = (ushort)(uint.Parse(baudRate.Text.Trim()) / 2400u);
                    }
                    object val2 = _val2;
                    SensorCollection.Instance.currentSensor.writeParameterUshort(par2, ref val2);
                    if (_val2 == 128)
                    {
                        SensorCollection.Instance.currentSensor.speed = Sensor._BaudRate.br_921600;
                    }
                    else
                    {
                        SensorCollection.Instance.currentSensor.speed = (Sensor._BaudRate)(_val2 * 2400u);
                    }

                    // Speed and address are both set before the single close and connect, so the
                    // reopen uses both new values; the connect result is not checked.
                    SensorCollection.Instance.currentSensor.close();
                    SensorCollection.Instance.currentSensor.connect();
                }
            }
        }
     

        /// <summary>
        /// Only a positive last measurement is written as pZero_Point; at 0 or below nothing is
        /// sent. The parameter is looked up by name, and measureCurrent runs after the write.
        /// </summary>
        private void currentZeroLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if ((SensorCollection.Instance.currentSensor != null) && (SensorCollection.Instance.currentSensor.currentMeasure > 0))
            {
                 
                object val = SensorCollection.Instance.currentSensor.currentMeasure;
                SensorCollection.Instance.currentSensor.writeParameter(SensorCollection.Instance.currentSensor.getParameter("pZero_Point"), ref val);
                SensorCollection.Instance.measureCurrent();

            }
        }

        /// <summary>
        /// Writes 0 as a ushort to pZero_Point, then calls measureCurrent; nothing here checks
        /// whether the link is open.
        /// </summary>
        private void defaultZeroLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (SensorCollection.Instance.currentSensor != null)
            {
                object val = (ushort)0;
                SensorCollection.Instance.currentSensor.writeParameter(SensorCollection.Instance.currentSensor.getParameter("pZero_Point"), ref val);
                SensorCollection.Instance.measureCurrent();               
            }
        }

        #region Menu
        /// <summary>
        /// The steps run in a fixed order: form values are written, the collection flushes, a
        /// one-second pause blocks the UI thread, and the parameters are read back.
        /// </summary>
        private void writeToFlashToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SensorCollection.Instance.currentSensor != null)
            {



                writeAllParams();

                SensorCollection.Instance.flushCurrent();

                System.Threading.Thread.Sleep(1000);
                SensorCollection.Instance.readCurrentParameters();
            }
        }
        
        //read all parameters
        private void readAllParametersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SensorCollection.Instance.currentSensor != null)
            {
                SensorCollection.Instance.readCurrentParameters();       
            }
        }

        //wtite all parameters
        private void writeAllParametersToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (SensorCollection.Instance.currentSensor != null)
            {
                writeAllParams();
       
            }
        }
        /// <summary>
        /// Writes the collection's current parameters and reads them back, without first copying
        /// the form fields into the sensor. If the write or the read throws, the read is tried once
        /// more in the catch, and an exception there reaches the caller.
        /// </summary>
        public void writeAllParams2()
        {
            try
            {            
            
            SensorCollection.Instance.writeCurrentParameters();
           
            SensorCollection.Instance.readCurrentParameters(); 

            }
            catch(Exception e)
            {
               SensorCollection.Instance.readCurrentParameters();
            }
        }

        //write
        public void writeAllParams()
        {
            // Address and baud are compared as text, so "05" against address 5 still calls setCA.
            // The address is handled first, so setBR then writes over the link already reopened at
            // the new address.
            try
            {
                if (SensorCollection.Instance.currentSensor.address.ToString() != this.comAddress.Text.Trim())
                {
                    this.setCA();
                }
                // The baud comparison uses BaudRate cast to int, while setBR and updateSensorInfo
                // work with the speed field.
                if (((int)SensorCollection.Instance.currentSensor.BaudRate).ToString() != this.baudRate.Text.Trim())
                {
                this.setBR();
                }
                // updateSensorInfo then copies every field, speed and address included once more.
                // Any exception from it, such as a non-numeric field, skips writeCurrentParameters
                // entirely, and only the read in the catch runs.
                updateSensorInfo();
                SensorCollection.Instance.writeCurrentParameters();
           
            SensorCollection.Instance.readCurrentParameters(); 

            }
            catch(Exception e)
            {
               // An exception thrown inside this catch is not handled here and reaches the menu
               // handler.
               SensorCollection.Instance.readCurrentParameters();
            }





        }

        /// <summary>
        /// Copies the form's controls into the current sensor's fields without sending anything.
        /// Combo choices are matched against localized resource strings, so a text that matches
        /// none falls to the else value, or for ALMode keeps the previous value. Numbers go through
        /// Parse, so a bad field throws, leaving the fields set before it changed and the rest
        /// untouched.
        /// </summary>
        private void updateSensorInfo()
        {
            if (SensorCollection.Instance.currentSensor == null)
            {
                return;
            }

            if (mainStreamCombo.Text == resourceManager.GetString("ICPRSMODTByStream"))
            {
                SensorCollection.Instance.currentSensor.pModeTransferData = 1;
            }
            else
            {
                SensorCollection.Instance.currentSensor.pModeTransferData = 0;
            }
            SensorCollection.Instance.currentSensor.speed = (Sensor._BaudRate)int.Parse(baudRate.Text);
            // byte.Parse throws for addresses above 255, although setCA sends values up to 65535;
            // the rest of this method is then skipped.
            SensorCollection.Instance.currentSensor.address = byte.Parse(comAddress.Text);
            if (samplingMode.Text == resourceManager.GetString("CPSMTrigger"))
            {
                SensorCollection.Instance.currentSensor.sampleSync = true;
            }
            else
            {
                SensorCollection.Instance.currentSensor.sampleSync = false;
            }
            SensorCollection.Instance.currentSensor.averagedValue = ushort.Parse(averagedValNum.Text);
            if (averageMethod.Text == resourceManager.GetString("CPMA_2"))
            {
                SensorCollection.Instance.currentSensor.averagedMode = (UInt16)Sensor._AverageMode.TimeAveraging;
            }
            else
            {
                SensorCollection.Instance.currentSensor.averagedMode = (UInt16)Sensor._AverageMode.NumberOfResults;
            }
             SensorCollection.Instance.currentSensor.lockTimeResult = ushort.Parse(lockRes.Text);
            SensorCollection.Instance.currentSensor.maxIntegrationTime = ushort.Parse(integrationLimit.Text);
            SensorCollection.Instance.currentSensor.samplingPeriod =uint.Parse(samplingPeriod.Text);
            SensorCollection.Instance.currentSensor.autoStream = autoStream.Checked;
            // Outside trigger mode the sampling period is raised to at least 100: 50 becomes 100
            // and 250 stays. In trigger mode 50 is kept.
            if (samplingMode.Text != resourceManager.GetString("CPSMTrigger"))
            {
                if (SensorCollection.Instance.currentSensor.samplingPeriod < 100)
                {
                    SensorCollection.Instance.currentSensor.samplingPeriod = 100;
                }
            };
            // A text matching none of the four mode strings leaves conALMode unchanged.
            if (ALMode.Text == resourceManager.GetString("CPALOM_1"))
            {
                SensorCollection.Instance.currentSensor.conALMode = Sensor._ConAlMode.BeyondTheRange;                
            }
            else if (ALMode.Text == resourceManager.GetString("CPALOM_2"))
            {
                SensorCollection.Instance.currentSensor.conALMode = Sensor._ConAlMode.MutualSynchronization;
            }
            else if (ALMode.Text == resourceManager.GetString("CPALOM_3"))
            {
                SensorCollection.Instance.currentSensor.conALMode = Sensor._ConAlMode.ZeroSet;
            }
            else if (ALMode.Text == resourceManager.GetString("CPALOM_4"))
            {
                SensorCollection.Instance.currentSensor.conALMode = Sensor._ConAlMode.LaserOnOff;
            }
            SensorCollection.Instance.currentSensor.pAnalog_Window_Beg = ushort.Parse(wBegin.Text);
            SensorCollection.Instance.currentSensor.pAnalog_Window_End = ushort.Parse(wEnd.Text);
            if (outOnOff.Text == resourceManager.GetString("_on"))
            {
                SensorCollection.Instance.currentSensor.pAnalog_Output_On_Off = 1;
            }
            else
            {
                SensorCollection.Instance.currentSensor.pAnalog_Output_On_Off = 0;
            }
            // The ICPAWindow text maps to 0 and any other text to 1.
            if (wControl.Text == resourceManager.GetString("ICPAWindow"))
            {
                SensorCollection.Instance.currentSensor.pAnalog_Window_Con = 0;
            }
            else
            {
                SensorCollection.Instance.currentSensor.pAnalog_Window_Con = 1;
            }
            // Each IP box's address is stored in its string form.
            SensorCollection.Instance.currentSensor.pLAN_Destination_IP_Addr = ipBoxD.GetIPAddress.ToString();
            SensorCollection.Instance.currentSensor.pLAN_Gateway_IP_Addr = ipBoxG.GetIPAddress.ToString();
            SensorCollection.Instance.currentSensor.pLAN_Subnet_Mask = ipBoxS.GetIPAddress.ToString();
            SensorCollection.Instance.currentSensor.pLAN_Source_IP_Addr = ipBoxIP.GetIPAddress.ToString();
            if (intOnOff.Text == resourceManager.GetString("_on"))
            {
                SensorCollection.Instance.currentSensor.pLAN_Mode = 1;
            }
            else
            {
                SensorCollection.Instance.currentSensor.pLAN_Mode = 0;
            }
            if (CANOnOff.Text == resourceManager.GetString("_on"))
            {
                SensorCollection.Instance.currentSensor.pCANOnOff = true;
            }
            else
            {
                SensorCollection.Instance.currentSensor.pCANOnOff = false;
            }
            SensorCollection.Instance.currentSensor.pCANBR = uint.Parse(bRate.Text);
            // Both CAN identifiers are parsed as hexadecimal, so "7FF" gives 2047, while iIdent
            // below is parsed as decimal.
            SensorCollection.Instance.currentSensor.pCAN_Standard_Ident = ushort.Parse(sIdent.Text, System.Globalization.NumberStyles.HexNumber);
            SensorCollection.Instance.currentSensor.pCAN_Extended_Ident = uint.Parse(eIdent.Text, System.Globalization.NumberStyles.HexNumber);
            SensorCollection.Instance.currentSensor.pCAN_Ident = ushort.Parse(iIdent.Text);
            // The CAN mode is compared against the same stream string as the main stream combo:
            // that text gives 1, anything else gives 0.
            if (remInterface.Text == resourceManager.GetString("ICPRSMODTByStream"))
            {
                SensorCollection.Instance.currentSensor.pCAN_Mode = 1;
            }
            else
            {
                SensorCollection.Instance.currentSensor.pCAN_Mode = 0;
            }
        }
        //read from flash
        private void restoreFromFlashToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The parameters are read only after restoreCurrent has run.
            if (SensorCollection.Instance.currentSensor != null)
            {
                SensorCollection.Instance.restoreCurrent();

                SensorCollection.Instance.readCurrentParameters();
            }
        }

        //read single measure
        private void getSingleMeasureBtn_Click(object sender, EventArgs e)
        {

            // A single measurement is refused when there is no sensor or while its measure thread
            // is running.
            if (SensorCollection.Instance.currentSensor == null)
            {
                return;
            }
      
            if (SensorCollection.Instance.currentSensor.isInMeasureThreadNow())
            {
                return;
            }
            SensorCollection.Instance.measureCurrent();
            

        }

        /// <summary>
        /// Saves the connection settings and window height, then stops discovery and streams and
        /// deletes the temp file. Any failure silently skips everything after it, the file deletion
        /// among them.
        /// </summary>
        private void SensorForm3_FormClosed(object sender, FormClosedEventArgs e)
        {
            try
            {


                //save COM settings
                LannoVel.Properties.Settings.Default.conn_Port = comPort.Text.Trim();
                LannoVel.Properties.Settings.Default.conn_BaudRate = br2.Text.Trim();
                LannoVel.Properties.Settings.Default.conn_NetAddr = ca2.Text.Trim();
                // capacityText is parsed before the first Save. A non-numeric capacity therefore
                // throws here, and none of the settings are saved, not even the port, baud and
                // address already assigned.
                LannoVel.Properties.Settings.Default.capacity = uint.Parse(capacityText.Text.Trim());
                LannoVel.Properties.Settings.Default.Save();
                // Height is assigned after the first Save, so only the second Save persists it.
                LannoVel.Properties.Settings.Default.height = this.Height;
                LannoVel.Properties.Settings.Default.Save();
                // Background work stops in order: the discovery thread, then the serial stream
                // with a 100 ms wait, then the Ethernet stream. The temp file is deleted last.
                if (SensorCollection.Instance.discoverThread != null)
                {
                    SensorCollection.Instance.discoverThread.Abort();
                    SensorCollection.Instance.discoverThread = null;
                }
                if ((SensorCollection.Instance.currentSensor != null) && (SensorCollection.Instance.currentSensor.isInMeasureThreadNow()))
                {
                    SensorCollection.Instance.currentSensor.scanMeasureStop();
                    System.Threading.Thread.Sleep(100);
                }

                if (SensorCollection.Instance.isInEthernetMeasureThreadNow())
                {
                    stopStreamEth();
                }
                System.IO.File.Delete(tmpfileName);
            }
            catch (Exception exp)
            {
            }
        }        
        #endregion
        #endregion

        /// <summary>
        /// The handler body is empty; the AL mode choice takes effect only when updateSensorInfo
        /// reads ALMode.Text during a parameter write.
        /// </summary>
        private void ALMode_SelectedIndexChanged(object sender, EventArgs e)
        {

        }
    }
}
