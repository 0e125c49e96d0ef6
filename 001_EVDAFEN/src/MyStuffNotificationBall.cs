/*
 * Drives a notification ball with the number of shop items the active profile can currently
 * afford. Refresh adds up the affordable powerups, clothes and hats from their databases. It also
 * counts boosters that are offered in the shop and whose coin cost is within the balance. The ball
 * is shown only when the total is above zero.
 */
using EVDAFEN;
using UnityEngine;

[RequireComponent(typeof(NotificationBall))]
public class MyStuffNotificationBall : MonoBehaviour 
{
    protected NotificationBall _ball;
    
    protected void Awake()
    {
        _ball = GetComponent<NotificationBall>();
    }

    public void Hide()
    {
        // Hides the ball at once, without a tween.
        _ball.ForceHide();
    }

    public bool IsVisible
    {
        get { return _ball.IsVisible; }
        set { _ball.IsVisible = value; }
    }

    public void Refresh()
    {
        int purchasableItemCount = 0;
        PlayerProfile profile = PlayerProfileRegistry.Instance.ActiveProfile;

        purchasableItemCount += ScriptableDatabase<PowerupDatabase>.Instance.GetAffordableItemsCount(profile);
        purchasableItemCount += ScriptableDatabase<ClothesDatabase>.Instance.GetAffordableItemsCount(profile);
        purchasableItemCount += ScriptableDatabase<HatDatabase>.Instance.GetAffordableItemsCount(profile);
        foreach(var booster in ScriptableDatabase<BoosterDatabase>.Instance.Boosters)
        {
            if(booster.AvailableInShop && profile.CoinBalance >= booster.GetCoinCost())
            {
                purchasableItemCount++;
            }
        }
        _ball.Number = purchasableItemCount;
        _ball.IsVisible = (purchasableItemCount > 0);
    }
}
