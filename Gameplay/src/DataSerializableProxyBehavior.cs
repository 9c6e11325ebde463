using UnityEngine;

/// <summary>
/// Child object standing for one record inside another record's data (an array element or a
/// non-inline field). It keeps the record itself and its encoded copy, so UpdateData reads back what
/// was last encoded.
/// </summary>
public class DataSerializableProxyBehavior : DataSerializableBehavior
{
    public IDataSerializable dataSerializable;
    private IDataSerializableFactory factory;

    public static DataSerializableProxyBehavior CreateDataSerializableProxy(Transform parent, IDataSerializable data, IDataSerializableFactory factory, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        DataSerializableProxyBehavior proxy = go.AddComponent<DataSerializableProxyBehavior>();
        proxy.factory = factory;
        proxy.SetDataSerializable(data);

        // The object stands where the record says it is.
        go.transform.localPosition = ReflectionUtils.GetFieldValue(data, "position", Vector3.zero);
        go.transform.localRotation = ReflectionUtils.GetFieldValue(data, "rotation", Quaternion.identity);
        go.transform.localScale = ReflectionUtils.GetFieldValue(data, "scale", Vector3.one);
        return proxy;
    }

    public override IDataSerializableFactory GetFactory()
    {
        return factory;
    }

    public override IDataSerializable GetDataSerializable()
    {
        return dataSerializable;
    }

    public override void SetDataSerializable(IDataSerializable dataSerializable)
    {
        this.dataSerializable = dataSerializable;
        if (dataSerializable != null && factory != null)
            encodedData = StringUtil.EncodeTo64(DataSerializer.Serialize(dataSerializable, factory));
    }
}
