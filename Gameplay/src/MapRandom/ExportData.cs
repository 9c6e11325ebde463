using System;

/// <summary>
/// How many objects of one prefab (name) a map needs in one pool (poolName).
/// </summary>
[Serializable]
public class ExportData
{
    public string poolName;
    public string name;
    public int count;
}
