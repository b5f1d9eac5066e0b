using UnityEngine;

public class PlayerLife : MonoBehaviour {
	public float life ;
    public float maxLife = 10;
    bool topObject=false;
    /// <summary>
    /// topObject is never set true here, so destruction by itself raises no event.
    /// </summary>
    void OnDestroy()
    {
        if (topObject)
            GameEventManager.TriggerGameOverLose();
    }

    public int price = 1;
	void Start () {
		// Health bar scales are captured at start as the full-health reference; without both bars
		// the method returns before that.
		life = maxLife;
        if (!HealthBarRed) return;  // exit if no Progress bar.
        if (!HealthBarGreen) return;  // exit if no Progress bar.
        MaxHealthBarGreenSize = HealthBarGreen.transform.localScale;
        MaxHealthBarRedSize = HealthBarRed.transform.localScale;

        HealthBarRed.SetActive(false);
	}

    public GameObject HealthBarGreen;
    public GameObject HealthBarRed;
    public GameObject CrashFire;
    Vector3 MaxHealthBarGreenSize;
    Vector3 MaxHealthBarRedSize;
    public void addlife()
    {
        life = maxLife;

        float calc_life = life / maxLife;

        if (!HealthBarRed) return;  // exit if no Progress bar.
        if (!HealthBarGreen) return;  // exit if no Progress bar.
        if (maxLife == life )
            HealthBarRed.SetActive(false);
        else HealthBarRed.SetActive(true);
        HealthBarGreen.transform.localScale = new Vector3(calc_life * MaxHealthBarGreenSize.x, MaxHealthBarGreenSize.y, MaxHealthBarGreenSize.z);
        // Red width is the part of the full green width that green has lost. Example: green width 2,
        // life half gives red 1.
        HealthBarRed.transform.localScale = new Vector3(MaxHealthBarGreenSize.x - calc_life * MaxHealthBarGreenSize.x, MaxHealthBarRedSize.y, MaxHealthBarRedSize.z);
    
    }
	public void ShotEnemy( float shoot )
    {
        life -= shoot;

        float calc_life = life / maxLife;

        // Only the hit that takes life to zero or below kills; Destroy takes effect at frame end, so
        // further hits the same frame must not fire the events again.
        if (life <= 0 && life + shoot > 0)
        {
            Instantiate(CrashFire, transform.position, transform.rotation);

            // Only the tags Player and Scientist raise events; other units just die.
            if (this.transform.tag == "Player")
            {
                GameEventManager.TriggerGameOverLose();
                
            }
            if (this.transform.tag == "Scientist")
            {
                GameEventManager.TriggerGameLoseScientist();

            }
            Destroy(this.gameObject);
        }

        if (!HealthBarRed) return;  // exit if no Progress bar.
        if (!HealthBarGreen) return;  // exit if no Progress bar.
        if (maxLife == life )
            HealthBarRed.SetActive(false);
        else HealthBarRed.SetActive(true);
        HealthBarGreen.transform.localScale = new Vector3(calc_life * MaxHealthBarGreenSize.x, MaxHealthBarGreenSize.y, MaxHealthBarGreenSize.z);
        HealthBarRed.transform.localScale = new Vector3(MaxHealthBarGreenSize.x - calc_life * MaxHealthBarGreenSize.x, MaxHealthBarRedSize.y, MaxHealthBarRedSize.z);
    }
}
