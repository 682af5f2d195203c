/*
 * Overlay that shows an image loaded from a file, with one button that opens a store link and one
 * that closes it; while it is open the camera's object raycaster is off, and either button turns
 * it back on and shows the banner ad.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

public class CrossAdsPanel : MonoBehaviour
{
    public Image adsImg;
    public Button openAdsBt;
    public Button closeBt;

    public void Init()
    {
        adsImg.sprite = LoadSprite(Common.CROSS_ADS_IMG_FILE);
        this.gameObject.SetActive(true);
        Manager.Game.MainCameraCtrl.SetEnableObjectRayCaster(false);
        // Buttons get their listeners only after half a second, so taps during that time do
        // nothing.
        StartCoroutine(ActiveButtonTask());
    }

    private IEnumerator ActiveButtonTask()
    {
        yield return new WaitForSeconds(0.5f);
        this.openAdsBt.onClick.AddListener(this.OpenAdsClick);
        this.closeBt.onClick.AddListener(this.CloseAdsClick);
    }

    private void CloseAdsClick()
    {
        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLOSE_CROSS_ADS);
        this.gameObject.SetActive(false);
        Manager.Game.MainCameraCtrl.SetEnableObjectRayCaster(true);
        Manager.ADS.showBannerAd();
    }

    private void OpenAdsClick()
    {
        Manager.Firebase.LogEvent(Common.FIREBASE_LOG_CLICK_CROSS_ADS);
        this.gameObject.SetActive(false);
        Manager.Game.MainCameraCtrl.SetEnableObjectRayCaster(true);
        Manager.ADS.showBannerAd();
        Application.OpenURL(Manager.Loader.CrossAdsStore);
    }

    /// <summary>
    /// Returns null when the path is empty or no file exists; otherwise LoadImage resizes the 1x1
    /// placeholder texture to the decoded image, and the sprite covers all of it with a centred
    /// pivot.
    /// </summary>
    private Sprite LoadSprite(string path)
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        if (File.Exists(path))
        {
            byte[] FileData = File.ReadAllBytes(path);
            Texture2D sprTexture = new Texture2D(1, 1);
            sprTexture.LoadImage(FileData);
            return Sprite.Create(sprTexture, new Rect(0, 0, sprTexture.width, sprTexture.height), new Vector2(0.5f, 0.5f));
        }
        return null;
    }
}
