/*
 * Keeps the sensor form's settings in step with its controls and the connected sensor. Named
 * connection sets (port, speed, address) are read from addons.xml into setList and shown as a
 * menu, and item__Click uses that menu to fill the connection fields, delete entries or clear the
 * collection. Saved settings files are looked up through dict by menu text, deserialized into a
 * Sensor, copied onto SensorCollection.Instance.currentSensor and written out. Most text boxes are
 * checked in their TextChanged handlers and reset to "0" when the text does not parse. Redraws
 * that must not collide with a running measurement thread are queued through BeginInvoke.
 */
using System;
using System.IO.Ports;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Globalization;

using Core.Profiles;
using Scanner;
using System.Windows.Forms;
using System.Threading;
using System.Diagnostics;
using System.Resources;
using Core;

namespace LannoVel
{
	public partial class SensorForm3 : Form
	{
		private static long time			= 0;
		private static long time2			= 0;
		
		/// <summary>
		/// Static, so every SensorForm3 shares one profile; clearProfileSafe empties it and resets
		/// its capacity from capacityText.
		/// </summary>
		public static Profile profile		= new Profile();
		
		private static double lastReading         = 0.0;
		/// <summary>
		/// Parameterless delegate for BeginInvoke, which queues clearProfileSafe or changeAM on the
		/// form's message loop to run after the current event handler returns.
		/// </summary>
		public delegate void InvokeDelegate();

		/// Function to open sets from file
		/// </summary>
		private void openSetList() {
			// Clears the menu and setList before reading, so a missing addons.xml leaves both
			// empty with no separator or Clear item.
			try {
				loadFromCollectionToolStripMenuItem.DropDownItems.Clear();
				setList.Clear();
				if (!File.Exists("addons.xml"))
					return;
				using (XmlTextReader textReader = new XmlTextReader("addons.xml")) {
					// With a null resolver, external references in addons.xml are not fetched
					// while reading.
					textReader.XmlResolver = null;
					while (textReader.Read()) {
						XmlNodeType nType = textReader.NodeType;
						if (nType == XmlNodeType.Element) {
							// Only elements named RF603Set become sets, at any depth; the root
							// element and any others are passed over.
							if (textReader.Name == "RF603Set") {
								RF603Set set = new RF603Set();
		
								set.name    = textReader.GetAttribute("name");
								// A missing or non-numeric speed or address makes int.Parse throw
								// and jumps to the catch; sets parsed before that element stay in
								// setList, but no menu items are built for them.
								set.speed   = int.Parse(textReader.GetAttribute("speed"));
								set.port    = textReader.GetAttribute("port");
								set.address = int.Parse(textReader.GetAttribute("address"));
		
								setList.Add(set);
							}
						}
					}
				}
				
				foreach(RF603Set set in setList) {
					// Each set gets a parent item titled with its name and two children, Set and
					// Delete, each tagged with the set. All of them go to item__Click, which picks
					// its action by item text, so a parent is only acted on if its set is itself
					// named "Clear", "Delete" or "Set".
					ToolStripMenuItem mItem1 = new ToolStripMenuItem();
					mItem1.Text         = set.name;
					mItem1.Tag          = set;
					mItem1.Click       += new EventHandler(item__Click);
					
					ToolStripMenuItem s = new ToolStripMenuItem();
					s.Text              = "Set";
					s.Tag               = set;
					s.Click            += new EventHandler(item__Click);
					mItem1.DropDownItems.Add(s);

					s                   = new ToolStripMenuItem();
					s.Text              = "Delete";
					s.Tag               = set;
					s.Click            += new EventHandler(item__Click);
					mItem1.DropDownItems.Add(s);
					
					loadFromCollectionToolStripMenuItem.DropDownItems.Add(mItem1);
				}
				
				ToolStripSeparator ts = new ToolStripSeparator();
				loadFromCollectionToolStripMenuItem.DropDownItems.Add(ts);
				
				// The Clear item has no Tag; item__Click recognises it by its text alone.
				ToolStripMenuItem mItem2 = new ToolStripMenuItem();
				mItem2.Text              = "Clear";
				mItem2.Click            += new EventHandler(item__Click);
				loadFromCollectionToolStripMenuItem.DropDownItems.Add(mItem2);
			} catch(Exception) {
				// This only creates the file when it is absent, giving it an empty LannoVels root;
				// an existing file that failed to parse is left as it is.
				if (!File.Exists("addons.xml")) {
					File.Create("addons.xml");
					
					using (XmlWriter writer = XmlWriter.Create("addons.xml")) {
						writer.WriteStartElement("LannoVels");
						writer.WriteEndElement();
					}
				}
			}
			// The same load runs a second time with every exception ignored, rebuilding the menu
			// from whatever addons.xml now holds.
			try {
				loadFromCollectionToolStripMenuItem.DropDownItems.Clear();
				setList.Clear();
				if (!File.Exists("addons.xml"))
					return;
				using (XmlTextReader textReader = new XmlTextReader("addons.xml")) {
					textReader.XmlResolver = null;
					while (textReader.Read()) {
						XmlNodeType nType = textReader.NodeType;
						if (nType == XmlNodeType.Element) {
							if (textReader.Name == "RF603Set") {
								RF603Set set = new RF603Set();
		
								set.name    = textReader.GetAttribute("name");
								set.speed   = int.Parse(textReader.GetAttribute("speed"));
								set.port    = textReader.GetAttribute("port");
								set.address = int.Parse(textReader.GetAttribute("address"));
		
								setList.Add(set);
							}
						}
					}
				}
				
				foreach(RF603Set set in setList) {
					ToolStripMenuItem mItem1 = new ToolStripMenuItem();
					mItem1.Text         = set.name;
					mItem1.Tag          = set;
					mItem1.Click       += new EventHandler(item__Click);
					
					ToolStripMenuItem s = new ToolStripMenuItem();
					s.Text              = "Set";
					s.Tag               = set;
					s.Click            += new EventHandler(item__Click);
					mItem1.DropDownItems.Add(s);

					s                   = new ToolStripMenuItem();
					s.Text              = "Delete";
					s.Tag               = set;
					s.Click            += new EventHandler(item__Click);
					mItem1.DropDownItems.Add(s);
					
					loadFromCollectionToolStripMenuItem.DropDownItems.Add(mItem1);
				}
				
				ToolStripSeparator ts = new ToolStripSeparator();
				loadFromCollectionToolStripMenuItem.DropDownItems.Add(ts);
				
				ToolStripMenuItem mItem2 = new ToolStripMenuItem();
				mItem2.Text              = "Clear";
				mItem2.Click            += new EventHandler(item__Click);
				loadFromCollectionToolStripMenuItem.DropDownItems.Add(mItem2);
			} catch(Exception) {}
		}

		/// Function to set params by settings
		/// </summary>
		private void item__write__Click(System.Object sender, System.EventArgs e) {
			// Both guards show the same message and stop before the file is read, so nothing is
			// changed without a connected sensor.
			if (SensorCollection.Instance.currentSensor == null) {
				MessageBox.Show(noConnectedSensorText,messageCaption);
				return;
			}
			
			if (!SensorCollection.Instance.currentSensor.isConnected) {
				MessageBox.Show(noConnectedSensorText,messageCaption);
				return;
			}
			
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			XmlSerializer reader   = new XmlSerializer(typeof(Sensor));
			Sensor sensor;
			// The file path comes from dict keyed by the clicked item's text. An unknown key or a
			// missing file throws out of the handler, since no catch is present here.
			using (FileStream file = new FileStream(dict[item.Text], FileMode.Open))
				sensor = (Sensor)reader.Deserialize(file);
			
			// Only the measurement, analog, CAN and LAN parameters are copied here; speed and
			// address are handled separately below.
			SensorCollection.Instance.currentSensor.analogOut                     = sensor.analogOut;
			SensorCollection.Instance.currentSensor.averagedMode                  = sensor.averagedMode;
			SensorCollection.Instance.currentSensor.averagedValue                 = sensor.averagedValue;
			SensorCollection.Instance.currentSensor.conALMode                     = sensor.conALMode;
			SensorCollection.Instance.currentSensor.currentMeasure                = sensor.currentMeasure;
			SensorCollection.Instance.currentSensor.laserLevel                    = sensor.laserLevel;
			SensorCollection.Instance.currentSensor.lockTimeResult                = sensor.lockTimeResult;
			SensorCollection.Instance.currentSensor.maxIntegrationTime            = sensor.maxIntegrationTime;
			SensorCollection.Instance.currentSensor.pAnalog                       = sensor.pAnalog;
			SensorCollection.Instance.currentSensor.pAnalog_Output_On_Off         = sensor.pAnalog_Output_On_Off;
			SensorCollection.Instance.currentSensor.pAnalog_Window_Beg            = sensor.pAnalog_Window_Beg;
			SensorCollection.Instance.currentSensor.pAnalog_Window_Con            = sensor.pAnalog_Window_Con;
			SensorCollection.Instance.currentSensor.pAnalog_Window_End            = sensor.pAnalog_Window_End;
			SensorCollection.Instance.currentSensor.pCANBR                        = sensor.pCANBR;
			SensorCollection.Instance.currentSensor.pCANOnOff                     = sensor.pCANOnOff;
			SensorCollection.Instance.currentSensor.pCAN_Extended_Ident           = sensor.pCAN_Extended_Ident;
			SensorCollection.Instance.currentSensor.pCAN_Ident                    = sensor.pCAN_Ident;
			SensorCollection.Instance.currentSensor.pCAN_Mode                     = sensor.pCAN_Mode;
			SensorCollection.Instance.currentSensor.pCAN_Standard_Ident           = sensor.pCAN_Standard_Ident;
			SensorCollection.Instance.currentSensor.pCan                          = sensor.pCan;
			SensorCollection.Instance.currentSensor.pEthernet                     = sensor.pEthernet;
			SensorCollection.Instance.currentSensor.pModeTransferData             = sensor.pModeTransferData;
			SensorCollection.Instance.currentSensor.pLAN_Destination_IP_Addr      = sensor.pLAN_Destination_IP_Addr;
			SensorCollection.Instance.currentSensor.pLAN_Gateway_IP_Addr          = sensor.pLAN_Gateway_IP_Addr;
			SensorCollection.Instance.currentSensor.pLAN_Mode                     = sensor.pLAN_Mode;
			SensorCollection.Instance.currentSensor.pLAN_Source_IP_Addr           = sensor.pLAN_Source_IP_Addr;
			SensorCollection.Instance.currentSensor.pLAN_Subnet_Mask              = sensor.pLAN_Subnet_Mask;
			SensorCollection.Instance.currentSensor.sampleSync                    = sensor.sampleSync;
			SensorCollection.Instance.currentSensor.samplingPeriod                = sensor.samplingPeriod;
			SensorCollection.Instance.currentSensor.sensorEnabled                 = sensor.sensorEnabled;
			SensorCollection.Instance.currentSensor.zero                          = sensor.zero;
			
			// writeAllParams2 runs after every field has been copied, so the sensor receives the
			// complete set from the file in one pass.
			writeAllParams2();
			
			// setBR runs only when the file's rate differs from the connected sensor's, so a file
			// with the same rate leaves the rate alone; the same rule holds for the address below.
			if (SensorCollection.Instance.currentSensor.speed != sensor.speed) {
				baudRate.Text = ((int)sensor.speed).ToString();
				setBR();
			}
			
			if (SensorCollection.Instance.currentSensor.address != sensor.address) {
				comAddress.Text = sensor.address.ToString();
				setCA();
			}
		}
		
		/// Function to set params by settings with sets ports and address
		/// </summary>
		private void item__writef__Click(System.Object sender, System.EventArgs e) {
			
			// Same guards and file lookup as item__write__Click.
			if (SensorCollection.Instance.currentSensor == null) {
				MessageBox.Show(noConnectedSensorText,messageCaption);
				return;
			}
			
			if (!SensorCollection.Instance.currentSensor.isConnected) {
				MessageBox.Show(noConnectedSensorText,messageCaption);
				return;
			}
			
			ToolStripMenuItem item = (ToolStripMenuItem)sender;
			XmlSerializer reader   = new XmlSerializer(typeof(Sensor));
			Sensor sensor;
			using (FileStream file = new FileStream(dict[item.Text], FileMode.Open))
				sensor = (Sensor)reader.Deserialize(file);
			
			// As in item__write__Click, speed and address are taken from the file after the
			// parameters are written; unlike it, this handler then stores everything in flash.
			SensorCollection.Instance.currentSensor.analogOut                     = sensor.analogOut;
			SensorCollection.Instance.currentSensor.averagedMode                  = sensor.averagedMode;
			SensorCollection.Instance.currentSensor.averagedValue                 = sensor.averagedValue;
			SensorCollection.Instance.currentSensor.conALMode                     = sensor.conALMode;
			SensorCollection.Instance.currentSensor.currentMeasure                = sensor.currentMeasure;
			SensorCollection.Instance.currentSensor.laserLevel                    = sensor.laserLevel;
			SensorCollection.Instance.currentSensor.lockTimeResult                = sensor.lockTimeResult;
			SensorCollection.Instance.currentSensor.maxIntegrationTime            = sensor.maxIntegrationTime;
			SensorCollection.Instance.currentSensor.pAnalog                       = sensor.pAnalog;
			SensorCollection.Instance.currentSensor.pAnalog_Output_On_Off         = sensor.pAnalog_Output_On_Off;
			SensorCollection.Instance.currentSensor.pAnalog_Window_Beg            = sensor.pAnalog_Window_Beg;
			SensorCollection.Instance.currentSensor.pAnalog_Window_Con            = sensor.pAnalog_Window_Con;
			SensorCollection.Instance.currentSensor.pAnalog_Window_End            = sensor.pAnalog_Window_End;
			SensorCollection.Instance.currentSensor.pCANBR                        = sensor.pCANBR;
			SensorCollection.Instance.currentSensor.pCANOnOff                     = sensor.pCANOnOff;
			SensorCollection.Instance.currentSensor.pCAN_Extended_Ident           = sensor.pCAN_Extended_Ident;
			SensorCollection.Instance.currentSensor.pCAN_Ident                    = sensor.pCAN_Ident;
			SensorCollection.Instance.currentSensor.pCAN_Mode                     = sensor.pCAN_Mode;
			SensorCollection.Instance.currentSensor.pCAN_Standard_Ident           = sensor.pCAN_Standard_Ident;
			SensorCollection.Instance.currentSensor.pCan                          = sensor.pCan;
			SensorCollection.Instance.currentSensor.pEthernet                     = sensor.pEthernet;
			SensorCollection.Instance.currentSensor.pModeTransferData             = sensor.pModeTransferData;
			SensorCollection.Instance.currentSensor.pLAN_Destination_IP_Addr      = sensor.pLAN_Destination_IP_Addr;
			SensorCollection.Instance.currentSensor.pLAN_Gateway_IP_Addr          = sensor.pLAN_Gateway_IP_Addr;
			SensorCollection.Instance.currentSensor.pLAN_Mode                     = sensor.pLAN_Mode;
			SensorCollection.Instance.currentSensor.pLAN_Source_IP_Addr           = sensor.pLAN_Source_IP_Addr;
			SensorCollection.Instance.currentSensor.pLAN_Subnet_Mask              = sensor.pLAN_Subnet_Mask;
			SensorCollection.Instance.currentSensor.sampleSync                    = sensor.sampleSync;
			SensorCollection.Instance.currentSensor.samplingPeriod                = sensor.samplingPeriod;
			SensorCollection.Instance.currentSensor.sensorEnabled                 = sensor.sensorEnabled;
			SensorCollection.Instance.currentSensor.zero                          = sensor.zero;

			writeAllParams2();
			
			if (SensorCollection.Instance.currentSensor.speed != sensor.speed) {
				baudRate.Text = ((int)sensor.BaudRate).ToString();
				setBR();
			}
			
			if (SensorCollection.Instance.currentSensor.address != sensor.address) {
				comAddress.Text = sensor.address.ToString();
				setCA();
			}
			SensorCollection.Instance.flushCurrent();
		}

		/// Function to select one of all functions in sets
		/// </summary>
		private void item__Click(System.Object sender, System.EventArgs e) {
			// Dispatches on the clicked item's text; the Clear item carries no Tag, so Tag is only
			// cast in the Delete and Set branches.
			ToolStripMenuItem item    = (ToolStripMenuItem)sender;
			if (item.Text == "Clear") {
				// Clear empties the list, writes it back with saveSetList, then rebuilds the menu
				// from the file with openSetList.
				setList.Clear();
				saveSetList();
				openSetList();
			} else if (item.Text == "Delete") {
				RF603Set set = (RF603Set)item.Tag;
				// Removes every entry equal to the tagged set in rs_, name, port, address and
				// speed. The i-- re-checks the slot the next entry slides into: for [A, B, A]
				// deleting A, i=0 removes A giving [B, A], i goes back to 0 and keeps B, then i=1
				// removes the second A.
				for(int i=0;i<setList.Count;i++)
					if ((setList[i].rs_ == set.rs_) && (setList[i].name == set.name) && (setList[i].port == set.port) && (setList[i].address == set.address) &&
					    (setList[i].speed == set.speed)) {
						setList.RemoveAt(i);
						i--;
					}
				saveSetList();
				openSetList();
			} else if (item.Text == "Set") {
				// Set only detaches and fills the connection fields; no connection is opened in
				// this handler.
				detach();

				RF603Set set = (RF603Set)item.Tag;
				comPort.Text = set.port;
				baudRate.Text = set.speed.ToString();
				comAddress.Text = set.address.ToString();
				// connect reads the rate and address from br2 and ca2.
				br2.Text = baudRate.Text;
				ca2.Text = comAddress.Text;
			}
		}

		/// Function to change grid\graph preferences
		/// </summary>
		private void gridOnOff_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			setGridGraph();
		}

		/// Function to ensure correctness of text format of integrationLimit TextBox
		/// </summary>
		private void integrationLimit_TextChanged(object sender, EventArgs e) {
			// Dots and commas are stripped, then the text must parse as an int or it becomes "0".
			// For example, "1.5" becomes "15", empty text becomes "0", and "-5" is kept.
			integrationLimit.Text = integrationLimit.Text.Replace(".","");
			integrationLimit.Text = integrationLimit.Text.Replace(",","");

			int n;
			if (!int.TryParse(integrationLimit.Text, out n))
				integrationLimit.Text = "0";
		}

		/// Function to ensure correctness of text format of samplingPeriod TextBox
		/// </summary>
		private void samplingPeriod_TextChanged(object sender, EventArgs e) {
			// Same rule as integrationLimit, plus an upper limit: "700000" becomes "655350".
			// Negative numbers still pass.
			samplingPeriod.Text = samplingPeriod.Text.Replace(".","");
			samplingPeriod.Text = samplingPeriod.Text.Replace(",","");

			int n;
			if (!int.TryParse(samplingPeriod.Text, out n))
				samplingPeriod.Text      = "0";
			else
				if (n > 655350)
				samplingPeriod.Text = "655350";
		}

		/// Function to ensure correctness of text format of lockRes TextBox
		/// </summary>
		private void lockRes_TextChanged(object sender, EventArgs e) {
			// Same strip-and-parse rule: "2,000" becomes "2000", and text that is not an int
			// becomes "0".
			lockRes.Text = lockRes.Text.Replace(".","");
			lockRes.Text = lockRes.Text.Replace(",","");

			int n;
			if (!int.TryParse(lockRes.Text, out n))
				lockRes.Text = "0";
		}

		/// Function to ensure correctness of text format of averagedValNum TextBox
		/// </summary>
		private void averagedValNum_TextChanged(object sender, EventArgs e) {
			// Same strip-and-parse rule as lockRes.
			averagedValNum.Text = averagedValNum.Text.Replace(".","");
			averagedValNum.Text = averagedValNum.Text.Replace(",","");

			int n;
			if (!int.TryParse(averagedValNum.Text, out n))
				averagedValNum.Text = "0";
		}

		/// Function to ensure correctness of text format of capacityText TextBox
		/// </summary>
		private void capacityText_TextChanged(object sender, EventArgs e) {
			capacityText.Text = capacityText.Text.Replace(".","");
			capacityText.Text = capacityText.Text.Replace(",","");

			// the capacity is read as an unsigned number, so a negative one becomes 0 as well
			uint n;
			if (!uint.TryParse(capacityText.Text, out n))
				capacityText.Text = "0";
		}

		/// Function to ensure correctness of text format of TextBox's which  denote window params
		/// </summary>
		private void wBegin_TextChanged(object sender, EventArgs e) {
			// Same strip-and-parse rule for the start of the window.
			wBegin.Text = wBegin.Text.Replace(".","");
			wBegin.Text = wBegin.Text.Replace(",","");

			int n;
			if (!int.TryParse(wBegin.Text, out n))
				wBegin.Text = "0";
		}

		/// <Summary>
		/// Function which ensures correcteness of text format
		/// </Summary>
		private void wEnd_TextChanged(object sender, EventArgs e) {
			// Same rule for the window's end. Begin and end are checked separately, so nothing
			// here keeps wEnd above wBegin.
			wEnd.Text = wEnd.Text.Replace(".","");
			wEnd.Text = wEnd.Text.Replace(",","");
			int n;
			if (!int.TryParse(wEnd.Text, out n))
				wEnd.Text = "0";
		}

		/// Function to ensure correctness of text format of CAN TextBox's
		/// </summary>
		private void sIdent_TextChanged(object sender, EventArgs e) {
			// After stripping dots and commas, the text must parse as hexadecimal into an int; the
			// parsed value is discarded. For example, "1A" is kept, while "G1", empty text or more
			// than eight hex digits throw and reset the text to "0".
			try {
				sIdent.Text = sIdent.Text.Replace(".","");
				sIdent.Text = sIdent.Text.Replace(",","");
					
				int.Parse(sIdent.Text.Trim(), System.Globalization.NumberStyles.HexNumber);
			} catch(Exception) {
				sIdent.Text = "0";				
			}
		}

		/// Function to ensure correctness of text format of CAN TextBox's
		/// </summary>
		private void eIdent_TextChanged(object sender, EventArgs e) {
			// Same hexadecimal check as sIdent.
			try {
				eIdent.Text = eIdent.Text.Replace(".","");
				eIdent.Text = eIdent.Text.Replace(",","");

				int.Parse(eIdent.Text.Trim(), System.Globalization.NumberStyles.HexNumber);
			} catch(Exception) {
				eIdent.Text = "0";
			}
		}

		/// Function to ensure correctness of text format of CAN TextBox's
		/// </summary>
		private void iIdent_TextChanged(object sender, EventArgs e) {
			// Same hexadecimal check as sIdent.
			try {
				iIdent.Text = iIdent.Text.Replace(".","");
				iIdent.Text = iIdent.Text.Replace(",","");

				int.Parse(iIdent.Text.Trim(), System.Globalization.NumberStyles.HexNumber);
			} catch(Exception) {
				iIdent.Text = "0";
			}
		}

		/// Function to set current zero point to position of current measurement
		/// </summary>
		private void currentPointZero_Click(object sender, EventArgs e) {
			// The zero point is first written as 0 and a measurement taken, so the value used as
			// the new zero point is read while the sensor's zero point parameter holds 0.
			// writeParameter takes the value by ref as an object, hence the boxing.
			if (SensorCollection.Instance.currentSensor != null) {
				object zero = (ushort)0;
				
				zeroPoint = 0x0000;
				SensorCollection.Instance.currentSensor.writeParameter(
					SensorCollection.Instance.currentSensor.getParameter("pZero_Point"),ref zero
				);
				SensorCollection.Instance.measureCurrent();
			}
			
			// The measured value is only adopted when it is above 0; otherwise the zero point
			// stays at 0 from the step above. zeroPoint on the form is updated alongside the value
			// written to pZero_Point.
			if (SensorCollection.Instance.currentSensor != null && SensorCollection.Instance.currentSensor.currentMeasure > 0) {
				SensorCollection.Instance.measureCurrent();
				object parameter = SensorCollection.Instance.currentSensor.currentMeasure;
				
				zeroPoint = SensorCollection.Instance.currentSensor.currentMeasure;
				SensorCollection.Instance.currentSensor.writeParameter(
					SensorCollection.Instance.currentSensor.getParameter("pZero_Point"),ref parameter
				);
				SensorCollection.Instance.measureCurrent();
			}
		}

		/// Function to reset zero point to initial value by pressing default zero point button
		/// </summary>
		private void defaultZero_Click(object sender, EventArgs e) {
			// Writes 0 to pZero_Point, mirrors it in zeroPoint and re-measures; it does nothing
			// without a current sensor.
			if (SensorCollection.Instance.currentSensor != null) {
				object zero = (ushort)0;
				
				zeroPoint      = 0x0000;
				SensorCollection.Instance.currentSensor.writeParameter(
					SensorCollection.Instance.currentSensor.getParameter("pZero_Point"), ref zero
				);
				SensorCollection.Instance.measureCurrent();
			}
		}

		/// Function which defines actions in concern with changing of measurement mode
		/// </summary>
		private void samplingMode_SelectedIndexChanged(object sender, EventArgs e) {
			// The mode is recognised by comparing the combo text with the localized CPSMTrigger
			// string, so the items must come from the same resources. Trigger mode sets the field
			// to 1 counted in "cnt"; any other mode sets the property to 100 in "mks". Setting
			// samplingPeriod.Text then goes through samplingPeriod_TextChanged.
			if (samplingMode.Text == resourceManager.GetString("CPSMTrigger")) {
				SensorCollection.Instance.currentSensor.samplingPeriod = 1;
				samplingPeriod.Text = SensorCollection.Instance.currentSensor.SamplingPeriod.ToString();
				sPeriodLbl.Text = "cnt";
			} else {
				SensorCollection.Instance.currentSensor.SamplingPeriod = 100;
				samplingPeriod.Text = SensorCollection.Instance.currentSensor.SamplingPeriod.ToString();
				sPeriodLbl.Text = "mks";
			}
		}

		/// Function which defines actions in concern with changing of averaged value mode
		/// </summary>
		private void averageMethod_SelectedIndexChanged(object sender, EventArgs e) {
			// Only the unit label changes: "cnt" for the CPMA_1 method and the localized "ms" text
			// for any other.
			if (averageMethod.Text == resourceManager.GetString("CPMA_1")) {
				averagedValLbl.Text = "cnt";
			} else {
				averagedValLbl.Text = resourceManager.GetString("ms");
			}
		}

		/// Function to describe actions in concern with scaling of y - ProfileCapacity
		/// </summary>
		private void dCapacity_SelectedIndexChanged(object sender, EventArgs e) {
			// If the text does not parse, the previous digitCapacity is reselected at index
			// digitCapacity-2, which assumes the list starts at 2. For example, a digitCapacity of
			// 4 reselects Items[2].
			try {
				digitCapacity = int.Parse(dCapacity.Text);
				
			} catch(Exception) {
				dCapacity.SelectedItem = dCapacity.Items[digitCapacity-2];
			}
		}

		/// Function which clears profile safely (with possible disable of single measurement button, etc)
		/// </summary>
		private void clearProfileSafe() {
			// The capacity comes from capacityText, which capacityText_TextChanged keeps to an
			// unsigned number; Trim drops surrounding spaces before parsing.
			profile.Clear();
			profile.setCapacity(uint.Parse(capacityText.Text.Trim()));
			
			if (SensorCollection.Instance.currentSensor != null &&SensorCollection.Instance.currentSensor.isConnected && 
			    SensorCollection.Instance.currentSensor.isInMeasureThreadNow() ) {
				// just wait next time
			} else {
				DrawGraph();
			}
		}

		/// Function to bind actions with clear profile button
		/// </summary>
		private void clearBtn_Click(object sender, EventArgs e) {
			// Queued with BeginInvoke, so the clear and any redraw run on the UI thread after this
			// click handler returns.
			BeginInvoke(new InvokeDelegate(clearProfileSafe));
		}

		/// Function including all actions that concern with change automapping
		/// </summary>
		private void changeAM() {
			// Automapping is on while checkBox2 is unchecked. The graph is redrawn only when no
			// measurement thread is running, but the form is refreshed either way.
			automapping = !checkBox2.Checked;
			if (SensorCollection.Instance.currentSensor != null && SensorCollection.Instance.currentSensor.isConnected &&
			    SensorCollection.Instance.currentSensor.isInMeasureThreadNow()) {
				// just wait next time
				this.Refresh();
			} else {
				DrawGraph();
				this.Refresh();
			}
		}

		/// Function to bind actions with changing of automap
		/// </summary>
		private void autoM_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			// Queues changeAM, which re-reads checkBox2 rather than toggling it.
			BeginInvoke(new InvokeDelegate(changeAM));
		}

		/// Function to close sensor in main menu
		/// </summary>
		private void closeToolStripMenuItem_Click(object sender, EventArgs e) {
			this.Close();
		}

		/// Function bind to AboutBox window in main menu
		/// </summary>
		private void aboutRF60xspToolStripMenuItem_Click(object sender, EventArgs e) {
			RAboutBox raboutBox = new RAboutBox();
			raboutBox.Show(this);
		}

		/// <summary>
		/// Tries to show pdf file
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void toolStripMenuItem1_Click(System.Object sender, System.EventArgs e) {
			try {
				string pdfpath = "rf603_belveren.pdf";
				Process p = new Process();
				p.StartInfo.FileName        = pdfpath;
				// With shell execute, the file opens in the program associated with PDF files. The
				// path is relative to the working directory, and any failure shows manualNotOpenedText.
				p.StartInfo.UseShellExecute = true;
				p.Start();
			}
			catch (Exception) {
				System.Windows.Forms.MessageBox.Show(manualNotOpenedText);
			}
		}

		/// Function bind to saving sensor's settings in settings xml file
		/// </summary>
		private void saveSettingsToolStripMenuItem_Click(object sender, EventArgs e) {

			// Without a current sensor the dialog is not opened; otherwise updateSensorInfo
			// refreshes the sensor data before SetSettingsName is shown modally.
			if (SensorCollection.Instance.currentSensor == null) {
				MessageBox.Show(noSensorText, saveSettingsCaption);
				
				return;
			}
			
			updateSensorInfo();
			
			// After the modal dialog closes and is disposed, loadSettingsSets reloads the saved
			// settings sets.
			SetSettingsName f = new SetSettingsName();
			f.setXStrings("", "", "", "", "");
			f.ShowDialog(this);
			f.Dispose();
			
			Thread.Sleep(100);
			
			loadSettingsSets();
		}

		/// Function bind to flag which describes writing profiles to files
		/// </summary>
		private void writeThreadDataToFileToolStripMenuItem_Click(object sender, EventArgs e) {
			// The menu item, checkBox3 and bExport are kept in step. Setting checkBox3.Checked
			// raises checkBox3_CheckedChanged only when the value changes, and that handler writes
			// the same value back, so the two handlers do not loop.
			isWriteThread            = writeThreadDataToFileToolStripMenuItem.Checked;
			checkBox3.Checked        = writeThreadDataToFileToolStripMenuItem.Checked;
			bExport.Enabled			 = checkBox3.Checked;
		}

		/// Function to set profile file name by newer Guid
		/// </summary>
		private void setTmpfName() {
			// Each call picks a new GUID-based name such as "<guid>.profile" and stores it in
			// SensorCollection.Instance too, so the form and the collection refer to the same
			// file.
			tmpfileName = Guid.NewGuid().ToString() + ".profile";
			
			SensorCollection.Instance.tmpfileName = tmpfileName;
		}

		/// Function which copies profile main bin file to some another place
		/// </summary>
		private void copyDataFileToolStripMenuItem_Click(object sender, EventArgs e) {
			// Copies only when the temporary profile file exists and is non-empty; a missing or
			// empty file shows noDataFileText. An existing target file is overwritten.
			if (File.Exists(tmpfileName)) {
				FileInfo fi = new FileInfo(tmpfileName);
				if (fi.Length > 0) {
					SaveFileDialog sf = new SaveFileDialog();
					sf.Filter = "Profile binary file|*.profile";
					DialogResult dr = sf.ShowDialog();
					if (dr == DialogResult.OK && sf.FileName != "") {
						File.Copy(tmpfileName,sf.FileName,true);
					}
				} else {
					MessageBox.Show(noDataFileText,messageCaption);
					return;
				}
			} else {
				MessageBox.Show(noDataFileText,messageCaption);
			}
		}


		/// Function to prevent update of services of window
		/// </summary>
		private void SensorForm3_Move(object sender, EventArgs e) {
			this.Refresh();
		}

		/// Function to bind actions with checkbox of grid\graph prefs
		/// </summary>
		private void checkBox1_CheckedChanged(object sender, EventArgs e) {
			setGridGraph();
		}
	
		/// Function to bind actions with checkbox of automapping flag
		/// </summary>
		private void checkBox2_CheckedChanged(object sender, EventArgs e) {
			BeginInvoke(new InvokeDelegate(changeAM));
		}
	
		/// Function to bind actions with thread flag which describes flag of writing profiles to files
		/// </summary>
		private void checkBox3_CheckedChanged(object sender, EventArgs e) {
			// Mirror of the menu handler: the checkbox drives isWriteThread, the menu check and
			// bExport.
			isWriteThread            = checkBox3.Checked;
			writeThreadDataToFileToolStripMenuItem.Checked = checkBox3.Checked;
			bExport.Enabled			 = checkBox3.Checked;
		}
		
		/// <summary>
		/// Event that occurs when the selected index is changed for br2.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void br2_SelectedIndexChanged(object sender, System.EventArgs e) {
			// Changing the rate, or the address below, detaches the sensor only once isready is
			// true.
			if (isready) detachsafely();
		}

		private void ca2_TextChanged(object sender, System.EventArgs e) {
			if (isready) detachsafely();
		}

		/// <summary>
		/// Handler for checkEthernet.CheckedChanged.
		/// </summary>
		private void checkEthernet_CheckedChanged(object sender, EventArgs e) {
			// A running serial measurement stream is stopped first, its button text is reset, and
			// the setting groups are enabled again if the sensor is still connected.
			if (SensorCollection.Instance.currentSensor != null && SensorCollection.
			    Instance.currentSensor.isInMeasureThreadNow()) {
				SensorCollection.Instance.currentSensor.scanMeasureStop();
				Thread.Sleep(100);
				startMeasureThreadBtn.Text = resourceManager.GetString("MeasureStream");
				if (SensorCollection.Instance.currentSensor.isConnected) {
					
					groupBox5.Enabled	 = true;
					bInvert.Enabled		 = true;
					groupBox.Enabled	 = true;
					groupBox4.Enabled	 = true;
					groupBox6.Enabled	 = true;
					tlbCAN.Enabled		 = true;
					tlbAnalog.Enabled	 = true;
				}
			}
			// An Ethernet stream is also stopped, so no stream is left running after the toggle.
			if (SensorCollection.Instance.isInEthernetMeasureThreadNow() ) {
				stopStreamEth();
			}
			// The stream button follows the checkbox only while the single-measurement button is
			// disabled.
			if (!getSingleMeasureBtn.Enabled) {
				startMeasureThreadBtn.Enabled = checkEthernet.Checked;
			}

			// When Ethernet is on, the device serial is shown, checkBox2 is unchecked, which turns
			// automapping on, and the checkbox is locked. changeAM is queued explicitly because
			// setting Checked to false raises checkBox2_CheckedChanged only when the value
			// actually changes.
			if (checkEthernet.Checked) {
				if (SensorCollection.Instance.currentSensor != null && SensorCollection.Instance.currentSensor.isConnected) {
					textEthernet.Text     = SensorCollection.Instance.currentSensor.ha.wDeviceSerial.ToString();
					intOnOff.Text         = "On";
				}
				checkBox2.Checked = false;
				checkBox2.Enabled = false;
				BeginInvoke(new InvokeDelegate(changeAM));
			} else {
				checkBox2.Enabled = true;
				if (SensorCollection.Instance.currentSensor != null && SensorCollection.Instance.currentSensor.isConnected) {
					// When Ethernet is turned off, the status line reads the status text, then
					// serial, port and speed, separated by " : ".
					statusLbl.Text    = resourceManager.GetString("CurrentSensorStatusString") + " " + SensorCollection.Instance.currentSensor.ha.wDeviceSerial.ToString() + " : " + 
						SensorCollection.Instance.currentSensor.port  + " : " + SensorCollection.Instance.currentSensor.speed;
				}
			}
		}
		
	
		/// Function to ensure correctness of text format of textEthernet TextBox
		/// </summary>
		private void textEthernet_TextChanged(object sender, EventArgs e) {
			// Unlike the other boxes, dots and commas are not stripped here, so "12.5" becomes
			// "0".
			int n = 0;
			if (!int.TryParse(textEthernet.Text, out n))
				textEthernet.Text = "0";
		}

		/// <summary>
		/// Refreshes list of available COM ports on mouse press.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void comPort_MouseDown(object sender, MouseEventArgs e) {
			// The list is rebuilt on every mouse press, before the dropdown opens, so ports added
			// or removed since the last press appear in the order GetPortNames returns.
			string[] ports = SerialPort.GetPortNames();
			comPort.Items.Clear();
			foreach (string port in ports)
				comPort.Items.Add(port);
		}
	}	
}
