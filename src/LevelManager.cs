/*
 * Runs wave progression. Level 0 is an opening countdown, and each later call to Progress advances
 * the stage and spawns that stage's prefabs for the current level. Progress is called here once
 * when the countdown ends, and otherwise by Enemy when a shielded enemy's hp runs out, so the next
 * wave waits for that event. Update also rewrites the level and stage labels every frame.
 */
using TMPro;
using UnityEngine;

public class LevelManager : MonoBehaviour
{
    private int stage;
    public int level;
    private float timer;

    [SerializeField]
    private TextMeshProUGUI levelText;
    [SerializeField]
    private TextMeshProUGUI stageText;

    [SerializeField]
    private GameObject defaultmini1, defaultminiL1, defaultminiR1, defaultBoss;
    [SerializeField]
    private GameObject radMini, radMiniL1, radMiniR1, radBoss;
    [SerializeField]
    private GameObject spiMini, spiMiniL1, spiMiniR1, spiBoss;

    void Start()
    {
        stage = 1;
        level = 0;
        timer = 0;
    }

    // Update is called once per frame
    void Update()
    {
        UIText();
        //Start Countdown of 8-5
        if(level == 0)
        {
            timer += Time.deltaTime;
            // After 6.7 seconds, stage is set to 0 so that Progress raises it to 1 and spawns
            // level 1 stage 1. Level is no longer 0 afterwards, so this branch runs only once.
            if(timer > 6.7f)
            {
                level = 1;
                stage = 0;
                Progress();
            }
        }
    }
    public void Progress()
    {
        stage++;
        // Going past stage 4 rolls over to stage 1 of the next level and refills both hp counters
        // to 3. For example, level 1 stage 4 becomes level 2 stage 1, which spawns radMini and
        // defaultmini1.
        if(stage>= 5) 
        {
            FindObjectOfType<SUPERPlayerController>().hp = 3;
            FindObjectOfType<PlayerHp>().hp = 3;
            level++;
            stage = 1;
        }
        // Only levels 1 to 3 have waves; for level 4 or higher no branch matches and nothing
        // spawns.
        if (level == 1)
        {
            if (stage == 1)
            {
                Instantiate(defaultmini1);
            }
            else if (stage == 2)
            {
                Instantiate(defaultminiL1);
                Instantiate(defaultminiR1);
            }
            else if (stage == 3)
            {
                Instantiate(defaultBoss);
            }
            else if (stage == 4)
            {
                Instantiate(defaultminiL1);
                Instantiate(defaultminiR1);
            }
        }
        else if (level == 2)
        {
            if (stage == 1)
            {
                Instantiate(radMini);
                Instantiate(defaultmini1);
            }
            else if (stage == 2)
            {
                Instantiate(radMiniL1);
                Instantiate(radMiniR1);
                Instantiate(defaultmini1);
            }
            else if (stage == 3)
            {
                Instantiate(radBoss);
            }
            else if (stage == 4)
            {
                Instantiate(radMiniL1);
                Instantiate(radMiniR1);
            }
        }
        else if (level == 3)
        {
            if (stage == 1)
            {
                Instantiate(radMini);
                Instantiate(spiMini);
            }
            else if (stage == 2)
            {
                Instantiate(spiMiniL1);
                Instantiate(spiMiniR1);
                Instantiate(radMini);
            }
            else if (stage == 3)
            {
                Instantiate(spiBoss);
            }
            else if (stage == 4)
            {
                Instantiate(spiMiniL1);
                Instantiate(radMini);
                Instantiate(defaultminiR1);
            }
        }
    }

    private void UIText()
    {
        levelText.text = "Level: " + level.ToString();
        stageText.text = "Stage: " + stage.ToString();
    }
}
