/*
 * Sets a TextMesh once at start: with iconIndex 1 it shows the level number cut from the active
 * scene name, and with 2 the medal bomb limit that gameManager.Awake stored.
 */
using UnityEngine;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;

[System.Serializable]
public class HUDlevelObjectives : MonoBehaviour
{
	public int iconIndex = 1;
	public virtual void Start ()
	{
		switch (iconIndex)
		{
		case 1:
			// The digits are taken from index 6 of the scene name: one character below 10, two
			// otherwise; a name with no digits makes convertToInt throw.
			if (convertToInt (SceneManager.GetActiveScene().name) < 10)
				GetComponent<TextMesh>().text = SceneManager.GetActiveScene().name.Substring(6,1);
			else
				GetComponent<TextMesh>().text = SceneManager.GetActiveScene().name.Substring(6,2);
			break;
			
		case 2:
			GetComponent<TextMesh>().text = gameManager.thisLevelBombsForMedal.ToString();
			break;
		default:
			break;
		}	
	}
	
	
	
	public virtual int convertToInt(string stringContainingNumber)
	{
		string justNumbers = Regex.Replace(stringContainingNumber, "[^0-9]", string.Empty);
		return System.Convert.ToInt32(justNumbers);
	}
	
	
}
