/*
 * Holds the settings block of a ServiceClip-firmware device and converts it to and from the raw
 * byte payload that the class attributes tie to the ReadProperties and WriteProperties Modbus
 * commands. DeserializeReadAnswer fills every property from a received byte array by reading
 * fields one after another. SerializeWriteParameter writes the same properties back in the same
 * order and with the same string widths. The payload carries no field tags, so the order of these
 * calls alone fixes each field's offset. A change to one method has to be mirrored in the other,
 * or every later field shifts.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using galsaVex.Attributes;
using galsaVex.Enums;
using galsaVex.Interfaces;

namespace galsaVex.Driver.Properties
{
    /// <summary>
    /// These attributes tie the class to the ServiceClip firmware identifier and to the read and
    /// write property commands whose payloads the two methods below handle.
    /// </summary>
    [ModbusReadCmd(Enums.ModBusCommand.ReadProperties)]
    [ModbusWriteCmd(Enums.ModBusCommand.WriteProperties)]
    [FirmwareIdPropertyIdIdentify(Enums.FirmwareID.ServiceClip, 1)]
    public class PropertiesData_ServiceClip : PropertiesData, IDeserializeReadAnswer, ISerializeWriteParameter
    {

        // General
        public string Description { get; set; }
        /// <summary>
        /// Each enum property travels as a single byte through a (byte) cast, so only values from 0
        /// to 255 survive a round trip. A read stores whatever byte arrives, even one with no named
        /// member, because C# enum casts do not check their value.
        /// </summary>
        public SimDevType SimTyp { get; set; }
        public ProbeCalculation Calulation { get; set; }
        
        // Loaded firmware
        [CategoryAttribute("LoadedFw")]
        public byte LoadedFwId { get; set; }                      
        [CategoryAttribute("LoadedFw")]
        public ushort LoadedFwVersion { get; set; }               
        [CategoryAttribute("LoadedFw")]
        public System.DateTime LoadedFwDate { get; set; } 
       
        // Alarm
        [CategoryAttribute("Alarm")]
        public bool Alarm1Enabled { get; set; }            
        /// <summary>
        /// Each of the three alarms is a fixed set of enabled flag, high, low and hysteresis value,
        /// and both methods handle them alarm by alarm in that order.
        /// </summary>
        [CategoryAttribute("Alarm")]
        public float Alarm1High { get; set; }              
        [CategoryAttribute("Alarm")]
        public float Alarm1Low { get; set; }               
        [CategoryAttribute("Alarm")]
        public float Alarm1Hysterese { get; set; }         
        [CategoryAttribute("Alarm")]
        public bool Alarm2Enabled { get; set; }            
        [CategoryAttribute("Alarm")]
        public float Alarm2High { get; set; }              
        [CategoryAttribute("Alarm")]
        public float Alarm2Low { get; set; }               
        [CategoryAttribute("Alarm")]
        public float Alarm2Hysterese { get; set; }         
        [CategoryAttribute("Alarm")]
        public bool Alarm3Enabled { get; set; }            
        [CategoryAttribute("Alarm")]
        public float Alarm3High { get; set; }              
        [CategoryAttribute("Alarm")]
        public float Alarm3Low { get; set; }               
        [CategoryAttribute("Alarm")]
        public float Alarm3Hysterese { get; set; }        

        // Analog Outputs
        [CategoryAttribute("AnalogOut")]
        public OutputSelection Out1Select { get; set; }            
        /// <summary>
        /// Both analog outputs follow the same pattern: selection and range as one byte each, then
        /// the high and low scale floats.
        /// </summary>
        [CategoryAttribute("AnalogOut")]
        public OutputRange Out1Range { get; set; }                
        [CategoryAttribute("AnalogOut")]
        public float Out1ScaleHigh { get; set; }                   
        [CategoryAttribute("AnalogOut")]
        public float Out1ScaleLow { get; set; }                   
        [CategoryAttribute("AnalogOut")]
        public OutputSelection Out2Select { get; set; }          
        [CategoryAttribute("AnalogOut")]
        public OutputRange Out2Range { get; set; }   
        [CategoryAttribute("AnalogOut")]
        public float Out2ScaleHigh { get; set; }                   
        [CategoryAttribute("AnalogOut")]
        public float Out2ScaleLow { get; set; }                   
        
        // Fix Values
        [CategoryAttribute("FixValue")] 
        public bool Fix1Enabled { get; set; }                      
        /// <summary>
        /// The three fix values are pairs of an enabled flag followed by its float value, kept in
        /// that order on the wire.
        /// </summary>
        [CategoryAttribute("FixValue")]
        public float Fix1Value { get; set; }     
        [CategoryAttribute("FixValue")]          
        public bool Fix2Enabled { get; set; }                      
        [CategoryAttribute("FixValue")] 
        public float Fix2Value { get; set; }     
        [CategoryAttribute("FixValue")]          
        public bool Fix3Enabled { get; set; }                      
        [CategoryAttribute("FixValue")] 
        public float Fix3Value { get; set; }    
       
        // Units
        [CategoryAttribute("Unit")]
        public string HumiUnit { get; set; }              
        /// <summary>
        /// HumiUnit is a free string bounded by the field width 6 used in both methods, unlike the
        /// three enum unit types that follow it as single bytes.
        /// </summary>
        [CategoryAttribute("Unit")]
        public UnitType UnitType1 { get; set; }                   
        [CategoryAttribute("Unit")]
        public UnitType UnitType2 { get; set; }                  
        [CategoryAttribute("Unit")]
        public UnitType UnitType3 { get; set; }                  

        // Modbus Settings
        [CategoryAttribute("Modbus")]          
        public ushort ModbusAddress { get; set; }        
        /// <summary>
        /// Baud rate and parity go out as one byte each, while the address is a ushort and the stop
        /// bits a plain byte with no enum.
        /// </summary>
        [CategoryAttribute("Modbus")]          
        public ModbusBaudrate ModbusBaudrate { get; set; }   
        [CategoryAttribute("Modbus")]          
        public ModbusParity ModbusParity { get; set; }               
        [CategoryAttribute("Modbus")]          
        public byte ModbusStopBits { get; set; }        

        /// <summary>
        /// Builds the write payload by appending every property to a memory stream in exactly the
        /// order DeserializeReadAnswer reads them, then returns the stream's bytes. A freshly read
        /// answer can therefore be sent back as a write parameter with the same layout, including
        /// the read-back firmware fields.
        /// </summary>
        public byte[] SerializeWriteParameter()
        {
            // The using block disposes the stream after ToArray has copied its contents into the
            // returned array.
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                // General
                ms.Write(Description, 24);          
                ms.Write((byte)SimTyp);
                ms.Write((byte)Calulation);                   
                // Loaded firmware
                ms.Write(LoadedFwId);               
                ms.Write(LoadedFwVersion);          
                // The firmware date goes through the stream's DateTime write here and ReadDateTime
                // on the read side, and the two must use the same encoding for the date to come
                // back unchanged.
                ms.Write(LoadedFwDate);             
                // Alarm
                ms.Write(Alarm1Enabled);            
                ms.Write(Alarm1High);               
                ms.Write(Alarm1Low);                
                ms.Write(Alarm1Hysterese);          
                ms.Write(Alarm2Enabled);            
                ms.Write(Alarm2High);               
                ms.Write(Alarm2Low);                
                ms.Write(Alarm2Hysterese);          
                ms.Write(Alarm3Enabled);            
                ms.Write(Alarm3High);               
                ms.Write(Alarm3Low);                
                ms.Write(Alarm3Hysterese);          
                // Analog Outputs
                ms.Write((byte)Out1Select);            
                ms.Write((byte)Out1Range);          
                ms.Write(Out1ScaleHigh);            
                ms.Write(Out1ScaleLow);             
                ms.Write((byte)Out2Select);         
                ms.Write((byte)Out2Range);          
                ms.Write(Out2ScaleHigh);            
                ms.Write(Out2ScaleLow);             
                // Fix Values
                ms.Write(Fix1Enabled);              
                ms.Write(Fix1Value);                
                ms.Write(Fix2Enabled);              
                ms.Write(Fix2Value);                
                ms.Write(Fix3Enabled);              
                ms.Write(Fix3Value);                
                // Units
                ms.Write(HumiUnit, 6);                
                ms.Write((byte)UnitType1);          
                ms.Write((byte)UnitType2);          
                ms.Write((byte)UnitType3);          
                // Modbus Settings
                ms.Write(ModbusAddress);            
                ms.Write((byte)ModbusBaudrate);     
                ms.Write((byte)ModbusParity);       
                ms.Write(ModbusStopBits);           

                return ms.ToArray();
            }            
        }

        #region IDeserializeReadAnswer
        /// <summary>
        /// Fills every property from a device answer by reading the fields sequentially from the
        /// start of data, so the array has to begin with the Description field. A layout change on
        /// the device side needs the same change here and in SerializeWriteParameter.
        /// </summary>
        public void DeserializeReadAnswer(byte[] data)
        {
            // The stream wraps the given array for reading, so the position advances with each
            // read call and no new buffer is allocated for the data.
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream(data))
            {

                // General
                Description = ms.ReadString(24);                     
                SimTyp = (SimDevType)ms.ReadBYTE();             
                Calulation = (ProbeCalculation)ms.ReadBYTE();   
                // Loaded firmware data        
                LoadedFwId = ms.ReadBYTE();                     
                LoadedFwVersion = ms.ReadUShort();              
                LoadedFwDate = ms.ReadDateTime();               
                // Alarm                                   
                Alarm1Enabled= ms.ReadBool();           
                Alarm1High = ms.ReadFloat();                    
                Alarm1Low = ms.ReadFloat();                     
                Alarm1Hysterese = ms.ReadFloat();               
                Alarm2Enabled = ms.ReadBool();          
                Alarm2High = ms.ReadFloat();                    
                Alarm2Low = ms.ReadFloat();                     
                Alarm2Hysterese = ms.ReadFloat();              
                Alarm3Enabled = ms.ReadBool();          
                Alarm3High = ms.ReadFloat();                    
                Alarm3Low = ms.ReadFloat();                     
                Alarm3Hysterese = ms.ReadFloat();              
                // Analog Outputs                          
                Out1Select = (OutputSelection)ms.ReadBYTE();    
                Out1Range = (OutputRange)ms.ReadBYTE();         
                Out1ScaleHigh = ms.ReadFloat();                 
                Out1ScaleLow = ms.ReadFloat();                  
                Out2Select = (OutputSelection)ms.ReadBYTE();    
                Out2Range = (OutputRange)ms.ReadBYTE();         
                Out2ScaleHigh = ms.ReadFloat();                 
                Out2ScaleLow = ms.ReadFloat();                  
                // Fix Values                              
                Fix1Enabled = ms.ReadBool();            
                Fix1Value = ms.ReadFloat();                     
                Fix2Enabled = ms.ReadBool();            
                Fix2Value = ms.ReadFloat();                     
                Fix3Enabled = ms.ReadBool();            
                Fix3Value = ms.ReadFloat();                     
                // Units                                   
                HumiUnit = ms.ReadString(6);                      
                UnitType1 = (UnitType)ms.ReadBYTE();            
                UnitType2 = (UnitType)ms.ReadBYTE();            
                UnitType3 = (UnitType)ms.ReadBYTE();            
                // Modbus Settings                         
                ModbusAddress = ms.ReadUShort();                
                ModbusBaudrate = (ModbusBaudrate)ms.ReadBYTE(); 
                ModbusParity = (ModbusParity)ms.ReadBYTE();     
                // ModbusStopBits is the last field; any bytes after it in data are left unread.
                ModbusStopBits = ms.ReadBYTE();                 
            }                
        }                    
        #endregion            


    }
}
