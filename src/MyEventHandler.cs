/*
 * Receives Android plugin callbacks and acts on a few of them. Every sign-in result refreshes the
 * Home screen's game-services UI, and a successful one also checks offline achievements and loads
 * cloud state slot 0. The loaded state is passed to CloudManager, and the rating and in-app
 * purchase callbacks do nothing.
 */
using UnityEngine;
using AndroidPlugin;

public class MyEventHandler : EventHandler{
    public UISprite GameServicesButton;
    private bool fromPause = false;

    public override void Mmusia_onAsk4RateClickYes()
    {
    }
    
    public override void Mmusia_onAsk4RateClickNeverAgain()
    {
    }
    
    public override void Mmusia_onAsk4RateClickLater()
    {
    }

    public override void Mmusia_AppOfTheDayReady(string key)
    {
        AppOfTheDayU5.Instance.AppOfTheDayReady(key);
    }

    public override void GameServices_onSignInCanceled()
    {
        // UpdateGPGS is called only while the Home scene is loaded; in other scenes the result is
        // not shown.
        if (Application.loadedLevelName == "Home")
            GameObject.FindObjectOfType<HomeScript>().UpdateGPGS();
    }

    public override void GameServices_onSignInFailed()
    {
        if (Application.loadedLevelName == "Home")
            GameObject.FindObjectOfType<HomeScript>().UpdateGPGS();
    }
    
    public override void GameServices_onSignInSucceeded()
    {
        if (Application.loadedLevelName == "Home")
            GameObject.FindObjectOfType<HomeScript>().UpdateGPGS();
        
        AchievementsManager.I.checkOfflineAchievement();
        GameServices.AppState.load(0);
    }
    
    public override void GameServices_onStateConflict(int stateKey, string resolvedVersion, byte[] localData, byte[] serverData)
    {
    }
    
    public override void GameServices_onStateLoaded(int statusCode, int stateKey, byte[] data)
    {
        // Non-null data means a cloud save exists, so the player is no longer treated as new; null
        // data still goes to snapshotLoaded, which then uploads the local progress.
        if (data != null)
            Globals.Instance.firstPlay.val = false;
        CloudManager.Instance.snapshotLoaded(data);
    }

    public override void Inapp_onBillingSupported(string yesNo)
    {
    }

    public override void Inapp_onEmptyOrder()
    {
    }

    public override void Inapp_onItemPurchaseOK(string itemId)
    {
    }

    public override void Inapp_onItemPurchaseNOK(string itemId)
    {
    }

    public override void Inapp_onItemPurchaseRefunded(string itemId)
    {
    }
}
