/*
 * Drives a fighter HUD: avatar image, ki text, and an HP bar with a trailing bar that lingers
 * after damage before draining down to the live value.
 */
using UnityEngine;
using UnityEngine.UI;

public class Hub : MonoBehaviour {

    public Image IMG_AVATAR;
    public Image IMG_HP;
    public Image IMG_DELAYHP;
    public Text TXT_KI;
    const float DELAYTIME = 0.8f;
    float delay = 0;
	void Update () {
        delay -= Time.deltaTime;
        if (delay < 0)
        {
            // Drains 0.001 per frame, never below the live bar; 1.0 to 0.6 takes 400 frames.
            IMG_DELAYHP.fillAmount = Mathf.Max(IMG_HP.fillAmount, IMG_DELAYHP.fillAmount - 0.001f);
        }
	}
    public void SetKi(float ki_)
    {
        TXT_KI.text = string.Format(StringObfuscator.Get("TXT_KITEM"), (int)ki_);
    }
    public void SetAvatar(string image)
    {
        IMG_AVATAR.sprite = Resources.Load<Sprite>(string.Format(StringObfuscator.Get("AVATAR_PATH"), image));
    }
    public void SetHp(float hp_)
    {
        // The trailing bar jumps to the old HP first if HP had risen or the lag had expired;
        // otherwise hits within the 0.8 s window keep it at the earlier, higher value.
        if (IMG_HP.fillAmount > IMG_DELAYHP.fillAmount || delay < 0)
        {
            IMG_DELAYHP.fillAmount = IMG_HP.fillAmount;
        }
        delay = DELAYTIME;
        IMG_HP.fillAmount = hp_;
    }
    public void SetAvatar(Sprite spr)
    {
        IMG_AVATAR.sprite = spr;
    }
}
