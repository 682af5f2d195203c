/*
 * Fetches and caches a cross-promotion entry: a small text file from Common.CROSS_ADS_INFO_URL
 * that gives a version, an image URL and a store URL, followed by the image itself. Init loads the
 * saved version and starts the first coroutine. That coroutine writes the text file and lets
 * CheckCrossAdsInfo decide whether the image must be downloaded. The second coroutine saves the
 * image and marks loading as done. IsCrossAdsLoader and CrossAdsStore expose the result once the
 * flag and the image file are both in place.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LoadManager : MonoBehaviour {

    /// <summary>
    /// Set when an image is ready, whether freshly downloaded or reused from the cache. Init clears
    /// it.
    /// </summary>
    bool isLoadAdsDone;
    /// <summary>
    /// Version of the cached entry. It is loaded from PlayerPrefs, with 0 when absent, and raised
    /// to the downloaded number before the image is fetched.
    /// </summary>
    int version;
    string imageUrl;
    string storeUrl;
    int newVersion;

    public bool IsCrossAdsLoader()
    {
        if(isLoadAdsDone == true && System.IO.File.Exists(Common.CROSS_ADS_IMG_FILE))
        {
            return true;
        }
        return false;
    }

	public string CrossAdsStore
	{
        get
        {
            return storeUrl;
        }
    }

    public void Init()
    {
        isLoadAdsDone = false;

        if(PlayerPrefs.HasKey(Common.PREF_CROSS_ADS_VER))
        {
            version = PlayerPrefs.GetInt(Common.PREF_CROSS_ADS_VER);
        }
        else
        {
            version = 0;
        }

        // Logs whether a fixed Android package has a launch intent on this device.
        IsAppInstall("com.stickman.cliff.diving");

        StartCoroutine(DownLoadCrossAdsInfoTask());
    }

    public IEnumerator DownLoadCrossAdsInfoTask()
    {
        WWW www = new WWW(Common.CROSS_ADS_INFO_URL);
        yield return www;

        // WWW reports success with a null error. On failure nothing is written, so
        // IsCrossAdsLoader stays false for this session.
        if(www.error == null)
        {
            System.IO.File.WriteAllBytes(Common.CROSS_ADS_FILE, www.bytes);
            if (CheckCrossAdsInfo() == true)
            {
                StartCoroutine(DownloadCorssAdsImgTask());
            }
            
        }
    }

    IEnumerator DownloadCorssAdsImgTask()
    {
        WWW www = new WWW(imageUrl);
        yield return www;

        if (www.error == null)
        {
            System.IO.File.WriteAllBytes(Common.CROSS_ADS_IMG_FILE, www.bytes);
            isLoadAdsDone = true;
            // The new version is saved only once its image is cached, so a failed download is
            // retried at the next start.
            PlayerPrefs.SetInt(Common.PREF_CROSS_ADS_VER, version);
        }
    }

    bool CheckCrossAdsInfo()
    {
        if (System.IO.File.Exists(Common.CROSS_ADS_FILE))
        {
            int lineCount = 0;
            using System.IO.StreamReader sr = new System.IO.StreamReader(Common.CROSS_ADS_FILE);
            while (!sr.EndOfStream)
            {
                string line = sr.ReadLine();
                // Only the text before the first comma of each line is used.
                string data = line.Split(new char[] { ',' })[0];

                //first line is version number
                if (lineCount == 0)
                {
                    // int.Parse throws if the first field is not an integer.
                    newVersion = int.Parse(data);
                    // A number no higher than the saved one, with the image still on disk, means
                    // the cache is current: the stored store URL is reused and no download starts.
                    // For example, saved 3 with downloaded 3 reuses the cache, while downloaded 4
                    // sets version to 4 and continues.
                    if (newVersion <= version && System.IO.File.Exists(Common.CROSS_ADS_IMG_FILE))
                    {
                        storeUrl = PlayerPrefs.GetString(Common.PREF_CROSS_ADS_URL); //get store url
                        isLoadAdsDone = true; // mark to load image
                        return false; // mark to stop download
                    }
                    else
                    {
                        version = newVersion;
                    }
                }
                //second line is image url
                else if (lineCount == 1)
                {
                    imageUrl = data;
                    // An empty image URL withdraws the entry. The cached image is deleted, so
                    // IsCrossAdsLoader returns false.
                    if(imageUrl == string.Empty)
                    {
                        isLoadAdsDone = false;
                        if (System.IO.File.Exists(Common.CROSS_ADS_IMG_FILE))
                        {
                            System.IO.File.Delete(Common.CROSS_ADS_IMG_FILE);
                        }
                        return false; //mark to stop download
                    }
                }
                //third line is store URL
                else if(lineCount == 2)
                {
                    storeUrl = data;
                    PlayerPrefs.SetString(Common.PREF_CROSS_ADS_URL, storeUrl);
                    // Reading stops after the third line, so any later lines are ignored.
                    break;
                }
                lineCount++;
            }
            return true;
        }

        return true; //mark to download
    }

    bool IsAppInstall(string bundle)
    {
        AndroidJavaClass up = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject ca = up.GetStatic<AndroidJavaObject>("currentActivity");
        AndroidJavaObject packageManager = ca.Call<AndroidJavaObject>("getPackageManager");

        AndroidJavaObject launchIntent = null;
        try
        {
            launchIntent = packageManager.Call<AndroidJavaObject>("getLaunchIntentForPackage", bundle);
        }
        catch (Exception)
        {
        }
        // getLaunchIntentForPackage gives null for a package that is absent or has no launcher
        // entry, and an exception from the call leaves launchIntent null as well.
        if (launchIntent == null)
        {
            Debug.Log(bundle + "is not installed");
            return false;
        }
        else
        {
            Debug.Log(bundle + "is installed");
            return true;
        }
    }
}
