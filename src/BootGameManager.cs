/*
 * Sets the frame rate and DOTween options, then initialises config data, player data and the game
 * manager strictly in turn, each starting only from the previous one's callback, and shows the
 * main menu background half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class BootGameManager : MonoBehaviour
{
	void Start ()
	{
		Application.targetFrameRate = 30;
		DOTween.Init(false,true,LogBehaviour.ErrorsOnly);
		SingletonMono<ConfigDataManager>.I.Init(()=>
		{			
			SingletonMono<DataManager>.I.Init(()=>
			{																
				SingletonMono<GameManager>.I.Init(()=>
				{
					StartCoroutine(DisplayMainMenu());
				});
			});
		});		
	}

    IEnumerator DisplayMainMenu()
    {
        yield return new WaitForSeconds(0.5f);
		SingletonMono<GlobalGUI>.I.loadMainMenu.ShowBackground(SceneIndex.MainScene);
    }
}
