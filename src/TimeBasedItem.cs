using UnityEngine;

/// <summary>
/// A shop reward given for free or for a rewarded video; its button calls Click, and the
/// RewardedVideoController dialog pays it through OnVideoShown.
/// </summary>
public class TimeBasedItem : MonoBehaviour
{
    public TypeOfReward rewardType; //free or video reward
    public bool useAnalitycs; //send analitycs for the free reward too (video always sends)
    public Pet.AnalitycsEvent analitycsEvent = new Pet.AnalitycsEvent("TimeBasedReward"); //analitycsEvent (Analytics)

    //the item's button: hand this item to the controller and open its reward dialog
    public void Click()
    {
        // Drops an item handed in before, so one video never pays twice.
        RewardedVideoController.Instance.CloseRewardDialog();
        // Set for both types: RewardDialogYes reads the current item on the free path as well.
        RewardedVideoController.Instance.SetTimeBasedItem(this);
        RewardedVideoController.Instance.ShowRewardDialog(rewardType);
    }

    //pays the reward (the video was watched, or directly for the free one)
    public void OnVideoShown()
    {
        if (rewardType == TypeOfReward.Video)
        {
            RewardedVideoController.Instance.VideoReward();
        }
        else
        {
            RewardedVideoController.Instance.FreeReward();
        }
    }
}
