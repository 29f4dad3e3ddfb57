/*
 * Handles taps or clicks on the level-end buttons. Each frame a coroutine casts a camera ray
 * through the input point, enlarges the object hit, waits briefly and, by that object's name,
 * loads a scene chosen from the level number in the active scene's name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System; 
using System.Text.RegularExpressions;

[System.Serializable]
public class NextLevelButton : MonoBehaviour {
	/// <summary>
	/// Fixed once in Start; e.g. scene "level_7" gives "level_8".
	/// </summary>
	private string nextLvl;
	private RaycastHit hitInfo;
	private Ray ray;
	
	public virtual void  Start (){
		nextLvl = "level_" + (convertToInt(SceneManager.GetActiveScene().name) + 1).ToString();		
	}
	
	/// <summary>
	/// Keeps digits from any position, so "level_12" gives 12; a name without digits leaves an
	/// empty string, which Convert.ToInt32 rejects with a FormatException.
	/// </summary>
	public virtual int  convertToInt ( string stringContainingNumber  ){
		string integerValue = Regex.Replace(stringContainingNumber, "[^0-9]", "" ); 
		return System.Convert.ToInt32(integerValue);			
	}
	
	public virtual void  Update (){
		// A coroutine starts every frame and ends at once unless a touch began or the mouse button
		// went down.
		StartCoroutine(touchManager());		
	}
	
	public virtual IEnumerator  touchManager (){
		// A new touch takes precedence over a mouse click.
		if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began) {
			ray = Camera.main.ScreenPointToRay(Input.touches[0].position);			
		} else if (Input.GetMouseButtonDown(0)) {
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);			
		}else 
			yield break;
			
		if (Physics.Raycast(ray, out hitInfo)) {
			GameObject objectHit = hitInfo.transform.gameObject;
			if (Physics.Raycast(ray, out hitInfo)) {
				switch (objectHit.name){
					case "nextLevelBtn" :
						makeButtonBigger(hitInfo.transform.gameObject);
						// The pause lets the enlarged button show before the scene changes.
						yield return new WaitForSeconds (0.15f);
						// Levels 5, 10, 15, 20, 25 and 30 end a group of five and return to world
						// selection; e.g. level_10 goes to WorldSelection, level_11 to level_12.
						if ( convertToInt(SceneManager.GetActiveScene().name) == 5 || convertToInt(SceneManager.GetActiveScene().name) == 10 || convertToInt(SceneManager.GetActiveScene().name) == 15 || convertToInt(SceneManager.GetActiveScene().name) == 20 || convertToInt(SceneManager.GetActiveScene().name) == 25 || convertToInt(SceneManager.GetActiveScene().name) == 30){
							SceneManager.LoadScene ("WorldSelection");
						}else{
							SceneManager.LoadScene (nextLvl);
						}
					break;	
					
					case "chooseLevelBtn" :
						makeButtonBigger(hitInfo.transform.gameObject);
						yield return new WaitForSeconds (0.15f);
						// Each selection scene covers five levels: 1-5 ep1, 6-10 ep2, up to 26-30
						// ep6; numbers of 31 or more load nothing.
						if ( convertToInt(SceneManager.GetActiveScene().name) < 6 ){
							SceneManager.LoadScene("level_Selection_ep1");
						}else if ( convertToInt(SceneManager.GetActiveScene().name) >= 6	&& convertToInt(SceneManager.GetActiveScene().name) < 11  ){
								SceneManager.LoadScene ("level_Selection_ep2");				
						}else if ( convertToInt(SceneManager.GetActiveScene().name) >= 11	&& convertToInt(SceneManager.GetActiveScene().name) < 16){
								SceneManager.LoadScene ("level_Selection_ep3");					
						}else if ( convertToInt(SceneManager.GetActiveScene().name) >= 16	&& convertToInt(SceneManager.GetActiveScene().name) < 21){
								SceneManager.LoadScene ("level_Selection_ep4");					
						}else if ( convertToInt(SceneManager.GetActiveScene().name) >= 21	&& convertToInt(SceneManager.GetActiveScene().name) < 26){
								SceneManager.LoadScene ("level_Selection_ep5");					
						}else if ( convertToInt(SceneManager.GetActiveScene().name) >= 26	&& convertToInt(SceneManager.GetActiveScene().name) < 31){
								SceneManager.LoadScene ("level_Selection_ep6");					
						}
					break;
					
					case "reloadBtn" :
						makeButtonBigger(hitInfo.transform.gameObject);
						yield return new WaitForSeconds (0.15f);
						SceneManager.LoadScene(SceneManager.GetActiveScene().name);
					break;
				}
			   
			}
		}
	}
	
	// a los botones de los niveles se le agranda su tamaño, solo por estetica
	public virtual void  makeButtonBigger ( GameObject _objectHit  ){
		var _tempScale = _objectHit.transform.localScale;
		// Only x and z grow, by 0.25 each: (1,1,1) becomes (1.25,1,1.25).
		_tempScale.x = _objectHit.transform.localScale.x + 0.25f;
		_objectHit.transform.localScale = _tempScale;
		_tempScale = _objectHit.transform.localScale;
		_tempScale.z = _objectHit.transform.localScale.z + 0.25f;
		_objectHit.transform.localScale = _tempScale;
	}
}
