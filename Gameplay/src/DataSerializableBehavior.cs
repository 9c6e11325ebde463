using System;
using UnityEngine;
using System.Reflection;
using System.Text;
#if UNITY_EDITOR
using UnityEditor;
#endif

/// <summary>
/// Scene object that holds serialized data as a base64 string and mirrors its nested arrays and
/// non-inline fields as child objects.
/// </summary>
public class DataSerializableBehavior : MonoBehaviour {
	
	[HideInInspector]
	public string encodedData = "";

	[HideInInspector]
	public bool isShowGizmos = false;

	private IDataSerializable lastCustomDataSerializableBehaviorData;
	protected CustomDataSerializableBehavior lastCustomDataSerializableBehavior = null;

	////Event for update
	public static EditorEvent editorEvent;
	public delegate void EditorEvent(DataSerializableBehavior behavior);

	////For reuse in inspector
	private static StringBuilder sb = new StringBuilder();

	public virtual void Awake()
	{
		Init();
	}

	public void UpdateData()
	{
		LoadEncodedData(encodedData);
	}

	public virtual IDataSerializableFactory GetFactory()
	{
		return null;
	}

	public virtual IDataSerializable GetDataSerializable()
	{
		return null;
	}

	public virtual void SetDataSerializable(IDataSerializable dataSerializable)
	{
	}

	public void Init()
	{
		// Decodes only when nothing is loaded yet, so repeated Init calls are cheap and keep
		// in-memory edits.
		if (GetDataSerializable() == null)
			LoadEncodedData(encodedData);
	}

	public void LoadEncodedData(string data)
	{
		IDataSerializableFactory factory = GetFactory();
		// An empty string or a missing factory clears the data rather than keeping the old value.
		if (!string.IsNullOrEmpty(data) && factory != null)
			SetDataSerializable(DataSerializer.Deserialize(StringUtil.DecodeFrom64ToByteArray(data), factory));
		else
			SetDataSerializable(null);
	}

	public string SaveEncodedData()
	{
		IDataSerializableFactory factory = GetFactory();
		IDataSerializable dataSerializable = GetDataSerializable();

		if (dataSerializable != null && factory != null)
		{
			// Child objects are written back into the data first, otherwise their edits would be
			// lost from the encoded string.
			SaveProxyGameObjects(false);
			return StringUtil.EncodeTo64(DataSerializer.Serialize(dataSerializable, factory));
		}
		else
		{
			return "";
		}
	}
		
	public void UpdateEncodedDataThroughSerializedObject()
	{
		if (editorEvent != null) 
		{
			// The handler is static and set from outside; without it changes are never written to
			// the encoded string.
			editorEvent (this);
		} else 
		{
			Debug.LogError ("Editor event is not exist!!");
		}
	}

	public void CreateProxyGameObjects()
	{
		// remove all proxy game objects
		RemoveProxyGameObjects();

		// create new proxy game objects
		if (GetDataSerializable() != null)
			CreateProxyGameObjects(transform, GetDataSerializable());
	}

	public static void CreateProxyGameObjects(Transform parentTransform, IDataSerializable dataSerizalible)
	{
		foreach (DataSerializableArrayInfo info in ReflectionUtils.GetArrayFields(dataSerizalible))
		{
			Array array = (Array)info.field.GetValue(info.data);

			// Operator precedence: invisible fields are always skipped; empty or null arrays are
			// skipped only when not editable.
			if ((array == null || array.Length == 0) && !info.editable || !info.visible)
				continue;

			// Existing children are found by nice field name and reused, so renaming a field
			// orphans its old child.
			Transform t = parentTransform.Find(info.niceFieldName);
			DataSerializableArrayBehavior arrayBehavior = null;
            
			if (t == null)
			{
				arrayBehavior = DataSerializableArrayBehavior.CreateDataSerializableArray(parentTransform, info.factory, info.niceFieldName);
				t = arrayBehavior.transform;
			}
			else
			{
				arrayBehavior = t.GetComponent<DataSerializableArrayBehavior>();
			}

			arrayBehavior.CreateProxyGameObjects(array);
		}
		
		foreach (DataSerializableNonInlineInfo info in ReflectionUtils.GetNonInlineFields(dataSerizalible))
		{
			IDataSerializable non_inline = (IDataSerializable)info.field.GetValue(info.data);
            
            Transform t = parentTransform.Find(info.niceFieldName);
			DataSerializableProxyBehavior proxyBehavior = null;
            
			if (t == null)
			{
				proxyBehavior = DataSerializableProxyBehavior.CreateDataSerializableProxy(parentTransform, non_inline, info.factory, info.niceFieldName);
	
				t = proxyBehavior.transform;
			}
			else
			{
				proxyBehavior = t.GetComponent<DataSerializableProxyBehavior>();
				proxyBehavior.SetDataSerializable(non_inline);
			}
			
			// Recurses into the non-inline value so its own arrays and fields get child objects
			// too.
			CreateProxyGameObjects(proxyBehavior.transform, non_inline);
        }
	}
	
	public void RemoveProxyGameObjects()
	{
		// Iterates backwards because destroying a child shifts the indices of the ones after it.
		for (int i = transform.childCount-1; i >= 0; i--)
			DestroyImmediate(transform.GetChild(i).gameObject);
	}

	public void SaveProxyGameObjects(bool isSaveButton)
	{
		if (GetDataSerializable() != null)
			SaveProxyGameObjects(transform, GetDataSerializable(), isSaveButton);
	}

	public static void SaveProxyGameObjects(Transform parentTransform, IDataSerializable dataSerizalible, bool isSaveButton)
	{
		foreach (DataSerializableArrayInfo info in ReflectionUtils.GetArrayFields(dataSerizalible))
		{
			Transform t = parentTransform.Find(info.niceFieldName);
			DataSerializableArrayBehavior arrayBehavior = null;
			
			if (t != null)
				arrayBehavior = t.GetComponent<DataSerializableArrayBehavior>();
			
			if (arrayBehavior != null)
			{
				IDataSerializable[] data = arrayBehavior.SaveProxyGameObjects(isSaveButton);
				// A fresh array of the declared element type is built, since the saved proxy list
				// can differ in length from the old one.
				Array array = Array.CreateInstance(info.elementType, data.Length);
				for (int j = 0; j < data.Length; j++)
					array.SetValue(data[j], j);
				info.field.SetValue(info.data, array);
			}
		}
		
		foreach (DataSerializableNonInlineInfo info in ReflectionUtils.GetNonInlineFields(dataSerizalible))
		{	
			Transform t = parentTransform.Find(info.niceFieldName);
			DataSerializableProxyBehavior proxyBehavior = null;
			
			if (t != null)
				proxyBehavior = t.GetComponent<DataSerializableProxyBehavior>();
            
			if (proxyBehavior != null)
			{
				// The proxy re-reads its encoded string before its own children are saved into it.
				proxyBehavior.UpdateData();
				
				
				if (proxyBehavior.dataSerializable != null)
				{
					SaveProxyGameObjects(proxyBehavior.transform, proxyBehavior.dataSerializable, isSaveButton);
					info.field.SetValue (info.data, proxyBehavior.dataSerializable);
				}
			}
		}
	}

	public FieldInfo GetField(string name, System.Type type)
	{
		Init();
		return ReflectionUtils.GetField(GetDataSerializable(), name, type);
	}

	public T GetFieldValue<T>(string name, T defaultValue)
	{
		Init();
		return ReflectionUtils.GetFieldValue<T>(GetDataSerializable(), name, defaultValue);
	}
	
	public static string NiceFieldName(string name)
	{
		// Shared builder, so this is not reentrant; e.g. "halfWidth" becomes "Half Width".
		sb.Length = 0;
		
		for (int i = 0; i < name.Length; i++)
		{
			char c = name[i];
			
			if (i == 0)
			{
				sb.Append(char.ToUpper(c));
			}
			else
				if (char.IsUpper(c))
			{
				sb.Append(' ');
				sb.Append(char.ToUpper(c));
			}
			else sb.Append(c); 
		}
		
		return sb.ToString();
	}

	public CustomDataSerializableBehavior GetCustomDataSerializableBehavior()
	{
		UpdateCustomDataSerializableBehavior();
		return lastCustomDataSerializableBehavior;
	}

	private void UpdateCustomDataSerializableBehavior()
	{
		Init();

		IDataSerializable data = GetDataSerializable();

		// The custom behavior is rebuilt only when the data's type changes, not on every call.
		if (lastCustomDataSerializableBehaviorData == null && data == null)
			return;

		if (lastCustomDataSerializableBehaviorData != null && data != null && lastCustomDataSerializableBehaviorData.GetType() == data.GetType())
			return;

		lastCustomDataSerializableBehaviorData = data;
		lastCustomDataSerializableBehavior = CustomDataSerializableBehaviorFactory.GetCustomBehavior(lastCustomDataSerializableBehaviorData);

		if (lastCustomDataSerializableBehavior != null && data != null)
			lastCustomDataSerializableBehavior.Init(this, data);
	}

	public virtual void Update()
	{
		// Edit mode only; in play mode transforms are not synced back into data.
		if (Application.isPlaying) return;
		
		Init();
		UpdateCustomDataSerializableBehavior();

		//update transform
		IDataSerializable data = GetDataSerializable();
		bool dirty = false;
		if (data != null)
		{
			// Transform values go in first, then the custom behavior may clamp them and push them
			// back to the transform.
			data = UpdateDataFromTransform(data, ref dirty);
			
			if (lastCustomDataSerializableBehavior != null && data != null)
				data = lastCustomDataSerializableBehavior.Update(this, data, ref dirty);
		}
		
		if (dirty)
		{
			SetDataSerializable(data);
			UpdateEncodedDataThroughSerializedObject();

			// The owning non-proxy object is re-encoded too, since its string includes this
			// child's data.
			DataSerializableBehavior parentBehavior = GetParentDataSerializableBehavior();
			if (parentBehavior != null)
				parentBehavior.UpdateEncodedDataThroughSerializedObject();
		}
	}

	public virtual void OnGUI()
	{
		if (Application.isPlaying) return;

		UpdateCustomDataSerializableBehavior();

		if (lastCustomDataSerializableBehavior != null && GetDataSerializable() != null)
			lastCustomDataSerializableBehavior.OnGUI (this, GetDataSerializable());
	}

	public virtual void OnDrawGizmos()
	{
		if (Application.isPlaying) return;

		UpdateCustomDataSerializableBehavior();

		if (isShowGizmos && lastCustomDataSerializableBehavior != null && GetDataSerializable() != null)
			lastCustomDataSerializableBehavior.OnDrawGizmos (this, GetDataSerializable());
	}

	public virtual void OnDrawGizmosSelected()
	{
		if (Application.isPlaying) return;

		UpdateCustomDataSerializableBehavior();

		if (isShowGizmos && lastCustomDataSerializableBehavior != null && GetDataSerializable() != null)
			lastCustomDataSerializableBehavior.OnDrawGizmosSelected (this, GetDataSerializable());
	}

	private IDataSerializable UpdateDataFromTransform(IDataSerializable data, ref bool dirty)
	{
		if (data != null)
		{
			// Fields are looked up by name and type; data without them is left alone.
			FieldInfo posField = GetField("position", typeof(Vector3));
			FieldInfo scaleField = GetField("scale", typeof(Vector3));
			FieldInfo rotField = GetField("rotation", typeof(Quaternion));

			if (posField != null && (Vector3)posField.GetValue (data) != transform.localPosition)
			{
				posField.SetValue(data, transform.localPosition);
				dirty = true;
			}
			if (scaleField != null && (Vector3)scaleField.GetValue (data) != transform.localScale)
			{
				scaleField.SetValue(data, transform.localScale);
				dirty = true;
			}
			if (rotField != null && (Quaternion)rotField.GetValue (data) != transform.localRotation)
			{
				rotField.SetValue(data, transform.localRotation);
				dirty = true;
			}
		}
		
		return data;
	}

	public DataSerializableBehavior GetParentDataSerializableBehavior()
	{
		// Only proxies have an owning parent; a top-level object returns null.
		if (! (this is DataSerializableProxyBehavior))
			return null;
		
		for (Transform parent = transform.parent; parent != null; parent = parent.parent)
		{
			DataSerializableBehavior parentBehavior = parent.GetComponent<DataSerializableBehavior>();
            
			// Intermediate proxies are skipped; the nearest non-proxy ancestor owns the encoded
			// string.
			if (parentBehavior != null && ! (parentBehavior is DataSerializableProxyBehavior))
				return parentBehavior;
		}
		
		return null;
	}

	public DataSerializableBehavior FindParentWithDataOfType(System.Type parentDataType)
	{
		return FindParentWithDataOfType(parentDataType, transform);
	}

	public static DataSerializableBehavior FindParentWithDataOfType(System.Type parentDataType, Transform fromT)
	{
		// Search starts at the parent, so this object's own data never matches.
		for (Transform parent = fromT.parent; parent != null; parent = parent.parent)
		{
			DataSerializableBehavior parentBehavior = parent.GetComponent<DataSerializableBehavior>();
			
			if (parentBehavior != null)
			{
				IDataSerializable parentData = parentBehavior.GetDataSerializable();
                
				if (parentData != null && parentDataType.IsAssignableFrom(parentData.GetType()))
					return parentBehavior;
			}
		}
		
		return null;
	}

	public T FindParentDataWithDataOfType<T>() where T : IDataSerializable
	{
		// Passes this transform; the static overload starts at its argument's parent.
		return FindParentDataWithDataOfType<T>(transform);
	}

	public static T FindParentDataWithDataOfType<T>(Transform fromT) where T : IDataSerializable
	{
		for (Transform parent = fromT.parent; parent != null; parent = parent.parent)
		{
			DataSerializableBehavior parentBehavior = parent.GetComponent<DataSerializableBehavior>();
			
			if (parentBehavior != null)
			{
				IDataSerializable parentData = parentBehavior.GetDataSerializable();
				
				if (parentData != null && typeof(T).IsAssignableFrom(parentData.GetType()))
					return (T)parentData;
			}
		}
		
		return default(T);
	}

	public DataSerializableArrayBehavior GetArrayBehavior(string fieldName)
	{
		IDataSerializable data = GetDataSerializable();
		
		if (data != null)
			foreach (DataSerializableArrayInfo info in ReflectionUtils.GetArrayFields(data))
		{
			// Matches on the raw field name but finds the child by its nice name; returns null if
			// that child is missing.
			if (info.field.Name == fieldName)
			{
				Transform pTransform = transform.Find(info.niceFieldName);
				DataSerializableArrayBehavior arrayBehavior = null;
				
				if (pTransform != null)
					arrayBehavior = pTransform.GetComponent<DataSerializableArrayBehavior>();
				
				return arrayBehavior;
			}
		}
		
		return null;
	}
}
