/*
 * Shows which positions the next piece will fill by enabling size consecutive sprites, starting
 * from startPos.
 */
using UnityEngine;

public class NextSlicesController : MonoBehaviour {
    public GameObject[] sliceList;

    public void SetNextSlices(int startPos, int size)
    {
        for (int i = 0; i < sliceList.Length; i++)
        {
            sliceList[i].GetComponent<SpriteRenderer>().enabled = false;
        }
        for (int i = 0; i < size; i++)
        {
            int pos = startPos + i;
            // Only one subtraction wraps past the end, so startPos + size must stay below twice
            // FULL_SLICES_SIZE.
            if (pos >= Common.FULL_SLICES_SIZE)
                pos -= Common.FULL_SLICES_SIZE;
            sliceList[pos].GetComponent<SpriteRenderer>().enabled = true;
        }
    }
}
