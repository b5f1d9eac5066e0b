/*
 * Spawns enemies in rising levels and reports a win once the last level is cleared. Spawned units
 * are parented to a container object whose child count is the live enemy count; each frame adds
 * one unit while that count is below the current cap. After TotalUnitsEnemys spawns in a level,
 * the level, the cap and the range of enemy types all rise. A zone label, a sound and a 5-second
 * camera noise effect then announce the new level. GameStart rebuilds the container and restores
 * the starting values, and GameOverLose only stops spawning.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;
using System;

[RequireComponent(typeof(AudioSource))]
public class SpawnEnemyController : MonoBehaviour {
    public GameObject[] enemys;
    public int TotalUnitsEnemys = 5;
   
	public int alreadyUnitsEnemys;
	public int maxleveloffield = 2;
	public int maxUnitsEnemys;
	public int levelOfField;
	public int DiametrPerimetr = 5;

    public GameObject listenerUnitsPlace;


    public int maxUpUnitsEnemys = 5;
    int tempmaxUnitsEnemys;
    
    public Text powerzonetext;
    string[] powerzonelist = { "беспокойство", "напоминание", "предупреждение", "запугивание", "агрессия", "уничтожение", "выброс" };

	AudioSource myaudio;
	public AudioClip zonestatesound;
    // Use this for initialization
    void Start()
    {
        myaudio = GetComponent<AudioSource>();

        // Keeps the inspector cap so GameStart can restore it after the per-level increases.
        tempmaxUnitsEnemys = maxUnitsEnemys;
        // One level per enemy type; the win check waits until levelOfField reaches this.
        maxleveloffield = enemys.Length;
        this.enabled = false;
        alreadyUnitsEnemys = 0;
        zonestate(levelOfField);
        listenerUnitsPlace = new GameObject();
        GameEventManager.GameStart += GameEventManager_GameStart;
        GameEventManager.GameOverLose += GameEventManager_GameOverLose;
    }

    // The static events outlive this object, so its handlers leave with it.
    void OnDestroy()
    {
        GameEventManager.GameStart -= GameEventManager_GameStart;
        GameEventManager.GameOverLose -= GameEventManager_GameOverLose;
    }

    private void GameEventManager_GameOverLose()
    {
        this.enabled = false;
    }

    private void GameEventManager_GameStart()
    {
        this.enabled = false;
        // Destroy is deferred, but the field already points to a new empty container before Update
        // runs again, so counting starts from zero. Old units go with their parent.
        Destroy( listenerUnitsPlace );
        alreadyUnitsEnemys = 0;
        levelOfField = 0;
        maxUnitsEnemys = tempmaxUnitsEnemys;
        maxleveloffield = enemys.Length;
        listenerUnitsPlace = new GameObject();
        zonestate(levelOfField);
        this.enabled = true;
    }

    
    // power zone state display
    void zonestate( int state )
    {
		powerzonetext.text = "состояние зоны: " + powerzonelist [state];
		// Example: four enemy types and state 2 give 2/4, a colour halfway between green and red.
		powerzonetext.color = Color.Lerp( Color.green, Color.red , (float)state / maxleveloffield );
		Camera.main.GetComponent< NoiseAndGrain > ().enabled = true;
		StartCoroutine( "statezonelooker" );
		myaudio.PlayOneShot (zonestatesound);
    }
    IEnumerator statezonelooker()
    {
        
            yield return new WaitForSeconds(5f);
		Camera.main.GetComponent< NoiseAndGrain > ().enabled = false;
        
    }
    // end of power zone state display
    // Update is called once per frame
    void Update() 
    {
        if (maxUnitsEnemys > listenerUnitsPlace.transform.childCount&&levelOfField<maxleveloffield)
		{
            
            // normalized puts each unit on the circle's edge, DiametrPerimetr from the origin, not
            // inside it.
            Vector2 randvectorCircle = UnityEngine.Random.insideUnitCircle.normalized * DiametrPerimetr;
            // The upper bound is exclusive, so level 0 spawns only type 0 and each later level
            // adds the next type.
            int randenemy = UnityEngine.Random.Range(0, levelOfField+1);
            GameObject unit = Instantiate( enemys[randenemy], new Vector3( randvectorCircle.x , enemys[ randenemy ].transform.position.y , randvectorCircle.y ), enemys[ randenemy ].transform.rotation ) ;
            unit.transform.SetParent( listenerUnitsPlace.transform );
            alreadyUnitsEnemys++;
            if (alreadyUnitsEnemys >= TotalUnitsEnemys)
            {
                GoogleMobileAdsDemoScript.Instanse.ShowInterstitial();
                alreadyUnitsEnemys = 0;
                levelOfField++;
                maxUnitsEnemys += maxUpUnitsEnemys;
                zonestate( levelOfField );
            }
        }
        else if (listenerUnitsPlace.transform.childCount == 0)
        {
            GameEventManager.TriggerGameOverWin();
            Debug.Log("win");
            this.enabled = false;
            return;
        }
    }
}
