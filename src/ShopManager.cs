/*
 * Keeps the selected slice ID and a second stored ID in PlayerPrefs. Init reads both or seeds them
 * with 0, and SelectSlice stores a new choice and has the map redraw.
 */
using UnityEngine;

public class ShopManager : MonoBehaviour
{
    int curSliceId;
    int lastSliceId;

    #region PROPERTIES
    public int CurSliceID
    {
        get
        {
            return curSliceId;
        }

        set
        {
            curSliceId = value;
        }
    }
    public int LastSliceID
    {
        get
        {
            return lastSliceId;
        }

        set
        {
            lastSliceId = value;
        }
    }
    #endregion PROPERTIES 

    public void Init()
    {
        if(PlayerPrefs.HasKey(Common.PREF_CUR_SLICE_ID))
        {
            curSliceId = PlayerPrefs.GetInt(Common.PREF_CUR_SLICE_ID);
        }
        else
        {
            curSliceId = 0;
            PlayerPrefs.SetInt(Common.PREF_CUR_SLICE_ID, curSliceId);
        }

        if (PlayerPrefs.HasKey(Common.PREF_LAST_SLICE_ID))
        {
            lastSliceId = PlayerPrefs.GetInt(Common.PREF_LAST_SLICE_ID);
        }
        else
        {
            lastSliceId = 0;
            PlayerPrefs.SetInt(Common.PREF_LAST_SLICE_ID, lastSliceId);
        }
    }

    public void SelectSlice(int id)
    {
        // The selection is stored at once. After that, MapManager.ChangeSprite switches the
        // spawner's slice and redraws every base.
        curSliceId = id;
        PlayerPrefs.SetInt(Common.PREF_CUR_SLICE_ID, curSliceId);

        Manager.Map.ChangeSprite();
    }
}
