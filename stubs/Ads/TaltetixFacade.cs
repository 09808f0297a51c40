// Stand-in for the ad SDK the game calls: it shows no ad and grants no coins. A reward reaches the
// game only through FacadeListener.OnGetFreeGoldSuccess, the entry point the SDK would call.
using System;
using UnityEngine;

public enum AD_MODE
{
    SMALLBANNER
}

public enum AD_POS
{
    Home
}

public class TaltetixFacade
{
    private static TaltetixFacade _instance;

    public static TaltetixFacade Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new TaltetixFacade();
            }
            return _instance;
        }
    }

    public void ShowAd(AD_MODE _mode, AD_POS _pos)
    {
        Debug.Log("ad stand-in: no " + _mode + " ad at " + _pos);
    }

    public void ShowFreeCoin()
    {
        Debug.Log("ad stand-in: no free coin offer");
    }

    public void CloseBanner()
    {
    }
}

public class FacadeListener
{
    public static event Action<int> GetFreeGoldSuccessEvent;

    /// <summary>
    /// Called by the SDK when the player has earned free gold.
    /// </summary>
    public static void OnGetFreeGoldSuccess(int _gold)
    {
        if (GetFreeGoldSuccessEvent != null)
        {
            GetFreeGoldSuccessEvent(_gold);
        }
    }
}
