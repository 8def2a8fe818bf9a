using Ads;

/// <summary>
/// Shows rewarded ads and hands out their reward.
/// </summary>
public class RewardAdsMgr : SingletonMono<RewardAdsMgr>
{
    /// <summary>
    /// When the ad is watched, adds the stamina reward (and hides its tip), or without a stamina
    /// meter shows the popup's clue.
    /// </summary>
    public void ShowRewardAd(StaminaCtrl stamina = null)
    {
        RewardedAd.Show(watched =>
        {
            if (!watched)
            {
                return;
            }
            if (stamina)
            {
                stamina.AddAdsStamina();
                stamina.HideTip();
            }
            else
            {
                BasePopupPanelCtrl.MarkClueShown();
            }
        });
    }
}
