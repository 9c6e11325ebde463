/*
 * Keeps one pointer hint object that can be attached to any UI transform. SetTeachFinger reparents
 * it under a target with a given local pose and shows it. SetEndTeachFinger moves it back under
 * the UI canvas and hides it.
 */
using System;
using UnityEngine;

[Serializable]
public class TeachFingerRect
{
    public Vector3 localPos;
    public Vector3 localAngle;
}

public class TeachFingerController : MonoBehaviour
{
    private static TeachFingerController _instance;
    static string objName = "TeachFinger";
    static string objPath = "UI/Panel/";

    public static TeachFingerController instance
    {
        get 
        {
            // Depends on the copy's Awake assigning _instance, so that the getter returns the new
            // instance.
            if (_instance == null)
            {
                Instantiate(UIScene.instance.teachFinger);
            }
            return _instance; 
        }
    }

    private Transform thisTF;
    private bool beTeachFiger;

    void Awake()
    {
        _instance = this;
        thisTF = transform;
        thisTF.SetParent(UIScene.instance.canvas.transform);
        // Starts hidden under the canvas until a target is given.
        gameObject.SetActive(false);
    }

    public void SetTeachFinger(Transform teachParent, TeachFingerRect rect)
    {
        // A null parent only hides the finger and leaves beTeachFiger unchanged.
        if (teachParent != null)
        {
            thisTF.SetParent(teachParent);
            thisTF.localPosition = rect.localPos;
            thisTF.localEulerAngles = rect.localAngle;
            // Local scale is reset after reparenting, so the finger inherits only the new parent's
            // scale.
            thisTF.localScale = Vector3.one;

            gameObject.SetActive(true);
            beTeachFiger = true;
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    public void SetEndTeachFinger()
    {
        // Only reverts a finger shown through SetTeachFinger; one hidden by a null parent stays
        // where it is.
        if (beTeachFiger)
        {
            thisTF.SetParent(UIScene.instance.canvas.transform);
            gameObject.SetActive(false);
            beTeachFiger = false;
        }
    }
}
