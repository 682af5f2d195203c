/*
 * Gives the rest of the game one access point for all the manager components, which sit on a
 * single GameObject. RequireComponent makes Unity add each listed manager alongside this one.
 * Awake caches each of them in a static field, and the static properties return those fields.
 * Every accessor is null until this Awake has run, so scripts that read them in their own Awake
 * depend on script execution order.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Unity adds any missing listed component when Manager is added in the editor, so the GetComponent
/// calls in Awake find each one on this object.
/// </summary>
[RequireComponent(typeof(GameManager))]
[RequireComponent(typeof(InputManager))]
[RequireComponent(typeof(LocalizationManager))]
[RequireComponent(typeof(MapManager))]
[RequireComponent(typeof(SoundMusicManager))]
[RequireComponent(typeof(UIManager))]
[RequireComponent(typeof(AdsManager))]
[RequireComponent(typeof(PlayServiceManager))]
[RequireComponent(typeof(IAPManager))]
[RequireComponent(typeof(FirebaseManager))]
[RequireComponent(typeof(NotifyManager))]
[RequireComponent(typeof(LevelManager))]
[RequireComponent(typeof(ShopManager))]
[RequireComponent(typeof(ResourceManager))]
[RequireComponent(typeof(LoadManager))]
public class Manager : MonoBehaviour
{

  /// <summary>
  /// Static, so the whole game shares one set of references; a second Manager's Awake would
  /// overwrite them with that object's components.
  /// </summary>
  static GameManager _GameManager;
  static InputManager _InputManager;
  static MapManager _MapManager;
  static LocalizationManager _LocalizationManager;
  static UIManager _UIManager;
  static SoundMusicManager _SoundMusicManager;
  static AdsManager _AdsManager;
  static IAPManager _IAPManager;
  static PlayServiceManager _PlayServiceManager;
  static FirebaseManager _FirebaseManager;
  static NotifyManager _NotifyManager;
  static LevelManager _LevelManager;
  static ShopManager _ShopManager;
  static ResourceManager _ResourceManager;
  static LoadManager _LoadManager;

  public static GameManager Game
  {
    get
    {
      return _GameManager;
    }
  }

  /// <summary>
  /// Inside this class the name Input refers to this property, so UnityEngine.Input needs its full
  /// name here.
  /// </summary>
  public static InputManager Input
  {
    get
    {
      return _InputManager;
    }
  }

  public static MapManager Map
  {
    get
    {
      return _MapManager;
    }
  }

  public static LocalizationManager Local
  {
    get
    {
      return _LocalizationManager;
    }
  }

  public static UIManager UI
  {
    get
    {
      return _UIManager;
    }
  }

  public static SoundMusicManager Sound
  {
    get
    {
      return _SoundMusicManager;
    }
  }

  public static AdsManager ADS
  {
    get
    {
      return _AdsManager;
    }
  }

  public static IAPManager IAP
  {
    get
    {
      return _IAPManager;
    }
  }

  public static PlayServiceManager PlayGame
  {
    get
    {
      return _PlayServiceManager;
    }
  }

  public static FirebaseManager Firebase
  {
    get
    {
      return _FirebaseManager;
    }
  }
  public static NotifyManager Noti
  {
    get
    {
      return _NotifyManager;
    }
  }

  public static LevelManager Level
  {
    get
    {
      return _LevelManager;
    }
  }

  public static ShopManager Shop
  {
    get
    {
      return _ShopManager;
    }
  }

  public static ResourceManager Resource
  {
    get
    {
      return _ResourceManager;
    }
  }
  
  public static LoadManager Loader
  {
    get
    {
      return _LoadManager;
    }
  }

  /// <summary>
  /// Only caches sibling components and starts none of them; for example, LocalizationManager.Init
  /// is not called here, so the order of these lookups does not matter.
  /// </summary>
  private void Awake()
  {
    _GameManager = GetComponent<GameManager>();
    _InputManager = GetComponent<InputManager>();
    _LocalizationManager = GetComponent<LocalizationManager>();
    _UIManager = GetComponent<UIManager>();
    _MapManager = GetComponent<MapManager>();
    _SoundMusicManager = GetComponent<SoundMusicManager>();
    _AdsManager = GetComponent<AdsManager>();
    _IAPManager = GetComponent<IAPManager>();
    _PlayServiceManager = GetComponent<PlayServiceManager>();
    _FirebaseManager = GetComponent<FirebaseManager>();
    _NotifyManager = GetComponent<NotifyManager>();
    _LevelManager = GetComponent<LevelManager>();
    _ShopManager = GetComponent<ShopManager>();
    _ResourceManager = GetComponent<ResourceManager>();
    _LoadManager = GetComponent<LoadManager>();
  }
}
