/*
 * Holds one typed parameter, either a single UInt16 or a UInt16 array, and moves it to and from a
 * stream as 16-bit words. The constructor and SetValue turn a List<UInt16> into an array, because
 * Save, LoadProperties and GetValueAsList work on UInt16[]. Save writes each list not yet in its
 * MyHashTable in full and writes a repeat as a bit-15 reference to the earlier word position.
 * LoadProperties follows such a reference and then resumes reading after it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIA.HardwareLayer.Bulk.Compile;

namespace JALBETIA.HardwareLayer.Bulk.Models
{
    public class Parameter
    {
        private ParamTypeEnum Type;
        /// <summary>
        /// For U16 this holds a boxed UInt16, and for U16List a UInt16[] or null.
        /// </summary>
        private object val;

        public Parameter(ParamTypeEnum pt)
        {
            Type = pt;
        }
        public Parameter(ParamTypeEnum pt, object value)
        {
            Type = pt;

            if (value is List<UInt16>)
            {
                val = (value as List<UInt16>).ToArray();
            }else
            val = value;
        }
        /// <summary>
        /// The copy shares the source's value object, so for a list both refer to the same array.
        /// </summary>
        public Parameter(Parameter parameter)
        {
            Type = parameter.GetType();
            val = parameter.GetValue();
        }
        public ParamTypeEnum GetType()
        {
            return Type;
        }
        public object GetValue()
        {
            return val;
        }

        public List<int> GetValueAsList()
        {
            var returnList = new List<int>();
            // val must be a UInt16[], and each element is widened to int.
            foreach(UInt16 i in (UInt16[]) val)
            {
                returnList.Add(i);
            }
            return returnList;
        }

        public void Load(Stream str)
        {
            LoadProperties(str);
        }
        public void LoadProperties(Stream str)
        {
            byte[] b = new byte[2];
            if (Type == ParamTypeEnum.U16)
            {
                b = new byte[2];
                str.Read(b, 0, b.Length);
                val = BitConverter.ToUInt16(b,0);
            }

            if (Type == ParamTypeEnum.U16List)
            {

                long pos = -1;
                b = new byte[2];
                str.Read(b, 0, b.Length);
                int tempCount = BitConverter.ToUInt16(b, 0);
                // Bit 15 marks a reference whose low 15 bits give a word position, doubled to a
                // byte offset. For example, 0x800A seeks to byte 20 and reads the count there.
                if ((tempCount & 0x8000) == 0x8000) //for option
                {
                    
                    UInt16 tempPC = (UInt16)((tempCount & 0x7fff) * 2);
                    pos = str.Position;
                    str.Seek(tempPC, SeekOrigin.Begin);
                    str.Read(b, 0, b.Length);
                    tempCount = BitConverter.ToUInt16(b, 0);
                }
                if(tempCount == 0)
                {
                    val = new UInt16[0];
                    // A followed reference to an empty list still returns to the reading position.
                    if (pos > 0) str.Seek(pos, SeekOrigin.Begin);
                    return; 
                }
                UInt16[] ret = new UInt16[tempCount];
                for (int i = 0; i < tempCount; i++)
                {
                    
                    str.Read(b, 0, b.Length);
                    ret[i] = BitConverter.ToUInt16(b, 0);
                    
                }

                val = ret;
                // pos stays -1 unless a reference was followed, so only then does reading jump
                // back to just after it.
                if (pos > 0) str.Seek(pos, SeekOrigin.Begin);
            }
        }
        /// <summary>
        /// For U16, val must be a boxed UInt16. Bytes follow BitConverter's order, matching
        /// LoadProperties.
        /// </summary>
        public void Save(Stream str, MyHashTable hashTable)
        {
            try
            {
                byte[] tempByte = new byte[2] { 0, 0 };
                if (Type == ParamTypeEnum.U16)
                {
                    tempByte = BitConverter.GetBytes((UInt16)val);
                    str.WriteByte(tempByte[0]);
                    str.WriteByte(tempByte[1]);
                }


                if (Type == ParamTypeEnum.U16List)
                {

                    // A null list is written as count 0, which loads back as an empty array.
                    if (val == null)
                    {
                        tempByte = BitConverter.GetBytes((UInt16)0);
                        str.WriteByte(tempByte[0]);
                        str.WriteByte(tempByte[1]);
                        return;
                    }


                    if (!hashTable.ContainsKey(val))
                    {

                        // The start is recorded as a word index (byte position / 2) before the
                        // count is written, so later references point at the count.
                        hashTable.Add(val, str.Position >> 1);
                        UInt16[] list = (UInt16[])val;
                        tempByte = BitConverter.GetBytes((UInt16)list.Length);
                        str.WriteByte(tempByte[0]);
                        str.WriteByte(tempByte[1]);

                        for (int i = 0; i < list.Length; i++)
                        {
                            tempByte = BitConverter.GetBytes(list[i]);
                            str.WriteByte(tempByte[0]);
                            str.WriteByte(tempByte[1]);

                        }

                    }
                    else //wenn ListU16 schon abgespeichert wurde
                    {
                        // Setting bit 7 of the high byte sets bit 15 of the word, so word position
                        // 10 is written as 0x800A.
                        tempByte = BitConverter.GetBytes((UInt16)hashTable.GetU16ListPosition((UInt16[])val));
                        tempByte[1] |= 0x80;
                        str.WriteByte(tempByte[0]);
                        str.WriteByte(tempByte[1]);
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Anything other than a list is stored as given, without being checked against Type.
        /// </summary>
        public void SetValue(object pt)
        {

            if(pt is List<UInt16>)
            {
                val = (pt as List<UInt16>).ToArray();
                return;
            }
            val = pt;


        }
    }
}
