using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Child object standing for an array of records: one proxy child per element, in child order.
/// </summary>
public class DataSerializableArrayBehavior : MonoBehaviour
{
    private IDataSerializableFactory factory;

    public static DataSerializableArrayBehavior CreateDataSerializableArray(Transform parent, IDataSerializableFactory factory, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        DataSerializableArrayBehavior arrayBehavior = go.AddComponent<DataSerializableArrayBehavior>();
        arrayBehavior.factory = factory;
        return arrayBehavior;
    }

    /// <summary>
    /// Replaces the children with one proxy per element, each mirroring its own arrays and fields.
    /// </summary>
    public void CreateProxyGameObjects(Array array)
    {
        for (int i = transform.childCount - 1; i >= 0; i--)
            DestroyImmediate(transform.GetChild(i).gameObject);

        for (int i = 0; array != null && i < array.Length; i++)
        {
            IDataSerializable data = (IDataSerializable)array.GetValue(i);
            if (data == null) continue;
            DataSerializableProxyBehavior proxy = DataSerializableProxyBehavior.CreateDataSerializableProxy(transform, data, factory, name + " " + i);
            DataSerializableBehavior.CreateProxyGameObjects(proxy.transform, data);
        }
    }

    /// <summary>
    /// Folds each proxy's children back into its record and gives the records in child order.
    /// </summary>
    public IDataSerializable[] SaveProxyGameObjects(bool isSaveButton)
    {
        List<IDataSerializable> list = new List<IDataSerializable>();
        foreach (DataSerializableProxyBehavior proxy in GetSortedProxies())
        {
            proxy.UpdateData();
            if (proxy.dataSerializable == null) continue;
            DataSerializableBehavior.SaveProxyGameObjects(proxy.transform, proxy.dataSerializable, isSaveButton);
            list.Add(proxy.dataSerializable);
        }
        return list.ToArray();
    }

    public DataSerializableProxyBehavior[] GetSortedProxies()
    {
        List<DataSerializableProxyBehavior> proxies = new List<DataSerializableProxyBehavior>();
        for (int i = 0; i < transform.childCount; i++)
        {
            DataSerializableProxyBehavior proxy = transform.GetChild(i).GetComponent<DataSerializableProxyBehavior>();
            if (proxy != null) proxies.Add(proxy);
        }
        return proxies.ToArray();
    }
}
