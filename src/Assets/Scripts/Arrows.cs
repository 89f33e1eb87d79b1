using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Runs one round: shows one of four arrows, scores arrow-key presses into SpO2, and decides win or
/// loss. Arrow must hold at least four objects in the order up, down, left, right.
/// </summary>
public class Arrows : MonoBehaviour
{
    [SerializeField] public GameObject[] Arrow; //inputs
    [SerializeField] public GameObject[] Bg; //backgrounds
    [SerializeField] public float Spawn_Time; // time to spawn
    [SerializeField] public float MinSpawnTime; //minimal time to spawn
    [SerializeField] public float TTITSOAD; //time to increase time if one arrow defeated
    private float Left_Time; //left time
    [SerializeField] public float TimeToDestroy; //time to destroy arrow
    private float TimeToDestroyLeft; //left time to destroy
    [SerializeField] public float SpeedUp; //speed up once time
    [SerializeField] public float TimeToSpeedUp; //time to speed up
    [SerializeField] public float CurrSpeedUp; //current speed up
    private float TimeToSpeedUpLeft; //left time to speed up
    [SerializeField] public Slider SpO2_Level; //level of bar
    [SerializeField] public int SpO2; //quality of oxygen
    [SerializeField] public int MaxSpO2; //max quality of oxigen
    [SerializeField] public int damage; //damage from mistakes
    [SerializeField] public int threatment; //additional treatment at correct press
    [SerializeField] public Animator anim; //animator
    [SerializeField] public BotController cs; //reference to Bot Controller for bot
    [SerializeField] public GameObject LoosePanel;
    [SerializeField] public GameObject WinPanel;
    private int IsDestroyed; //1-destroyed or 0-not destroyed
    [SerializeField] public int YouWin; //for using another script
    [SerializeField] public int YouLoose; //for using another script

    public void Start()
    {
        TimeToSpeedUpLeft = TimeToSpeedUp;
        TimeToDestroyLeft = TimeToDestroy;
        Left_Time = Spawn_Time;
        anim.SetTrigger("BreathTaking");
        YouWin = 0;
        YouLoose = 0;

        // The int overload of Random.Range excludes the upper bound, so every background can be
        // picked; Bg must not be empty.
        Bg[Random.Range(0, Bg.Length)].SetActive(true);
    }
    public void Update()
    {
        if(Time.timeScale > 0) PressingArrows(); //key presses last a frame: read them each frame, not while paused
        Debug.Log(Spawn_Time);
        // The press window follows the spawn interval, so speed-ups shorten it too. It is copied
        // before the clamp below, so it can take last frame's value.
        TimeToDestroy = Spawn_Time;
        if(Spawn_Time <= MinSpawnTime){ 
            Spawn_Time = MinSpawnTime; 
        }
        // Only capped from above; misses can drive SpO2 below zero.
        if(SpO2 > MaxSpO2){ 
            SpO2 = MaxSpO2;
        }

        //speed up
        TimeToSpeedUpLeft -= Time.deltaTime; 
        
        //destroyng
        if (Arrow[0].activeSelf == true || Arrow[1].activeSelf == true || Arrow[2].activeSelf == true || Arrow[3].activeSelf == true)
        {
            // Counts down only while some arrow is shown, and the else branch refills it, so each
            // new arrow gets a full window. Arrows shown together share this one timer.
            TimeToDestroyLeft -= Time.deltaTime;
            if (TimeToDestroyLeft <= 0)
            {
                TimeToDestroyLeft = TimeToDestroy;
                DestroyingArrows();
                anim.SetTrigger("Damage"); //change animation
                SpO2 -= damage; //damage by missing
                // Tells the spawn step to add the TTITSOAD delay.
                IsDestroyed = 1;
            }
        }
        else
        {
            TimeToDestroyLeft = TimeToDestroy;
            IsDestroyed = 0;
        }
        
        SpO2_Level.value = SpO2;
        
        //looseevent
        if(SpO2 <= 0)
        { 
            // Runs again every frame while SpO2 stays at or below zero, so the panel and triggers
            // are set each frame.
            LoosePanel.SetActive(true);
            // Pushes the next spawn out of reach. Near 1e13 a float steps by about 1,048,576, so
            // later speed-ups leave it unchanged.
            Spawn_Time = 1e13f;
            Left_Time = Spawn_Time; //no arrow still to come
            anim.SetTrigger("Exhalation");
            anim.SetTrigger("PlayerLoose");
            DestroyingArrows();
            YouLoose = 1;
        }
        else
        {
            LoosePanel.SetActive(false);
            YouLoose = 0;
        }
        
        //winevent
        if(cs.WinTime == true && YouLoose == 0)
        {
            // A loss in this frame blocks the win, so a round meeting both conditions counts as
            // lost.
            WinPanel.SetActive(true);
            Spawn_Time = 1e13f;
            Left_Time = Spawn_Time; //no arrow still to come
            anim.SetTrigger("Exhalation");
            anim.SetTrigger("PlayerWin");
            DestroyingArrows();
            YouWin = 1;
        }
        else
        {
            WinPanel.SetActive(false);
            YouWin = 0;
        }

        //time to next spawn
        Left_Time -= Time.deltaTime; //left time to spawn

        //spawn
        if(IsDestroyed == 0) //basic spawn
        { 
            if(Left_Time <= 0)
            {
                Left_Time = Spawn_Time;
                // Spawns even while another arrow is still shown; picking one that is already
                // active changes nothing.
                Arrow[Random.Range(0, Arrow.Length)].SetActive(true);
            }
        }
        else if(IsDestroyed == 1) //after destroing spawn with TTITSOAD time
        {
            if(Left_Time <= 0)
            {
                // Keeps the overshoot: Left_Time of -0.1 with TTITSOAD 0.5 gives 0.4. No arrow
                // spawns in this frame. This happens only in the timeout frame itself, because the
                // next frame finds no arrow shown and clears the flag.
                Left_Time += TTITSOAD;
                IsDestroyed = 0;
            }
        }

        //speed up levels
        if(TimeToSpeedUpLeft <= 0)
        {
            TimeToSpeedUpLeft = TimeToSpeedUp;
            // SpeedUp is overwritten with CurrSpeedUp each time, so CurrSpeedUp sets the step.
            // Spawn_Time 2 with CurrSpeedUp 0.1 gives 1.9; the clamp applies next frame.
            SpeedUp = CurrSpeedUp;
            Spawn_Time -= SpeedUp;
        }
    }
    /// <summary>
    /// Fixed order up, down, left, right. One key press can clear several shown arrows in a frame,
    /// counting as correct for one and wrong for the rest.
    /// </summary>
    public void PressingArrows()
    {
        UpArrow();
        DownArrow();
        LeftArrow();
        RightArrow();
    }
    
    /// <summary>
    /// Only this handler returns after its first match. In the others, two keys pressed in the same
    /// frame both count.
    /// </summary>
    public void UpArrow()
    {
        if (Arrow[0].activeSelf == true)
        {
            if(Input.GetKeyDown(KeyCode.UpArrow)) //when pressed correct key
            {
                Arrow[0].SetActive(false);
                SpO2 += threatment;
                return;
            }
            if(Input.GetKeyDown(KeyCode.DownArrow)) //when pressed wrong key
            {
                Arrow[0].SetActive(false);
                // Wrong keys cost damage but don't set IsDestroyed, so they add no spawn delay.
                SpO2 -= damage;
                anim.SetTrigger("Damage");
                return;
            }
            if(Input.GetKeyDown(KeyCode.LeftArrow)) //when pressed wrong key
            {
                Arrow[0].SetActive(false);
                SpO2 -= damage;
                anim.SetTrigger("Damage");
                return;
            }
            if(Input.GetKeyDown(KeyCode.RightArrow)) //when pressed wrong key
            {
                Arrow[0].SetActive(false);
                SpO2 -= damage;
                anim.SetTrigger("Damage");
            }
        }
    }
    public void DownArrow()
    {
        if (Arrow[1].activeSelf == true)
        {
            if(Input.GetKeyDown(KeyCode.UpArrow)) //when pressed wrong key
            {
                Arrow[1].SetActive(false);
                SpO2 -= damage;
                anim.SetTrigger("Damage");
            }
            if(Input.GetKeyDown(KeyCode.DownArrow)) //when pressed correct key
            {
                Arrow[1].SetActive(false);
                SpO2 += threatment;
            }
            if(Input.GetKeyDown(KeyCode.LeftArrow)) //when pressed wrong key
            {
                Arrow[1].SetActive(false);
                SpO2 -= damage;
                anim.SetTrigger("Damage");
            }
            if(Input.GetKeyDown(KeyCode.RightArrow)) //when pressed wrong key
            {
                Arrow[1].SetActive(false);
                SpO2 -= damage;
                anim.SetTrigger("Damage");
            }
        }
    }
    public void LeftArrow()
    {
        if (Arrow[2].activeSelf == true)
        {
            if(Input.GetKeyDown(KeyCode.UpArrow)) //when pressed wrong key
            {
                Arrow[2].SetActive(false);
                SpO2 -= damage;
                anim.SetTrigger("Damage");
            }
            if(Input.GetKeyDown(KeyCode.DownArrow)) //when pressed wrong key
            {
                Arrow[2].SetActive(false);
                SpO2 -= damage;
                anim.SetTrigger("Damage");
            }
            if(Input.GetKeyDown(KeyCode.LeftArrow)) //when pressed correct key
            {
                Arrow[2].SetActive(false);
                SpO2 += threatment;    
            }
            if(Input.GetKeyDown(KeyCode.RightArrow)) //when pressed wrong key
            {
                Arrow[2].SetActive(false);
                SpO2 -= damage;
                anim.SetTrigger("Damage");
            }
           
        }
    }
    public void RightArrow()
    {
        if (Arrow[3].activeSelf == true)
        {
            if(Input.GetKeyDown(KeyCode.UpArrow)) //when pressed wrong key
            {
                Arrow[3].SetActive(false);
                SpO2 -= damage;
                anim.SetTrigger("Damage");
            }
            if(Input.GetKeyDown(KeyCode.DownArrow)) //when pressed wrong key
            {
                Arrow[3].SetActive(false);
                SpO2 -= damage;
                anim.SetTrigger("Damage");
            }
            if(Input.GetKeyDown(KeyCode.LeftArrow)) //when pressed wrong key
            {
                Arrow[3].SetActive(false);
                SpO2 -= damage;
                anim.SetTrigger("Damage");
            }
            if(Input.GetKeyDown(KeyCode.RightArrow)) //when pressed correct key
            {
                Arrow[3].SetActive(false);
                SpO2 += threatment;
            }
        }
    }
    /// <summary>
    /// Hides only the first four arrows.
    /// </summary>
    public void DestroyingArrows()
    {
        Arrow[0].SetActive(false);
        Arrow[1].SetActive(false);
        Arrow[2].SetActive(false);
        Arrow[3].SetActive(false);
    }
}
