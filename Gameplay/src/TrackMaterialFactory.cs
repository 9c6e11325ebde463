/*
 * Keeps one scene-wide TrackMaterialFactory in static fields and maps TrackMaterialType values to
 * the TrackMaterial components on its children. Awake, or the first Instance access, registers an
 * object and runs Initialize once. OnDestroy runs the Destroy hook and flags the state, so the
 * next registered object is initialized again. GetMaterial walks the children, builds a
 * type-to-component dictionary and returns the entry for the requested type, or null.
 */
using System.Collections.Generic;
using UnityEngine;

public class TrackMaterialFactory : MonoBehaviour 
{
	/// <summary>
	/// Static state is shared by every object of this type. destroyed and needInitialization start
	/// true, so the first Awake or Instance access sets things up.
	/// </summary>
	static TrackMaterialFactory instance;
	protected static bool setToNullAfterDestroy = true;
	
	public void Awake() 
	{
		// A new object takes over when there is no instance or the old one was destroyed. A second
		// live object leaves the existing instance in place and only logs.
		if (instance == null || destroyed)
		{
			instance = this;
			destroyed = false;
		}
		else if (instance != this)
		{
			Debug.LogError("Two instances of the same singleton '" + this + "'");
		}
		
		if (needInitialization)
		{
			needInitialization = false;
			initializedAtLeastOnce = true;
			Initialize();
		}
	}
	
	public void OnDestroy()
	{
		Destroy();
		destroyed = true;
		// Resetting this lets a later object run Initialize again. The static reference is cleared
		// only while setToNullAfterDestroy is true.
		needInitialization = true;
		if(setToNullAfterDestroy) instance = null;
	}

	static bool destroyed = true;
	static bool initializedAtLeastOnce = false;
	static bool needInitialization = true;
	protected bool Destroyed { get { return destroyed; } }
	
	public static TrackMaterialFactory Instance
	{
		get
		{		
			// Lazy path for access before any Awake: it searches the scene, adopts the object it
			// finds and initializes it once. If nothing is found, it logs only when no object was
			// ever initialized, and it returns null.
			if(instance == null || destroyed || needInitialization)
			{
				if(instance == null || destroyed)
				{
					TrackMaterialFactory obj = FindObjectOfType(typeof(TrackMaterialFactory)) as TrackMaterialFactory;					
					
					if(obj != null)
					{
						instance = obj;
						destroyed = false;
					}
				}
				
				if (instance != null && !destroyed)
				{
					if (needInitialization)
					{
						needInitialization = false;
						initializedAtLeastOnce = true;
						instance.Initialize();
					}
				}
				else
				{
					if (!initializedAtLeastOnce)
						Debug.LogError("Missing Singleton '" + typeof(MonoBehaviorSingleton).Name + "'");
				}
			}
			return instance;
		}	
	}
	
	public static void Dispose()
	{
		if (instance != null && !destroyed)
		{
			// Unity then calls OnDestroy on the object, which marks the shared state destroyed.
			UnityEngine.Object.Destroy(instance.gameObject);
			instance = null;
		}
	}
	
	protected virtual void Initialize()
	{
	}

	protected virtual void Destroy()
	{
	}
	
	public static bool IsInitialized()
	{
		return instance != null && !destroyed;
	}
	
	public static bool IsAvailable()
	{
		return IsInitialized() || FindObjectOfType(typeof(MonoBehaviorSingleton)) != null;
	}

    /// <summary>
    /// 通过材质的类型信息 返回材质对象
    /// </summary>
    public TrackMaterial GetMaterial(TrackMaterialType materialType)
    {
        instances = null;
        if (instances == null)
        {
            // Reading Instance may locate and initialize the singleton. The children scanned below
            // belong to this object.
            if (Instance != null)
            {
                instances = new Dictionary<TrackMaterialType, TrackMaterial>();
                for (int i = 0; i < transform.childCount; ++i)
                {
                    GameObject child = transform.GetChild(i).gameObject;
                    TrackMaterial material = child.GetComponent<TrackMaterial>();
                    if (material != null)
                    {
                        // For a duplicated type the first child wins; later ones only log.
                        if (!instances.ContainsKey(material.type))
                            instances[material.type] = material;
                        else Debug.LogError("Duplicated track material type '" + material.type + "' in child '" + child.name + "'");
                    }
                    else
                    {
                        Debug.LogError("The child '" + child.name + "' doesn't contain an 'TrackMaterial' component");
                    }
                }
            }
            else
            {
                Debug.LogError("No TrackMaterialFactory found!!");
            }
        }
        // Null comes back both for a type with no child and when no factory was found.
        if (instances != null && instances.ContainsKey(materialType))
            return instances[materialType];
        return null;
    }

    private static Dictionary<TrackMaterialType, TrackMaterial> instances;
}
