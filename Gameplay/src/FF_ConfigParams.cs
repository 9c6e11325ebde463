/*
 * Extends ConfigParams with a gore flag that is saved in PlayerPrefs under "UseGore" as 1 or 0.
 */
using UnityEngine;

public class FF_ConfigParams : ConfigParams 
{
	private bool		useGore 				= true;
	private const bool	ENABLE_GORE 			= true;

	// ----------------------------------------------------------
	public override void SaveSettings()
	{
		base.SaveSettings();

		PlayerPrefsWrapper.SetInt("UseGore", useGore ? 1 : 0);
	}
	
    // ----------------------------------------------------------
	public void SetGore(bool gore)
	{
        useGore = gore;
	}

	// ----------------------------------------------------------
	public bool UseGore()
	{
		return useGore;
	}

	// ----------------------------------------------------------
	public override void LoadSettings()
	{
        base.LoadSettings();
		// A stored 1 reads as true and anything else as false; with no saved key the default is 1,
		// because ENABLE_GORE is true.
		useGore = PlayerPrefsWrapper.GetInt("UseGore",(ENABLE_GORE==true) ? 1 : 0) == 1;
	}
}
