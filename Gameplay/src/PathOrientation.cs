/// <summary>
/// Which way a thing moving on a path faces.
/// </summary>
public enum PathOrientation
{
    Null,
    Ori_Path,
    Ori_Vertical,
    Ori_Role,
}
