/*
 * Runs a paged tutorial in which only the GameObject in tutorialStep at index step is active.
 * OnNext and OnPre move step with wraparound and then call ShowTutorial to redraw. Entering the
 * view shows the arcade UI, starts the main music and closes the loading overlay. Leaving the view
 * stops the music. OnBack returns to the menu view behind a loading screen.
 */
using UnityEngine;

public class TutorialView : View
{
    public GameObject[] tutorialStep;

    /// <summary>
    /// Setup does not reset this, so a reused instance reopens on the last page shown.
    /// </summary>
    int step =0;

    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.Instance.ShowUI(UI2DManager.UI2D.ARCADE);

        return base.PreWalkIn();
    }

    public override void Setup(ViewParams viewParams)
    {
        ShowTutorial();
    }

    private void ShowTutorial()
    {
        int count = tutorialStep.Length;
        for (int i = 0; i < count; i++)
        {
            tutorialStep[i].SetActive(i == step);
        }
    }

    public void OnNext()
    {
        SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.CHOOSE);
        step++;

        // With three steps, Next from step 2 wraps back to step 0.
        if (step >= tutorialStep.Length)
        {
            step = 0;
        }

        ShowTutorial();
    }

    public void OnPre()
    {
        SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.CHOOSE);
        step--;

        if (step < 0)
        {
            // Previous from step 0 jumps to the last page; an empty array gives -1, and
            // ShowTutorial then activates nothing.
            step = tutorialStep.Length -1;
        }

        ShowTutorial();
    }

    public override void WalkedOut()
    {
        SingletonMono<AudioManager>.Instance.StopMusic();
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.BACK);
        SingletonMono<GlobalGUI>.Instance.loadUIView.StartoadView(delegate {
            ViewManager.BackEmptyWithView(ViewIndex.MenuView);
        });
    }

    public override void WalkedIn()
    {
        SingletonMono<AudioManager>.Instance.PlayMusic(MusicIndex.MAIN);
        SingletonMono<GlobalGUI>.Instance.loadUIView.EndLoadView();
    }
}
