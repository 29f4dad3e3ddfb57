/*
 * Runs the rules of one bomb level. Awake resets static counters that other scripts read and
 * write, because statics outlive scene reloads. Update watches for a destroyed good guy, dims the
 * bomb button, and handles taps. Tapping the bomb button places a bomb, and tapping the TNT arms
 * detonation through BombScript and starts checkEnemyLife. That coroutine decides win or loss
 * within a countdown, and a win records a medal in PlayerPrefs. Crows, flies and other NPCs spawn
 * on a random timer and explode when tapped.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.SceneManagement;

[System.Serializable]
public class gameManager : MonoBehaviour
{
	public GameObject 	bombObject;
	/// <summary>
	/// Bombs still in hand. thisLevelAvailableBombs keeps the starting value, so their difference
	/// is the number of bombs used.
	/// </summary>
	public int			bombCount				= 2;
	public int 			bombUseForMedal			= 1;
	/// <summary>
	/// Seconds checkEnemyLife allows after the TNT is pushed before the final judgement.
	/// </summary>
	public float		countdownAfterBoom		= 12f;
	GameObject[]		levelEnemies;
	GameObject[]		levelGoodGuys;
	GameObject[]		bombInScene;
	[System.NonSerialized]
	public static int 	bombInSceneCount;
	public float 		overrideBombPower		= 40f;
	public GameObject	checkerBoard;
	bool				levelCleared;
	bool				isDraggingBomb;
	bool				isPushingTnt;
	public GameObject	bombBtnObject;
	GameObject			bombCountTextObject;
	[System.NonSerialized]
	public static int 	destroyedEnemy;
	[System.NonSerialized]
	public static int 	destroyedGoodguy;
	[System.NonSerialized]
	public	static bool soundEnable;
	[System.NonSerialized]
	public static int	thisLevelAvailableBombs;
	[System.NonSerialized]
	public static int	thisLevelBombsForMedal;
	[System.NonSerialized]
	public static bool	isBombRepositioning;
	public bool			canCreateNPC			= true;
	public GameObject[]	npc;
	public GameObject[]	explosionFx;
	/// <summary>
	/// Gate that lets keepTimeTrack write to PlayerPrefs at most once per three seconds.
	/// </summary>
	bool				save					= true;
	bool				createNpcFlag;
	const int			startDelay				= 5;
	RaycastHit 			hitInfo;
	Ray 				ray;
	GameObject[]		tmpBadGuy;
	public GameObject	pauseManager;
	
	
	
	
	
	
	public virtual void Awake ()
	{
		destroyedEnemy = 0;
		destroyedGoodguy= 0;
		levelCleared = false;
		bombInSceneCount = 0;
		checkerBoard.SetActive(false);
		isDraggingBomb = false;
		isPushingTnt= false;
		thisLevelAvailableBombs = bombCount;
		thisLevelBombsForMedal = bombUseForMedal;
		isBombRepositioning = false;
		
		// GetInt returns 0 for a missing key, so sound starts off until the player turns it on.
		if (PlayerPrefs.GetInt ("soundEnabled") == 1)
		{
			soundEnable = true;
			AudioListener.volume = 1;
		}
		else
		{
			soundEnable = false;
			AudioListener.volume = 0;
		}
		
		//override the power with public var value
		BombScript._power = overrideBombPower;
		if (overrideBombPower != 40f)
			print ("!!! CAUTION !!! - BombPower Overrided!!");
		
		var _tempColor = bombBtnObject.GetComponent<Renderer>().material.color;
		_tempColor.a = 1f;
		bombBtnObject.GetComponent<Renderer>().material.color = _tempColor;
		
		bombCountTextObject = GameObject.FindGameObjectWithTag("bombCounterText");
		
		// Counted once here, so destroyedEnemy must reach this fixed total for a win.
		levelEnemies = GameObject.FindGameObjectsWithTag("monster");
		levelGoodGuys = GameObject.FindGameObjectsWithTag("goodguy");
		print("total number of enemies in this level: "+levelEnemies.Length);
		print("total number of goodguys in this level: "+levelGoodGuys.Length);
	}
	
	
	
	public virtual void Update ()
	{
		// levelCleared makes the loss fire once, and it also blocks later bomb, TNT and win
		// handling.
		if (destroyedGoodguy > 0 && !levelCleared)
		{
			levelCleared = true;
			Debug.Log ("You killed a goodguy. GAME OVER...");
			checkerBoard.SetActive(false);
			gameOver();
		}
		
		
		// Started every frame, but each coroutine returns at once while save is false.
		StartCoroutine (keepTimeTrack());
		//stop bomb counting when board is active
		touchManager();
		// Half alpha marks the button as unusable while the result board is up or no bombs are
		// left.
		if (checkerBoard.activeSelf != false || bombCount < 1)
		{
			var _tempColor = bombBtnObject.GetComponent<Renderer>().material.color;
			_tempColor.a = 0.5f;
			bombBtnObject.GetComponent<Renderer>().material.color = _tempColor;
		}
		else
		{
			var _tempColor = bombBtnObject.GetComponent<Renderer>().material.color;
			_tempColor.a = 1f;
			bombBtnObject.GetComponent<Renderer>().material.color = _tempColor;
		}
		bombCountTextObject.GetComponent<TextMesh>().text = bombCount.ToString();
		
		if (canCreateNPC)
			createNPC ();
	}
	
	/// <summary>
	/// Adds the time since the last save to the stored total. Example: stored 100, lastSaveTime 10,
	/// Time.time 13 gives 103 and moves lastSaveTime to 13. WaitForSeconds uses scaled time, so a
	/// pause holds the gate closed.
	/// </summary>
	public virtual IEnumerator keepTimeTrack()
	{
		GlobalGameStateManager.totalGameTimePassed = Time.time;
		
		if (save == true)
		{
			save = false;
			PlayerPrefs.SetFloat ("totalGameTimePassed", (GlobalGameStateManager.totalGameTimePassed - GlobalGameStateManager.lastSaveTime) + PlayerPrefs.GetFloat ("totalGameTimePassed"));
			GlobalGameStateManager.lastSaveTime = Time.time;
			yield return new WaitForSeconds(3);
			save = true;
		}
	}
	

	
	
	/// <summary>
	/// Once startDelay seconds have passed, each open check rolls once: a 25% hit spawns the NPC
	/// for the level range and waits 20 s, and a miss waits 10 s. Levels outside 1 to 30 spawn
	/// nothing but still wait 20 s. The name given to each NPC selects its explosion in
	/// touchManager.
	/// </summary>
	public virtual void createNPC ()
	{
		if (createNpcFlag != true)
		{
			if (Time.timeSinceLevelLoad >= startDelay)
			{
				if (Random.value <= 0.25f)
				{
					GameObject _tempNpc = null;
					
					if (convertToInt (SceneManager.GetActiveScene().name) >=1 && convertToInt (SceneManager.GetActiveScene().name) <6)
					{
						_tempNpc = Instantiate (npc[0], transform.position, Quaternion.Euler (0, 180, 0));
						_tempNpc.name = "NPC-Crow";
					}
					if (convertToInt (SceneManager.GetActiveScene().name) >=6 && convertToInt (SceneManager.GetActiveScene().name) <11)
					{
						_tempNpc = Instantiate (npc[1], transform.position, Quaternion.Euler (0, 180, 0));
						_tempNpc.name = "NPC-Fly";
					}
					if (convertToInt (SceneManager.GetActiveScene().name) >=11 && convertToInt (SceneManager.GetActiveScene().name) <16)
					{
						_tempNpc = Instantiate (npc[1], transform.position, Quaternion.Euler (0, 180, 0));
						_tempNpc.name = "NPC-Fly";
					}
					if (convertToInt (SceneManager.GetActiveScene().name) >=16 && convertToInt (SceneManager.GetActiveScene().name) <21)
					{
						_tempNpc = Instantiate (npc[0], transform.position, Quaternion.Euler (0, 180, 0));
						_tempNpc.name = "NPC-Crow";
					}
					if (convertToInt (SceneManager.GetActiveScene().name) >=21 && convertToInt (SceneManager.GetActiveScene().name) <26)
					{
						_tempNpc = Instantiate (npc[3], transform.position, Quaternion.Euler (0, 180, 0));
						_tempNpc.name = "NPC-Candy";
					}
					if (convertToInt (SceneManager.GetActiveScene().name) >=26 && convertToInt (SceneManager.GetActiveScene().name) <31)
					{
						_tempNpc = Instantiate (npc[2], transform.position, Quaternion.Euler (0, 180, 0));
						_tempNpc.name = "NPC-Alien";
					}
					
					
					StartCoroutine(cycle(20f));
				}
				else
					StartCoroutine(cycle(10f));
			}
		}
	}
	
	/// <summary>
	/// Holds createNpcFlag true for _delay scaled seconds, which stops createNPC from rolling
	/// again.
	/// </summary>
	public virtual IEnumerator cycle (float _delay)
	{
		createNpcFlag = true;
		yield return new WaitForSeconds(_delay);
		createNpcFlag = false;
	}
	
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
			if (Physics.Raycast (ray, out hitInfo))
			{
				switch (objectHit.name)
				{
				case "_bomb":
					// isDraggingBomb stops a second bomb from being created until LateUpdate
					// clears the flag.
					if (bombCount > 0 && !isDraggingBomb && checkerBoard.activeSelf != true && !levelCleared)
					{
						isBombRepositioning = true;
						isDraggingBomb = true;
						bombInSceneCount ++;
						bombCount --;
						var tempBomb = Instantiate (bombObject, new Vector3(5.75f, 1.2f, -3.8f), Quaternion.Euler (0, 180, 0));
						tempBomb.name = "sceneBomb";
					}
					break;
					
				case "sceneBomb":
					// Unlocks an already placed bomb so BombScript lets it be moved again.
					if (!isBombRepositioning && !levelCleared)
					{
						isBombRepositioning = true;
						hitInfo.transform.gameObject.GetComponent<BombScript>().canBombMove = true;
						hitInfo.transform.gameObject.GetComponent<BombScript>().finalPlacement =false;
					}
					break;
					
				case "_tnt":
					// Zeroing bombInSceneCount together with the static canExploade arms all
					// placed bombs at once. checkEnemyLife then judges the outcome.
					if (!isPushingTnt && bombInSceneCount > 0 && Input.GetMouseButtonDown(0) && !levelCleared)
					{
						isPushingTnt = true;
						bombInSceneCount = 0;
						BombScript.canExploade = true;
						StartCoroutine(checkEnemyLife());
					}
						break;
					
					case "NPC-Crow":
						// Crow, Fly, Candy and Alien use effects 0, 1, 2 and 3.
						Instantiate (explosionFx[0], hitInfo.transform.position, Quaternion.Euler (0, 180, 0));
						Destroy (hitInfo.transform.gameObject);
						break;
					
					case "NPC-Fly":
						Instantiate (explosionFx[1], hitInfo.transform.position, Quaternion.Euler (0, 180, 0));
						Destroy (hitInfo.transform.gameObject);
						break;
					
					case "NPC-Alien":
						Instantiate (explosionFx[3], hitInfo.transform.position, Quaternion.Euler (0, 180, 0));
						Destroy (hitInfo.transform.gameObject);
						break;
					
					case "NPC-Candy":
						Instantiate (explosionFx[2], hitInfo.transform.position, Quaternion.Euler (0, 180, 0));
						Destroy (hitInfo.transform.gameObject);
						break;
					
					default:
						break;
				}
			}
		}
	}
	
	public virtual void LateUpdate ()
	{
		// With a mouse, touchCount stays 0, so these flags clear every frame. On touch devices
		// they clear once all fingers lift.
		if (Input.touchCount < 1)
		{
			isDraggingBomb = false;
			isPushingTnt = false;
			isBombRepositioning = false;
		}
	}
	
	
	
	
	
	/// <summary>
	/// Counts countdownAfterBoom down one frame at a time. The 3 s waits inside do not reduce
	/// _tempTime. Once no bombs remain in hand or in the scene, the board appears, and the level is
	/// lost at once if BombScript.noHitCounter equals the starting bomb count. Killing every enemy
	/// wins, after a 3 s check that no good guy died when good guys exist.
	/// </summary>
	public virtual IEnumerator checkEnemyLife ()
	{
		float _tempTime = countdownAfterBoom;
		while (_tempTime > 0 && !levelCleared)
		{
			_tempTime-=Time.deltaTime;
			if (bombCount < 1 && bombInSceneCount < 1)
			{
				checkerBoard.SetActive(true);
				if (BombScript.noHitCounter == thisLevelAvailableBombs)
				{
					levelCleared = true;
					Debug.Log (BombScript.noHitCounter + " - " + thisLevelAvailableBombs + " - " + "(fast lose) You ran out of bomb. GAME OVER...");
					checkerBoard.SetActive(false);
					gameOver();
				}
			}
			if (levelEnemies.Length == destroyedEnemy)
			{
				if (levelGoodGuys.Length > 0)
				{
					checkerBoard.SetActive(true);
					
					yield return new WaitForSeconds(3f);
					if (destroyedGoodguy == 0)
					{
						Debug.Log ("FastWin with one or more Goodguy is scene... Well done!");
						checkerBoard.SetActive(false);
						levelCleared = true;
						levelFinishAct();
					}
				}
				else
				{
					Debug.Log ("FastWin withno Goodguy in level. Congrats!");
					checkerBoard.SetActive(false);
					levelCleared = true;
					levelFinishAct();
				}
			}
			yield return null;
		}
		
		
		// After the countdown, with no bombs in hand, any monster still moving faster than 0.25
		// earns a 3 s grace before the win test. The level is then lost if no bombs remain
		// anywhere; otherwise the board hides so the player can try again.
		if (_tempTime <= 0 && !levelCleared)
		{
			if (bombCount < 1)
			{
				tmpBadGuy = GameObject.FindGameObjectsWithTag ("monster");
				for (int i= 0, len = tmpBadGuy.Length; i < len; i ++)
				{
					if (tmpBadGuy[i])
					{
						if (tmpBadGuy[i].GetComponent<Rigidbody>().velocity.magnitude > 0.25f)
						{
							print ("advance check.......");
							checkerBoard.SetActive(true);
							yield return new WaitForSeconds(3f);
							if (levelEnemies.Length == destroyedEnemy && !levelCleared)
							{
								Debug.Log ("Win!");
								checkerBoard.SetActive(false);
								levelCleared = true;
								levelFinishAct();
							}
						}
					}
				}
			}
			if (bombCount < 1 && bombInSceneCount < 1 && !levelCleared)
			{
				Debug.Log ("You ran out of bomb. GAME OVER...");
				levelCleared = true;
				checkerBoard.SetActive(false);
				gameOver();
			}
			else
			{
				print (bombCount +" bomb left. Try AGAIN...");
				checkerBoard.SetActive(false);
			}
		}
	}
	
	
	
	
	
	public virtual void levelFinishAct ()
	{
		// Disables the pause HUD so the win screen cannot be paused.
		pauseManager.SetActive(false);
		checkMedalAndUnlockNextLevel ();
		
		// SendMessage reaches only components on this same GameObject, and Unity logs an error if
		// none has ShowAd.
		SendMessage ("ShowAd"); // invoke AD
		
		WinLevelPlane.canAnimateWinScreen = true;
	}
	
	
	
	
	public virtual void gameOver ()
	{
		GameOverText.canAnimateLoseScreen= true;
	}
	
	public virtual void checkMedalAndUnlockNextLevel ()
	{
		// Example: 2 bombs available, 1 left, limit 1: 2 - 1 = 1 ≤ 1, so the medal is won.
		if (thisLevelAvailableBombs - bombCount <= bombUseForMedal)
		{
			print("medal Achieved!! ;)");
			WinLevelPlane.wonMedal = true;
			setMedal (SceneManager.GetActiveScene().name, 1);
		}
		else
		{
			print ("Sorry, no medal :(");
			WinLevelPlane.wonMedal = false;
			setMedal (SceneManager.GetActiveScene().name, 0);
		}
	}
	
	
	public virtual void setMedal (string _levelName, int _value)
	{
		// The key uses the scene name's digits, so a name whose digits are 12 saves under
		// "MedalForLevel_12".
		PlayerPrefs.SetInt ("MedalForLevel_" + convertToInt (_levelName), _value);
	}
	
	
	// Convert to int if text contains a number!
	public virtual int convertToInt(string stringContainingNumber)
	{
		// All digits in the name are joined. A name with none makes Convert.ToInt32 throw
		// FormatException, and more than ten digits can overflow.
		string justNumbers = Regex.Replace(stringContainingNumber, "[^0-9]", string.Empty);
		return System.Convert.ToInt32(justNumbers);
	}
	
	
	
	
}
