/*
 * Maps data records to UDataType values by parsing each record's dataType string against the enum,
 * and caches results in a static dictionary keyed by that string. Id-based calls fetch the record
 * from UDataManager first. Both IsTypeOf overloads compare the resolved type with the requested
 * one.
 */
using System;
using System.Collections.Generic;
/// <summary>
/// 数据类的工具类
/// 1、获取我们的的数据类型
/// 2、为其他类提供数据的获取的功能
/// 
/// </summary>
public class UDataUtils
{
    //缓存数据类的类型
    static Dictionary<string, UDataType> typeCache = new Dictionary<string, UDataType>();
    /// <summary>
    /// 获取数据类的数据类型
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public static UDataType GetDataTypeById(int id)
    {
        // If UDataManager yields no record, the null check in GetDataType turns this into 未定义.
        UDataBase mD = UDataManager.GetValueById(id);
        return GetDataType(mD);

    }
    /// <summary>
    /// 获取数据类的数据类型
    /// </summary>
    public static UDataType GetDataType(UDataBase __data)
    {
        UDataType ret = UDataType.未定义;
        if (__data == null)
            return ret;
        string strType = __data.dataType;

        if (string.IsNullOrEmpty(strType))
            return ret;
        // Cache hits skip Enum.Parse; the static dictionary is never cleared, so each distinct
        // type string is parsed once.
        if (typeCache.ContainsKey(strType))
        {
            ret = typeCache[strType];

        }
        else
        {
            // Case-sensitive parse against member names or numeric strings, e.g. "UDataSkill"
            // gives 3; a non-numeric string that names no member throws ArgumentException before
            // anything is cached.
            ret = (UDataType)Enum.Parse(typeof(UDataType), strType, false);
            typeCache[strType] = ret;
        }
        return ret;
    }


    /// <summary>
    /// 判断数据是否属于某种类型
    /// </summary>
    ///<param name="__id">数据编号</param>
    ///<param name="__type">数据类型</param>
    /// <returns>是返回true,否返回false</returns>
    public static bool IsTypeOf(int __id, UDataType __type)
    {
        UDataType ret = GetDataTypeById(__id);
        return ret == __type;
    }

    /// <summary>
    /// 判断数据是否属于某种类型
    /// </summary>
    ///<param name="__data">数据</param>
    ///<param name="__type">数据类型</param>
    /// <returns>是返回true,否返回false</returns>
    public static bool IsTypeOf(UDataBase __data, UDataType __type)
    {
        if (__data == null)
        {

            return false;
        }
        UDataType ret = GetDataType(__data);
        return ret == __type;
    }

}
