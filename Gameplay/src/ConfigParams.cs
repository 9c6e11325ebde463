/// <summary>
/// Base of the game's saved settings; subclasses save and load their own values on top.
/// </summary>
public class ConfigParams
{
    public virtual void SaveSettings()
    {
        PlayerPrefsWrapper.Save();
    }

    public virtual void LoadSettings()
    {
    }
}
