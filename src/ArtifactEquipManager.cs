/*
 * Drives the artifact equip panel: a grid of 20 artifacts in rows of ROW, a cursor pos, and three
 * equip places. InitArtifact loads the places from the slot-prefixed saves and draws them.
 * SelectArtifact and the move methods change the state and redraw through UpdatePanel. Close
 * writes the places back before hiding the panel.
 */
using UnityEngine;

public class ArtifactEquipManager : MonoBehaviour {

	private static ArtifactEquipManager instance;
	public static ArtifactEquipManager Instance
	{
		get { return instance; }
	}

	/// <summary>
	/// Up and down move the cursor by a whole row.
	/// </summary>
	private const int ROW = 5;

	// equipped artifact numbers (1..20) of the three places, 0 = empty
	private int[] charArtifact = new int[3];
	private int pos = 1;

	void Awake()
	{
		instance = this;
	}

	public void InitArtifact()
	{
		for (int i = 0; i < charArtifact.Length; i++)
		{
			charArtifact[i] = EncryptedPlayerPrefs.GetInt(GameManager.Instance.saveTempString + "charArtifact" + (i + 1), 0);
		}
		UpdatePanel();
	}

	private void UpdatePanel()
	{
		GameManager gm = GameManager.Instance;
		Transform panel = gm.objArtifactPanel.transform;
		for (int i = 1; i <= 20; i++)
		{
			// Owned artifacts (state 1) show their texture and the others stay blank; only the
			// entry under the cursor shows its Selected marker.
			Transform entry = panel.FindChild(i.ToString());
			entry.GetComponent<UITexture>().mainTexture = gm.GetArtifactState(i) == 1 ? gm.artifactTexture[i - 1] as Texture : null;
			entry.FindChild("Selected").gameObject.SetActive(i == pos);
		}
		for (int i = 0; i < charArtifact.Length; i++)
		{
			panel.FindChild("Equip" + (i + 1)).GetComponent<UITexture>().mainTexture = charArtifact[i] == 0 ? null : gm.artifactTexture[charArtifact[i] - 1] as Texture;
		}
	}

	public void Open()
	{
		GameManager.Instance.objArtifactPanel.SetActive(true);
		UpdatePanel();
	}

	// GameManager.CloseArtifactInven reads the saved places back and applies them.
	public void Close()
	{
		for (int i = 0; i < charArtifact.Length; i++)
		{
			EncryptedPlayerPrefs.SetInt(GameManager.Instance.saveTempString + "charArtifact" + (i + 1), charArtifact[i]);
		}
		GameManager.Instance.objArtifactPanel.SetActive(false);
	}

	public bool IsOpened()
	{
		return GameManager.Instance.objArtifactPanel.activeSelf;
	}

	// num 1..20: takes an equipped artifact off, or puts an owned one into the first free place
	public void SelectArtifact(int num)
	{
		pos = num;
		// Example with places {3, 0, 7}: choosing 7 clears it to {3, 0, 0}; choosing owned 12 then
		// gives {3, 12, 0}; with no 0 left, a new choice only moves the cursor.
		int place = System.Array.IndexOf(charArtifact, num);
		if (place >= 0)
		{
			charArtifact[place] = 0;
		}
		else if (GameManager.Instance.GetArtifactState(num) == 1)
		{
			place = System.Array.IndexOf(charArtifact, 0);
			if (place >= 0)
			{
				charArtifact[place] = num;
			}
		}
		UpdatePanel();
	}

	public void UpMenu() { MoveTo(pos - ROW); }
	public void DownMenu() { MoveTo(pos + ROW); }
	public void LeftMenu() { MoveTo(pos - 1); }
	public void RightMenu() { MoveTo(pos + 1); }

	/// <summary>
	/// Only the range is checked, so Left from 6 lands on 5, the end of the row above, and Right
	/// from 5 goes to 6.
	/// </summary>
	private void MoveTo(int num)
	{
		if (num >= 1 && num <= 20)
		{
			pos = num;
			UpdatePanel();
		}
	}

	public void SetJoyPad()
	{
		GameManager.Instance.objArtifactPanel.transform.FindChild("CloseButton").FindChild("Texture").gameObject.SetActive(true);
	}

	public void SetKeyPad()
	{
		GameManager.Instance.objArtifactPanel.transform.FindChild("CloseButton").FindChild("Texture").gameObject.SetActive(false);
	}
}
