/*
 * Runs a two-stage fighter selection, first P1 and then P2, with stage cycling before a match.
 * ShowData builds the grid from configFighter records. Slots past the record count are greyed out,
 * unlocked fighters become selectable, and locked ones open a dialog that leads to the shop.
 * isChooseP1 decides whether ChooseFighter writes GameManager.player or npc. The Done buttons and
 * OnBack move between the two stages. Refresh runs on each walk-in: it resets the stage to the
 * first map and preselects an opponent and the saved hero.
 */
using Obfuscator;
using UnityEngine;
using UnityEngine.UI;

public class VersusView : View
{
    public Text TitleText;
    public Text LBL_ZENIE;
    public Text LBL_DIAMOND;

    public Transform fighterListContent;
    public GameObject characterItem;
    public CharacterItem[] fighterList;
    /// <summary>
    /// True while P1 is picking; OnBack also reads it to choose between leaving the view and
    /// returning to the P1 stage.
    /// </summary>
    bool isChooseP1;
    /// <summary>
    /// Index of the highlighted grid item, shared by both stages so the highlight moves as the
    /// stage changes.
    /// </summary>
    int lastChoose = 0;
    /// <summary>
    /// Kept equal to GameManager.map so OnChangeStage can advance it.
    /// </summary>
    int mapIndex = 0;

    public Image P1Image;
    public Image P2Image;

    public Text stageName;

    public GameObject P1DoneBtn;
    public GameObject P2DoneBtn;

    public override void Setup(ViewParams viewParams)
    {
        TitleText.text = SingletonMono<GameManager>.Instance.gameMode.ToString();
        LBL_ZENIE.text = SingletonMono<DataManager>.Instance.zeni.ToString();
        LBL_DIAMOND.text = SingletonMono<DataManager>.Instance.diamond.ToString();

        // Listeners are built here in Setup, before WalkedIn's Refresh calls ChooseFighter.
        ShowData();
    }

    public override void WalkedIn()
    {
        SingletonMono<AudioManager>.Instance.PlayMusic(MusicIndex.VERUS);

        Refresh();

        SingletonMono<GlobalGUI>.Instance.loadUIView.EndLoadView();
    }

    void Refresh()
    {
        mapIndex = 0;
        SingletonMono<GameManager>.Instance.map = 0;
        stageName.text = ConfigDataManager.configBattleMap.records[0].name;

        // The opponent is chosen first with isChooseP1 false. If the saved hero is 0 the opponent
        // is 1, otherwise 0. With lastHeroChoose 3 this gives npc 0 and player 3. At least two
        // fighter records must exist when the saved hero is 0.
        isChooseP1 = false;

        int choose;
        if (SingletonMono<DataManager>.Instance.saveData.lastHeroChoose == 0)
        {
            choose = 1;
        }
        else
        {
            choose = 0;
        }

        ChooseFighter(choose);

        // Switching to P1 last leaves the highlight on the hero and the view in the P1 stage.
        isChooseP1 = true;

        ChooseFighter(SingletonMono<DataManager>.Instance.saveData.lastHeroChoose);

        P1DoneBtn.SetActive(true);
        P2DoneBtn.SetActive(false);
    }

    void ShowData()
    {
        for (int i = 0, count = fighterList.Length; i < count; i++)
        {
            // A per-iteration copy, so each click lambda captures its own index and not the shared
            // loop variable.
            int fighterIndex = i;
            var fighter = fighterList[i];

            // Clicks on pixels with alpha below 0.1 are ignored, so transparent corners of the
            // avatar image don't count.
            fighter.BTN_CHOOSE.image.alphaHitTestMinimumThreshold = 0.1f;
            // Clears old handlers so repeated Setup calls don't stack click actions.
            fighter.BTN_CHOOSE.onClick.RemoveAllListeners();
            fighter.SetChoosed(false);
            // Grid slots past the configured fighters are blacked out, greyscale and
            // non-interactable, with no listener.
            if (ConfigDataManager.configFighter.records.Count <= i)
            {
                fighter.IMG_AVATAR.color = Color.black;
                fighter.IMG_BG.material = SingletonMono<GlobalGUI>.Instance.GrayscaleMaterial;
                fighter.BTN_CHOOSE.interactable = false;
            }
            else if (SingletonMono<DataManager>.Instance.IsUnlockCharacter(ConfigDataManager.configFighter.records[i].name))
            {
                fighter.ShowData(ConfigDataManager.configFighter.records[i].image, true);
                fighter.BTN_CHOOSE.onClick.AddListener(() =>
                {
                    SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.CHOOSE);
                    ChooseFighter(fighterIndex);
                });
            }
            else
            {
                fighter.ShowData(ConfigDataManager.configFighter.records[i].image, false);
                // The dialog's option button loads ShopView behind a loading screen.
                fighter.BTN_CHOOSE.onClick.AddListener(delegate
                {
                    SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.CHOOSE);
                    var dialog = new MessageWithOptionDialogParams()
                    {
                        option = DecryptReferenceType.DecryptStringFromBytesReferenceMethod("40,96,81,185,237,24,160,250,231,157,98,214,137,53,215,105,173,146,41,36,142,14,242,70,90,21,215,201,74,23,125,55,120,211,32,174,51,206,70,197,84,36,110,43,144,95,10,142,223,240,231,185,213,43,0,255,30,9,70,249,82,244,107,195,64,232,43,33,250,24,163,22,83,60,49,23,213,30,46,66,71,52,37,153,220,154,116,138,99,160,30,110,137,234,0,92,166,252,168,95,23,185,247,91,111,237,128,9,173,157,114,185,144,97,15,131,233,62,60,56,36,38,231,155,43,72,110,119", true),
                        OnOptionButton = () =>
                        {
                            SingletonMono<GlobalGUI>.Instance.loadUIView.StartoadView(() =>
                            {
                                ViewManager.SwitchView(ViewIndex.ShopView);
                            });
                        },
                        msg = DecryptReferenceType.DecryptStringFromBytesReferenceMethod("15,38,224,29,118,149,125,151,59,227,176,27,245,242,149,24,239,11,59,167,101,155,178,237,68,166,155,78,213,40,205,168,112,223,184,46,241,0,82,132,201,105,40,230,16,80,225,91,23,64,155,194,207,117,97,157,237,234,211,230,192,141,54,163,180,111,123,165,193,226,133,120,163,114,37,250,177,22,5,81,87,135,119,19,152,244,234,114,67,89,191,199,29,28,54,200,86,48,150,120,233,168,112,88,132,14,145,207,92,61,37,81,208,116,96,32,205,119,111,236,29,202,50,178,166,2,91,139", true),
                    };
                    DialogManager.Show(DialogIndex.MessageWithOptionDialog, dialog);
                });
            }
        }
    }

    void BackSelectMode()
    {
        ViewManager.SwitchView(ViewIndex.SelectModeView);
    }

    void ChooseFighter(int charIndex)
    {
        // charIndex must index both configFighter records and fighterList.
        var fighterRecord = ConfigDataManager.configFighter.records[charIndex];
        if (isChooseP1)
        {
            SingletonMono<GameManager>.Instance.player = charIndex;
            P1Image.sprite = Resources.Load<Sprite>(string.Format(DecryptReferenceType.DecryptStringFromBytesReferenceMethod("123,130,205,187,209,202,78,8,112,198,46,207,150,177,2,215,11,219,35,198,52,138,179,55,76,133,183,164,158,154,64,170,64,32,190,33,17,79,9,135,58,245,30,147,71,173,132,7,252,48,63,166,120,190,96,147,125,120,250,25,24,135,49,119,15,25,27,74,64,77,242,165,227,175,202,14,30,12,77,196,50,83,33,193,98,215,25,59,177,14,46,244,151,14,119,172,94,38,170,215,177,146,59,79,116,241,130,218,128,13,251,161,225,230,169,26,200,182,207,234,9,115,226,21,212,59,143,10", true), fighterRecord.image));
            // Only P1's pick is saved, and Refresh preselects it next time. P2's pick is not
            // stored.
            SingletonMono<DataManager>.Instance.saveData.lastHeroChoose = charIndex;
        }
        else
        {
            SingletonMono<GameManager>.Instance.npc = charIndex;
            P2Image.sprite = Resources.Load<Sprite>(string.Format(DecryptReferenceType.DecryptStringFromBytesReferenceMethod("142,217,2,34,123,3,75,254,69,177,66,69,193,186,180,118,18,221,13,247,189,195,142,208,31,168,55,4,99,213,246,185,130,144,232,106,120,1,53,15,189,232,34,209,234,198,224,249,16,38,166,180,112,227,136,155,13,228,254,223,171,90,17,192,14,191,105,202,234,152,98,96,162,209,118,195,3,202,22,217,218,119,197,115,190,49,37,243,152,241,140,159,54,110,27,71,67,65,241,154,65,200,129,10,237,137,86,236,135,10,66,25,164,179,47,126,253,31,206,14,206,65,200,26,233,29,160,243", true), fighterRecord.image));
        }

        // The old item is cleared before the new one is set, so re-choosing the same index still
        // ends highlighted.
        fighterList[lastChoose].SetChoosed(false);
        fighterList[charIndex].SetChoosed(true);
        lastChoose = charIndex;
    }

    public void OnP1ChooseDone()
    {
        P1DoneBtn.SetActive(false);
        P2DoneBtn.SetActive(true);

        isChooseP1 = false;
        // Reapplying the current npc restores the P2 portrait and moves the highlight to it.
        ChooseFighter(SingletonMono<GameManager>.Instance.npc);

        SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.CLICK);
    }

    public void OnP2ChooseDone()
    {
        SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.CLICK);
        // Training starts the match at once. Other modes open the booster dialog first.
        if (SingletonMono<GameManager>.Instance.gameMode == GameMode.TRANING)
        {
            SingletonMono<GameManager>.Instance.OnPlay();
        }
        else
        {
            DialogManager.Show(DialogIndex.BoosterDialog);
        }
    }

    public void OnBack()
    {
        SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.BACK);
        // In the P1 stage Back leaves for mode select. In the P2 stage it returns to P1 and
        // re-highlights the player's pick.
        if (isChooseP1)
        {
            SingletonMono<GlobalGUI>.Instance.loadUIView.StartoadView(BackSelectMode);
        }
        else
        { 
            P1DoneBtn.SetActive(true);
            P2DoneBtn.SetActive(false);
            isChooseP1 = true;
            ChooseFighter(SingletonMono<GameManager>.Instance.player);
        }
    }

    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.Instance.ShowUI(UI2DManager.UI2D.ARCADE);

        return base.PreWalkIn();
    }

    public override void WalkedOut()
    {
        SingletonMono<AudioManager>.Instance.StopMusic();
    }

    public void OnChangeStage()
    {
        mapIndex++;
        // With four maps, advancing from index 3 wraps to 0.
        if (mapIndex >= ConfigDataManager.configBattleMap.records.Count)
        {
            mapIndex = 0;
        }

        SingletonMono<GameManager>.Instance.map = mapIndex;

        stageName.text = ConfigDataManager.configBattleMap.records[mapIndex].name;

        SingletonMono<AudioManager>.Instance.PlaySound(MenuSoundIndex.CLICK);
    }
}
