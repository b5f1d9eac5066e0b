/*
 * Runs the battle screen. It moves an aim target on the ground from mouse or touch input, keeps it
 * within a radius of the object tagged Player, and eases the camera after it. It answers the
 * shared game events: on start it resets score, scientist count and turrets, and at the end it
 * shows the win or loss button. While a battle runs, two coroutines take turns to place and remove
 * an artefact marker and to unlock the button that sends a scientist out. The static coins
 * property reads and writes through the last started instance.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(AudioSource))]
public class MainController : MonoBehaviour {
    /// <summary>
    /// Set in Start. The static coins property goes through it, so using coins before any instance
    /// has started throws a NullReferenceException.
    /// </summary>
    private static MainController instance;
    public GameObject buttonWin;
	public GameObject guiArtController;
	public GameObject panelBattle;
	public GameObject preftarget;
	public GameObject zeroPlace;
	private GameObject Target;

	public bool letsFire ;
    public GameObject[] followers;
    /// <summary>
    /// Which tower tapbutton has switched to manual control, counting from one; zero means none.
    /// </summary>
    private int countGetFollowers=0;
	public float offsetCamera = 5f;

	public Text TextCredits;
	public int coinsTotal;

	public GameObject CameraController;

    //block for scientist
	private Vector3 lastmousepos;
	private GameObject oldtarger;

	public GameObject OutScientist;
    public GameObject pointOutScientist;


    public GameObject artpositionPrefab;
    private GameObject artpoint;
    public GameObject pointturret;
    public GameObject prefturret;
    public GameObject ButtonAddWatchtower;

    public GameObject button_outScientist;
    public GameObject ButtonFollower;

	private AudioSource myaudio;
	public AudioClip chtotutunas;
    public static int coins 
    { 
        get
        {
            return instance.coinsTotal;
        }

        set
        {
            instance.coinsTotal = value;
            instance.TextCredits.text = "ДЕНЬГИ: " + instance.coinsTotal.ToString();
        }
    }

    public float radius = 3f;
    void Start() {
        buttonWin.SetActive(false);
        instance = this;
		// The target is spawned at the origin and pushed 2 units along z before any input moves
		// it.
		Target = Instantiate( preftarget, Vector3.zero, Quaternion.identity );
		Target.transform.position = new Vector3(Target.transform.position.x ,Target.transform.position.y , Target.transform.position.z+2  );

        //subcribe events
		GameEventManager.CoinsSend += GameEventManager_CoinsSend;
		GameEventManager.GameOverLose += GameEventManager_GameOverLose;
        GameEventManager.GameTakeArt += GameEventManager_GameTakeArt;
        GameEventManager.GameStart += GameEventManager_GameStart;
		GameEventManager.GameOverWin += GameEventManager_GameOverWin;
        GameEventManager.GameLoseScientist += GameEventManager_GameLoseScientist;
        //end subscribe events
		myaudio = GetComponent<AudioSource>();

        foreach(Transform tt in pointturret.transform)
        {
            // Only empty slots get a turret, so a slot that already holds a child keeps it.
            if(tt.childCount<1)
            {
                
                GameObject turret = Instantiate(prefturret, tt.position, Quaternion.identity);
                turret.transform.SetParent(tt);
            }
        }
        panelBattle.SetActive(false);

        // Update stays off until GameStart enables it, so aiming and camera movement wait for a
        // battle to begin.
        this.enabled = false; 
	}

    // The static events outlive this object, so its handlers leave with it.
    void OnDestroy()
    {
		GameEventManager.CoinsSend -= GameEventManager_CoinsSend;
		GameEventManager.GameOverLose -= GameEventManager_GameOverLose;
        GameEventManager.GameTakeArt -= GameEventManager_GameTakeArt;
        GameEventManager.GameStart -= GameEventManager_GameStart;
		GameEventManager.GameOverWin -= GameEventManager_GameOverWin;
        GameEventManager.GameLoseScientist -= GameEventManager_GameLoseScientist;
    }

   
    private int ScienticsCount;
    public Text ScienticsCountText;
    private void GameEventManager_GameLoseScientist()
    {
        // GameStart sets the count to 3, so the third lost scientist brings it to 0 and ends the
        // game as a loss.
        ScienticsCount--;
        ScienticsCountText.text = "ученые: " + ScienticsCount.ToString();
        if (ScienticsCount <= 0)
        {
            GameEventManager.TriggerGameOverLose();
        }
    }
    
    //- block for battles
    public void ButtonRestart()
    {
        GameEventManager.TriggerGameStart();
    }

	private void GameEventManager_GameOverWin () {
		// Stops the artefact wait and lose loop so no marker appears after the win.
		StopAllCoroutines ();
		panelBattle.SetActive (false);
        buttonWin.SetActive(true);
        buttonWin.GetComponentInChildren<Text>().text = "ПОБЕДА";
		this.enabled = false;
	}

	private void GameEventManager_GameStart () {
        // Restores normal speed, undoing the freeze that slowmotiontimetostop leaves after a loss.
        Time.timeScale = 1f;
        buttonWin.SetActive(false);
        ScienticsCount = 3;
        ScienticsCountText.text = "ученые: " + ScienticsCount.ToString();
        this.enabled = true;
        button_outScientist.GetComponent<Button>().interactable = false;

		panelBattle.SetActive (true);
        Destroy(artpoint);
        coins = 0;
		// Old artefact coroutines are stopped before a new waitArtefact starts, so a restart never
		// runs two loops at once.
		StopAllCoroutines ();
        StartCoroutine("waitArtefact");
        // Each turret slot is expected to hold a CannonController, as Start places them.
        foreach(Transform tt in pointturret.transform)
            tt.GetComponentInChildren<CannonController>().resetCannon();
    }

    private void GameEventManager_GameTakeArt()
    {
        myaudio.PlayOneShot(chtotutunas);
        guiArtController.GetComponent<randartefact>().viewArtifact();
        GameEventManager.TriggerCoinsSend( guiArtController.GetComponent< randartefact >().viewArtifact() );
    }

    private void GameEventManager_GameOverLose () {
		this.enabled = false;
        // StopAllCoroutines runs before the slow-motion coroutine starts, so the fade itself
        // survives. Disabling the component only stops Update, not coroutines.
        StopAllCoroutines ();
		panelBattle.SetActive (false);
        buttonWin.SetActive(true);
        buttonWin.GetComponentInChildren<Text>().text = "ПОРАЖЕНИЕ";
        StartCoroutine("slowmotiontimetostop");
    }

    IEnumerator slowmotiontimetostop()
    {
        // Time.deltaTime is scaled by timeScale, so each step shrinks as t falls and the fade
        // slows before the hard stop at 0.
        for(float t=1.0f;t>0;t-=Time.deltaTime)
        {
            Time.timeScale = t;
            yield return null;
        }
        Time.timeScale = 0f;
    }
    
    private void GameEventManager_CoinsSend( int argument ){
        // Adds straight to the field and refreshes the same label that the coins setter writes.
        coinsTotal+=argument;
        TextCredits.text = "ДЕНЬГИ: " + coinsTotal.ToString();
    }
	// - block for battles

    IEnumerator waitArtefact()
    {
        // Integer Random.Range excludes its upper bound, so the wait is 5 to 19 seconds and the
        // marker lands at x from -5 to 4 and z from 2 to 4.
        yield return new WaitForSeconds(Random.Range(5,20));
        // A marker that still exists is kept rather than duplicated.
        if(!artpoint)
        {
            artpoint = Instantiate(artpositionPrefab, Vector3.zero, Quaternion.identity);
            artpoint.transform.position = new Vector3(Random.Range(-5,5), 0, Random.Range(2,5));
        }
        button_outScientist.GetComponent<Button>().interactable = true;
        // The two coroutines start each other by name, forming a loop that only StopAllCoroutines
        // ends. Each marker stays up for 10 to 29 seconds.
        StartCoroutine("loseArtefact");     
    }
    IEnumerator loseArtefact()
    {
        yield return new WaitForSeconds(Random.Range(10, 30));
        button_outScientist.GetComponent<Button>().interactable = false;
        Destroy(artpoint);
        StartCoroutine("waitArtefact");
    }

    public void tap_button_exit()
    {
        Application.Quit();
    }

    public void tap_button_outScientist()
    {
        pointOutScientist = GameObject.FindGameObjectWithTag("BackPoint");
        // Disabling the button allows one scientist per artefact window, until waitArtefact
        // enables it again.
        button_outScientist.GetComponent<Button>().interactable = false;

        Instantiate(OutScientist, pointOutScientist.transform.position, Quaternion.identity);
    }   

    


    /// <summary>
    /// Clamps endPoint to at most maxDistance from midPoint along the same direction. Example:
    /// midPoint at the origin and endPoint (6,0,8) are 10 apart, so maxDistance 3 gives
    /// (1.8,0,2.4).
    /// </summary>
    Vector3 GetRadius(Vector3 midPoint, Vector3 endPoint,  float maxDistance ){
		Vector3 vectorWithRadius = endPoint;
		if ( Vector3.Distance(midPoint, endPoint) > maxDistance ) {
			vectorWithRadius = endPoint - midPoint;
			vectorWithRadius.Normalize ();
			return vectorWithRadius * maxDistance + midPoint;
		}
		return vectorWithRadius;
	}

	//block for automatic move 
    public void tapbutton()
    {        
        followers = GameObject.FindGameObjectsWithTag("FPlayer");
        countGetFollowers++;
        // Counts 1 to the number of towers, then wraps to 0. With two towers, taps give 1, 2, 0,
        // and 0 switches every tower back to automatic.
        if (countGetFollowers > followers.Length)
            countGetFollowers = 0;
        if (countGetFollowers > 0)
            followers[countGetFollowers - 1].GetComponentInChildren<CannonController>().manualControll = true;
        else
        {
            foreach (GameObject gg in followers)
                gg.GetComponentInChildren<CannonController>().manualControll = false;
        }
        ButtonFollower.GetComponentInChildren<Text>().text = "Помощь вышки " + countGetFollowers.ToString();
    }
	//end block for automatic move
  

	void Update () {
        // Without a Player-tagged object the frame ends here, so the target and camera stay put.
        zeroPlace = GameObject.FindGameObjectWithTag("Player");
        if ( zeroPlace == null ) return;
      
        if( Input.GetMouseButton(0) )
		{//если нажали левую кнопку мыши
            bool overUI = EventSystem.current.IsPointerOverGameObject();
            // The mouse and each touch are checked for UI, so a click on a button does not move the aim.
            foreach (Touch t in Input.touches)
            {
                if (EventSystem.current.IsPointerOverGameObject(t.fingerId))
                {
                    Debug.Log("left-click over a GUI element!");
                    overUI = true;
                }
            }
            if (overUI==false)
            {
               
                
                    // The aim ray is intersected with the ground plane at y = 0, and the hit point
                    // becomes the target position.
                    Plane plane = new Plane(Vector3.up, Vector3.zero);//создаем фейк плоскость направленная вверх и начало координат

                    Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);//трансформируем координаты экрана в пространство игры

                    float pointOnAim;//создаем переменную хранения результата сработал луч или нет

                    if (plane.Raycast(ray, out pointOnAim))//если наш луч под верхним углом пересекает плоскость уровня 0 то
                    {
                        //то заменяем положение нашего target на место где произошло пересечение
                        Target.transform.position = ray.GetPoint(pointOnAim);

                    }

                // letsFire is set while the button is held off the UI, even when the ray misses
                // the plane.
                letsFire = true;
            }
        }
		else{letsFire = false;}
        // The clamp runs every frame, so the target is pulled back within radius even while no
        // button is held.
        Target.transform.position = GetRadius( zeroPlace.transform.position, Target.transform.position ,radius );
        float raast = Vector3.Distance(Target.transform.position,zeroPlace.transform.position );
            // Camera x and z are the target's divided by offsetCamera, and its height is 7 plus
            // the target distance. Example: player at the origin, target at (3,0,0) and
            // offsetCamera 5 give (0.6,10,0). Lerp by deltaTime moves part of the way each frame.
            CameraController.transform.position = Vector3.Lerp(CameraController.transform.position, new Vector3(Target.transform.position.x / offsetCamera,  7 + raast,  Target.transform.position.z / offsetCamera), Time.deltaTime );

	}
}
