/*
 * Each base is a ring slot that collects pie slices and tracks the filled positions as bits in
 * idFlag. A tap sends its id to Map.Merge, which calls back into Merge here. Merge either moves
 * the incoming slices in or returns them to the spawner, depending on isCanMerge as last set by
 * CheckCanMerge. When the mask reaches 63, the base clears and calls Blast on the bases listed in
 * interBlastId, which can chain further when isSpread is set. Scoring, sounds and effects are
 * deferred with Manager.Game.ExecuteDelay so they play after the slices' disappear animation.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;

public class BaseController : MonoBehaviour, IPointerDownHandler
{
    public bool isSpread;
    public GameObject holder;
    public GameObject acceptMergeRing;
    /// <summary>
    /// Indices into Manager.Map.baseSliceList of the bases that blast when this one completes.
    /// </summary>
    public int[] interBlastId;

    public ParticleSystem clearEffect;
    public GameObject multiOb;
    public GameObject pointOb;

    public int id;
    /// <summary>
    /// Bitmask of filled slice positions, where bit i set means a slice sits at position i, as laid
    /// out by PutSlice.
    /// </summary>
    public int idFlag;
    public bool isCanMerge;

    // Use this for initialization
    void Start()
    {
        isCanMerge = true;
    }


    //-------------------------Control-------------------

    public int IdFlag
    {
        get { return idFlag; }
    }

    public bool IsCanMerge
    {
        get { return isCanMerge; }
        set { isCanMerge = value; }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (Manager.Map.IsSpawning)
            return;
        // Setting IsSpawning before merging makes later taps return early for as long as it stays
        // set.
        Manager.Map.IsSpawning = true;

        Manager.Map.Merge(id);

        gameObject.GetComponent<Animator>().SetTrigger("Click");

        if(!Manager.Map.IsActiveRotate && Manager.UI.gamePlayScreen.rotateBt.IsGuideActive)
            Manager.UI.warningMessage.ShowAlertMessage("Have to rotate slice first", false);
        
    }
    private void ExcuteMerge(GameObject comingHolder)
    {
        comingHolder.GetComponent<HolderController>().HandOver(holder);

        // Merge only reaches here when isCanMerge is true, which CheckCanMerge sets when the two
        // masks share no bit.
        idFlag |= Manager.Map.spawnerCtrl.IdFlag;

        // 63 has bits 0 through 5 set, so the base completes once all six positions are filled,
        // e.g. 0b000111 | 0b111000.
        if (idFlag == 63)
        {
            Debug.Log("Complete base");
            holder.GetComponent<HolderController>().SliceDisAppear();

           
            Manager.Game.ExecuteDelay(0.3f, () => {
                Manager.Map.BaseComplete(); 
                SetPointImage(Common.BASE_CLEAR_SCORE);
                Manager.Sound.PlaySound(Common.SOUND_ITEM.SINGLE_BLAST);
                PlayClearEffect();
            });
            
            // The mask is cleared now rather than in the delayed callback, so the base already
            // counts as empty while its slices are still animating out.
            idFlag = 0;
            EffectToOtherBase(id);
        }
    }
    public void Merge(GameObject holder)
    {
        if (isCanMerge)
        {
            Manager.Sound.PlaySound(Common.SOUND_ITEM.MERGE_SUCCESS);
            ExcuteMerge(holder);
            Manager.Map.MergeComplete(true);
        }
        else
        {
            Manager.Sound.PlaySound(Common.SOUND_ITEM.MERGE_FAIL);
            Manager.Map.spawnerCtrl.ReturnHolder();
            Manager.Map.MergeComplete(false);
        }
    }

    public void EffectToOtherBase(int id)
    {
        // The original id is passed on, so each target measures its delay and bonus from the base
        // that started the chain.
        for(int i = 0; i < interBlastId.Length; i ++)
        {
            Manager.Map.baseSliceList[interBlastId[i]].GetComponent<BaseController>().Blast(id);
        }
    }
    public void BlastVideo()
    {
        idFlag = 0;

        // A random delay of up to 0.3 s staggers the bases so they do not all clear in the same
        // frame.
        Manager.Game.ExecuteDelay(Random.Range(0f, 0.3f), () => {
            // The point count is read before SliceDisAppear, because that call empties the holder
            // and would leave childCount at 0.
            int point = holder.transform.childCount;

            holder.GetComponent<HolderController>().SliceDisAppear();
            Manager.Game.ExecuteDelay(0.3f, () => {
                SetPointImage(point);
                Manager.Map.BaseComlete(point);
                Manager.Sound.PlaySound(Common.SOUND_ITEM.CLEAR_BLAST);
                PlayClearEffect();
            });

            isCanMerge = true;
        });
    }
    public void Blast(int fromId)
    {
        int point = 0;

        // An empty base does not blast. Because idFlag is zeroed before spreading, a base reached
        // again through a chain stops here instead of recursing.
        if (idFlag == 0)
            return;

        idFlag = 0;

        if (isSpread)
            EffectToOtherBase(fromId);

        // Example: fromId 1 reaching id 3 gives distance 2. The clear then starts after 0.2 s and,
        // on a spreading base, scores twice its slice count.
        int distance = Mathf.Abs(fromId - id);
        
        if (isSpread && distance == 2)
        {
            point = 2 * holder.transform.childCount;
        }
        else
        {
            point = holder.transform.childCount;
        }

        Manager.Game.ExecuteDelay(distance * 0.1f, ()=> {
            holder.GetComponent<HolderController>().SliceDisAppear();

            Manager.Game.ExecuteDelay(0.3f, () => {
                Manager.Sound.PlaySound(Common.SOUND_ITEM.COMBO_BLAST);
                PlayClearEffect();
                Manager.Map.BaseComlete(point);
                SetPointImage(point);
                if (isSpread && distance == 2)
                {
                    gameObject.GetComponent<Animator>().SetTrigger("GetMulti");
                }
            });
        }); 
    }
    void SetPointImage(int score)
    {
        // The score indexes scoreImageList directly, so it must stay within that list's range.
        pointOb.GetComponent<SpriteRenderer>().sprite = Manager.Resource.scoreImageList[score];

        gameObject.GetComponent<Animator>().SetTrigger("GetPoint");
    }
    public void PlayClearEffect()
    {
        clearEffect.time = 0;
        clearEffect.Play();
    }
    public bool CheckCanMerge()
    {
        // Example: an own mask of 0b000011 and a spawner mask of 0b000100 share no bit, so the
        // ring grows to full size and merging is allowed. Any overlap shrinks the ring to 0.8 and
        // blocks the merge.
        if ((this.IdFlag & Manager.Map.spawnerCtrl.IdFlag) != 0)
        {
            acceptMergeRing.transform.DOScale(0.8f, Common.BASE_RING_SCALE_TIME);
            IsCanMerge = false;
            return false;
        }
        else
        {
            acceptMergeRing.transform.DOScale(1f, Common.BASE_RING_SCALE_TIME);
            IsCanMerge = true;
            return true;
        }
    }
    public bool CheckCanMergeWithRotate(int idFlag)
    {
        // Unlike CheckCanMerge, this tests a mask supplied by the caller and changes neither the
        // ring nor isCanMerge.
        if ((this.IdFlag & idFlag) != 0)
        {
            return false;
        }
        else
        {
            Debug.Log("Can merge if rotate: " + id);
            return true;
        }
    }
    public void Restart(bool isWithAni = true)
    {
        idFlag = 0;
        holder.GetComponent<HolderController>().SliceDisAppear(isWithAni);
    }
    public void ChangeSprite(Sprite sprite)
    {
        holder.GetComponent<HolderController>().ChangeSprite(sprite);
    }
    public void PutSlice(int _idFlag)
    {
        idFlag = _idFlag;
        // Example: _idFlag 5 has bits 0 and 2 set, so two pooled slices are parented here and
        // turned to positions 0 and 2.
        for(int i = 0; i < Common.FULL_SLICES_SIZE; i ++)
        {
            if ((idFlag & (1<<i)) != 0)
            {
                GameObject slice = Manager.Map.spawnerCtrl.GetSliceFromPool();
                slice.transform.SetParent(holder.transform);
                slice.GetComponent<SliceController>().Appear(SLICE_POS_TYPE.BASE);
                slice.GetComponent<SliceController>().SetPos(i);
            }
        }
    }
}
