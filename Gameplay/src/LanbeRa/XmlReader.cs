/*
 * Fills plain records from XML text by reflection: Mono's SecurityParser builds an element tree,
 * and each child of the root becomes one new TRECORD whose public fields are matched by name.
 * ReadXmlData reads fields from attributes through GetData, then appends the record to a list or
 * adds it to a dictionary keyed by one of its own fields. ReadXmlTest_SerializeData reads fields
 * from child elements instead, turning elements that have children into arrays. SetField and
 * SetFieldArray convert text to the field's primitive type, and problems are reported by field
 * name through HowinLog rather than thrown.
 */
#define TOLUA_EXPORT
using System.Collections.Generic;
using UnityEngine;

using System.Reflection;
using System.Security;
using Mono.Xml;
using System;

namespace LanbeRa
{
    public class XmlReader
    {
        /// <summary>
        /// RecoverString uses these to rewrite {color=#ff0000}text{/color} as
        /// &lt;color=#ff0000&gt;text&lt;/color&gt;.
        /// </summary>
        static string color_pre = "{color=#";
        static string color_next = "{/color}";
        /// <summary>
        /// RecoverString returns strings of this length or shorter unchanged, without searching for
        /// tags.
        /// </summary>
        static int color_require_len = 23;

        /// <summary>
        /// Looks up every public field of TRECORD as an attribute of the same name. A missing
        /// attribute becomes an empty string, which SetField accepts without writing, so the field
        /// keeps the value new TRECORD() gave it. A value that fails to parse, or a field type
        /// SetField does not handle (enums, arrays, classes), only logs the field name; the record
        /// is still returned.
        /// </summary>
        private static TRECORD GetData<TRECORD>(SecurityElement elem) where TRECORD : new()
        {
            Type t = typeof(TRECORD);
            FieldInfo[] fieldList = t.GetFields();
            int fieldCount = fieldList.Length;
            TRECORD data = new TRECORD();

            for( int i = 0;i < fieldCount; ++ i )
            {
                string fieldName = fieldList[i].Name;
                string attrValue = elem.Attribute(fieldName);
                if (null == attrValue)
                { 
                    //field 位GUID列表的时候会出现attritue为空的时候   设置空引用会出错
                    attrValue = string.Empty;
                }

                if (!SetField(data, t.GetField(fieldName), attrValue))
                {
                    HowinLog.Log("fieldName = " + fieldName);
                }
            }

            return data;
        }

        /// <summary>
        /// Each direct child of the root is one record, whatever its tag; only that element's
        /// attributes are read, not its own children.
        /// </summary>
        public static void ReadXmlData<TRECORD>(string xmlText, List<TRECORD> listRecord) where TRECORD : new()
        {
            SecurityParser parser = new SecurityParser();
            parser.LoadXml(xmlText);
            SecurityElement rootElem = parser.ToXml();

            foreach (SecurityElement elem in rootElem.Children)
            {
                TRECORD data = GetData<TRECORD>(elem);

                try
                {
                    listRecord.Add( data );
                } catch(Exception e)
                {
                   HowinLog.Error("parse xml error : " + e.Message);
                }
            }
        }

        //为了兼容使用字典存储数据的 xml 文件
        public static void ReadXmlData<TKEY, TRECORD>(string xmlText, string keyName, Dictionary<TKEY, TRECORD> dictRecord) where TRECORD : new()
        {
            SecurityParser parser = new SecurityParser();
            parser.LoadXml(xmlText);
            SecurityElement rootElem = parser.ToXml();

            Type t = typeof(TRECORD);

            foreach (SecurityElement elem in rootElem.Children)
            {
                TRECORD data = GetData<TRECORD>(elem);

                try
                {
                    // The key is read back from the record's keyName field and cast to TKEY. A
                    // duplicate or null key, a keyName that names no public field, or a type that
                    // does not unbox to TKEY throws here; the catch logs it and drops only that
                    // record, so with duplicates the first one read wins.
                    dictRecord.Add((TKEY)t.GetField(keyName).GetValue(data), data);
                }
                catch (Exception e)
                {
                    HowinLog.Error("parse xml error : " + e.Message);
                }
            }
        }

        /// <summary>
        /// Expects root, then one element per record, then one element per field, e.g.
        /// &lt;r&gt;&lt;id&gt;3&lt;/id&gt;&lt;tags&gt;&lt;t&gt;a&lt;/t&gt;&lt;t&gt;b&lt;/t&gt;&lt;/tags&gt;&lt;/r&gt;.
        /// Here id goes through SetField, and tags, having children, becomes a two-element array
        /// through SetFieldArray, whatever the inner tags are called. Fields with no element keep
        /// their defaults.
        /// </summary>
        public static List<TRECORD> ReadXmlTest_SerializeData<TRECORD>(string xmlText, bool hasColor = false) where TRECORD : new()
        {
            List<TRECORD> result = new List<TRECORD>();

            SecurityParser parser = new SecurityParser();
            parser.LoadXml(xmlText);
            SecurityElement rootElem = parser.ToXml();
            List<string> data = new List<string>();
            // Gathers the tag of each field that failed in any record, once per tag, so errors are
            // logged after the whole document instead of per record.
            List<string> failedField = new List<string>();

            foreach (SecurityElement elem in rootElem.Children)
            {
                Type t = typeof(TRECORD);
                FieldInfo[] fieldList = t.GetFields();
                int fieldCount = fieldList.Length;
                TRECORD dataTemp = new TRECORD();

                //assign
                foreach (SecurityElement elemField in elem.Children)
                {
                    // fi is null for a tag with no matching public field. SetField reports that as
                    // a failure, and the array case skips SetFieldArray and reports it the same way.
                    FieldInfo fi = t.GetField(elemField.Tag);
                    // One buffer serves every list field, so it must be emptied before each field.
                    data.Clear();
                    bool findFailed = false;

                    if (null == elemField.Children || 0 == elemField.Children.Count)
                    {
                        //simple field
                        findFailed = SetField(dataTemp, fi , hasColor ? RecoverString(elemField.Text) : elemField.Text);

                    }else
                    {
                        //list
                        foreach (SecurityElement elemData in elemField.Children)
                        {
                            data.Add(hasColor ? RecoverString(elemData.Text) : elemData.Text);
                        }

                        findFailed = null != fi && SetFieldArray(dataTemp, fi, data);
                    }

                    // findFailed holds the success flag of SetField or SetFieldArray, so false,
                    // including an unmatched tag, records the tag.
                    if (!findFailed && !failedField.Contains(elemField.Tag))
                    {
                        failedField.Add(elemField.Tag);
                    }

                }

                result.Add(dataTemp);
            }

            for (int i = 0; i < failedField.Count; ++i )
            {
                HowinLog.Error("fieldName = " + failedField[i]);
            }
            

            return result;
        }

        /// <summary>
        /// Writes into a char copy while searching the untouched original, so each match index is
        /// also where it is written, and searching from index+1 finds the next tag. For an opening
        /// tag the '&gt;' goes seven characters past the '#' (index 14 in {color=#ff0000}), so the
        /// color must be exactly six characters.
        /// </summary>
        private static string RecoverString(string data)
        {
            if (null == data || data.Length <= color_require_len)
            {
                return data;
            }

            char[] cs = data.ToCharArray();
            int index = data.IndexOf(color_pre);
            while(index >= 0)
            {
                cs[index] = '<';
                cs[index + color_pre.Length + 6] = '>';
                index = data.IndexOf(color_pre, index+1);
            }
            index = data.IndexOf(color_next);
            while(index >= 0)
            {
                cs[index] = '<';
                cs[index + color_next.Length - 1] = '>';
                index = data.IndexOf(color_next, index+1);
            }

            return new string(cs);
        }

        /// <summary>
        /// Gives one array slot per collected text and returns true if at least one slot parsed
        /// (always true for string[]). Slots that fail to parse keep TryParse's 0 or false. Array
        /// types other than the seven listed are left untouched and return false.
        /// </summary>
        private static bool SetFieldArray(object obj, FieldInfo fi, List<string> data)
        {
            bool result = false;

            if (fi.FieldType == typeof(int[]))
            {
                int[] item = new int[data.Count];
                for (int i = 0; i < data.Count; ++i)
                {
                    result |= int.TryParse(data[i], out item[i]);
                }
                fi.SetValue(obj, item);
            }
            else if (fi.FieldType == typeof(string[]))
            {
                result = true;
                // ToArray copies, so clearing the shared buffer for the next field leaves this
                // array intact.
                fi.SetValue(obj, data.ToArray());
            }
            else if (fi.FieldType == typeof(float[]))
            {
                float[] item = new float[data.Count];
                for (int i = 0; i < data.Count; ++i)
                {
                    result |= float.TryParse(data[i], out item[i]);
                }
                fi.SetValue(obj, item);
            }
            else if (fi.FieldType == typeof(bool[]))
            {
                bool[] item = new bool[data.Count];
                for (int i = 0; i < data.Count; ++i)
                {
                    // Accepts "true" or "false" in any case first, then falls back to an integer
                    // where nonzero means true: "7" gives true, "0" false, and non-numeric text
                    // also false.
                    if( true == bool.TryParse(data[i], out item[i]))
                    {
                        continue;
                    }
                    int outInt = 0;
                    result |= int.TryParse(data[i], out outInt);
                    item[i] = (0 == outInt) ? false : true;
                }
                fi.SetValue(obj, item);
            }
            else if (fi.FieldType == typeof(short[]))
            {
                short[] item = new short[data.Count];
                for (int i = 0; i < data.Count; ++i)
                {
                    result |= short.TryParse(data[i], out item[i]);
                }
                fi.SetValue(obj, item);
            }
            else if (fi.FieldType == typeof(double[]))
            {
                double[] item = new double[data.Count];
                for (int i = 0; i < data.Count; ++i)
                {
                    result |= double.TryParse(data[i], out item[i]);
                }
                fi.SetValue(obj, item);
            }
            else if (fi.FieldType == typeof(byte[]))
            {
                byte[] item = new byte[data.Count];
                for (int i = 0; i < data.Count; ++i)
                {
                    result |= byte.TryParse(data[i], out item[i]);
                }
                fi.SetValue(obj, item);
            }

            return result;
        }

        /// <summary>
        /// Picks the conversion by exact field type. A null field or null text returns false
        /// without writing, and an empty string returns true without writing. A failed parse still
        /// writes TryParse's default: "abc" into an int field stores 0 and returns false.
        /// </summary>
        private static bool SetField(object obj, FieldInfo fi, string data)
        {
            if (null == fi || null == data)
            {
                return false;
            }
            if (data == "")
            {
                return true;
            }

            bool result = false;

            if (fi.FieldType == typeof(int))
            {
                int item = 0;
                result = int.TryParse(data, out item);
                fi.SetValue(obj, item);
            }
            else if (fi.FieldType == typeof(uint))
            {
                uint item = 0;
                result = uint.TryParse(data, out item);
                fi.SetValue(obj, item);
            }
            else if (fi.FieldType == typeof(string))
            {
                fi.SetValue(obj, data);
                result = true;
            }
            else if (fi.FieldType == typeof(float))
            {
                float item = 0;
                result = float.TryParse(data, out item);
                fi.SetValue(obj, item);
            }
            else if (fi.FieldType == typeof(bool))
            {
                bool item = false;
                // "True" or "false" parse directly; otherwise "0" is false, any other integer is
                // true, and non-numeric text stores false and returns false.
                if( false == bool.TryParse(data, out item))
                {
                    int outInt = 0;
                    result = int.TryParse(data, out outInt);
                    item = (0 == outInt) ? false : true;
                    fi.SetValue(obj, item);
                }else
                {
                    result = true;
                    fi.SetValue(obj, item);
                }
            }
            else if (fi.FieldType == typeof(short))
            {
                short item = 0;
                result = short.TryParse(data, out item);
                fi.SetValue(obj, item);
            }
            else if (fi.FieldType == typeof(ushort))
            {
                ushort item = 0;
                result = ushort.TryParse(data, out item);
                fi.SetValue(obj, item);
            }
            else if (fi.FieldType == typeof(double))
            {
                double item = 0;
                result = double.TryParse(data, out item);
                fi.SetValue(obj, item);
            }
            else if (fi.FieldType == typeof(byte))
            {
                byte item = 0;
                result = byte.TryParse(data, out item);
                fi.SetValue(obj, item);
            }
            else if (fi.FieldType == typeof(sbyte))
            {
                sbyte item = 0;
                result = sbyte.TryParse(data, out item);
                fi.SetValue(obj, item);
            }

            // Types not listed, such as long or enums, reach here with the field untouched and
            // result still false.
            return result;
        }
    }
}
