using UnityEngine;

public class UI2DManager : SingletonMono<UI2DManager>
{
    public GameObject[] UIList;

    /// <summary>
    /// The index of each panel in UIList.
    /// </summary>
    public enum UI2D
    {
        ARCADE,
        SHOP
    }

    /// <summary>
    /// 显示目标窗口，其他隐藏
    /// </summary>
    public void ShowUI(UI2D ui)
    {
        // The UI2D value is the index into UIList, so their order must match. Any other value
        // hides every panel.
        int count = UIList.Length;
        int index = (int)ui;
        for (int i = 0; i < count; i++)
        {
            UIList[i].SetActive(i == index);
        }
    }
}
