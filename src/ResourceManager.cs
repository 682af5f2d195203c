/*
 * Loads sprites from Resources at startup into public lists and into a lookup keyed by score
 * value, for other code to read. Init creates fresh collections before loading, so calling it
 * again replaces the earlier contents.
 */
using System.Collections.Generic;
using UnityEngine;

public class ResourceManager : MonoBehaviour
{
    public List<Sprite>                 sliceThumbList;
    public List<Sprite>                 sliceList;

    public Dictionary<int, Sprite>      scoreImageList;
    public Sprite                       lockSliceThumb;
    public Sprite                       clearImage;
    public Sprite                       x2Image;

    public Sprite                       musicOn;
    public Sprite                       musicOff;



    public void Init()
    {
        sliceThumbList = new List<Sprite>();
        sliceList = new List<Sprite>();
        scoreImageList = new Dictionary<int, Sprite>();

        ResourceLoad();
    }

    void ResourceLoad()
    {
        // Both lists are indexed by slice number, 0 to SLICE_IMAGE_NUMBER - 1, matching the asset
        // file names. A missing asset adds null, since Resources.Load returns null when nothing is
        // found.
        for (int i = 0; i < Common.SLICE_IMAGE_NUMBER; i++)
        {
            sliceThumbList.Add(Resources.Load<Sprite>("Sprites/UI/SliceThumb/" + i));
            sliceList.Add(Resources.Load<Sprite>("Sprites/GameObject/Slices/" + i));
        }
        lockSliceThumb = Resources.Load<Sprite>("Sprites/UI/SliceThumb/LockSlice");
        // Only scores 1 to 6, 8 and 10 have images; reading any other key with the indexer throws
        // KeyNotFoundException.
        scoreImageList[1] = Resources.Load<Sprite>("Sprites/GameObject/Scores/1");
        scoreImageList[2] = Resources.Load<Sprite>("Sprites/GameObject/Scores/2");
        scoreImageList[3] = Resources.Load<Sprite>("Sprites/GameObject/Scores/3");
        scoreImageList[4] = Resources.Load<Sprite>("Sprites/GameObject/Scores/4");
        scoreImageList[5] = Resources.Load<Sprite>("Sprites/GameObject/Scores/5");
        scoreImageList[6] = Resources.Load<Sprite>("Sprites/GameObject/Scores/6");
        scoreImageList[8] = Resources.Load<Sprite>("Sprites/GameObject/Scores/8");
        scoreImageList[10] = Resources.Load<Sprite>("Sprites/GameObject/Scores/10");

        clearImage = Resources.Load<Sprite>("Sprites/GameObject/Scores/Clear");
        x2Image = Resources.Load<Sprite>("Sprites/GameObject/Scores/x2");

        musicOn = Resources.Load<Sprite>("Sprites/UI/MainMenu/MusicOn");
        musicOff = Resources.Load<Sprite>("Sprites/UI/MainMenu/MusicOff");
    }
}
