/*
 * Drives the in-level HUD sidebar and the pause state. Start shifts the sidebar's hidden x
 * position to suit the screen aspect, and Update eases the sidebar toward its hidden or shown x
 * each frame. Taps, clicks and the P key toggle pause through PauseGame and UnPauseGame, which
 * swap Time.timeScale and the pause plane. The sound button and the other HUD buttons share the
 * static gameManager.soundEnable flag and the "soundEnabled" PlayerPrefs key with gameManager.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// GAME_OVER is pinned to 20, so NEXT_LEVEL_FADEOUT becomes 21; the gap only matters if a page is
/// cast to int.
/// </summary>
enum Page {WELCOME, SETTINGS, LEVEL_SELECT, PLAY, PAUSE, WHILE_PAUSE, IN_GAME_EXIT, GAME_OVER=20, NEXT_LEVEL_FADEOUT};

[System.Serializable]
public class HudManagaer : MonoBehaviour
{
	bool 				shouldDisplaySidebar;
	/// <summary>
	/// True while the sidebar is heading to or sitting at endX; the pause handlers read it to turn
	/// a "show" request into a toggle.
	/// </summary>
	bool 				menuStopFlag;
	float 				startX 					= -8.35f;
	float 				endX					= -4.7f;
	public GameObject	soundButton;
	public Texture2D[]	soundBtnTextures;
	/// <summary>
	/// Time scale in force before PauseGame zeroed it, restored by UnPauseGame.
	/// </summary>
	float 				savedTimeScale;
	object				pauseFilter;
	public GameObject	pausePlane;
	Page 				currentPage 			= Page.PLAY;
	RaycastHit 			hitInfo;
	Ray 				ray;
	
	
	
	
	
	
	public virtual void Awake ()
	{
		var _tempPos = transform.position;
		_tempPos.x = startX;
		transform.position = _tempPos;
		shouldDisplaySidebar = false;
		menuStopFlag = false;
		// Time.timeScale survives scene loads, so a replay from the pause screen would otherwise
		// start frozen.
		Time.timeScale = 1;
		Time.fixedDeltaTime = 0.02f;
		
		pausePlane.SetActive (false);
	}
	
	
	public virtual void Start ()
	{
		// Example: 1920x1080 gives 1.778, which lands in the last branch, so startX = -8.35 -
		// 0.108*3.4 ≈ -8.72. 4:3 (1.333) gives -8.35 + 1 + 0.337*4.3 ≈ -5.90. 16:10 (exactly 1.6)
		// gives -7.35. Aspects between 1.6 and 1.67 keep -8.35.
		float _tempAspect = ((float)Screen.width)/((float)Screen.height);
		
		if (_tempAspect >= 1.5f && _tempAspect <= 1.6f)
		{
			startX +=1;
			var _tempPos = transform.position;
			_tempPos.x = startX;
			transform.position = _tempPos;
		}
		else if (_tempAspect < 1.5f)
		{
			startX += 1 + (1.67f - _tempAspect)*4.3f;
			var _tempPos = transform.position;
			_tempPos.x = startX;
			transform.position = _tempPos;
		}
		else if (_tempAspect > 1.67f)
		{
			startX -= (_tempAspect - 1.67f)*3.4f;
			var _tempPos = transform.position;
			_tempPos.x = startX;
			transform.position = _tempPos;
		}
	}
	
	
	
	
	public virtual void Update ()
	{
		showMainMenu ();
		
		if (gameManager.soundEnable)
			soundButton.GetComponent<Renderer>().material.mainTexture = soundBtnTextures[0];
		else
			soundButton.GetComponent<Renderer>().material.mainTexture = soundBtnTextures[1];
	}
	
	
	
	public virtual void showMainMenu ()
	{
		// Each call closes 25% of the remaining distance, so the slide slows as it nears its
		// target. Its speed depends on frame rate.
		if (shouldDisplaySidebar)
		{
			var _tempPos = transform.position;
			_tempPos.x = Mathf.Lerp (transform.position.x, endX, 0.25f);
			transform.position = _tempPos;
			menuStopFlag = true;
		}
		else
		{
			var _tempPos = transform.position;
			_tempPos.x = Mathf.Lerp (transform.position.x, startX, 0.25f);
			transform.position = _tempPos;
			menuStopFlag = false;
		}
		
	}
	
	
	
	public virtual void LateUpdate ()
	{
		touchManager();
		
		//Android back button mapped to "P" on PC
		if (Input.GetKeyDown (KeyCode.P)) //Android back
		{
			switch (currentPage)
			{
			case Page.PLAY:
				PauseGame ();
				break;
				
			case Page.PAUSE:
				UnPauseGame ();
				break;
			default:
				currentPage = Page.PLAY;
				break;
			}
		}
	}
	
	/// <summary>
	/// Going to the background pauses like the back key and toggles the sidebar. If the game is
	/// already paused, it stays paused as it is.
	/// </summary>
	public virtual void OnApplicationPause (bool _pauseStatus)
	{
		if (_pauseStatus && currentPage != Page.PAUSE)
		{
			print ("paused");
			switch (currentPage)
			{
			case Page.PLAY:
				PauseGame ();
				break;
				
			case Page.PAUSE:
				UnPauseGame ();
				break;
			default:
				currentPage = Page.PLAY;
				break;
			}
			
			// Setting the flag and then clearing it when menuStopFlag shows the sidebar is out
			// makes this a toggle: a hidden sidebar slides in and a shown one slides back.
			shouldDisplaySidebar = true;
			if (shouldDisplaySidebar && menuStopFlag)
				shouldDisplaySidebar = false;
		}
	}
	
	
	/// <summary>
	/// Reacts only to the first frame of the first touch or of a left click, so one tap triggers
	/// one raycast. The hit object's name picks the action.
	/// </summary>
	public virtual void touchManager ()
	{
		//fixing the editor input recognition by adding Screen Touches and Mouse Clicks
		if (Input.touches.Length > 0 && Input.touches[0].phase == TouchPhase.Began)
			ray = Camera.main.ScreenPointToRay (Input.touches[0].position);
		else if(Input.GetMouseButtonDown(0))
			ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		else
			return;
		
		
		if (Physics.Raycast (ray, out hitInfo))
		{
			GameObject objectHit = hitInfo.transform.gameObject;
			
			switch (objectHit.name)
			{
			case "_pauseHUD":
				
				switch (currentPage)
				{
				case Page.PLAY:
					PauseGame ();
					break;
					
				case Page.PAUSE:
					UnPauseGame ();
					break;
				default:
					currentPage = Page.PLAY;
					break;
				}
				
				shouldDisplaySidebar = true;
				if (shouldDisplaySidebar && menuStopFlag)
					shouldDisplaySidebar = false;
				break;
				
			case "_replay":
				// Grows the button just before the scene reload so the tap shows feedback.
				makeButtonBigger (hitInfo.transform.gameObject);
				SceneManager.LoadScene (SceneManager.GetActiveScene().name);
				break;
				
			case "_sound":
				// Toggles the shared flag, stores it for gameManager.Awake to read in later
				// scenes, and mutes or restores all audio through the global listener volume.
				if (gameManager.soundEnable)
				{
					gameManager.soundEnable = false;
					PlayerPrefs.SetInt ("soundEnabled", 0);
					AudioListener.volume = 0;
				}
				else
				{
					gameManager.soundEnable = true;
					PlayerPrefs.SetInt ("soundEnabled", 1);
					AudioListener.volume = 1;
				}
				break;
				
			case "_menu":
				makeButtonBigger (hitInfo.transform.gameObject);//increase button size on touch
				SceneManager.LoadScene ("WorldSelection");
				break;
				
			default:
				break;
			}
		}
	}
	
	/// <summary>
	/// Adds 0.25 to the x and z scale and leaves y alone. Each component is changed on a copy and
	/// written back because localScale returns a struct.
	/// </summary>
	public virtual void makeButtonBigger (GameObject _objectHit)
	{
		var _tempScale = _objectHit.transform.localScale;
		_tempScale.x = _objectHit.transform.localScale.x + 0.25f;
		_objectHit.transform.localScale = _tempScale;
		_tempScale = _objectHit.transform.localScale;
		_tempScale.z = _objectHit.transform.localScale.z + 0.25f;
		_objectHit.transform.localScale = _tempScale;
	}
	
	public virtual void PauseGame ()
	{
		// Saved before zeroing so UnPauseGame can restore whatever scale was running.
		savedTimeScale = Time.timeScale;
		Time.timeScale = 0;
		pausePlane.SetActive (true);
		currentPage = Page.PAUSE;
	}
	
	public virtual void UnPauseGame ()
	{
		Time.timeScale = savedTimeScale;
		// Matches the fixed step set in Awake.
		Time.fixedDeltaTime = 0.02f;
		pausePlane.SetActive (false);
		currentPage = Page.PLAY;
		
	}
	
	public virtual bool IsGamePaused ()
	{
		// Any code that sets timeScale to 0 also counts as paused here, not only PauseGame.
		return (Time.timeScale == 0);
	}
	
	
	// Convert to int if text contains a number!
	public virtual int convertToInt(string stringContainingNumber)
	{
		string justNumbers = System.Text.RegularExpressions.Regex.Replace(stringContainingNumber, "[^0-9]", string.Empty);
		return System.Convert.ToInt32(justNumbers);
	}
	
	
	
	
	
	
	
	
	
}
