/*
 * Highlights earned achievement labels on a canvas from saved stats. Start collects the Text
 * component of each assigned label, and only then runs ProcessAcheivements, which reads
 * PlayerPrefs and recolours and bolds each label whose threshold is met. Keys that were never
 * saved read as zero.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProcessAcheivementsCanvas : MonoBehaviour {
    
    public GameObject[] TimeAcheivements;
    public GameObject[] EnemiesAcheivements;
    public GameObject[] GamesAcheivements;
	public GameObject[] EnemiesUnlocked;
    public Color acheivedColor;

    Text[] TimeAcheivementsText;
    Text[] EnemiesAcheivementsText;
    Text[] GamesAcheivementsText;
	Text[] EnemiesUnlockedText;


    // Use this for initialization
    void Start () {

        // Each label object must carry a Text component, since these arrays are indexed in step
        // with the label arrays.
        TimeAcheivementsText = new Text[TimeAcheivements.Length];
        for (int i = 0; i < TimeAcheivements.Length; i++)
        {
            TimeAcheivementsText[i] = TimeAcheivements[i].GetComponent<Text>();
        }
        EnemiesAcheivementsText = new Text[EnemiesAcheivements.Length];
        for (int i = 0; i < EnemiesAcheivements.Length; i++)
        {
            EnemiesAcheivementsText[i] = EnemiesAcheivements[i].GetComponent<Text>();
        }
        GamesAcheivementsText = new Text[GamesAcheivements.Length];
        for (int i = 0; i < GamesAcheivements.Length; i++)
        {
            GamesAcheivementsText[i] = GamesAcheivements[i].GetComponent<Text>();
        }
		EnemiesUnlockedText = new Text[EnemiesUnlocked.Length];
		for (int i = 0; i < EnemiesUnlocked.Length; i++)
		{
			EnemiesUnlockedText[i] = EnemiesUnlocked[i].GetComponent<Text>();
		}

		ProcessAcheivements ();
    }

    void ProcessAcheivements() {

        float bestTime = PlayerPrefs.GetFloat("MediumBestTime");
        int gamesCount = PlayerPrefs.GetInt("GamesCount");
        int survivalCount = PlayerPrefs.GetInt("BestSurvival");
        int enemiesUnlocked = PlayerPrefs.GetInt("EnemiesUnlocked");

        float tmpTime;

        // Time thresholds run 60, 300, 600, then rise by 600 (1200, 1800…). The threshold only
        // advances on a match, so once one label fails, every later one fails too and only a
        // leading run is highlighted. For example, bestTime 700 passes 60, 300 and 600, then fails
        // 1200, so three labels are highlighted.
        tmpTime = 60;

        for (int i = 0; i < TimeAcheivementsText.Length ; i++)
        {
            if (bestTime >= tmpTime)
            {
                TimeAcheivementsText[i].color = acheivedColor;
                TimeAcheivementsText[i].fontStyle = FontStyle.Bold;
                if (i == 0)
                {
                    tmpTime = 300;
                }
                else if (i == 1)
                {
                    tmpTime = 600;
                }
                else
                {
                    tmpTime += 600;
                }
            }
        }

        // Thresholds run 50, 100 … 400; after 400 the next is 500, and every later label stays at
        // 500 because 550 also exceeds 400.
        tmpTime = 50;

        for (int i = 0; i < EnemiesAcheivementsText.Length; i++)
        {
            if (survivalCount >= tmpTime)
            {
                EnemiesAcheivementsText[i].color = acheivedColor;
                EnemiesAcheivementsText[i].fontStyle = FontStyle.Bold;
                tmpTime += 50;
                if (tmpTime > 400)
                {
                    tmpTime = 500;
                }
            }
        }

        // Game thresholds are 1, then 100, 200, 300 and so on.
        tmpTime = 1;

        for (int i = 0; i < GamesAcheivementsText.Length; i++)
        {
            if (gamesCount >= tmpTime)
            {
                GamesAcheivementsText[i].color = acheivedColor;
                GamesAcheivementsText[i].fontStyle = FontStyle.Bold;
                if (i == 0)
                {
                    tmpTime = 100;
                }
                else
                {
                    tmpTime += 100;
                }
            }
        }

		// The first enemiesUnlocked labels are highlighted, e.g. 2 highlights indices 0 and 1.
		for (int i = 0; i < EnemiesUnlockedText.Length; i++)
		{
			if (enemiesUnlocked > i)
			{
				EnemiesUnlockedText[i].color = acheivedColor;
				EnemiesUnlockedText[i].fontStyle = FontStyle.Bold;
			}
		}
    }
}
