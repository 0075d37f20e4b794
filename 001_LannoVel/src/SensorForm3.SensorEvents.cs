#define DEBUG
using System;
using System.Windows.Forms;
using System.Threading;
using System.Net;
using System.Resources;
using ZedGraph;
using Scanner;

namespace LannoVel
{
	public partial class SensorForm3 : System.Windows.Forms.Form
	{
		#region Functions

		public void setSettings(Sensor sensor)
		{
			// если датчик не установлен - очищаем все поля
			if (sensor == null)
			{
				#region Пустые данные

				CANOnOff.Text = "";
				bRate.Text = "";
				sIdent.Text = "";
				eIdent.Text = "";
				iIdent.Text = "";

				remInterface.Text = "";

				ipBoxD.SetIPAddress(IPAddress.Parse("0.0.0.0"));
				ipBoxG.SetIPAddress(IPAddress.Parse("0.0.0.0"));
				ipBoxS.SetIPAddress(IPAddress.Parse("0.0.0.0"));
				ipBoxIP.SetIPAddress(IPAddress.Parse("0.0.0.0"));
				interfaceOnOff.Text = "";
				intOnOff.Text = "";

				outOnOff.Text = "";
				wControl.Text = "";
				wBegin.Text = "";
				wEnd.Text = "";

				#endregion

				return;
			}

			#region Основные данные - ICP

			// запись основных данных в форму
			// ищем главный поток с датчика
			if (sensor.pModeTransferData == 1)
			{
				mainStreamCombo.Text = (resourceManager.GetString("ICPRSMODTByStream"));
			}
			else
			{
				mainStreamCombo.Text = (resourceManager.GetString("ICPRSMODTBySingle"));
			}

			// показ режима не должен запускать его обработчик: тот перезаписал бы период в датчике
			samplingMode.SelectedIndexChanged -= new EventHandler(samplingMode_SelectedIndexChanged);
			if (sensor.TypeOfSynchronization == Sensor._SampleSync.Trigger)
			{
				samplingMode.Text = (resourceManager.GetString("CPSMTrigger"));
			}
			else
			{
				samplingMode.Text = (resourceManager.GetString("CPSMTime"));
			}
			samplingMode.SelectedIndexChanged += new EventHandler(samplingMode_SelectedIndexChanged);
			samplingPeriod.Text = Convert.ToString(sensor.samplingPeriod);

			// запись данных о подключении
			baudRate.Text = ((int)sensor.BaudRate).ToString();
			comAddress.Text = Convert.ToString(sensor.address);

			// запись данных о подключении для C2
			br2.SelectedIndexChanged -= new EventHandler(br2_SelectedIndexChanged);
			ca2.TextChanged -= new EventHandler(ca2_TextChanged);

			br2.Text = ((int)sensor.speed).ToString();
			ca2.Text = Convert.ToString(sensor.address);
			
			br2.SelectedIndexChanged += new EventHandler(br2_SelectedIndexChanged);
			ca2.TextChanged += new EventHandler(ca2_TextChanged);

			// запись данных об усреднении
			switch ((UInt16)sensor.AverageMode)
			{
				case 0:
					averageMethod.Text = resourceManager.GetString("CPMA_1");
					averagedValLbl.Text = "cnt";
					break;
				case 1:
					averageMethod.Text = resourceManager.GetString("CPMA_2");
					averagedValLbl.Text = resourceManager.GetString("ms");
					break;
			}
			averagedValNum.Text = Convert.ToString(sensor.averagedValue);

			lockRes.Text = Convert.ToString(sensor.lockTimeResult);
			integrationLimit.Text = Convert.ToString(sensor.maxIntegrationTime);
			autoStream.Checked = sensor.autoStream;


			// если датчик уже подключен - записываем мод аларма
			if (sensor.isConnected && SensorCollection.Instance.currentSensor != null)
			{
				switch (sensor.ConALMode)
				{
					case Sensor._ConAlMode.BeyondTheRange: // Dwell mode
						ALMode.Text = resourceManager.GetString("CPALOM_1");
						break;

					case Sensor._ConAlMode.MutualSynchronization: // Alarm Indication mode
						ALMode.Text = resourceManager.GetString("CPALOM_2");
						break;

					case Sensor._ConAlMode.ZeroSet: // Window mode
						ALMode.Text = resourceManager.GetString("CPALOM_3");
						break;

					case Sensor._ConAlMode.LaserOnOff: // Alarm Indication mode is disabled
						ALMode.Text = resourceManager.GetString("CPALOM_4");
						break;
				}
			}

			#endregion

			#region Настройки CAN

			if (sensor.pCANOnOff)
			{
				CANOnOff.Text = (resourceManager.GetString("_on"));
			}
			else
			{
				CANOnOff.Text = (resourceManager.GetString("_off"));
			}
			bRate.Text = sensor.pCANBR.ToString();
			sIdent.Text = sensor.pCAN_Standard_Ident.ToString("X2");
			eIdent.Text = sensor.pCAN_Extended_Ident.ToString("X2");
			iIdent.Text = sensor.pCAN_Ident.ToString();

			if (sensor.pCAN_Mode == 1)
			{
				remInterface.Text = (resourceManager.GetString("ICPRSMODTByStream"));
			}
			else
			{
				remInterface.Text = (resourceManager.GetString("ICPRSMODTBySingle"));
			}

			#endregion

			#region Настройки Ethernet

			// IPAddress.Parse throws on an empty or malformed string, so every LAN address field
			// must hold a valid dotted address before this point.
			ipBoxD.SetIPAddress(IPAddress.Parse(sensor.pLAN_Destination_IP_Addr));
			ipBoxG.SetIPAddress(IPAddress.Parse(sensor.pLAN_Gateway_IP_Addr));
			ipBoxS.SetIPAddress(IPAddress.Parse(sensor.pLAN_Subnet_Mask));
			ipBoxIP.SetIPAddress(IPAddress.Parse(sensor.pLAN_Source_IP_Addr));

			if (sensor.pLAN_Mode == 1)
			{
				intOnOff.Text = (resourceManager.GetString("_on"));
			}
			else
			{
				intOnOff.Text = (resourceManager.GetString("_off"));
			}

			#endregion

			#region Настройки Analog

			if (sensor.pAnalog_Output_On_Off == 1)
			{
				outOnOff.Text = (resourceManager.GetString("_on"));
			}
			else
			{
				outOnOff.Text = (resourceManager.GetString("_off"));
			}
			if (sensor.pAnalog_Window_Con == 0)
			{
				wControl.Text = (resourceManager.GetString("ICPAWindow"));
			}
			else
			{
				wControl.Text = (resourceManager.GetString("ICPAFull"));
			}
			wBegin.Text = Convert.ToString(sensor.pAnalog_Window_Beg);
			wEnd.Text = Convert.ToString(sensor.pAnalog_Window_End);

			#endregion
		}

		public void setInfo(Sensor.RF60x_HELLO_ANSWER ha)
		{
			deviceType.Text = ha.bDeviceType.ToString();
			firmwareRelease.Text = ha.bcDeviceModificaton.ToString();
			serialNum.Text = ha.wDeviceSerial.ToString();
			baseDistance.Text = ha.wDeviceBaseDistance.ToString();
			measureRange.Text = ha.wDeviceMeasureRange.ToString();
		}

		public void clearInfo()
		{
			deviceType.Text = "-";
			serialNum.Text = "-";
			baseDistance.Text = "-";
			measureRange.Text = "-";
			firmwareRelease.Text = "-";
		}
		#endregion

		#region Events

		#region New sensor

		public void newSensorSet(Sensor s, EventArgs e)
		{
			// addSensor делает датчик текущим до события, поэтому обработчики добавляются
			// каждому датчику, по одному разу
			s.sensorConnected -= new Sensor.SensorConnected(s_sensorConnected);
			s.sensorNotTested -= new Sensor.SensorNotTested(s_sensorNotTested);
			s.sensorConnected += new Sensor.SensorConnected(s_sensorConnected);
			s.sensorNotTested += new Sensor.SensorNotTested(s_sensorNotTested);

			// обновляем параметры
			s.readParametersStructure();
			setParametersStructure(s);
		}

		#endregion

		#region OnSWReceived thread

		// для отсоединения безопасным потоком
		public void detachsafely()
		{
			// blockDetach is raised while reloadSafely writes the connection fields. A detach
			// request arriving during that window is dropped instead of tearing the connection
			// down.
			if (blockDetach) return;

			detach();

			writeSettingsToolStripMenuItem.Enabled = false;
			flushSettingsToolStripMenuItem.Enabled = false;

			currentMeasureLbl.Text = disconnectedText;
			statusLbl.Text = "";
			currentMeasureLbl.Visible = true;

			startMeasureThreadBtn.Text = resourceManager.GetString("MeasureStream");
		}

		public void s_sensorNotTested(EventArgs e)
		{
			// The sensor event may arrive off the UI thread, so the detach is marshalled onto the
			// form's thread with BeginInvoke before any control is touched.
			this.BeginInvoke(new InvokeDelegate(detachsafely));
		}

		#endregion

		#region Sensor connection

		public void s_sensorConnected(bool b, EventArgs e)
		{
			writeSettingsToolStripMenuItem.Enabled = true;
			flushSettingsToolStripMenuItem.Enabled = true;

			if (SensorCollection.Instance.currentSensor != null && SensorCollection.Instance.currentSensor.isConnected)
			{
				SensorCollection.Instance.readCurrentParameters();
			}

			// The stored zero is copied into zeroPoint only when it is positive, so a zero or negative
			// value keeps the previous zeroPoint. A value above 65535 would be truncated by the cast.
			if (SensorCollection.Instance.currentSensor.zero > 0)
			{
				zeroPoint = (UInt16)SensorCollection.Instance.currentSensor.zero;
			}

			if (b == true)
			{
				statusLbl.Text = (resourceManager.GetString("CurrentSensorStatusString") + " " +
					SensorCollection.Instance.currentSensor.ha.wDeviceSerial.ToString() + " : " +
					SensorCollection.Instance.currentSensor.port + " : " +
					SensorCollection.Instance.currentSensor.speed);
			}
			else
			{
				statusLbl.Text = (resourceManager.GetString("CurrentSensorStatusString") + " " +
					SensorCollection.Instance.currentSensor.ha.wDeviceSerial.ToString() + " : " +
					SensorCollection.Instance.currentSensor.port + " : " +
					SensorCollection.Instance.currentSensor.speed);
			}
		}

		#endregion

		#region Default sensor params update

		public void defSensorUpdate(Sensor s, EventArgs e)
		{
			// обновляем параметры
			s.readParametersStructure();
			setParametersStructure(s);
		}

		public void defSensorSet(EventArgs e)
		{
			setParametersStructure(null);
		}

		#endregion

		#region Sensor measure update

		public void sensorMeasureScan(double d, EventArgs e)
		{
			// если получили исключительный сигнал - сбрасываем отображение
			if (d == 191919)
			{
				measureLbl.Text = " - " + resourceManager.GetString("mm");
				zedGraph.Refresh();
				zedGraph.Invalidate();
				return;
			}
			// Scales the raw reading into millimetres as range × raw / 16384, using
			// ha.wDeviceMeasureRange as the range factor. For example, with a range of 50 and a raw
			// value of 8192, the label shows 25 mm.
			d = (float)(SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange) * (float)(d) / 16384f; // результат в мм


			// Only capacities 2 to 5 produce text. Any other value leaves the previous reading in
			// the label while the chart still refreshes.
			if (digitCapacity == 5)
			{
				measureLbl.Text = d.ToString(" 0.00000 ") + resourceManager.GetString("mm");
			}
			else
				if (digitCapacity == 4)
				{
					measureLbl.Text = d.ToString(" 0.0000 ") + resourceManager.GetString("mm");
				}
				else
					if (digitCapacity == 3)
					{
						measureLbl.Text = d.ToString(" 0.000 ") + resourceManager.GetString("mm");
					}
					else
						if (digitCapacity == 2)
						{
							measureLbl.Text = d.ToString(" 0.00 ") + resourceManager.GetString("mm");
						}

			zedGraph.Refresh();
			zedGraph.Invalidate();
		}

		#endregion

		#region Discover thread

		public void reloadSafely()
		{
			// The discovery thread reference is cleared first, and the current sensor is reset so
			// that it is taken only from a fresh discovery result.
			SensorCollection.Instance.discoverThread = null;
			SensorCollection.Instance.currentSensor = null;

			// если что-то нашли
			if (SensorCollection.Instance.sensorsList.Count > 0)
			{
				//мы всегда работаем с самым первым в списке
				SensorCollection.Instance.setCurrent(SensorCollection.Instance.sensorsList[0]);
			}

			if (SensorCollection.Instance.currentSensor == null)
				return;

			// читаем параметры девайса
			if (SensorCollection.Instance.currentSensor.isConnected == false)
			{
				#region читаем данные только подключившись

				// This branch runs only when the sensor was not already connected. The decimals
				// are chosen again below for the connected case, so both checks are needed.
				if (!SensorCollection.Instance.currentSensor.connect())
					return;

				// устанавливаем текущую точность отображения дял данного датчика
				// выбирая её в зависимости от диапозона измерений
				if (dCapacity.Text == "" || dCapacity.SelectedItem == null)
				{
					// Picks the number of decimals from the measuring range: below 1 gives 5,
					// below 10 gives 4, below 100 gives 3, and 100 or more gives 2. A range of 25
					// therefore shows three decimals.
					if (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 1) digitCapacity = 5;
					else
						if (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 10 && SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 1)
							digitCapacity = 4;
						else
							if (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 100 && SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 10)
								digitCapacity = 3;
							else
								if (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 100)
									digitCapacity = 2;

					// dCapacity items are indexed by capacity minus 2, so the list must hold at
					// least four entries ordered from 2 to 5 decimals, or this indexing throws.
					dCapacity.SelectedItem = dCapacity.Items[digitCapacity - 2];
				}

				#endregion
			}

			SensorCollection.Instance.currentSensor.readParametersStructure();
			setParametersStructure(SensorCollection.Instance.currentSensor);

			// меняем текст в статусе
			statusLbl.Text = (resourceManager.GetString("CurrentSensorStatusString") + " " +
				SensorCollection.Instance.currentSensor.ha.wDeviceSerial.ToString() + " : " +
				SensorCollection.Instance.currentSensor.port + " : " +
				SensorCollection.Instance.currentSensor.speed);

			connectBtn.Text = (resourceManager.GetString("DeviceDisconnect"));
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

			// устанавливаем текущую точность отображения дял данного датчика
			// выбирая её в зависимости от диапозона измерений
			if (dCapacity.Text == "" || dCapacity.SelectedItem == null)
			{
				if (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 1) digitCapacity = 5;
				else
					if (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 10 && SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 1)
						digitCapacity = 4;
					else
						if (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 100 && SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 10)
							digitCapacity = 3;
						else
							if (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 100)
								digitCapacity = 2;

				dCapacity.SelectedItem = dCapacity.Items[digitCapacity - 2];
			}

			// blockDetach must be cleared on the normal path. If an assignment throws, the
			// exception is swallowed and blockDetach stays true, so later detaches are ignored.
			try
			{
				blockDetach = true;

				comPort.Text = SensorCollection.Instance.currentSensor.port;
				baudRate.Text = ((int)SensorCollection.Instance.currentSensor.BaudRate).ToString();
				br2.Text = baudRate.Text;
				comAddress.Text = SensorCollection.Instance.currentSensor.address.ToString();
				ca2.Text = comAddress.Text;

				Thread.Sleep(10);

				blockDetach = false;
			}
			catch (Exception)
			{
			}
		}

		public void Instance_discoverReady(EventArgs e)
		{
			this.BeginInvoke(new InvokeDelegate(reloadSafely));
		}

		#endregion

		#endregion

		#region Realization methods

		#region Connection

		private void discoverToolStripMenuItem_Click(object sender, System.EventArgs e)
		{
			// скрываем данные о текущем измерении
			currentMeasureLbl.Visible = false;

			// соз дем экземпляр формы
			// если это первый запуск формы обнаружения
			try
			{
				discoverForm = new DiscoverForm(true, this.Location.X, this.Location.Y,
					resourceManager.GetString("DFormName_"), resourceManager.GetString("DDiscoverGroup"),
					resourceManager.GetString("DBaudRate"), resourceManager.GetString("DDiscover"),
					resourceManager.GetString("DClose"), resourceManager.GetString("DState1"),
					resourceManager.GetString("DState2"));

				// показываем 
				discoverForm.ShowDialog(this);

				// по закрытии формы освобождаем ресурс
				discoverForm.Dispose();

				// заполняем информацию о последнем датчике
				// только при этом и можно будет менять конфигурационные данные
				// т.е. добавлять более одного датчика к программе     

				if (SensorCollection.Instance.currentSensor != null &&
					SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange > 0 &&
					SensorCollection.Instance.currentSensor.ha.wDeviceSerial > 0)
				{
					if (SensorCollection.Instance.currentSensor.isConnected == false)
					{
						if (SensorCollection.Instance.currentSensor.connect() == true)
						{
							connectBtn.Text = (resourceManager.GetString("DeviceDisconnect"));
							tlbSensorData.Enabled = true;
							groupBox.Enabled = true;
							groupBox4.Enabled = true;
							groupBox6.Enabled = true;

							tlbCAN.Enabled = true;
							tlbAnalog.Enabled = true;
							getSingleMeasureBtn.Enabled = true;
							startMeasureThreadBtn.Enabled = true;

							// устанавливаем текущую точность отображения дял данного датчика
							// выбирая её в зависимости от диапозона измерений
							if (dCapacity.Text == "" || dCapacity.SelectedItem == null)
							{
								if (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 1) digitCapacity = 5;
								else
									if (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 10 && SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 1)
										digitCapacity = 4;
									else
										if (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 100 && SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 10)
											digitCapacity = 3;
										else
											if (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 100)
												digitCapacity = 2;

								dCapacity.SelectedItem = dCapacity.Items[digitCapacity - 2];
							}
						}
					}
					else
					{
						connectBtn.Text = (resourceManager.GetString("DeviceDisconnect"));
						tlbSensorData.Enabled = true;
						groupBox.Enabled = true;
						groupBox4.Enabled = true;
						groupBox6.Enabled = true;

						tlbCAN.Enabled = true;
						tlbAnalog.Enabled = true;
						getSingleMeasureBtn.Enabled = true;
						startMeasureThreadBtn.Enabled = true;

						// устанавливаем текущую точность отображения дял данного датчика
						// выбирая её в зависимости от диапозона измерений
						if (dCapacity.Text == "" || dCapacity.SelectedItem == null)
						{
							if (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 1) digitCapacity = 5;
							else
								if (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 10 && SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 1)
									digitCapacity = 4;
								else
									if (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange < 100 && SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 10)
										digitCapacity = 3;
									else
										if (SensorCollection.Instance.currentSensor.ha.wDeviceMeasureRange >= 100)
											digitCapacity = 2;

							dCapacity.SelectedItem = dCapacity.Items[digitCapacity - 2];
						}
					}
				}
			}
			catch (Exception)
			{
			}
		}

		private void interfaceCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			setRS();
		}

		/// <summary>
		/// Установка RS485 интерфейса
		/// </summary>
		private void setRS()
		{
			netAddrLbl.Enabled = true;
			comAddress.Enabled = true;

			// если датчик уже подключен - проверям соединение перед установкой датчика
			// чтоб не споткнуться и окончательно не отключить интерфейс
			// и не начать перебор скоростей обмена
			if (SensorCollection.Instance.currentSensor != null)
			{
				if (SensorCollection.Instance.currentSensor.isConnected == true)
				{
				}
			}
		}

		/// <summary>
		/// Установка Ethernet интерфейса
		/// </summary>
		private void setAI()
		{

		}

		private void addInterface_SelectedIndexChanged(object sender, EventArgs e)
		{
			setAI();
		}

		#endregion

		#region Checking

		/// <summary>
		/// Тестирует непосредственное подключение для скорости, введённой в соответствующем поле
		/// </summary>
		public bool check()
		{
			if (SensorCollection.Instance.currentSensor != null && SensorCollection.Instance.currentSensor.isConnected == true)
			{
				SensorCollection.Instance.currentSensor.close();
			}

			// Any open sensor is closed and the collection reset before probing, so the new sensor
			// becomes the only entry and the probe starts from a clean list.
			SensorCollection.Instance.setDefault();

			// а если открывается к этому моменту локальный порт - кидаем
			Sensor s = new Sensor();
			s.tmpfileName = tmpfileName;

			s.sensorConnected += new Sensor.SensorConnected(s_sensorConnected);
			s.sensorNotTested += new Sensor.SensorNotTested(s_sensorNotTested);

			s.pAnalog = tlbAnalog.Enabled;
			s.pCan = tlbCAN.Enabled;
			s.pEthernet = tlbEthernet.Enabled;

			// пробуем подключиться
			SensorCollection.Instance.sensorsList.Clear();
			SensorCollection.Instance.currentSensor = null;
			SensorCollection.Instance.addSensor(s);

			// пытаемся подключиться к данному датчику, если подключилось - то отключаем его
			// пробуем открыть связь; нечисловая скорость или адрес - как неудачная попытка
			int speed_;
			byte address_;
			if (Int32.TryParse(baudRate.Text, out speed_) && Byte.TryParse(comAddress.Text, out address_) &&
				s.tryConnect(comPort.Text, speed_, address_) == true)
			{
				s.readParametersStructure();
				// After a successful probe the port is closed again. The controls are disabled
				// until the user connects explicitly.
				s.close();
				connectBtn.Text = (resourceManager.GetString("DeviceIdentification"));
				tlbSensorData.Enabled = false;
				groupBox.Enabled = false;
				groupBox4.Enabled = false;
				groupBox6.Enabled = false;

				tlbCAN.Enabled = false;
				tlbAnalog.Enabled = false;
				getSingleMeasureBtn.Enabled = false;
				startMeasureThreadBtn.Enabled = false;

				return true;
			}

			return false;
		}

		private void checkPortBtn_Click(object sender, EventArgs e)
		{
			// valCh is set to 1 before the port check is run.
			valCh = 1;

			if (check()) // если чек дал положительный результат
			{
				// отключаем поля данных об устройстве 
				tlbSensorData.Enabled = false;

				// раскрываем поля настроек датчика и устанавливаем нужные данные в них
				// если датчик подключился - устанавливаем данные
				setParametersStructure(SensorCollection.Instance.currentSensor);
			}
			else // если чек отрицательный результат
			{
				// очищаем поля настроек датчика
				setParametersStructure(null);

				MessageForm messageForm;

				messageForm = new MessageForm(this.Location.X, this.Location.Y,
					resourceManager.GetString("MFFormName"), resourceManager.GetString("MFTXT"),
					resourceManager.GetString("MFYes"), resourceManager.GetString("MFNo"));

				// показываем 
				messageForm.ShowDialog(this);

				if (messageForm.result == DialogResult.Yes) // если сообщение о попытке обнаружения - да
				{
					// пробуем обнаружить устройство 
					discoverForm = new DiscoverForm(true, this.Location.X, this.Location.Y,
						resourceManager.GetString("DFormName_"), resourceManager.GetString("DDiscoverGroup"),
						resourceManager.GetString("DBaudRate"), resourceManager.GetString("DDiscover"),
						resourceManager.GetString("DClose"), resourceManager.GetString("DState1"),
						resourceManager.GetString("DState2"));

					// показываем 
					discoverForm.ShowDialog(this);

					// по закрытии формы освобождаем ресурс
					discoverForm.Dispose();
				}
			}
		}

		#endregion

		#endregion
	}
}
