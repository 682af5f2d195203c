/*
 * Loading screen driven only by fades: Show passes its CanvasGroup to TransactionUI.DOFade with 0
 * then 1 and loads the game in the callback, while Hide passes 1 then 0, then switches to the main
 * menu and deactivates itself.
 */
using UnityEngine;

public class GameLoadScreen : BaseScreen
{
    public override void Init()
    {

    }

    public override void Hide()
    {
        this.gameObject.GetComponent<TransactionUI>().DOFade(this.gameObject.GetComponent<CanvasGroup>(), 1, 0, 0.5f, () =>
        {
            Manager.Game.CallState(typeof(MainMenuState));
            this.gameObject.SetActive(false);
        });
    }

    public override void OnBackPress()
    {
        
    }

    public override void Show()
    {
        this.gameObject.GetComponent<TransactionUI>().DOFade(this.gameObject.GetComponent<CanvasGroup>(), 0, 1, 0.2f, () =>
        {
            Manager.Game.LoadGame();
        });
    }

    protected override void PlayHideAnimation()
    {
        
    }

    protected override void PlayShowAnimation()
    {
        
    }
}
