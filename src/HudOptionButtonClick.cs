/*
 * Button handler that opens or closes the HUD's option dialog, chosen by ShowDialog.
 */
using UnityEngine;

public class HudOptionButtonClick : MonoBehaviour
{
	public bool ShowDialog = false;
	private HUDManager hud;

	private void Start()
	{
		hud = GameObject.FindWithTag("HUD").GetComponent<HUDManager>();
	}

	private void OnClick()
	{
		if (hud != null)
		{
			if (ShowDialog)
			{
				hud.DisplayOptionDialog();
			}
			else
			{
				hud.HideOptionDialog();
			}
		}
	}
}
