/*
 * Shows a two-line status box. SetStatus fills both TextMesh fields and stores a sound, then calls
 * ShowMessage. ShowMessage hands MonoEx.WaitForSecondsAndDo a delegate along with waitTime. That
 * delegate reveals the animator's object, plays "Box_Ready", stops the soundtrack, plays the
 * stored sound and queues Finish to hide the box again.
 */
using UnityEngine;

public class BattleStatusHUD : MonoBehaviour {
    public static BattleStatusHUD instance;
    public Animator animator;
    public float waitTime;

    public TextMesh text1;
    public TextMesh text2;

    public SoundManager.SoundEvents sndFx;

    void Awake() {
        instance = this;
        animator.gameObject.SetActive(false);
    }

    public void SetStatus(string firstText, string secText, SoundManager.SoundEvents p_snd) {
        text1.text = firstText;
        text2.text = secText;
        sndFx = p_snd;
        ShowMessage();
    }

    public void ShowMessage() {
        MonoEx.WaitForSecondsAndDo(this, waitTime, delegate () {
            animator.gameObject.SetActive(true);
            animator.Play("Box_Ready");
            MonoEx.WaitForSecondsAndDo(this, 2f, new System.Action(Finish));
            SoundManager.Instance.StopSoundtrack();
            SoundManager.Instance.PlaySound(sndFx, 0);
        });
    }

    public void Finish() {
        animator.gameObject.SetActive(false);
    }
}
