/*
 * Draws one level tile on the level-select screen. The tile shows locked, or shows the level
 * number, an overall completion texture and a marker for each goal. It redraws when enabled and
 * whenever the level-results container raises its refresh event. Clicking an unlocked tile sends
 * its level to the preview panel found at Awake.
 */
using System;

using Briveno;

using UnityEngine;


public class LevelSelectDecorator : MonoBehaviour
{
    /// <summary>
    /// Found in Awake with FindObjectOfType, which returns the first active LevelPreviewDecorator,
    /// if any.
    /// </summary>
    private LevelPreviewDecorator levelPreview;

    public GameObject CompletedTexture;
    public GameObject GoalOneCompleted;
    public GameObject GoalOneIncomplete;
    public GameObject GoalThreeCompleted;
    public GameObject GoalThreeIncomplete;
    public GameObject GoalTwoCompleted;
    public GameObject GoalTwoIncomplete;
    public GameObject IncompleteTexture;
    public int Level;
    public GameObject LevelText;
    public GameObject LockTexture;


    private void UpdateLevelUi()
    {
        LevelResult results = LevelResultsContainer.GetInstance().GetLevelResult(Level);
        GameSummaryData gameSummaryData = GameSummaryContainer.GetInstance().GameSummaryData;

        // A level is unlocked when its number is at or below the highest unlocked level. For
        // example, a highest unlocked level of 5 opens tiles 1 to 5. In debug builds every tile is
        // unlocked.
        if (gameSummaryData.HighestLevelUnlocked >= Level || Debug.isDebugBuild)
        {
            LockTexture.SetActive(false);

            LevelText.SetActive(true);
            // The "D" format gives the plain integer, so level 7 shows as "7".
            LevelText.GetComponent<UILabel>().text = Level.ToString("D");

            // The collider is switched on only for unlocked tiles, so a locked tile cannot receive
            // clicks through its collider.
            collider.enabled = true;

            // The completed texture needs all three goals passed; any single failed goal shows the
            // incomplete texture.
            if (results.GoalResults[0].Passed && results.GoalResults[1].Passed && results.GoalResults[2].Passed)
            {
                CompletedTexture.SetActive(true);
                IncompleteTexture.SetActive(false);
            }
            else
            {
                CompletedTexture.SetActive(false);
                IncompleteTexture.SetActive(true);
            }

            if (results.GoalResults[0].Passed)
            {
                GoalOneCompleted.SetActive(true);
                GoalOneIncomplete.SetActive(false);
            }
            else
            {
                GoalOneCompleted.SetActive(false);
                GoalOneIncomplete.SetActive(true);
            }

            if (results.GoalResults[1].Passed)
            {
                GoalTwoCompleted.SetActive(true);
                GoalTwoIncomplete.SetActive(false);
            }
            else
            {
                GoalTwoCompleted.SetActive(false);
                GoalTwoIncomplete.SetActive(true);
            }

            if (results.GoalResults[2].Passed)
            {
                GoalThreeCompleted.SetActive(true);
                GoalThreeIncomplete.SetActive(false);
            }
            else
            {
                GoalThreeCompleted.SetActive(false);
                GoalThreeIncomplete.SetActive(true);
            }
        }
        else
        {
            // A locked tile shows every goal as incomplete, whatever the stored results say.
            LockTexture.SetActive(true);
            LevelText.SetActive(false);
            collider.enabled = false;
            CompletedTexture.SetActive(false);
            IncompleteTexture.SetActive(true);
            GoalOneCompleted.SetActive(false);
            GoalOneIncomplete.SetActive(true);
            GoalTwoCompleted.SetActive(false);
            GoalTwoIncomplete.SetActive(true);
            GoalThreeCompleted.SetActive(false);
            GoalThreeIncomplete.SetActive(true);
        }
    }

    /// <summary>
    /// Removing the handler here pairs with the subscription in OnEnable. This keeps the static
    /// event from calling back into disabled or destroyed tiles, and keeps a tile that is enabled
    /// again from subscribing twice.
    /// </summary>
    private void OnDisable()
    {
        LevelResultsContainer.LevelResultsRefreshed -= HandleLevelResultsContainerLevelResultsRefreshed;
    }

    private void OnEnable()
    {
        // Draws the tile immediately, so an enabled tile does not show stale state until the next
        // refresh event.
        UpdateLevelUi();
        LevelResultsContainer.LevelResultsRefreshed += HandleLevelResultsContainerLevelResultsRefreshed;
    }

    private void HandleLevelResultsContainerLevelResultsRefreshed(object sender, EventArgs e)
    {
        UpdateLevelUi();
    }

    /// <summary>
    /// Depends on Awake having found a preview panel; if none was found, levelPreview is null and
    /// this call throws.
    /// </summary>
    private void OnClick()
    {
        levelPreview.UpdateGuiObjects(Level);
    }


    // Use this for initialization
    private void Awake()
    {
        levelPreview = (LevelPreviewDecorator)FindObjectOfType(typeof(LevelPreviewDecorator));
    }

    // Update is called once per frame
    private void Update()
    {
    }
}
