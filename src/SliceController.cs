/*
 * Controls one pooled slice sprite: its rotation slot, its scale tween for wherever it sits, and
 * its animated or instant return to the spawner's pool.
 */
using UnityEngine;
using DG.Tweening;

public class SliceController : MonoBehaviour {
    public GameObject mask;
    
    public void Init()
    {

    }
    public void SetPos(int pos)
    {
        // Each position is 60 degrees clockwise, so position 2 turns to -120 degrees.
        gameObject.transform.eulerAngles = new Vector3(0, 0, -1 * pos * 60);
    }

    public void ScaleFitSpawner()
    {
        transform.DOScale(Common.SLICE_IN_SPAWN_SCALE, Common.SLICE_MOVE_TIME);
    }

    public void ScaleFitBase()
    {
        transform.DOScale(Common.SLICE_IN_BASE_SCALE, Common.SLICE_MOVE_TIME);
    }

    public void Appear(SLICE_POS_TYPE posType = SLICE_POS_TYPE.NEXT)
    {
        GetComponent<SpriteRenderer>().enabled = true;

        // Starting from zero scale lets each case grow the slice in from nothing to its target
        // size.
        transform.localPosition = Vector3.zero;
        transform.localScale = Vector3.zero;
       
        if (posType == SLICE_POS_TYPE.SPAWNER)
        {
            transform.DOScale(Common.SLICE_IN_SPAWN_SCALE, Common.SLICE_MOVE_TIME);
        }
        else if (posType == SLICE_POS_TYPE.BASE)
        {
            transform.DOScale(Common.SLICE_IN_BASE_SCALE, Common.SLICE_MOVE_TIME);
        }
        else if (posType == SLICE_POS_TYPE.NEXT)
        {
            transform.DOScale(Common.SLICE_IN_NEXT_SCALE, Common.SLICE_MOVE_TIME);
        }
    }

    public void DisAppear(bool isWithAni = true)
    {
        if (isWithAni)
        {
            // Reparenting happens before the tweens so the old holder's childCount drops at once,
            // which is what ends HolderController's removal loops.
            transform.parent = Manager.Map.spawnerCtrl.gameObject.transform;
            
            mask.GetComponent<SpriteRenderer>().enabled = true;

            // The white mask fades in over 0.3 s. Then the slice hides, the mask fades out, and
            // the slice grows to 1.2 over 0.2 s before going back to the pool.
            mask.GetComponent<SpriteRenderer>().DOColor(new Color32(255, 255, 255, 255), 0.3f).OnComplete(() => {

                GetComponent<SpriteRenderer>().enabled = false;
                mask.GetComponent<SpriteRenderer>().DOColor(new Color32(255, 255, 255, 0), 0.2f);
                gameObject.transform.DOScale(1.2f, 0.2f).OnComplete(
                    () => {
                        mask.GetComponent<SpriteRenderer>().enabled = false;

                        Manager.Map.spawnerCtrl.PushSliceToPool(gameObject);
                    }
                );
            });
        }
        else
        {
            // Without animation, the slice is hidden and pooled in the same frame.
            transform.parent = Manager.Map.spawnerCtrl.gameObject.transform;
            GetComponent<SpriteRenderer>().enabled = false;
            mask.GetComponent<SpriteRenderer>().enabled = false;

            Manager.Map.spawnerCtrl.PushSliceToPool(gameObject);
        }
    }
}
