/*
 * Fills in a level preview panel for a chosen level. It records the level, points the start button
 * at it and writes each of the three goal descriptions from the level requirements. It then shows
 * a completed or an incomplete marker for each goal, based on the stored results for that level.
 */
using System;

using Briveno;

using UnityEngine;


public class LevelPreviewDecorator : MonoBehaviour
{
    //Duplicated so that we don't need to repeat the setup in each level
    public GameObject GoalOneCompleted;
    public GameObject GoalOneDescription;
    public GameObject GoalOneIncomplete;
    public GameObject GoalThreeCompleted;
    public GameObject GoalThreeDescription;
    public GameObject GoalThreeIncomplete;
    public GameObject GoalTwoCompleted;
    public GameObject GoalTwoDescription;
    public GameObject GoalTwoIncomplete;
    public int Level;
    public GameObject StartGameButton;


    /// <summary>
    /// Expects at least three entries in requirements.Goals and in results.GoalResults; fewer would
    /// throw at indexes 0 to 2.
    /// </summary>
    public void UpdateGuiObjects(int level)
    {
        Level = level;
        LevelRequirement requirements = LevelRequirementFactory.GetLevelRequirements(level);
        LevelResult results = LevelResultsContainer.GetInstance().GetLevelResult(level);

        // If StartGameButton has no LoadLevelOnButtonClick, GetComponent returns null and the
        // assignment throws. The empty catch lets the labels and markers still be updated.
        try
        {
            StartGameButton.GetComponent<LoadLevelOnButtonClick>().LevelToLoad = level;
        }
        catch (Exception)
        {
		}

		GoalOneDescription.GetComponent<UILabel>().text = requirements.Goals[0].GetDescription();
		GoalTwoDescription.GetComponent<UILabel>().text = requirements.Goals[1].GetDescription();
		GoalThreeDescription.GetComponent<UILabel>().text = requirements.Goals[2].GetDescription();

		// Each goal has one completed and one incomplete object, and exactly one of the two is
		// left active.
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
}
