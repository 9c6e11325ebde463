/*
 * Creates player objects and keeps a pool of parked ones in objList for reuse. CreatPlayer builds
 * the name "Player_{id}_{role name}", takes a pooled object of that name or loads the prefab from
 * Resources "Player/" plus that name, and adds the PlayerBase subclass that matches the
 * PlayerType. It then parents and initialises the player and stores it in
 * PlayerControl.Instance.playerList at the slot given by the type. DeletePlayer returns an object
 * to the pool by destroying only its PlayerBase component, so the next CreatPlayer adds a fresh
 * one. The load callback is kept in a field and fired either directly or through AddArmor.
 */
using UnityEngine;

/// <summary>
/// 产生玩家
/// </summary>
public class PlayerCreator : TSingleton<PlayerCreator>
{
    public PlayerControl playerControl;

    /// <summary>
    /// 加载玩家
    /// </summary>
    public delegate void LoadPlayerCallBack();
    /// <summary>
    /// Overwritten on every CreatPlayer call; AddArmor fires whichever callback was stored last.
    /// </summary>
    LoadPlayerCallBack callBack;
    public PlayerBase CreatPlayer( int roleId ,int advanced , PlayerType type , Vector3 bornPos , bool haveArmor = false ,LoadPlayerCallBack _callBack = null , bool isRelive = false )
    {

        callBack = _callBack;
        UDataRole role = UDataManager.GetValueById<UDataRole>( roleId );
        string playerName = string.Format( "Player_{0}_{1}", roleId, role.name );
        // Must run before AddPlayer, which removes the pooled entry; the result records whether
        // the object was reused and is checked again further down.
        bool havePlayer = HavePlayer( playerName );
        GameObject player = AddPlayer( playerName );
        PlayerBase addedBase;
        // 左 gets PlayerLeft, 右 gets PlayerRight, and every other type, including 队长, gets
        // PlayerMain.
        if ( type == PlayerType.左 )
        {
            addedBase = player.AddComponent<PlayerLeft>();
        }
        else if ( type == PlayerType.右 )
        {
            addedBase = player.AddComponent<PlayerRight>();
        }
        else
        {
            addedBase = player.AddComponent<PlayerMain>();
        }

        // The captain goes under playerNode; other players go under carModeObj in car mode,
        // otherwise under the PlayerControl object itself.
        if ( type == PlayerType.队长 )
            player.transform.SetParent( PlayerControl.Instance.playerNode );
        else
            player.transform.SetParent( PlayerControl.Instance.isCarMode ? PlayerControl.Instance.carModeObj.transform : PlayerControl.Instance.transform );
        player.SetActive( true );
        player.transform.position = bornPos;
        PlayerBase pb = addedBase;
        pb.Init( roleId, type , isRelive );
        // Strips the "(Clone)" suffix that Instantiate adds, so the name matches the names
        // HavePlayer and AddPlayer search for once the object is pooled again.
        player.name = player.name.Replace( "(Clone)", "" );

        // 把当前玩家替换到玩家列表中
        if ( PlayerControl.Instance.playerList.Count > (int) type )
        {
            // The slot index is the enum's integer value. When the list is shorter, the player is
            // appended at the end rather than at that index; for example, a list of 1 and a type
            // value of 2 puts it at index 1.
            PlayerControl.Instance.playerList[(int) type] = pb;
        }
        else
            PlayerControl.Instance.playerList.Add( pb );

        // The callback fires once either way: through AddArmor when armor is requested, otherwise
        // here.
        if( haveArmor )
            AddArmor( player , advanced );
        else
        {
            if( callBack != null )
            {
                callBack();
            }
        }



        // The look is refreshed for newly loaded objects, and also for reused ones when outside a
        // level.
        if ( ! havePlayer 
            || !GameControl.Instance.isInGame ) //!>  不在关卡中才需要change
        {
            if ( player.GetComponent<PlayerChangeLook>() != null )
                player.GetComponent<PlayerChangeLook>().Show( advanced , roleId );
        }

        // SendMessage calls CombineMesh on any component of the animator's object that defines it;
        // this is done only outside a level.
        if ( !GameControl.Instance.isInGame ) //!> 不在关卡中 合并一下玩家的骨频
            pb.myAnimator.gameObject.SendMessage( "CombineMesh" );

        return pb;
    }
    /// <summary>
    /// Holds parked player objects; DeletePlayer adds to it and AddPlayer takes from it.
    /// </summary>
    public System.Collections.Generic.List<GameObject> objList = new System.Collections.Generic.List<GameObject>();
    public void AddArmor( GameObject obj , int advance )
    {
        if ( callBack != null )
        {
            callBack();
        }
    }



    //当场有相同角色时,读效果树时数据错误 所以ultraEffect那边调整了读取方式 先在这里对对象进行命名 等到最后读取的时候对不同名称进行一个转化
    public bool HavePlayer( string name )
    {
        // Null entries, such as destroyed objects, are skipped; the name must match exactly.
        for ( int i = 0 ; i < objList.Count ; i++ )
        {
            if ( objList[i] != null && objList[i].name == name )
            {
                GameObject target = objList[i];
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Builds the same name as CreatPlayer, so it reports whether a pooled object exists for that
    /// role.
    /// </summary>
    public bool HavePlayer( int id )
    {
        UDataRole ud = UDataManager.GetValueById<UDataRole>( id );
        string playerName = string.Format( "Player_{0}_{1}", id, ud.name );
        return HavePlayer( playerName );
    }

    /// <summary>
    /// Counts pooled objects with this exact name, since duplicates of one role can be parked.
    /// </summary>
    public int GetPlayerNum( string name )
    {
        int num = 0;
        for ( int i = 0 ; i < objList.Count ; i++ )
        {
            if ( objList[i] != null && objList[i].name == name )
            {
                GameObject target = objList[i];
                num++;
            }
        }

        return num;
    }

    /// <summary>
    /// Removes and returns the first pooled match; otherwise a new instance of the prefab is made.
    /// </summary>
    public GameObject AddPlayer( string name )
    {
        for ( int i = 0 ; i < objList.Count ; i++ )
        {
            if ( objList[i] != null && objList[i].name == name )
            {
                GameObject target = objList[i];
                objList.RemoveAt( i );
                return target;
            }
        }

        return Instantiate( Resources.Load( "Player/" + name , typeof( GameObject ) ) ) as GameObject;
    }

    /// <summary>
    /// Parks the object under the creator and adds it to the pool.
    /// </summary>
    public void DeletePlayer( PlayerBase pb , bool hideModel = false )
    {
        pb.transform.SetParent( transform );
        objList.Add( pb.gameObject );
        if ( hideModel )
        {
            pb.gameObject.SetActive( false );
            pb.transform.localScale = Vector3.one;
        }
        // Destroys only the PlayerBase component, not the GameObject, so the object stays
        // reusable.
        Destroy( pb );
    }

    /// <summary>
    /// Deactivates every live pooled object and resets its scale, but leaves all of them in the
    /// pool.
    /// </summary>
    public void HideAll()
    {
        for ( int i = 0 ; i < objList.Count ; i++ )
        {
            if ( objList[i] != null )
            {
                objList[i].SetActive( false );
                objList[i].transform.localScale = Vector3.one;
            }
        }
    }
}
