/*
 * Builds an in-memory table of UI text for one language and picks a matching TMP font. Init sets
 * languageId, tests it against language prefixes in a fixed order and fills stringMap from the
 * first matching branch, with an English table as the fallback. It then marks the manager ready
 * and calls CheckLanguageFont. GetString reads from that table afterwards, so Init must run before
 * any lookup. The string table and the font are both chosen from the same languageId, and changing
 * that field after Init does not rebuild the strings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Manager caches the instance on its GameObject and exposes it as Manager.Local, so other scripts
/// can reach it without GetComponent.
/// </summary>
public class LocalizationManager : MonoBehaviour
{
  /// <summary>
  /// Font asset assigned in the Inspector; CheckLanguageFont copies it into languageFont only when
  /// languageId contains "tr".
  /// </summary>
  public TMP_FontAsset turkeyFont;

  /// <summary>
  /// Guards Init so the table is built once; it is set only after stringMap has been filled.
  /// </summary>
  private bool isInited = false;
  /// <summary>
  /// Maps each STRING_ID to its text for the chosen language; it is null until Init runs, and not
  /// every language branch adds every key.
  /// </summary>
  private Dictionary<STRING_ID, string> stringMap;
  /// <summary>
  /// Public so other code can read the chosen code, but hidden from the Inspector; Init overwrites
  /// any value set beforehand with "en".
  /// </summary>
  [HideInInspector]
  public string languageId;
  /// <summary>
  /// Stays null unless CheckLanguageFont finds "tr" in languageId; in the shown code that method is
  /// the only place it is assigned.
  /// </summary>
  private TMP_FontAsset languageFont;
  /// <summary>
  /// Read-only view of isInited, so callers can check whether GetString is usable yet.
  /// </summary>
  public bool IsInited
  {
    get
    {
      return isInited;
    }
  }
  /// <summary>
  /// Returns the font chosen by CheckLanguageFont, or null when none was chosen.
  /// </summary>
  public TMP_FontAsset LanguageFont
  {
    get
    {
      return languageFont;
    }
  }

  /// <summary>
  /// Language codes compared against languageId with string.Contains, so each one works as a
  /// substring match rather than an exact code; for example "pt_BR" matches PT_COMMON.
  /// </summary>
  private string EN_COMMON = "en";
  private string EN_US = "en_US";
  private string PT_COMMON = "pt";
  private string PT_BR = "pt_BR";
  private string PT_PT = "pt_PT";
  private string ES_COMMON = "es";
  private string ES_ES = "es_ES";
  private string ES_AR = "es_AR";
  private string DE_COMMON = "de";
  private string FR_COMMON = "fr";
  private string TR_COMMON = "tr";

  /// <summary>
  /// Builds stringMap once per component; a second call returns at once and leaves the first table
  /// and languageId in place.
  /// </summary>
  public void Init()
  {
    if (isInited)
    {
      return;
    }

    // Set to "en" here, so with the shown code the English branch below is the one taken.
    languageId = "en";

    // A fresh dictionary for each build; assigning through the indexer means a key written twice
    // keeps the last value instead of throwing, as Add would.
    stringMap = new Dictionary<STRING_ID, string>();
    // Branches are tested in order and only the first match is used; for example "es_AR" fails the
    // "en" and "pt" tests, then matches "es".
    if (languageId.Contains(EN_COMMON))
    {
      // English branch: the full key set, the same as the fallback at the end except for the
      // NOTI_CONTENT text.
      stringMap[STRING_ID.MAIN_GUIDE] = "tap to start";
      stringMap[STRING_ID.MAIN_GUIDE_CONTINUE] = "tap to continue";
      stringMap[STRING_ID.MAIN_BEST_LV] = "Best Level";
      stringMap[STRING_ID.LEVEL_TITLE] = "LEVEL";
      stringMap[STRING_ID.RESTART] = "Restart";
      // The \n splits the hint over two lines in the TMP text, as it does in the START_ and
      // RESTART_WITH_LV labels below.
      stringMap[STRING_ID.GUIDE_PLAY] = "tap to jump\nhold to flip";
      stringMap[STRING_ID.GUIDE_RETRY] = "tap to retry";
      stringMap[STRING_ID.GUIDE_NEXT_LEVEL] = "tap to next level";
      stringMap[STRING_ID.GUIDE_RESTART] = "tap to restart";
      stringMap[STRING_ID.GUIDE_GAME_OVER_PRE_GAME] = "You have missed the last chance of this level";
      stringMap[STRING_ID.TITLE_TARGET] = "Target";
      stringMap[STRING_ID.TITLE_RESULT] = "Result";
      stringMap[STRING_ID.TITLE_RESULT_FAIL] = "Fail";
      stringMap[STRING_ID.TITLE_RESULT_GOOD] = "Good";
      stringMap[STRING_ID.TITLE_RESULT_AWESOME] = "Awesome";
      stringMap[STRING_ID.TITLE_RESULT_PERFECT] = "Perfect";
      stringMap[STRING_ID.TITLE_RESULT_GAME_OVER] = "Game Over";
      stringMap[STRING_ID.TITLE_RESULT_CONGAT] = "Congarulation";
      stringMap[STRING_ID.TARGET1_DONE_ALL] = "You have done all level";
      // Stored with a leading space, and FORWARD and REVERT with two trailing spaces; GetString
      // returns them unchanged, so any code that joins them gets that spacing.
      stringMap[STRING_ID.DEGREE] = " degree";
      stringMap[STRING_ID.FAIL] = "fail";
      stringMap[STRING_ID.FORWARD] = "Forward  ";
      stringMap[STRING_ID.REVERT] = "Revert  ";
      stringMap[STRING_ID.PAUSE_HOME] = "Home";
      stringMap[STRING_ID.PAUSE_RESUME] = "Resume";
      stringMap[STRING_ID.PAUSE_REMOVE_ADS] = "Remove Ads";
      stringMap[STRING_ID.PAUSE_BUY_TRY] = "+ 1 jump/level";
      stringMap[STRING_ID.REVIEW_TITLE] = "REVIEW";
      stringMap[STRING_ID.REVIEW_CONTENT] = "Do you like this game?\nPlease review on store, thank you!";
      stringMap[STRING_ID.REVIEW_GUIDE] = "tap to review";
      stringMap[STRING_ID.NOTI_TITLE] = "Stickman Cliff Flip Diving";
      stringMap[STRING_ID.NOTI_CONTENT] = "Cliff diving with me now, ";
      stringMap[STRING_ID.WARNING_GOLD] = "Not enought gold";
      stringMap[STRING_ID.WARNING_CONNECT] = "Turn on connect to check leader board";
      stringMap[STRING_ID.START_WITH_LV5] = "Start from Level 5\nwith 20";
      stringMap[STRING_ID.START_WITH_LV10] = "Start from Level 10\nwith 30";
      stringMap[STRING_ID.RESTART_WITH_LV5] = "Restart from Level 5\nwith 20";
      stringMap[STRING_ID.RESTART_WITH_LV10] = "Restart from Level 10\nwith 30";
    }
    else if (languageId.Contains(PT_COMMON))
    {
      // Portuguese table. It sets no MAIN_GUIDE_CONTINUE, WARNING_GOLD, WARNING_CONNECT or
      // START_/RESTART_WITH_LV entries, so GetString returns string.Empty for those keys.
      stringMap[STRING_ID.MAIN_GUIDE] = "Clique para começar";
      stringMap[STRING_ID.MAIN_BEST_LV] = "Melhor nível";
      stringMap[STRING_ID.LEVEL_TITLE] = "NÍVEL";
      stringMap[STRING_ID.RESTART] = "Reiniciar";
      stringMap[STRING_ID.GUIDE_PLAY] = "toque para pular\nsegure para virar";
      stringMap[STRING_ID.GUIDE_RETRY] = "toque para tentar novamente";
      stringMap[STRING_ID.GUIDE_NEXT_LEVEL] = "toque para o próximo nível";
      stringMap[STRING_ID.GUIDE_RESTART] = "toque para reiniciar";
      stringMap[STRING_ID.GUIDE_GAME_OVER_PRE_GAME] = "Você perdeu a última chance deste nível";
      stringMap[STRING_ID.TITLE_TARGET] = "Alvo";
      stringMap[STRING_ID.TITLE_RESULT] = "Resultado";
      stringMap[STRING_ID.TITLE_RESULT_FAIL] = "Falhou";
      stringMap[STRING_ID.TITLE_RESULT_GOOD] = "Boa";
      stringMap[STRING_ID.TITLE_RESULT_AWESOME] = "Impressionante";
      stringMap[STRING_ID.TITLE_RESULT_PERFECT] = "Perfeito";
      stringMap[STRING_ID.TITLE_RESULT_GAME_OVER] = "Fim de jogo";
      stringMap[STRING_ID.TITLE_RESULT_CONGAT] = "Congratulação";
      stringMap[STRING_ID.TARGET1_DONE_ALL] = "Você fez todo o nível";
      stringMap[STRING_ID.DEGREE] = " grau";
      stringMap[STRING_ID.FAIL] = "falhou";
      stringMap[STRING_ID.FORWARD] = "Frente  ";
      stringMap[STRING_ID.REVERT] = "Reverter  ";
      stringMap[STRING_ID.PAUSE_HOME] = "Casa";
      stringMap[STRING_ID.PAUSE_RESUME] = "Retomar";
      stringMap[STRING_ID.PAUSE_REMOVE_ADS] = "Remover Ads";
      stringMap[STRING_ID.PAUSE_BUY_TRY] = "+ 1 saltar/nível";
      stringMap[STRING_ID.REVIEW_TITLE] = "REVEJA";
      stringMap[STRING_ID.REVIEW_CONTENT] = "Você gosta deste jogo?\nPor favor, reveja na loja, obrigado!";
      stringMap[STRING_ID.REVIEW_GUIDE] = "toque para rever";
      stringMap[STRING_ID.NOTI_TITLE] = "Stickman Cliff Flip Diving";
      stringMap[STRING_ID.NOTI_CONTENT] = "Cliff mergulhando comigo agora, mano!";
    }
    else if (languageId.Contains(ES_COMMON))
    {
      // Spanish table, reached for codes such as "es_ES" or "es_AR"; it sets the same keys as the
      // Portuguese branch, so the same lookups come back empty.
      stringMap[STRING_ID.MAIN_GUIDE] = "toque para comenzar";
      stringMap[STRING_ID.MAIN_BEST_LV] = "Beste Stufe";
      stringMap[STRING_ID.LEVEL_TITLE] = "NIVEL";
      stringMap[STRING_ID.RESTART] = "Reiniciar";
      stringMap[STRING_ID.GUIDE_PLAY] = "toque para saltar\nmantener para voltear";
      stringMap[STRING_ID.GUIDE_RETRY] = "toque para volver a intentar";
      stringMap[STRING_ID.GUIDE_NEXT_LEVEL] = "toca al siguiente nivel";
      stringMap[STRING_ID.GUIDE_RESTART] = "toque para reiniciar";
      stringMap[STRING_ID.GUIDE_GAME_OVER_PRE_GAME] = "Te has perdido la última oportunidad de este nivel";
      stringMap[STRING_ID.TITLE_TARGET] = "Objetivo";
      stringMap[STRING_ID.TITLE_RESULT] = "Resultado";
      stringMap[STRING_ID.TITLE_RESULT_FAIL] = "Fallar";
      stringMap[STRING_ID.TITLE_RESULT_GOOD] = "Bueno";
      stringMap[STRING_ID.TITLE_RESULT_AWESOME] = "Increíble";
      stringMap[STRING_ID.TITLE_RESULT_PERFECT] = "Perfecto";
      stringMap[STRING_ID.TITLE_RESULT_GAME_OVER] = "Juego terminado";
      stringMap[STRING_ID.TITLE_RESULT_CONGAT] = "Enhorabuena";
      stringMap[STRING_ID.TARGET1_DONE_ALL] = "Has hecho todo el nivel";
      stringMap[STRING_ID.DEGREE] = " grado";
      stringMap[STRING_ID.FAIL] = "fallar";
      stringMap[STRING_ID.FORWARD] = "Adelante  ";
      stringMap[STRING_ID.REVERT] = "Revertir  ";
      stringMap[STRING_ID.PAUSE_HOME] = "Casa";
      stringMap[STRING_ID.PAUSE_RESUME] = "Continuar";
      stringMap[STRING_ID.PAUSE_REMOVE_ADS] = "Retirar Ads";
      stringMap[STRING_ID.PAUSE_BUY_TRY] = "+ 1 saltar/nivel";
      stringMap[STRING_ID.REVIEW_TITLE] = "REVISIÓN";
      stringMap[STRING_ID.REVIEW_CONTENT] = "Te gusta este juego?\nPor favor revise en la tienda, ¡gracias!";
      stringMap[STRING_ID.REVIEW_GUIDE] = "toque para revisar";
      stringMap[STRING_ID.NOTI_TITLE] = "Stickman Cliff Flip Diving";
      stringMap[STRING_ID.NOTI_CONTENT] = "Cliff buceando conmigo ahora, hermano!";
    }
    else if (languageId.Contains(DE_COMMON))
    {
      // German table, with the same key set as the other non-English branches.
      stringMap[STRING_ID.MAIN_GUIDE] = "Tippe, um zu starten";
      stringMap[STRING_ID.MAIN_BEST_LV] = "Beste Stufe";
      stringMap[STRING_ID.LEVEL_TITLE] = "NIVEAU";
      stringMap[STRING_ID.RESTART] = "Neustart";
      stringMap[STRING_ID.GUIDE_PLAY] = "Tippe, um zu springen\nhalte, um umzudrehen";
      stringMap[STRING_ID.GUIDE_RETRY] = "Tippe, um es erneut zu versuchen";
      stringMap[STRING_ID.GUIDE_NEXT_LEVEL] = "Tippe auf die nächste Ebene";
      stringMap[STRING_ID.GUIDE_RESTART] = "tippen, um neu zu starten";
      stringMap[STRING_ID.GUIDE_GAME_OVER_PRE_GAME] = "Du hast die letzte Chance dieses Levels verpasst";
      stringMap[STRING_ID.TITLE_TARGET] = "Ziel";
      stringMap[STRING_ID.TITLE_RESULT] = "Ergebnis";
      stringMap[STRING_ID.TITLE_RESULT_FAIL] = "Scheitern";
      stringMap[STRING_ID.TITLE_RESULT_GOOD] = "Gut";
      stringMap[STRING_ID.TITLE_RESULT_AWESOME] = "Genial";
      stringMap[STRING_ID.TITLE_RESULT_PERFECT] = "Perfekt";
      stringMap[STRING_ID.TITLE_RESULT_GAME_OVER] = "Spiel ist aus";
      stringMap[STRING_ID.TITLE_RESULT_CONGAT] = "Glückwunsch";
      stringMap[STRING_ID.TARGET1_DONE_ALL] = "Du hast alle Level gemacht";
      stringMap[STRING_ID.DEGREE] = " grad";
      stringMap[STRING_ID.FAIL] = "scheitern";
      stringMap[STRING_ID.FORWARD] = "Nach vorne  ";
      stringMap[STRING_ID.REVERT] = "Zurückkehren  ";
      stringMap[STRING_ID.PAUSE_HOME] = "Zuhause";
      stringMap[STRING_ID.PAUSE_RESUME] = "Fortsetzen";
      stringMap[STRING_ID.PAUSE_REMOVE_ADS] = "Löschen Ads";
      stringMap[STRING_ID.PAUSE_BUY_TRY] = "+ 1 springen/Niveau";
      stringMap[STRING_ID.REVIEW_TITLE] = "REZENSION";
      stringMap[STRING_ID.REVIEW_CONTENT] = "Magst du dieses Spiel?\nBitte überprüfen Sie im Geschäft, danke!";
      stringMap[STRING_ID.REVIEW_GUIDE] = "Tippe zum Überprüfen";
      stringMap[STRING_ID.NOTI_TITLE] = "Stickman Cliff Flip Diving";
      stringMap[STRING_ID.NOTI_CONTENT] = "Cliff Diving mit mir jetzt, Bruder!";
    }
    else if (languageId.Contains(FR_COMMON))
    {
      // French table, with the same key set as the other non-English branches.
      stringMap[STRING_ID.MAIN_GUIDE] = "appuyez pour commencer";
      stringMap[STRING_ID.MAIN_BEST_LV] = "Meilleur niveau";
      stringMap[STRING_ID.LEVEL_TITLE] = "NIVEAU";
      stringMap[STRING_ID.RESTART] = "Redémarrer";
      stringMap[STRING_ID.GUIDE_PLAY] = "appuyez sur pour sauter\ntenir pour retourner";
      stringMap[STRING_ID.GUIDE_RETRY] = "cliquer pour réessayer";
      stringMap[STRING_ID.GUIDE_NEXT_LEVEL] = "appuyez sur le niveau suivant";
      stringMap[STRING_ID.GUIDE_RESTART] = "appuyez sur pour redémarrer";
      stringMap[STRING_ID.GUIDE_GAME_OVER_PRE_GAME] = "Vous avez raté la dernière chance de ce niveau";
      stringMap[STRING_ID.TITLE_TARGET] = "Cible";
      stringMap[STRING_ID.TITLE_RESULT] = "Résultat";
      stringMap[STRING_ID.TITLE_RESULT_FAIL] = "Échouer";
      stringMap[STRING_ID.TITLE_RESULT_GOOD] = "Bien";
      stringMap[STRING_ID.TITLE_RESULT_AWESOME] = "Impressionnant";
      stringMap[STRING_ID.TITLE_RESULT_PERFECT] = "Parfait";
      stringMap[STRING_ID.TITLE_RESULT_GAME_OVER] = "Jeu terminé";
      stringMap[STRING_ID.TITLE_RESULT_CONGAT] = "Félicitation";
      stringMap[STRING_ID.TARGET1_DONE_ALL] = "Vous avez fait tous les niveaux";
      stringMap[STRING_ID.DEGREE] = " degré";
      stringMap[STRING_ID.FAIL] = "échouer";
      stringMap[STRING_ID.FORWARD] = "Vers l'avant  ";
      stringMap[STRING_ID.REVERT] = "Revenir  ";
      stringMap[STRING_ID.PAUSE_HOME] = "Accueil";
      stringMap[STRING_ID.PAUSE_RESUME] = "Reprendre";
      stringMap[STRING_ID.PAUSE_REMOVE_ADS] = "Retirer Ads";
      stringMap[STRING_ID.PAUSE_BUY_TRY] = "+ 1 saut/niveau";
      stringMap[STRING_ID.REVIEW_TITLE] = "LA REVUE";
      stringMap[STRING_ID.REVIEW_CONTENT] = "Aimez-vous ce jeu?\nS'il vous plaît examiner le magasin, merci!";
      stringMap[STRING_ID.REVIEW_GUIDE] = "tap to review";
      stringMap[STRING_ID.NOTI_TITLE] = "Stickman Cliff Flip Diving";
      stringMap[STRING_ID.NOTI_CONTENT] = "Cliff plongée avec moi maintenant, mon frère!";
    }
    else if (languageId.Contains(TR_COMMON))
    {
      // Turkish table; the same "tr" test in CheckLanguageFont picks turkeyFont when these strings
      // are in use.
      stringMap[STRING_ID.MAIN_GUIDE] = "başlatmak için dokunun";
      stringMap[STRING_ID.MAIN_BEST_LV] = "En İyi Seviye";
      stringMap[STRING_ID.LEVEL_TITLE] = "SEVIYE";
      stringMap[STRING_ID.RESTART] = "Yeniden başlat";
      stringMap[STRING_ID.GUIDE_PLAY] = "zıplamak için dokunun\nçevirmek";
      stringMap[STRING_ID.GUIDE_RETRY] = "tekrar denemek için tıkla";
      stringMap[STRING_ID.GUIDE_NEXT_LEVEL] = "sonraki seviyeye dokunun";
      stringMap[STRING_ID.GUIDE_RESTART] = "yeniden başlatmak için dokunun";
      stringMap[STRING_ID.GUIDE_GAME_OVER_PRE_GAME] = "Bu seviyenin son şansını kaçırdınız";
      stringMap[STRING_ID.TITLE_TARGET] = "Hedef";
      stringMap[STRING_ID.TITLE_RESULT] = "Sonuç";
      stringMap[STRING_ID.TITLE_RESULT_FAIL] = "Başarısız";
      stringMap[STRING_ID.TITLE_RESULT_GOOD] = "İyi";
      stringMap[STRING_ID.TITLE_RESULT_AWESOME] = "Müthiş";
      stringMap[STRING_ID.TITLE_RESULT_PERFECT] = "Mükemmel";
      stringMap[STRING_ID.TITLE_RESULT_GAME_OVER] = "Oyun bitti";
      stringMap[STRING_ID.TITLE_RESULT_CONGAT] = "tebrik";
      stringMap[STRING_ID.TARGET1_DONE_ALL] = "Tüm seviyeyi yaptın";
      stringMap[STRING_ID.DEGREE] = " derece";
      stringMap[STRING_ID.FAIL] = "başarısız";
      stringMap[STRING_ID.FORWARD] = "Ileri  ";
      stringMap[STRING_ID.REVERT] = "Dönmek  ";
      stringMap[STRING_ID.PAUSE_HOME] = "Ev";
      stringMap[STRING_ID.PAUSE_RESUME] = "Devam et";
      stringMap[STRING_ID.PAUSE_REMOVE_ADS] = "reklamları kaldırmak";
      stringMap[STRING_ID.PAUSE_BUY_TRY] = "+ 1 atlama/seviye";
      stringMap[STRING_ID.REVIEW_TITLE] = "Gözden Geçirmek";
      stringMap[STRING_ID.REVIEW_CONTENT] = "Bu oyunu beğendin mi?\nLütfen mağazada gözden geçirin, teşekkürler!";
      stringMap[STRING_ID.REVIEW_GUIDE] = "incelemek için dokunun";
      stringMap[STRING_ID.NOTI_TITLE] = "Stickman Cliff Flip Diving";
      stringMap[STRING_ID.NOTI_CONTENT] = "Cliff benimle dalga geçiyor kardeşim!";
    }
    else
    {
      // Fallback for any code that matches none of the prefixes above; it fills the full English
      // key set, so no key used in the English table returns empty here.
      stringMap[STRING_ID.MAIN_GUIDE] = "tap to start";
      stringMap[STRING_ID.MAIN_GUIDE_CONTINUE] = "tap to continue";
      stringMap[STRING_ID.MAIN_BEST_LV] = "Best Level";
      stringMap[STRING_ID.LEVEL_TITLE] = "LEVEL";
      stringMap[STRING_ID.RESTART] = "Restart";
      stringMap[STRING_ID.GUIDE_PLAY] = "tap to jump\nhold to flip";
      stringMap[STRING_ID.GUIDE_RETRY] = "tap to retry";
      stringMap[STRING_ID.GUIDE_NEXT_LEVEL] = "tap to next level";
      stringMap[STRING_ID.GUIDE_RESTART] = "tap to restart";
      stringMap[STRING_ID.GUIDE_GAME_OVER_PRE_GAME] = "You have missed the last chance of this level";
      stringMap[STRING_ID.TITLE_TARGET] = "Target";
      stringMap[STRING_ID.TITLE_RESULT] = "Result";
      stringMap[STRING_ID.TITLE_RESULT_FAIL] = "Fail";
      stringMap[STRING_ID.TITLE_RESULT_GOOD] = "Good";
      stringMap[STRING_ID.TITLE_RESULT_AWESOME] = "Awesome";
      stringMap[STRING_ID.TITLE_RESULT_PERFECT] = "Perfect";
      stringMap[STRING_ID.TITLE_RESULT_GAME_OVER] = "Game Over";
      stringMap[STRING_ID.TITLE_RESULT_CONGAT] = "Congarulation";
      stringMap[STRING_ID.TARGET1_DONE_ALL] = "You have done all level";
      stringMap[STRING_ID.DEGREE] = " degree";
      stringMap[STRING_ID.FAIL] = "fail";
      stringMap[STRING_ID.FORWARD] = "Forward  ";
      stringMap[STRING_ID.REVERT] = "Revert  ";
      stringMap[STRING_ID.PAUSE_HOME] = "Home";
      stringMap[STRING_ID.PAUSE_RESUME] = "Resume";
      stringMap[STRING_ID.PAUSE_REMOVE_ADS] = "Remove Ads";
      stringMap[STRING_ID.PAUSE_BUY_TRY] = "+ 1 jump/level";
      stringMap[STRING_ID.REVIEW_TITLE] = "REVIEW";
      stringMap[STRING_ID.REVIEW_CONTENT] = "Do you like this game?\nPlease review on store, thank you!";
      stringMap[STRING_ID.REVIEW_GUIDE] = "tap to review";
      stringMap[STRING_ID.NOTI_TITLE] = "Stickman Cliff Flip Diving";
      stringMap[STRING_ID.NOTI_CONTENT] = "Cliff diving with me now, bro!";
      stringMap[STRING_ID.WARNING_GOLD] = "Not enought gold";
      stringMap[STRING_ID.WARNING_CONNECT] = "Turn on connect to check leader board";
      stringMap[STRING_ID.START_WITH_LV5] = "Start from Level 5\nwith 20";
      stringMap[STRING_ID.START_WITH_LV10] = "Start from Level 10\nwith 30";
      stringMap[STRING_ID.RESTART_WITH_LV5] = "Restart from Level 5\nwith 20";
      stringMap[STRING_ID.RESTART_WITH_LV10] = "Restart from Level 10\nwith 30";
    }

    // Set only after the table is complete, so IsInited never reports true on a partly filled map.
    isInited = true;

    // The font is chosen last, from the languageId set above.
    CheckLanguageFont();
  }

  /// <summary>
  /// Returns the text for id, or string.Empty when the current language has no entry; calling it
  /// before Init throws a NullReferenceException because stringMap is still null.
  /// </summary>
  public string GetString(STRING_ID id)
  {
    // The ContainsKey check stops a missing key from throwing KeyNotFoundException, as the indexer
    // alone would.
    if (stringMap.ContainsKey(id))
    {
      return stringMap[id];
    }

    return string.Empty;
  }

  /// <summary>
  /// Public, so it can be run again after languageId changes; it only ever assigns turkeyFont and
  /// never resets languageFont.
  /// </summary>
  public void CheckLanguageFont()
  {
    if (languageId.Contains(TR_COMMON))
    {
      languageFont = turkeyFont;
    }
  }

}
