using UnityEngine;
using UnityEngine.UI;
using LitJson;

/// <summary>
/// Panel class with empty Start and Update methods.
/// </summary>
public class EmailPanel : UPanelBase<EmailPanel>
{

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

}
