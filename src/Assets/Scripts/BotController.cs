/*
 * Counts down from Level_Time and sets WinTime at zero, which Arrows reads to declare the player's
 * win; it also plays the bot's win or loss animation from Arrows' YouWin and SpO2.
 */
using UnityEngine;

public class BotController : MonoBehaviour
{
    public Animator anim;
	public float Left_Time; //left time
    public float Level_Time = 60; //default time
    public Arrows cs; //reference to Arrows for player state
    public bool WinTime;

    public void Start()
    {
        anim.SetTrigger("Breath");
        Left_Time = Level_Time;
    }
    public void Update()
    {
        Left_Time -= Time.deltaTime;
        if(Left_Time <= 0)
        {
            WinTime = true;
        }

        // These triggers are set again every frame while the condition holds.
        if(cs.YouWin == 1){
            anim.SetTrigger("Exhalation");
            anim.SetTrigger("BotLoose");
        }
        if(cs.SpO2 <= 0){
            anim.SetTrigger("Exhalation");
            anim.SetTrigger("BotWin");
        }
    }
}
