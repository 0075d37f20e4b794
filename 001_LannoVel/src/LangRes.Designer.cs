namespace LannoVel {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class LangRes {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal LangRes() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("LannoVel.LangRes", typeof(LangRes).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string _off {
            get {
                return ResourceManager.GetString("_off", resourceCulture);
            }
        }
        
        internal static string _on {
            get {
                return ResourceManager.GetString("_on", resourceCulture);
            }
        }
        
        internal static string aboutRF60xspToolStripMenuItem {
            get {
                return ResourceManager.GetString("aboutRF60xspToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string aboutToolStripMenuItem {
            get {
                return ResourceManager.GetString("aboutToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string addCurrentSensorSettingsToolStripMenuItem {
            get {
                return ResourceManager.GetString("addCurrentSensorSettingsToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string AutoStream {
            get {
                return ResourceManager.GetString("AutoStream", resourceCulture);
            }
        }
        
        internal static string BaseDistance {
            get {
                return ResourceManager.GetString("BaseDistance", resourceCulture);
            }
        }
        
        internal static string bExport {
            get {
                return ResourceManager.GetString("bExport", resourceCulture);
            }
        }
        
        internal static string bImport {
            get {
                return ResourceManager.GetString("bImport", resourceCulture);
            }
        }
        
        internal static string bInvert {
            get {
                return ResourceManager.GetString("bInvert", resourceCulture);
            }
        }
        
        internal static string bsec {
            get {
                return ResourceManager.GetString("bsec", resourceCulture);
            }
        }
        
        internal static string Capacity {
            get {
                return ResourceManager.GetString("Capacity", resourceCulture);
            }
        }
        
        internal static string checkBox1 {
            get {
                return ResourceManager.GetString("checkBox1", resourceCulture);
            }
        }
        
        internal static string checkBox2 {
            get {
                return ResourceManager.GetString("checkBox2", resourceCulture);
            }
        }
        
        internal static string checkBox3 {
            get {
                return ResourceManager.GetString("checkBox3", resourceCulture);
            }
        }
        
        internal static string clearBtn {
            get {
                return ResourceManager.GetString("clearBtn", resourceCulture);
            }
        }
        
        internal static string closeToolStripMenuItem {
            get {
                return ResourceManager.GetString("closeToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string ConfigurationParameters {
            get {
                return ResourceManager.GetString("ConfigurationParameters", resourceCulture);
            }
        }
        
        internal static string copyDataFileToolStripMenuItem {
            get {
                return ResourceManager.GetString("copyDataFileToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string CPALOM_1 {
            get {
                return ResourceManager.GetString("CPALOM_1", resourceCulture);
            }
        }
        
        internal static string CPALOM_2 {
            get {
                return ResourceManager.GetString("CPALOM_2", resourceCulture);
            }
        }
        
        internal static string CPALOM_3 {
            get {
                return ResourceManager.GetString("CPALOM_3", resourceCulture);
            }
        }
        
        internal static string CPALOM_4 {
            get {
                return ResourceManager.GetString("CPALOM_4", resourceCulture);
            }
        }
        
        internal static string CPALOperationMode {
            get {
                return ResourceManager.GetString("CPALOperationMode", resourceCulture);
            }
        }
        
        internal static string CPMA_1 {
            get {
                return ResourceManager.GetString("CPMA_1", resourceCulture);
            }
        }
        
        internal static string CPMA_2 {
            get {
                return ResourceManager.GetString("CPMA_2", resourceCulture);
            }
        }
        
        internal static string CPMethodAveraging {
            get {
                return ResourceManager.GetString("CPMethodAveraging", resourceCulture);
            }
        }
        
        internal static string CPNumOfAveragedValues {
            get {
                return ResourceManager.GetString("CPNumOfAveragedValues", resourceCulture);
            }
        }
        
        internal static string CPPointOfZero {
            get {
                return ResourceManager.GetString("CPPointOfZero", resourceCulture);
            }
        }
        
        internal static string CPPOZCurrentPoint {
            get {
                return ResourceManager.GetString("CPPOZCurrentPoint", resourceCulture);
            }
        }
        
        internal static string CPPOZDefaultPoint {
            get {
                return ResourceManager.GetString("CPPOZDefaultPoint", resourceCulture);
            }
        }
        
        internal static string CPSamplingMode {
            get {
                return ResourceManager.GetString("CPSamplingMode", resourceCulture);
            }
        }
        
        internal static string CPSMTime {
            get {
                return ResourceManager.GetString("CPSMTime", resourceCulture);
            }
        }
        
        internal static string CPSMTrigger {
            get {
                return ResourceManager.GetString("CPSMTrigger", resourceCulture);
            }
        }
        
        internal static string CPTimeLimitForIntegration {
            get {
                return ResourceManager.GetString("CPTimeLimitForIntegration", resourceCulture);
            }
        }
        
        internal static string CPTimeLock {
            get {
                return ResourceManager.GetString("CPTimeLock", resourceCulture);
            }
        }
        
        internal static string CurrentSensorStatus {
            get {
                return ResourceManager.GetString("CurrentSensorStatus", resourceCulture);
            }
        }
        
        internal static string CurrentSensorStatusString {
            get {
                return ResourceManager.GetString("CurrentSensorStatusString", resourceCulture);
            }
        }
        
        internal static string Cycle {
            get {
                return ResourceManager.GetString("Cycle", resourceCulture);
            }
        }
        
        internal static string DBaudRate {
            get {
                return ResourceManager.GetString("DBaudRate", resourceCulture);
            }
        }
        
        internal static string DClose {
            get {
                return ResourceManager.GetString("DClose", resourceCulture);
            }
        }
        
        internal static string DComPorts {
            get {
                return ResourceManager.GetString("DComPorts", resourceCulture);
            }
        }
        
        internal static string DDiscover {
            get {
                return ResourceManager.GetString("DDiscover", resourceCulture);
            }
        }
        
        internal static string DDiscoverGroup {
            get {
                return ResourceManager.GetString("DDiscoverGroup", resourceCulture);
            }
        }
        
        internal static string DeviceDisconnect {
            get {
                return ResourceManager.GetString("DeviceDisconnect", resourceCulture);
            }
        }
        
        internal static string DeviceIdentification {
            get {
                return ResourceManager.GetString("DeviceIdentification", resourceCulture);
            }
        }
        
        internal static string DevType {
            get {
                return ResourceManager.GetString("DevType", resourceCulture);
            }
        }
        
        internal static string DFormName_ {
            get {
                return ResourceManager.GetString("DFormName_", resourceCulture);
            }
        }
        
        internal static string discoverToolStripMenuItem {
            get {
                return ResourceManager.GetString("discoverToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string DNetAddr {
            get {
                return ResourceManager.GetString("DNetAddr", resourceCulture);
            }
        }
        
        internal static string DState1 {
            get {
                return ResourceManager.GetString("DState1", resourceCulture);
            }
        }
        
        internal static string DState2 {
            get {
                return ResourceManager.GetString("DState2", resourceCulture);
            }
        }
        
        internal static string FirmwareRelease {
            get {
                return ResourceManager.GetString("FirmwareRelease", resourceCulture);
            }
        }
        
        internal static string flushSettingsToolStripMenuItem {
            get {
                return ResourceManager.GetString("flushSettingsToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string formName {
            get {
                return ResourceManager.GetString("formName", resourceCulture);
            }
        }
        
        internal static string groupBox1 {
            get {
                return ResourceManager.GetString("groupBox1", resourceCulture);
            }
        }
        
        internal static string groupBox2 {
            get {
                return ResourceManager.GetString("groupBox2", resourceCulture);
            }
        }
        
        internal static string ICPAFull {
            get {
                return ResourceManager.GetString("ICPAFull", resourceCulture);
            }
        }
        
        internal static string ICPAnalog {
            get {
                return ResourceManager.GetString("ICPAnalog", resourceCulture);
            }
        }
        
        internal static string ICPAOutput {
            get {
                return ResourceManager.GetString("ICPAOutput", resourceCulture);
            }
        }
        
        internal static string ICPAWindow {
            get {
                return ResourceManager.GetString("ICPAWindow", resourceCulture);
            }
        }
        
        internal static string ICPAWindowBegin {
            get {
                return ResourceManager.GetString("ICPAWindowBegin", resourceCulture);
            }
        }
        
        internal static string ICPAWindowControl {
            get {
                return ResourceManager.GetString("ICPAWindowControl", resourceCulture);
            }
        }
        
        internal static string ICPAWindowEnd {
            get {
                return ResourceManager.GetString("ICPAWindowEnd", resourceCulture);
            }
        }
        
        internal static string ICPCAN {
            get {
                return ResourceManager.GetString("ICPCAN", resourceCulture);
            }
        }
        
        internal static string ICPCANBaudRate {
            get {
                return ResourceManager.GetString("ICPCANBaudRate", resourceCulture);
            }
        }
        
        internal static string ICPCANExtendedId {
            get {
                return ResourceManager.GetString("ICPCANExtendedId", resourceCulture);
            }
        }
        
        internal static string ICPCANInterface {
            get {
                return ResourceManager.GetString("ICPCANInterface", resourceCulture);
            }
        }
        
        internal static string ICPCANInterfaceId {
            get {
                return ResourceManager.GetString("ICPCANInterfaceId", resourceCulture);
            }
        }
        
        internal static string ICPCANRemoteInterface {
            get {
                return ResourceManager.GetString("ICPCANRemoteInterface", resourceCulture);
            }
        }
        
        internal static string ICPCANStandardId {
            get {
                return ResourceManager.GetString("ICPCANStandardId", resourceCulture);
            }
        }
        
        internal static string ICPEDestinationIP {
            get {
                return ResourceManager.GetString("ICPEDestinationIP", resourceCulture);
            }
        }
        
        internal static string ICPEGatewayIP {
            get {
                return ResourceManager.GetString("ICPEGatewayIP", resourceCulture);
            }
        }
        
        internal static string ICPEInterface {
            get {
                return ResourceManager.GetString("ICPEInterface", resourceCulture);
            }
        }
        
        internal static string ICPESourceIP {
            get {
                return ResourceManager.GetString("ICPESourceIP", resourceCulture);
            }
        }
        
        internal static string ICPESubnetIP {
            get {
                return ResourceManager.GetString("ICPESubnetIP", resourceCulture);
            }
        }
        
        internal static string ICPEthernet {
            get {
                return ResourceManager.GetString("ICPEthernet", resourceCulture);
            }
        }
        
        internal static string ICPRS {
            get {
                return ResourceManager.GetString("ICPRS", resourceCulture);
            }
        }
        
        internal static string ICPRSBaudRate {
            get {
                return ResourceManager.GetString("ICPRSBaudRate", resourceCulture);
            }
        }
        
        internal static string ICPRSComPort {
            get {
                return ResourceManager.GetString("ICPRSComPort", resourceCulture);
            }
        }
        
        internal static string ICPRSInterface {
            get {
                return ResourceManager.GetString("ICPRSInterface", resourceCulture);
            }
        }
        
        internal static string ICPRSModesOfDataTransfer {
            get {
                return ResourceManager.GetString("ICPRSModesOfDataTransfer", resourceCulture);
            }
        }
        
        internal static string ICPRSMODTBySingle {
            get {
                return ResourceManager.GetString("ICPRSMODTBySingle", resourceCulture);
            }
        }
        
        internal static string ICPRSMODTByStream {
            get {
                return ResourceManager.GetString("ICPRSMODTByStream", resourceCulture);
            }
        }
        
        internal static string ICPRSNetAddr {
            get {
                return ResourceManager.GetString("ICPRSNetAddr", resourceCulture);
            }
        }
        
        internal static string InterfacesConfigParameters {
            get {
                return ResourceManager.GetString("InterfacesConfigParameters", resourceCulture);
            }
        }
        
        internal static string label1 {
            get {
                return ResourceManager.GetString("label1", resourceCulture);
            }
        }
        
        internal static string label34 {
            get {
                return ResourceManager.GetString("label34", resourceCulture);
            }
        }
        
        internal static string label44 {
            get {
                return ResourceManager.GetString("label44", resourceCulture);
            }
        }
        
        internal static string label45 {
            get {
                return ResourceManager.GetString("label45", resourceCulture);
            }
        }
        
        internal static string label47 {
            get {
                return ResourceManager.GetString("label47", resourceCulture);
            }
        }
        
        internal static string label6_ {
            get {
                return ResourceManager.GetString("label6_", resourceCulture);
            }
        }
        
        internal static string loadFromCollectionToolStripMenuItem {
            get {
                return ResourceManager.GetString("loadFromCollectionToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string MeasurementCnt {
            get {
                return ResourceManager.GetString("MeasurementCnt", resourceCulture);
            }
        }
        
        internal static string MeasurementRange {
            get {
                return ResourceManager.GetString("MeasurementRange", resourceCulture);
            }
        }
        
        internal static string MeasurementValue {
            get {
                return ResourceManager.GetString("MeasurementValue", resourceCulture);
            }
        }
        
        internal static string MeasureStream {
            get {
                return ResourceManager.GetString("MeasureStream", resourceCulture);
            }
        }
        
        internal static string MeasureStreamStop {
            get {
                return ResourceManager.GetString("MeasureStreamStop", resourceCulture);
            }
        }
        
        internal static string MFFormName {
            get {
                return ResourceManager.GetString("MFFormName", resourceCulture);
            }
        }
        
        internal static string MFile {
            get {
                return ResourceManager.GetString("MFile", resourceCulture);
            }
        }
        
        internal static string MFileDiscover {
            get {
                return ResourceManager.GetString("MFileDiscover", resourceCulture);
            }
        }
        
        internal static string MFileReadAll {
            get {
                return ResourceManager.GetString("MFileReadAll", resourceCulture);
            }
        }
        
        internal static string MFileRestoreFromFlash {
            get {
                return ResourceManager.GetString("MFileRestoreFromFlash", resourceCulture);
            }
        }
        
        internal static string MFileWriteAll {
            get {
                return ResourceManager.GetString("MFileWriteAll", resourceCulture);
            }
        }
        
        internal static string MFileWriteToFlash {
            get {
                return ResourceManager.GetString("MFileWriteToFlash", resourceCulture);
            }
        }
        
        internal static string MFNo {
            get {
                return ResourceManager.GetString("MFNo", resourceCulture);
            }
        }
        
        internal static string MFTXT {
            get {
                return ResourceManager.GetString("MFTXT", resourceCulture);
            }
        }
        
        internal static string MFYes {
            get {
                return ResourceManager.GetString("MFYes", resourceCulture);
            }
        }
        
        internal static string mks {
            get {
                return ResourceManager.GetString("mks", resourceCulture);
            }
        }
        
        internal static string mm {
            get {
                return ResourceManager.GetString("mm", resourceCulture);
            }
        }
        
        internal static string ms {
            get {
                return ResourceManager.GetString("ms", resourceCulture);
            }
        }
        
        internal static string readAllParametersToolStripMenuItem {
            get {
                return ResourceManager.GetString("readAllParametersToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string Request {
            get {
                return ResourceManager.GetString("Request", resourceCulture);
            }
        }
        
        internal static string restoreFromFlashToolStripMenuItem {
            get {
                return ResourceManager.GetString("restoreFromFlashToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string lannoVelToolStripMenuItem {
            get {
                return ResourceManager.GetString("lannoVelToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string saveSettingsToolStripMenuItem {
            get {
                return ResourceManager.GetString("saveSettingsToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string senxs1 {
            get {
                return ResourceManager.GetString("senxs1", resourceCulture);
            }
        }
        
        internal static string senxs2 {
            get {
                return ResourceManager.GetString("senxs2", resourceCulture);
            }
        }
        
        internal static string senxs3 {
            get {
                return ResourceManager.GetString("senxs3", resourceCulture);
            }
        }
        
        internal static string senxs4 {
            get {
                return ResourceManager.GetString("senxs4", resourceCulture);
            }
        }
        
        internal static string senxs5 {
            get {
                return ResourceManager.GetString("senxs5", resourceCulture);
            }
        }
        
        internal static string SerialNum {
            get {
                return ResourceManager.GetString("SerialNum", resourceCulture);
            }
        }
        
        internal static string setBaudRate {
            get {
                return ResourceManager.GetString("setBaudRate", resourceCulture);
            }
        }
        
        internal static string SetCapacity {
            get {
                return ResourceManager.GetString("SetCapacity", resourceCulture);
            }
        }
        
        internal static string setCapacity1 {
            get {
                return ResourceManager.GetString("setCapacity1", resourceCulture);
            }
        }
        
        internal static string setComAddress {
            get {
                return ResourceManager.GetString("setComAddress", resourceCulture);
            }
        }
        
        internal static string stateLblST1 {
            get {
                return ResourceManager.GetString("stateLblST1", resourceCulture);
            }
        }
        
        internal static string stateLblST2 {
            get {
                return ResourceManager.GetString("stateLblST2", resourceCulture);
            }
        }
        
        internal static string sxs1 {
            get {
                return ResourceManager.GetString("sxs1", resourceCulture);
            }
        }
        
        internal static string sxs2 {
            get {
                return ResourceManager.GetString("sxs2", resourceCulture);
            }
        }
        
        internal static string sxs3 {
            get {
                return ResourceManager.GetString("sxs3", resourceCulture);
            }
        }
        
        internal static string sxs4 {
            get {
                return ResourceManager.GetString("sxs4", resourceCulture);
            }
        }
        
        internal static string sxs5 {
            get {
                return ResourceManager.GetString("sxs5", resourceCulture);
            }
        }
        
        internal static string sxs6 {
            get {
                return ResourceManager.GetString("sxs6", resourceCulture);
            }
        }
        
        internal static string sxs7 {
            get {
                return ResourceManager.GetString("sxs7", resourceCulture);
            }
        }
        
        internal static string sxs8 {
            get {
                return ResourceManager.GetString("sxs8", resourceCulture);
            }
        }
        
        internal static string sxs9 {
            get {
                return ResourceManager.GetString("sxs9", resourceCulture);
            }
        }
        
        internal static string title {
            get {
                return ResourceManager.GetString("title", resourceCulture);
            }
        }
        
        internal static string toolStripMenuItem1 {
            get {
                return ResourceManager.GetString("toolStripMenuItem1", resourceCulture);
            }
        }
        
        internal static string witeThreadDataToFileToolStripMenuItem {
            get {
                return ResourceManager.GetString("witeThreadDataToFileToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string writeAllParametersToolStripMenuItem {
            get {
                return ResourceManager.GetString("writeAllParametersToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string writeSettingsToolStripMenuItem {
            get {
                return ResourceManager.GetString("writeSettingsToolStripMenuItem", resourceCulture);
            }
        }
        
        internal static string writeToFlashToolStripMenuItem {
            get {
                return ResourceManager.GetString("writeToFlashToolStripMenuItem", resourceCulture);
            }
        }
    }
}
