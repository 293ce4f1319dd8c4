/*
 * Tutorial trigger that is shown only while the saved TutorialKey flag is true, which is the
 * default. When the runner enters, the flag is cleared and flushed, so the tutorial stays hidden
 * on later loads.
 */
using UnityEngine;
using Briveno;

public class TutorialManager : MonoBehaviour
{
    private int currentIndex = 0;
    public string TutorialKey = "TutorialEnabled";

    private void OnTriggerEnter(Collider col)
    {
        MonsterRunner runner = col.gameObject.GetComponent<MonsterRunner>();
        if(runner != null)
        {
            PlayerPrefsFast.SetBool(TutorialKey,false);
            PlayerPrefsFast.Flush();
        }
    }

    private void Start()
    {
        bool prevTutorial = PlayerPrefsFast.GetBool(TutorialKey,true);
        gameObject.SetActive(prevTutorial);
    }
}
