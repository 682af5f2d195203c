/*
 * Applies scaling, disappearing, reparenting and sprite changes to every slice parented under a
 * holder, so a group of slices moves between the spawner and the bases as one.
 */
using UnityEngine;

public class HolderController : MonoBehaviour
{
    public void ScaleFitSpawner()
    {
        for(int i = 0; i < transform.childCount; i ++)
        {
            transform.GetChild(i).gameObject.GetComponent<SliceController>().ScaleFitSpawner();
        }
    }

    public void ScaleFitBase()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.GetComponent<SliceController>().ScaleFitBase();
        }
    }

    public void SliceDisAppear(bool isWithAni = true)
    {
        // The loop ends only because DisAppear reparents each slice to the spawner at once, which
        // lowers childCount on every pass.
        while (transform.childCount != 0)
        {
            transform.GetChild(0).gameObject.GetComponent<SliceController>().DisAppear(isWithAni);
        }
    }
    public void HandOver(GameObject recieverHolder)
    {
        while (transform.childCount != 0)
        {
            // Each reparent removes the first child, so index 0 always names the next slice to
            // move.
            transform.GetChild(0).parent = recieverHolder.transform;
        }
    }
    public void ChangeSprite(Sprite sprite)
    {
        for(int i = 0; i < transform.childCount; i ++)
        {
            transform.GetChild(i).gameObject.GetComponent<SpriteRenderer>().sprite = sprite;
        }
    }
}
