/*
 * Shows the fighter chosen by GameManager's npc index: Setup reads that fighter's config record
 * and loads its sprite from Resources into the image, PreWalkIn first shows the arcade 2D UI, and
 * OnOK and ReturnToArcade both switch back to the arcade view.
 */
using UnityEngine.UI;
using UnityEngine;
public class UnlockFighterView : View
{
    public Image newFighterImage;

    private static string SpriteName
    {
        get
        {
            // Decoded on each read, then used below as a format string with the record's image
            // value.
            return Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("127,62,157,214,62,74,18,183,138,194,9,66,33,168,87,161,181,93,3,92,99,160,182,95,57,83,232,10,46,96,169,25,12,194,201,22,129,238,51,239,182,127,0,94,170,149,140,125,114,165,168,227,152,133,0,197,131,205,25,209,151,173,36,156,147,174,171,117,216,218,4,114,129,46,161,4,49,220,121,40,128,84,122,175,82,21,216,202,216,146,221,79,91,221,102,126,224,104,80,138,167,101,175,94,24,43,67,41,58,172,60,38,226,9,129,83,7,84,207,0,74,18,114,14,144,238,176,58", true);
        }
    }

    public void OnOK()
    {
        ViewManager.SwitchView(ViewIndex.ArcadeView);
    }

    public override bool PreWalkIn()
    {
        SingletonMono<UI2DManager>.Instance.ShowUI(UI2DManager.UI2D.ARCADE);
        return base.PreWalkIn();
    }

    public override void Setup(ViewParams viewParams)
    {
        base.Setup(viewParams);
        ConfigFighterRecord record = ConfigDataManager.configFighter.records[SingletonMono<GameManager>.Instance.npc];
        // Resources.Load yields null if no sprite matches the formatted path, which leaves the
        // image with no sprite.
        newFighterImage.sprite = Resources.Load<Sprite>(string.Format(SpriteName, record.image));
    }

    public void ReturnToArcade()
    {
        ViewManager.SwitchView(ViewIndex.ArcadeView);
    }
}
