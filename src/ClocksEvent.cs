/*
 * Pops up with a sound when enabled and, after 10 seconds, eases left toward x = -1300, hiding
 * itself once it passes -949. A click hides it and opens the ad popup.
 */
using UnityEngine;

public class ClocksEvent : MonoBehaviour 
{


	public float timerToLeave;

	Vector3 lerpToVector = Vector3.zero;
	void Start ()
	{
		timerToLeave = 10;
		
	}

	void OnEnable()
	{
		timerToLeave = 10;
        SoundPlayer.Instance.PlaySound(SoundPlayer.Instance.sounds["Professor"]);
    }
	
	void Update ()
	{
		if (transform.localPosition.x <= -949 && gameObject.activeInHierarchy) 
		{
			gameObject.SetActive(false);
		}
		timerToLeave -= Time.deltaTime;
		if (timerToLeave <= 0) {
			lerpToVector.x = -1300;
			lerpToVector.y = transform.localPosition.y;
			lerpToVector.z = 0;
            
            // Moving a deltaTime fraction of the remaining gap each frame slows as it nears -1300,
            // so the -949 check above is what ends the exit.
            transform.localPosition = Vector3.Lerp (transform.localPosition, lerpToVector, Time.deltaTime);
		}
	}

    void OnClick()
    {
        gameObject.SetActive(false);
        AdsManager.Instance.OpenAdvPopup(true);
    }

}
