/*
 * SetTurnRed activates this object and sets the listed renderers' material colours to redColor;
 * after stillTM seconds they are set to white and the object deactivates itself. Activation runs
 * OnEnable's reset to white before the red is applied, so a call on an inactive object still ends
 * red.
 */
using UnityEngine;

public class TurnRed : MonoBehaviour {

    public Color redColor = new Color(1,0.3f,0.3f,0.5f);
    /// <summary>
    /// oldColor is fixed white rather than each material's starting colour, so restoring sets every
    /// material's _Color to white.
    /// </summary>
    private Color oldColor = new Color(1, 1, 1, 1);
    //停留时间
    public float stillTM = 0.1f;

    public GameObject[] redColorObjs;
    private float curTM = 0;

    void OnEnable()
    {
        SetInit();
    }
	// Update is called once per frame
	void Update () {
	    curTM += Time.deltaTime;
        if(curTM >= stillTM){
            SetInit();
            this.gameObject.SetActive(false);
        }
	}


    //设置变红
    public void SetTurnRed()
    {
        curTM = 0;
        // Activation must come before the colour loop, because OnEnable resets the colours to
        // white.
        this.gameObject.SetActive(true);
        //3DModel变红
        for (int i = 0; i < redColorObjs.Length; i++)
        {
            if (redColorObjs[i])
            {
                SetMaterialsColor(redColorObjs[i], redColor);
            }
        }
    }

    //还原初始状态
    public void SetInit(){        
        for(int i = 0; i < redColorObjs.Length; i++){
            if (redColorObjs[i])
            {
                SetMaterialsColor(redColorObjs[i], oldColor);
            }
        }
    }
    void SetMaterialsColor(GameObject obj, Color _color)
    {

        // Each object in redColorObjs needs a Renderer; Renderer.materials instantiates that
        // renderer's materials, so the shared material assets keep their colour.
        int Render_materialLength = obj.GetComponent<Renderer>().materials.Length;
        for (int i = 0; i < Render_materialLength; i++)
        {
            obj.GetComponent<Renderer>().materials[i].SetColor("_Color", _color);
        }
    }

    Material GetMaterial(Renderer render)
    {
        return render.material;
    }
}
