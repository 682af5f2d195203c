/*
 * Controls the player's current piece and the next piece. Each piece is an int bit flag in which
 * bit i means a slice at position i, and it is shown by filling a holder object with slice objects
 * taken from a stack pool. A tap rotates the current piece when the map allows it, shifting its
 * flag and turning the holder's visual. MoveFromNext slides the next piece into place and spawns a
 * new next piece, while Merge and ReturnHolder send the current holder to a base or back to the
 * spawner. Init must run before any slice is placed, because it creates the pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class SpawnerController : MonoBehaviour, IPointerDownHandler
{

    public GameObject slicePrf;
    public GameObject nextBase;
    public GameObject nextHolder;
    public GameObject rotateSign;
    public GameObject holder;

    private bool isFirstSpawn;
    private  Stack<GameObject> slicePool;
    /// <summary>
    /// Bit flag of the current piece. RotateID keeps it in step with the holder's visual rotation,
    /// and 0 means empty.
    /// </summary>
    public int idFlag;
    /// <summary>
    /// Number of rotation steps taken since the piece arrived, wrapped to stay below
    /// FULL_SLICES_SIZE. It is reset to 0 in MoveFromNext.
    /// </summary>
    private int curRotatePos;
    private Sprite sliceSprite;
    private int nextIdFlag;

    public int IdFlag
    {
        get { return idFlag; }
        set { idFlag = value; }
    }

    public int NextIdFlag
    {
        get { return nextIdFlag; }
        set { nextIdFlag = value; }
    }

    public Sprite SliceSprite
    {
        get { return sliceSprite; }
    }


    public void Init()
    {
        isFirstSpawn = true;
        // The sprite comes from the resource list, indexed by the slice chosen in the shop.
        sliceSprite = Manager.Resource.sliceList[Manager.Shop.CurSliceID];
        slicePrf.GetComponent<SpriteRenderer>().sprite = sliceSprite;
        slicePool = new Stack<GameObject>();
    }


    /// <summary>
    /// Updates every place a slice sprite can come from: the prefab for future instances, both
    /// holders, and the slices waiting in the pool.
    /// </summary>
    public void ChangeSlice()
    {
        sliceSprite = Manager.Resource.sliceList[Manager.Shop.CurSliceID];
        slicePrf.GetComponent<SpriteRenderer>().sprite = sliceSprite;
        holder.GetComponent<HolderController>().ChangeSprite(sliceSprite);
        nextHolder.GetComponent<HolderController>().ChangeSprite(sliceSprite);
        ChangeSpriteForPool();
    }

    public void SetShowRotateSign(bool isShow)
    {
        gameObject.GetComponent<Animator>().SetBool("IsShow", isShow);
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // When rotation is not allowed, a tap only shows a hint, and the hint depends on whether
        // the rotate-button guide is active.
        if (Manager.Map.IsActiveRotate)
        {
            Rotate();
        }
        else
        {
            if (Manager.UI.gamePlayScreen.rotateBt.IsGuideActive)
            {
                Manager.UI.warningMessage.ShowAlertMessage("Use rotate beside", false);
            }
            else
            {
                Manager.UI.warningMessage.ShowAlertMessage("Put slice below", false);
            }

        }
    }

    private void Rotate()
    {
        Manager.Sound.PlaySound(Common.SOUND_ITEM.ROTATE);
        curRotatePos++;
        // Wraps the step count, so with six positions, step 5 plus one becomes 0.
        if (curRotatePos >= Common.FULL_SLICES_SIZE) curRotatePos -= Common.FULL_SLICES_SIZE;
        // Each step turns the holder a further 60 degrees clockwise from zero, for example step 2
        // gives -120.
        holder.transform.DORotate(new Vector3(0, 0, curRotatePos * -60f), Common.SLICE_ROTATE_TIME, RotateMode.Fast);
        // Shifts the flag by one position so it matches the new angle, then the map re-checks
        // placement with true.
        idFlag = RotateID(idFlag, 1);
        Manager.Map.CheckStatus(true);
    }

    public void Restart(bool isWithAni = true)
    {
        holder.GetComponent<HolderController>().SliceDisAppear(isWithAni);
        // A flag of 0 marks both pieces as empty after their slices disappear.
        idFlag = 0;
        nextHolder.GetComponent<HolderController>().SliceDisAppear(isWithAni);
        nextIdFlag = 0;
    }

    public void FirstSpawn()
    {
        idFlag = Manager.Level.GetDirectorSlice();
        PutSliceToHolder(idFlag);
        SpawnNext();
    }

    private void SpawnNext()
    {

        nextIdFlag = Manager.Level.GetDirectorSlice();

        PutSliceToNextHolder(nextIdFlag);
    }

    public void MoveFromNext()
    {
        // The holder is reset to zero rotation, because the incoming flag describes an unrotated
        // piece.
        curRotatePos = 0;
        holder.transform.eulerAngles = Vector3.zero;
        holder.transform.localPosition = Vector3.zero;
        nextHolder.GetComponent<HolderController>().ScaleFitSpawner();
        nextHolder.transform.DOMove(holder.transform.position, Common.SLICE_MOVE_TIME).OnComplete(() =>
        {
            nextHolder.transform.position = holder.transform.position;
            nextHolder.GetComponent<HolderController>().HandOver(holder);
            // idFlag takes the next flag before SpawnNext overwrites nextIdFlag. IsSpawning is
            // cleared last, after the map has been checked.
            idFlag = nextIdFlag;
            SpawnNext();
            Manager.Map.CheckStatus(false);
            Manager.Map.IsSpawning = false;
        });

    }

    public void PutSliceToNextHolder(int idFlag)
    {
        nextHolder.transform.localPosition = Vector3.zero;
        for (int i = 0; i < Common.FULL_SLICES_SIZE; i++)
        {
            // Shift binds tighter than &, so this tests bit i. For example, a flag of 5 puts
            // slices at positions 0 and 2.
            if ((idFlag & 1 << i) != 0)
            {
                GameObject nextSlice = GetSliceFromPool();
                nextSlice.transform.SetParent(nextHolder.transform);
                nextSlice.GetComponent<SliceController>().Appear(SLICE_POS_TYPE.NEXT);
                nextSlice.GetComponent<SliceController>().SetPos(i);
            }
        }
    }

    public void PutSliceToHolder(int idFlag)
    {
        holder.transform.localPosition = Vector3.zero;
        for (int i = 0; i < Common.FULL_SLICES_SIZE; i++)
        {
            if ((idFlag & 1 << i) != 0)
            {
                GameObject slice = GetSliceFromPool();
                slice.transform.SetParent(holder.transform);
                slice.GetComponent<SliceController>().Appear(SLICE_POS_TYPE.SPAWNER);
                slice.GetComponent<SliceController>().SetPos(i);
            }
        }
    }

    public void Merge(GameObject baseSlice)
    {
        holder.GetComponent<HolderController>().ScaleFitBase();
        // The base's Merge runs only after the tween ends and the holder is snapped onto the
        // base's exact position.
        holder.transform.DOMove(baseSlice.transform.position, Common.SLICE_MOVE_TIME).
        OnComplete(() => {
            holder.transform.position = baseSlice.transform.position;
            baseSlice.GetComponent<BaseController>().Merge(holder);
        });
    }

    public void ReturnHolder()
    {
        holder.GetComponent<HolderController>().ScaleFitSpawner();
        holder.transform.DOMove(Manager.Map.spawnerCtrl.gameObject.transform.position, Common.SLICE_MOVE_TIME);
        // IsSpawning is cleared at once, while the return tween is still moving.
        Manager.Map.IsSpawning = false;
    }

    private int PosToIdFlag(int startPos, int size)
    {
        int flag = 0;
        for (int i = 0; i < size; i++)
        {
            int curPos = startPos + i;
            if (curPos >= Common.FULL_SLICES_SIZE)
                curPos -= Common.FULL_SLICES_SIZE;
            flag |= 1 << curPos;
        }
        return flag;
    }

    public GameObject GetSliceFromPool()
    {
        if (slicePool.Count > 0)
        {
            // A reused slice is returned as it is, and Init runs only on newly instantiated ones.
            return slicePool.Pop();
        }
        else
        {
            GameObject slice = Instantiate<GameObject>(slicePrf);
            slice.GetComponent<SliceController>().Init();
            return slice;
        }
    }

    public void PushSliceToPool(GameObject slice)
    {
        slicePool.Push(slice);
    }

    public void ChangeSpriteForPool()
    {
        // Pooled slices are inactive copies that still hold the old sprite, so they are updated
        // here too.
        foreach (GameObject g in slicePool)
        {
            g.GetComponent<SpriteRenderer>().sprite = sliceSprite;
        }
    }

    /// <summary>
    /// Shifts the flag left, then moves any bits that went past the low six back to the bottom.
    /// With the 64-to-1 wrap over six positions, 33 (bits 0 and 5) becomes 66, whose bit 64 wraps
    /// to 1, giving 3 (bits 0 and 1).
    /// </summary>
    private int RotateID(int idFlag, int shiftPos)
    {
        int newID = idFlag << shiftPos;
        newID = ((newID & 4032) >> Common.FULL_SLICES_SIZE) | (newID & 63);
        return newID;
    }

    /// <summary>
    /// Plays the clear sound and starts the spawner's clear animation.
    /// </summary>
    public void ShowClear()
    {
        Manager.Sound.PlaySound(Common.SOUND_ITEM.CLEAR_BLAST);
        gameObject.GetComponent<Animator>().SetTrigger("ShowClear");
    }
}
